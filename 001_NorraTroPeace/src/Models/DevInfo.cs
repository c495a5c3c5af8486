/*
 * Carries four strings, CurrentCulture, CurrentUiCulture, Lng and Cnt, each starting as an empty
 * string so an unset value reads as empty rather than null, although the setters still accept
 * null.
 */
namespace NorraTro.Peace.Models
{
    public class DevInfo
    {
        private string currentCulture = string.Empty;
        private string currentUICulture = string.Empty;
        private string lng = string.Empty;
        private string cnt = string.Empty;

        public string CurrentCulture
        {
            get => currentCulture;
            set => currentCulture = value;
        }

        public string CurrentUiCulture
        {
            get => currentUICulture;
            set => currentUICulture = value;
        }

        public string Lng
        {
            get => lng;
            set => lng = value;
        }

        public string Cnt
        {
            get => cnt;
            set => cnt = value;
        }
    }
}
