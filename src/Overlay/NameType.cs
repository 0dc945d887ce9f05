/*
 * Names a menu entry by its key and tells whether it is a submenu or an item; Menu keeps its
 * selection as one of these.
 */
namespace Toolbox.Overlay
{
    public class NameType
    {
        private string _Name;
        private Type _Type;

        public NameType(string name, Type type)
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
