/*
 * Pairs a string key with a Selected flag that starts false; neither property raises change
 * notifications.
 */
namespace NorraTro.Peace.Models
{
    public class GroupingKey
    {
        private string key;
        private bool selected = false;

        public string Key
        {
            get => key;
            set => key = value;
        }

        public bool Selected
        {
            get => selected;
            set => selected = value;
        }
    }
}
