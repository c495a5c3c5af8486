/*
 * A sqlite-net row whose auto-increment PersistId key is set on insert, with loose Text, Number,
 * Info and Remarks fields; the empty constructor lets sqlite-net create instances when reading.
 */
using SQLite;

namespace NorraTro.Peace.Models
{
    public class Persist
    {
        [PrimaryKey, AutoIncrement]
        public int PersistId { get; set; } = 0;
        public string Text { get; set; }
        public int Number { get; set; }
        public string Info { get; set; }
        public string Remarks { get; set; }
        public bool IsActive { get; set; }
        public int CreatedOn { get; set; } = 0;
        public int CreatedOnUtc { get; set; } = 0;

        public Persist() { }
    }
}
