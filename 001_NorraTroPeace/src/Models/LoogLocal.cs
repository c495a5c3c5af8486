/*
 * A plain holder for Loog-related text and identity strings, with paired local and UTC created and
 * modified tick fields. Every string except ApsType starts empty, every number starts at 0, and
 * the class carries no SQLite attributes.
 */
namespace NorraTro.Peace.Models
{
    public class LoogLocal
    {
        public string FName { get; set; } = string.Empty;
        public string IdFier { get; set; } = string.Empty;
        public string IdDi { get; set; } = string.Empty;
        public string StartId { get; set; } = string.Empty;
        public string FTxt { get; set; } = string.Empty;
        public long CreatedOn { get; set; } = 0;
        public long CreatedOnUtc { get; set; } = 0;
        public long ModifiedOn { get; set; } = 0;
        public long ModifiedOnUtc { get; set; } = 0;
        public string ApsType { get; set; }
        public bool IsSleep { get; set; } = false;

        public LoogLocal() { }
    }
}
