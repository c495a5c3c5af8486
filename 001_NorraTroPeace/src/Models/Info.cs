/*
 * Generic SQLite row with a Type label, string and integer values, remarks, and IsActive and
 * creation fields stored as ints.
 */
namespace NorraTro.Peace.Models
{
    public class Info
    {
        /// <summary>
        /// SQLite assigns this auto-incremented primary key on insert.
        /// </summary>
        [SQLite.PrimaryKeyAttribute]
        [SQLite.AutoIncrementAttribute]
        public int Id { get; set; }

        public string Type { get; set; }

        public string TypeValue { get; set; }

        public string TypeValueEx { get; set; }

        public int TypeValueInt { get; set; }

        public string Remarks { get; set; }

        public string RemarksEx { get; set; }

        public int IsActive { get; set; }

        public int CreatedOn { get; set; }

        public int CreatedOnUtc { get; set; }
    }
}
