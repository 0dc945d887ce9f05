/*
 * Callback signature for key-press notifications, carrying the sender and a KeyPressedArgs.
 */
namespace Toolbox.Win32
{
    public delegate void KeyPressedHandler(object sender, KeyPressedArgs e);
}
