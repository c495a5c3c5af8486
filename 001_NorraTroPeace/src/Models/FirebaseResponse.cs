/*
 * Holds the fields of one received message, namely timestamp, sender, title, body and data, as
 * strings that start empty, plus Dic, a concurrent string map created for each instance.
 */
using System.Collections.Concurrent;

namespace NorraTro.Peace.Models
{
    public class FirebaseResponse
    {
        private string timestamp = string.Empty;
        private string from = string.Empty;
        private string title = string.Empty;
        private string body = string.Empty;
        private string data = string.Empty;
        /// <summary>
        /// Each instance starts with its own ConcurrentDictionary; the setter replaces the whole
        /// map, even with null, instead of merging into it.
        /// </summary>
        private ConcurrentDictionary<string, string> dic = new ConcurrentDictionary<string, string>();

        public string Timestamp
        {
            get => timestamp;
            set => timestamp = value;
        }

        public string From
        {
            get => from;
            set => from = value;
        }

        public string Title
        {
            get => title;
            set => title = value;
        }

        public string Body
        {
            get => body;
            set => body = value;
        }

        public string Data
        {
            get => data;
            set => data = value;
        }

        public ConcurrentDictionary<string, string> Dic
        {
            get => dic;
            set => dic = value;
        }
    }
}
