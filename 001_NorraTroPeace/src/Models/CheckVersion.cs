/*
 * Stores a single text value under an auto-increment Id as a sqlite-net table row.
 */
namespace NorraTro.Peace.Models
{
    public class CheckVersion
    {
        private int id;
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get => id; set => id = value; }

        private string checkVersionText;
        public string CheckVersionText
        {
            get => checkVersionText;
            set => checkVersionText = value;
        }
    }
}
