/*
 * One row of a menu's entry list: the entry's key and kind, and the text drawn for it. Menu
 * upper-cases the Text of the selected row.
 */
namespace Toolbox.Overlay
{
    public class DisplayItem : NameType
    {
        private string _Text;

        public DisplayItem(string name, string text, Type type) : base(name, type)
        {
            this._Text = text;
        }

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
    }
}
