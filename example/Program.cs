/*
 * Example host program: builds a menu, prints its events, and steers it with keys read one
 * character at a time from standard input: w and s move up and down, d or Enter goes forward, a
 * goes back, m opens the hidden menu and q ends. w, s, a and d stand for the arrow keys.
 */
namespace Toolbox.Example
{
    using System;
    using Toolbox.Overlay;
    using Toolbox.Win32;
    using Type = Toolbox.Overlay.Type;

    /// <summary>
    /// Runs the menu from a console. Main builds a two-level tree under ROOT, prints each of the
    /// menu's four events and shows the menu. It then turns every character it reads into a
    /// virtual-key code and raises KeyPressed. OnKeyPressed, the only handler, passes that code to
    /// the menu's key methods. Main sets _Menu before any key is raised, so the handler can use it.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Win32 virtual-key codes. Main maps typed letters onto them, so OnKeyPressed treats them
        /// as the real keys.
        /// </summary>
        private const int _VK_RETURN = 0x0D;
        private const int _VK_LEFT = 0x25;
        private const int _VK_UP = 0x26;
        private const int _VK_RIGHT = 0x27;
        private const int _VK_DOWN = 0x28;
        private const int _VK_M = 0x4D;
        private static Menu _Menu;

        public static event KeyPressedHandler KeyPressed;

        public static void Main()
        {
            _Menu = new Menu(new NameType("weapons", Type.Menu));
            // Selected names pistol as the entry restored when Weapons becomes current. Parent
            // ROOT puts the submenu in the top list.
            _Menu.Menus.Add("weapons", new MenuCollectionStructure(new NameType("pistol", Type.Item)) { Text = "Weapons", Parent = "ROOT" });
            foreach (string name in new[] { "Pistol", "Rifle", "Shotgun" })
            {
                _Menu.Items.Add(name.ToLower(), new MenuItemCollectionStructure { Text = name, Parent = "weapons" });
            }
            foreach (string name in new[] { "Health", "Armour", "Ammo", "Speed", "Jump", "Teleport", "Weather", "Time" })
            {
                _Menu.Items.Add(name.ToLower(), new MenuItemCollectionStructure { Text = name, Parent = "ROOT" });
            }
            _Menu.SelectionChanged += (sender, e) => Console.WriteLine("SelectionChanged: " + e.Name + " (" + e.Type + ")");
            _Menu.MenuChanged += (sender, e) => Console.WriteLine("MenuChanged: " + e.Menu);
            _Menu.ItemSelected += (sender, e) => Console.WriteLine("ItemSelected: " + e.Name);
            _Menu.VisibleChanged += (sender, e) => Console.WriteLine("VisibleChanged: " + _Menu.Visible);
            KeyPressed += OnKeyPressed;
            _Menu.Show();
            int key;
            // Redirected input is read one character at a time and gives -1 at its end; a console
            // key is read without echo. The loop stops at end of input or on q.
            while ((key = Console.IsInputRedirected ? Console.In.Read() : Console.ReadKey(true).KeyChar) != -1 && key != 'q')
            {
                // Unmapped characters become 0. Both \r and \n map to Enter, so a redirected \r\n
                // line ending counts as two presses.
                int code = key == 'w' ? _VK_UP : key == 's' ? _VK_DOWN : key == 'a' ? _VK_LEFT : key == 'd' ? _VK_RIGHT
                    : key == '\r' || key == '\n' ? _VK_RETURN : key == 'm' ? _VK_M : 0;
                if (code != 0 && KeyPressed != null)
                {
                    KeyPressed(null, new KeyPressedArgs(code));
                }
            }
        }

        private static void OnKeyPressed(object sender, KeyPressedArgs e)
        {
            // While the menu is hidden, every key but M is ignored, so arrows cannot move a
            // selection that is not shown.
            if (!_Menu.Visible)
            {
                if (e.Key == _VK_M)
                {
                    _Menu.Show();
                }
                return;
            }
            switch (e.Key)
            {
                case _VK_UP:
                    _Menu.KeyUp();
                    break;
                case _VK_DOWN:
                    _Menu.KeyDown();
                    break;
                case _VK_RIGHT:
                case _VK_RETURN:
                    _Menu.KeyForward();
                    break;
                case _VK_LEFT:
                    _Menu.KeyBack();
                    break;
            }
        }
    }
}
