/*
 * An observable collection of items tied to a key set once at construction, plus an IsVisible flag
 * that raises no change event.
 */
using System.Collections.Generic;

using System.Collections.ObjectModel;

namespace NorraTro.Peace.Models
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        private K key;
        public K Key
        {
            get => key;
            private set => key = value;
        }

        private bool isVisible = true;
        public bool IsVisible
        {
            get => isVisible;
            set => isVisible = value;
        }

        /// <summary>
        /// Items are added straight to the inner Items list, which raises no CollectionChanged. A
        /// null sequence throws inside the try and leaves a group that has its key but no items.
        /// </summary>
        public Grouping(K key, IEnumerable<T> items)
        {
            try
            {
                Key = key;

                foreach (var item in items)
                {
                    Items.Add(item);
                }
            }
            catch
            {
            }
        }
    }
}
