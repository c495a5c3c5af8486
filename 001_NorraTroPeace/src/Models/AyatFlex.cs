namespace NorraTro.Peace.Models
{
    /// <summary>An ayat as one item of the reading page's flowing (flex) view: its display text and marks.</summary>
    public class AyatFlex : Ayat
    {
        public string Text { get; set; }
        public string AyatIdList { get; set; }
        public int PageNoStart { get; set; }
        public bool IsBismiLlah { get; set; }
        public bool IsSajda { get; set; }
        public bool IsInfoSurah { get; set; }
        public string InfoSurah { get; set; }
        public string InfoExtra { get; set; }
        public bool ScrollTo { get; set; }
        public bool IsAnimate { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
