/*
 * Draws a keyboard-navigated menu tree as one block of multiline overlay text. Entries live in two
 * keyed collections: submenus in Menus and leaf entries in Items, each grouped under a parent key,
 * with "ROOT" as the top. Refresh rebuilds the current menu's entry list, cuts out a scrolling
 * window of at most DisplayLimit rows, upper-cases the selected row and sends the joined text to
 * DirectXProxy. The Key methods move the selection or change menus and then refresh, so the list
 * is only valid after the first Refresh or Show. Changes raise SelectionChanged, MenuChanged,
 * ItemSelected and VisibleChanged.
 */
namespace Toolbox.Overlay
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Toolbox.Proxy;

    public class Menu
    {
        private const byte _INDEX = 4;
        /// <summary>
        /// Position in _Collection of the first visible row.
        /// </summary>
        private int _DisplayIndex;
        private byte _DisplayLimit = 7;
        private string _CurrentMenu = "ROOT";
        private bool _HideOnItemSelected = true;
        private bool _ResetOnItemSelected = true;
        private bool _ResetOnHide = true;
        private NameType _Selected;
        private ushort _X;
        private ushort _Y;
        private int _Width = 600;
        private int _Height = 200;
        /// <summary>
        /// Packed ARGB colour passed to the overlay, white by default.
        /// </summary>
        private int _Color = System.Drawing.Color.White.ToArgb();
        private bool _Background;
        private bool _Visible;
        private byte _Font;
        private byte _FontSize = 16;
        private bool _Bold;
        /// <summary>
        /// The rows currently drawn, a window into _Collection.
        /// </summary>
        private DisplayItem[] _Buffer;
        /// <summary>
        /// Every entry of the current menu, rebuilt on each PopulateBuffer; the Key methods read
        /// it, so it is null until the first Refresh.
        /// </summary>
        private DisplayItem[] _Collection;
        private MenuCollection _Menus = new MenuCollection();
        private MenuItemCollection _Items = new MenuItemCollection();
        public event SelectionChangedHandler SelectionChanged;
        public event ItemSelectedHandler ItemSelected;
        public event MenuChangedHandler MenuChanged;
        public event VisibleChangedHandler VisibleChanged;

        public Menu(NameType selected)
        {
            // Sized from the default limit; PopulateBuffer reallocates it on every refresh.
            this._Buffer = new DisplayItem[this._DisplayLimit];
            // Every menu must have an entry in _Menus, because CurrentMenu reads its stored
            // selection, so ROOT is registered here.
            this._Menus.Add("ROOT", new MenuCollectionStructure(selected));
            this.Selected = selected;
        }

        public void Show()
        {
            // Fills the overlay text before it is made visible, so old content never shows.
            this.Refresh();
            DirectXProxy.GPML_ShowText(_INDEX, true);
            this._Visible = true;
            if (this.VisibleChanged != null)
            {
                this.VisibleChanged(this, EventArgs.Empty);
            }
        }

        public void Hide()
        {
            DirectXProxy.GPML_ShowText(_INDEX, false);
            if (this._ResetOnHide)
            {
                // Reset redraws while the text is already hidden, so it is ready for the next
                // Show.
                this.Reset();
            }
            this._Visible = false;
            if (this.VisibleChanged != null)
            {
                this.VisibleChanged(this, EventArgs.Empty);
            }
        }

        public void Reset()
        {
            this.CurrentMenu = "ROOT";
            this._DisplayIndex = 0;
            this.Refresh();
        }

        public void Refresh()
        {
            // Every overlay call in this class uses the same text identifier, so this clears the
            // one block the menu draws.
            DirectXProxy.GPML_Flush(_INDEX);
            this.PopulateBuffer();
            string text = "";
            foreach (DisplayItem item in this._Buffer)
            {
                text = text + item.Text + "\n";
            }
            // Joining adds a newline after every row, and Trim drops the trailing one.
            text = text.Trim('\n');
            DirectXProxy.GPML_SetTextMultilineData(_INDEX, this._X, this._Y, text, this._Color, this._Background, this._FontSize, this._Bold, this._Width, this._Height, this._Font);
        }

        private void PopulateBuffer()
        {
            this._Collection = this.CreateCollection(this._CurrentMenu);
            // The window is as long as the collection when it fits, otherwise DisplayLimit rows.
            if (this._Collection.Length <= this._DisplayLimit)
            {
                this._Buffer = new DisplayItem[this._Collection.Length];
            }
            else
            {
                this._Buffer = new DisplayItem[this._DisplayLimit];
            }
            int selectedIndex = -1;
            for (int i = 0; i < this._Collection.Length; i++)
            {
                if (this._Collection[i].Name.CompareTo(this._Selected.Name) == 0)
                {
                    selectedIndex = i;
                    break;
                }
            }
            if (selectedIndex != -1)
            {
                // Scrolls so the selected entry becomes the top row, unless that would leave the
                // window short at the end. With 10 entries and 7 rows the largest start is 3: a
                // selection at 2 starts the window at 2, a selection at 5 starts it at 3 and shows
                // entries 3 to 9.
                if (selectedIndex <= (this._Collection.Length - this._Buffer.Length))
                {
                    this._DisplayIndex = selectedIndex;
                }
                if (selectedIndex > (this._Collection.Length - this._Buffer.Length))
                {
                    this._DisplayIndex = this._Collection.Length - this._Buffer.Length;
                }
            }
            for (int j = 0; j < this._Buffer.Length; j++)
            {
                int index = this._DisplayIndex + j;
                // Wraps past the end back to the start, which only happens when _DisplayIndex was
                // not just set from a found selection; a stale one from a longer menu may lie more
                // than one length past the end.
                if (index >= this._Collection.Length)
                {
                    index %= this._Collection.Length;
                }
                this._Buffer[j] = this._Collection[index];
                if (this._Buffer[j].Name == this._Selected.Name)
                {
                    // The upper-cased text is how the selected row is marked.
                    this._Buffer[j].Text = this._Buffer[j].Text.ToUpper();
                }
            }
        }

        public void KeyUp()
        {
            if (this._Collection.Length != 0)
            {
                // Starts with the last entry so that moving up from the first entry wraps to the
                // last. For [A, B, C] with A selected, the loop stops at once and C is selected.
                DisplayItem item = this._Collection[this._Collection.Length - 1];
                int selectedIndex = 0;
                for (int i = 0; i < this._Collection.Length; i++)
                {
                    if (this._Collection[i].Name.CompareTo(this._Selected.Name) == 0)
                    {
                        selectedIndex = i;
                        this.Selected = new NameType(item.Name, item.Type);
                        break;
                    }
                    // Keeps the entry just above the next one checked, so that at a match it holds
                    // the entry before the selection.
                    item = this._Collection[i];
                }
                // The selection was on the top visible row, so the window scrolls up one, wrapping
                // to the last full window below zero.
                if (selectedIndex <= this._DisplayIndex)
                {
                    this._DisplayIndex--;
                    if (this._DisplayIndex < 0)
                    {
                        this._DisplayIndex = this._Collection.Length - this._Buffer.Length;
                    }
                }
                this.Refresh();
            }
        }

        public void KeyDown()
        {
            if (this._Collection.Length != 0)
            {
                // Mirrors KeyUp: the loop runs backwards, so item holds the entry after the one
                // checked, and moving down from the last entry wraps to the first.
                DisplayItem item = this._Collection[0];
                int selectedIndex = 0;
                for (int i = this._Collection.Length - 1; i >= 0; i--)
                {
                    if (this._Collection[i].Name.CompareTo(this._Selected.Name) == 0)
                    {
                        selectedIndex = i;
                        this.Selected = new NameType(item.Name, item.Type);
                        break;
                    }
                    item = this._Collection[i];
                }
                // The selection was on the bottom visible row, so the window scrolls down one and
                // wraps to 0 past the last full window.
                if (selectedIndex >= ((this._DisplayIndex + this._Buffer.Length) - 1))
                {
                    this._DisplayIndex++;
                    if (this._DisplayIndex > (this._Collection.Length - this._Buffer.Length))
                    {
                        this._DisplayIndex = 0;
                    }
                }
                this.Refresh();
            }
        }

        public void KeyBack()
        {
            try
            {
                // Back at the top closes the menu instead of moving up.
                if (this._CurrentMenu == "ROOT")
                {
                    this.Hide();
                }
                else
                {
                    this.CurrentMenu = this._Menus[this._CurrentMenu].Parent;
                    this.Refresh();
                }
            }
            catch
            {
                // Any failure, such as a missing menu key, is replaced by this message naming the
                // menu that was current; the original exception is dropped.
                throw new Exception("Menu not found: " + this._CurrentMenu);
            }
        }

        public void KeyForward()
        {
            // A submenu is entered by its key, which is the entry's Name.
            if (this.Selected.Type == Type.Menu)
            {
                this.CurrentMenu = this.Selected.Name;
                this.Refresh();
            }
            else
            {
                if (this.ItemSelected != null)
                {
                    // Raised before hiding, so handlers still see the menu visible.
                    this.ItemSelected(this, new ItemSelectedArgs(this.Selected.Name));
                }
                if (this._HideOnItemSelected)
                {
                    this.Hide();
                }
                if (this._ResetOnItemSelected)
                {
                    // Runs after Hide, which may already have reset when ResetOnHide is set.
                    this.Reset();
                }
            }
        }

        /// <summary>
        /// Lists submenus first, each with "..." after its text, then items, in the order
        /// ChildrenOf returns their keys.
        /// </summary>
        public DisplayItem[] CreateCollection(string menu)
        {
            ArrayList list = new ArrayList();
            foreach (string menuKey in this._Menus.ChildrenOf(menu))
            {
                list.Add(new DisplayItem(menuKey, this._Menus[menuKey].Text + "...", Type.Menu));
            }
            foreach (string itemKey in this._Items.ChildrenOf(menu))
            {
                list.Add(new DisplayItem(itemKey, this._Items[itemKey].Text, Type.Item));
            }
            DisplayItem[] itemArray = new DisplayItem[list.Count];
            for (int i = 0; i < itemArray.Length; i++)
            {
                itemArray[i] = (DisplayItem)list[i];
            }
            return itemArray;
        }

        public void Clear(NameType selected)
        {
            this._Items.Clear();
            this._Menus.Clear();
            // ROOT is re-added at once because Reset, KeyBack and CurrentMenu all look it up.
            this._Menus.Add("ROOT", new MenuCollectionStructure(selected));
            this.Selected = selected;
        }

        public void ClearMenus(NameType selected)
        {
            this._Menus.Clear();
            this._Menus.Add("ROOT", new MenuCollectionStructure(selected));
            this.Selected = selected;
        }

        /// <summary>
        /// Removes every menu whose key begins with the given text, leaving items in place.
        /// </summary>
        public void ClearMenus(string startswith)
        {
            foreach (KeyValuePair<string, MenuCollectionStructure> pair in this._Menus)
            {
                if (pair.Key.StartsWith(startswith))
                {
                    this._Menus.Remove(pair.Key);
                }
            }
        }

        public void ClearItems()
        {
            this._Items.Clear();
        }

        public void ClearItems(string startswith)
        {
            foreach (KeyValuePair<string, MenuItemCollectionStructure> pair in this._Items)
            {
                if (pair.Key.StartsWith(startswith))
                {
                    this._Items.Remove(pair.Key);
                }
            }
        }

        public byte DisplayLimit
        {
            get
            {
                return this._DisplayLimit;
            }
            set
            {
                // Does not resize the visible rows at once; the new limit applies at the next
                // Refresh.
                this._DisplayLimit = value;
            }
        }

        public string CurrentMenu
        {
            get
            {
                return this._CurrentMenu;
            }
            set
            {
                // Each menu remembers its own selection, which is restored here, so
                // SelectionChanged is raised before MenuChanged.
                this.Selected = this._Menus[value].Selected;
                this._CurrentMenu = value;
                if (this.MenuChanged != null)
                {
                    this.MenuChanged(this, new MenuChangedArgs(value));
                }
            }
        }

        public bool HideOnItemSelected
        {
            get
            {
                return this._HideOnItemSelected;
            }
            set
            {
                this._HideOnItemSelected = value;
            }
        }

        public bool ResetOnItemSelected
        {
            get
            {
                return this._ResetOnItemSelected;
            }
            set
            {
                this._ResetOnItemSelected = value;
            }
        }

        public bool ResetOnHide
        {
            get
            {
                return this._ResetOnHide;
            }
            set
            {
                this._ResetOnHide = value;
            }
        }

        public NameType Selected
        {
            get
            {
                return this._Selected;
            }
            set
            {
                this._Selected = value;
                if (this.SelectionChanged != null)
                {
                    // Raised on every assignment, even when the value is unchanged.
                    this.SelectionChanged(this, new SelectionChangedArgs(value.Name, value.Type));
                }
            }
        }

        public int X
        {
            get
            {
                return this._X;
            }
            set
            {
                // Stored as ushort; Convert.ToUInt16 throws OverflowException for values below 0
                // or above 65535.
                this._X = Convert.ToUInt16(value);
            }
        }

        public int Y
        {
            get
            {
                return this._Y;
            }
            set
            {
                this._Y = Convert.ToUInt16(value);
            }
        }

        public int Width
        {
            get
            {
                return this._Width;
            }
            set
            {
                this._Width = value;
            }
        }

        public int Height
        {
            get
            {
                return this._Height;
            }
            set
            {
                this._Height = value;
            }
        }

        public int Color
        {
            get
            {
                return this._Color;
            }
            set
            {
                this._Color = value;
            }
        }

        public bool Background
        {
            get
            {
                return this._Background;
            }
            set
            {
                this._Background = value;
            }
        }

        public bool Visible
        {
            get
            {
                return this._Visible;
            }
        }

        public bool Monotype
        {
            get
            {
                // Stored as font code 1 for true and 0 for false, and passed as the last overlay
                // argument.
                return (this._Font == 1);
            }
            set
            {
                if (value)
                {
                    this._Font = 1;
                }
                else
                {
                    this._Font = 0;
                }
            }
        }

        public byte FontSize
        {
            get
            {
                return this._FontSize;
            }
            set
            {
                this._FontSize = value;
            }
        }

        public bool Bold
        {
            get
            {
                return this._Bold;
            }
            set
            {
                this._Bold = value;
            }
        }

        public MenuCollection Menus
        {
            get
            {
                return this._Menus;
            }
            set
            {
                // A replacement collection needs a "ROOT" entry, since Reset returns to it.
                this._Menus = value;
            }
        }

        public MenuItemCollection Items
        {
            get
            {
                return this._Items;
            }
            set
            {
                this._Items = value;
            }
        }
    }

    public delegate void ItemSelectedHandler(object sender, ItemSelectedArgs e);
    public delegate void MenuChangedHandler(object sender, MenuChangedArgs e);
    public delegate void SelectionChangedHandler(object sender, SelectionChangedArgs e);

    /// <summary>
    /// Tells submenu entries, which KeyForward opens, from leaf items, which raise ItemSelected.
    /// </summary>
    public enum Type
    {
        Menu = 0,
        Item = 1
    }

    public delegate void VisibleChangedHandler(object sender, EventArgs e);
}
