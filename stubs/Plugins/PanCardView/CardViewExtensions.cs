// Stand-in for PanCardView.Extensions.CardViewExtensions: FindValue, the item at an index of an items source (null when out of range).
using System.Collections;

namespace PanCardView.Extensions
{
    public static class CardViewExtensions
    {
        public static object FindValue(this IEnumerable source, int index)
        {
            if (source == null || index < 0) return null;
            if (source is IList list) return index < list.Count ? list[index] : null;
            foreach (var item in source)
                if (index-- == 0) return item;
            return null;
        }
    }
}
