/*
 * Pairs a source string with a description; the constructor sets both, and the properties can read
 * or replace either later.
 */
using Xamarin.Forms;  
  
namespace NorraTro.Peace.UI {
    public class CardCarouselSource
    {
        private string _source;
        private string _description;

        public string Source { get => _source; set => _source = value; }
        public string Description { get => _description; set => _description = value; }
        /// <summary>
        /// Stores both arguments exactly as given, null included.
        /// </summary>
        public CardCarouselSource(string source, string description)
        {
            _source = source;
            _description = description; 
        }
    }
}  
