/*
 * Event data of Menu's ItemSelected, MenuChanged and SelectionChanged events.
 */
namespace Toolbox.Overlay
{
    using System;

    /// <summary>
    /// Event data for Menu's three notifications. Each class takes its values in the constructor
    /// and exposes them only through read-only properties, so a handler cannot change what later
    /// handlers see.
    /// </summary>
    public class ItemSelectedArgs : EventArgs
    {
        private string _Name;

        public ItemSelectedArgs(string name)
        {
            this._Name = name;
        }

        public string Name
        {
            get
            {
                return this._Name;
            }
        }
    }

    /// <summary>
    /// Menu holds the key of the menu that became current; the tests record "sub" on entering the
    /// submenu and "ROOT" on leaving it.
    /// </summary>
    public class MenuChangedArgs : EventArgs
    {
        private string _Menu;

        public MenuChangedArgs(string menu)
        {
            this._Menu = menu;
        }

        public string Menu
        {
            get
            {
                return this._Menu;
            }
        }
    }

    /// <summary>
    /// Holds the newly selected entry's key and whether it is a submenu or an item, which the tests
    /// record as "sub Menu" or "i8 Item".
    /// </summary>
    public class SelectionChangedArgs : EventArgs
    {
        private string _Name;
        private Type _Type;

        public SelectionChangedArgs(string name, Type type)
        {
            this._Name = name;
            this._Type = type;
        }

        public string Name
        {
            get
            {
                return this._Name;
            }
        }

        public Type Type
        {
            get
            {
                return this._Type;
            }
        }
    }
}
