/*
 * Keyed collections of menu entries, submenus in MenuCollection and items in MenuItemCollection,
 * which keep the order in which entries were added and list the children of a menu by Parent.
 */
namespace Toolbox.Overlay
{
    using System.Collections;
    using System.Collections.Generic;

    public class EntryCollection<T> : IEnumerable<KeyValuePair<string, T>> where T : MenuItemCollectionStructure
    {
        private Dictionary<string, T> _Entries = new Dictionary<string, T>();
        private List<string> _Keys = new List<string>();

        public void Add(string key, T entry)
        {
            this._Entries.Add(key, entry);
            this._Keys.Add(key);
        }

        public void Remove(string key)
        {
            this._Entries.Remove(key);
            this._Keys.Remove(key);
        }

        public void Clear()
        {
            this._Entries.Clear();
            this._Keys.Clear();
        }

        /// <summary>
        /// Keys of the entries whose Parent is the given menu, in the order they were added.
        /// </summary>
        public List<string> ChildrenOf(string parent)
        {
            List<string> children = new List<string>();
            foreach (string key in this._Keys)
            {
                if (this._Entries[key].Parent == parent)
                {
                    children.Add(key);
                }
            }
            return children;
        }

        public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
        {
            // Enumerates a copy, so that entries may be removed inside a foreach over the collection.
            List<KeyValuePair<string, T>> pairs = new List<KeyValuePair<string, T>>();
            foreach (string key in this._Keys)
            {
                pairs.Add(new KeyValuePair<string, T>(key, this._Entries[key]));
            }
            return pairs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public T this[string key]
        {
            get
            {
                return this._Entries[key];
            }
        }
    }

    public class MenuCollection : EntryCollection<MenuCollectionStructure>
    {
    }

    public class MenuItemCollection : EntryCollection<MenuItemCollectionStructure>
    {
    }
}
