/*
 * The stored entries of a menu tree: an item's text and the key of the menu that holds it, and
 * for a submenu also the selection that is restored when the submenu becomes current.
 */
namespace Toolbox.Overlay
{
    public class MenuItemCollectionStructure
    {
        private string _Text;
        private string _Parent;

        public string Text
        {
            get
            {
                return this._Text;
            }
            set
            {
                this._Text = value;
            }
        }

        /// <summary>
        /// Key of the menu that holds this entry, "ROOT" for the top; KeyBack returns to it.
        /// </summary>
        public string Parent
        {
            get
            {
                return this._Parent;
            }
            set
            {
                this._Parent = value;
            }
        }
    }

    public class MenuCollectionStructure : MenuItemCollectionStructure
    {
        private NameType _Selected;

        public MenuCollectionStructure(NameType selected)
        {
            this._Selected = selected;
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
            }
        }
    }
}
