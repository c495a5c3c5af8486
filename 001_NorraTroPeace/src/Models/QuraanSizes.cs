/*
 * A per-surah entry keyed by SurahId, with a Type and FileName plus a long size and an int
 * duration for each of five name suffixes. All numbers start at 0, and nothing here fills or
 * checks them.
 */
namespace NorraTro.Peace.Models
{
    public class QuraanSizes
    {
        public int SurahId { get; set; } = 0;
        public string Type { get; set; }
        public string FileName { get; set; }
        public long SizeAlafasy { get; set; } = 0;
        public long SizeMaher { get; set; } = 0;
        public long SizeSudais { get; set; } = 0;
        public long SizeQasmi { get; set; } = 0;
        public long SizeIbrahim { get; set; } = 0;
        public int DurationAlafasy { get; set; } = 0;
        public int DurationMaher { get; set; } = 0;
        public int DurationSudais { get; set; } = 0;
        public int DurationQasmi { get; set; } = 0;
        public int DurationIbrahim { get; set; } = 0;
        public QuraanSizes() { }
    }
}
