/*
 * Keeps the picked items in a list in the order they were added. Item and RemoveAt index that
 * order, and GetGuidList and the enumerator walk the items the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// The items chosen in a find control, in the order chosen.
    /// </summary>
    public class SelectedItemsCollection : IEnumerable
    {
        private readonly List<SelectedItem> items = new List<SelectedItem>();

        public int Count
        {
            get { return items.Count; }
        }

        public SelectedItem Item(int index)
        {
            // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the list.
            return items[index];
        }

        public void Add(SelectedItem item)
        {
            items.Add(item);
        }

        public void Clear()
        {
            items.Clear();
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        /// <summary>The uids of the items, in order.</summary>
        public ArrayList GetGuidList()
        {
            var list = new ArrayList();
            foreach (SelectedItem item in items)
            {
                // Each key goes in as a boxed Guid, one per item, with duplicates kept.
                list.Add(item.GuidKey);
            }
            return list;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
