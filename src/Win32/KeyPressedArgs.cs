/*
 * Event data of a key press: the pressed key as a Win32 virtual-key code.
 */
namespace Toolbox.Win32
{
    using System;

    public class KeyPressedArgs : EventArgs
    {
        private int _Key;

        public KeyPressedArgs(int key)
        {
            this._Key = key;
        }

        public int Key
        {
            get
            {
                return this._Key;
            }
        }
    }
}
