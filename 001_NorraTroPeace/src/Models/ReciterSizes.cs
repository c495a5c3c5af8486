using SQLite;

namespace NorraTro.Peace.Models
{
    /// <summary>The size of a reciter's recitation of a surah (the reciters database), and how often it was played.</summary>
    public class ReciterSizes
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string ReciterKey { get; set; }
        public int SurahId { get; set; }
        public int Size { get; set; }
        public int CountsPlay { get; set; }
    }
}
