/*
 * Tests of Menu as a host program drives it, reading the drawn block back from the overlay
 * stand-in in stubs/.
 */
namespace Toolbox.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Toolbox.Overlay;
    using Toolbox.Proxy;
    using Xunit;
    using Type = Toolbox.Overlay.Type;

    /// <summary>
    /// Drives Menu through its public members and checks the events it raises and the block it
    /// draws. Block 4's row text, appearance string and shown flag are read back through
    /// DirectXProxyStub_Read. xUnit builds a new instance for each test, so the constructor flushes
    /// and hides that block before every test. Create builds the tree that every test starts from.
    /// </summary>
    public class MenuTests
    {
        public MenuTests()
        {
            DirectXProxy.GPML_Flush(4);
            DirectXProxy.GPML_ShowText(4, false);
        }

        /// <summary>
        /// Returns the block's text and, through the out parameters, its data string and a flag
        /// that is nonzero while the block is shown.
        /// </summary>
        [DllImport("DirectXProxy")]
        private static extern IntPtr DirectXProxyStub_Read(int id, out IntPtr data, out int shown);

        /// <summary>
        /// ROOT holds the submenu "sub" (selection s1, items s0 and s1) and the items i0 to i(count - 1),
        /// with i0 selected.
        /// </summary>
        private static Menu Create(int count)
        {
            // The constructor's argument is the starting selection.
            Menu menu = new Menu(new NameType("i0", Type.Item));
            for (int i = 0; i < count; i++)
            {
                menu.Items.Add("i" + i, new MenuItemCollectionStructure { Text = "item " + i, Parent = "ROOT" });
            }
            menu.Menus.Add("sub", new MenuCollectionStructure(new NameType("s1", Type.Item)) { Text = "sub", Parent = "ROOT" });
            menu.Items.Add("s0", new MenuItemCollectionStructure { Text = "sub item 0", Parent = "sub" });
            menu.Items.Add("s1", new MenuItemCollectionStructure { Text = "sub item 1", Parent = "sub" });
            return menu;
        }

        /// <summary>
        /// The display list starts with sub and then i0, so KeyUp from i0 selects sub. KeyForward
        /// then enters it and restores its saved selection s1.
        /// </summary>
        private static void OpenSub(Menu menu)
        {
            menu.Show();
            menu.KeyUp();
            menu.KeyForward();
        }

        /// <summary>
        /// Both pointers are decoded as UTF-8; the text is split on \n into the drawn rows.
        /// </summary>
        private static string[] Rows(out bool shown, out string data)
        {
            IntPtr text = DirectXProxyStub_Read(4, out IntPtr dataText, out int shownFlag);
            shown = shownFlag != 0;
            data = Marshal.PtrToStringUTF8(dataText);
            return Marshal.PtrToStringUTF8(text).Split('\n');
        }

        private static string[] Rows()
        {
            return Rows(out _, out _);
        }

        [Fact]
        public void CreateCollectionListsSubmenusThenItemsInOrderAdded()
        {
            Menu menu = Create(2);
            menu.Items.Add("a", new MenuItemCollectionStructure { Text = "last", Parent = "ROOT" });
            DisplayItem[] list = menu.CreateCollection("ROOT");
            // sub was added after the items yet comes first, with ... appended to its text.
            Assert.Equal(new[] { "sub...", "item 0", "item 1", "last" }, list.Select(d => d.Text));
            Assert.Equal(new[] { Type.Menu, Type.Item, Type.Item, Type.Item }, list.Select(d => d.Type));
            Assert.Equal(new[] { "s0", "s1" }, menu.CreateCollection("sub").Select(d => d.Name));
        }

        [Fact]
        public void ShowFillsAndShowsTheBlock()
        {
            Menu menu = Create(2);
            int raised = 0;
            menu.VisibleChanged += (sender, e) => raised++;
            menu.Show();
            // Only the selected row is upper-cased, and VisibleChanged is raised once.
            Assert.Equal(new[] { "sub...", "ITEM 0", "item 1" }, Rows(out bool shown, out _));
            Assert.True(shown);
            Assert.True(menu.Visible);
            Assert.Equal(1, raised);
        }

        [Fact]
        public void KeyUpAndKeyDownWrapAndScrollTheWindow()
        {
            Menu menu = Create(9);
            menu.Show();
            List<string> selections = new List<string>();
            menu.SelectionChanged += (sender, e) => selections.Add(e.Name + " " + e.Type);
            menu.KeyUp();
            menu.KeyUp();
            menu.KeyDown();
            // From i0, KeyUp reaches sub, a second KeyUp wraps to the last item i8, and KeyDown
            // wraps back to sub.
            Assert.Equal(new[] { "sub Menu", "i8 Item", "sub Menu" }, selections);
            menu.KeyDown();
            menu.KeyDown();
            // Ten entries are listed but only seven rows are drawn. After two more KeyDown presses
            // the selection is i1 and the window shows items 1 to 7.
            Assert.Equal(Enumerable.Range(1, 7).Select(i => i == 1 ? "ITEM 1" : "item " + i), Rows());
            menu.KeyDown();
            menu.KeyDown();
            menu.KeyDown();
            Assert.Equal(Enumerable.Range(2, 7).Select(i => i == 4 ? "ITEM 4" : "item " + i), Rows());
            // ClearItems removes keys by prefix, so every i item goes and only sub is left after
            // Refresh redraws.
            menu.ClearItems("i");
            menu.Refresh();
            Assert.Equal(new[] { "sub..." }, Rows());
        }

        [Fact]
        public void KeyForwardEntersSubmenuAndKeyBackLeavesIt()
        {
            Menu menu = Create(2);
            List<string> menus = new List<string>();
            menu.MenuChanged += (sender, e) => menus.Add(e.Menu);
            OpenSub(menu);
            Assert.Equal("s1", menu.Selected.Name);
            Assert.Equal(new[] { "sub item 0", "SUB ITEM 1" }, Rows());
            menu.KeyBack();
            Assert.Equal(new[] { "sub", "ROOT" }, menus);
            Assert.Equal("i0", menu.Selected.Name);
            Assert.True(menu.Visible);
            // At ROOT, KeyBack hides the menu instead of moving.
            menu.KeyBack();
            Assert.False(menu.Visible);
            menu.Menus.Add("orphan", new MenuCollectionStructure(new NameType("x", Type.Item)) { Parent = "gone" });
            menu.CurrentMenu = "orphan";
            // A current menu whose Parent is not a key in Menus makes KeyBack throw.
            Assert.Equal("Menu not found: orphan", Assert.Throws<Exception>(() => menu.KeyBack()).Message);
        }

        [Fact]
        public void KeyForwardOnItemRaisesItemSelectedThenHidesAndResets()
        {
            Menu menu = Create(2);
            List<string> picked = new List<string>();
            // Recording Visible inside the handler shows that ItemSelected fires before the menu
            // hides.
            menu.ItemSelected += (sender, e) => picked.Add(e.Name + " " + menu.Visible);
            OpenSub(menu);
            menu.KeyForward();
            Assert.Equal(new[] { "s1 True" }, picked);
            Assert.False(menu.Visible);
            Assert.Equal("ROOT", menu.CurrentMenu);
            // With both flags off, choosing an item leaves the menu shown and still in the
            // submenu.
            menu.HideOnItemSelected = false;
            menu.ResetOnItemSelected = false;
            OpenSub(menu);
            menu.KeyForward();
            Assert.True(menu.Visible);
            Assert.Equal("sub", menu.CurrentMenu);
        }

        [Fact]
        public void HideResetsOnlyWithResetOnHide()
        {
            Menu menu = Create(2);
            OpenSub(menu);
            menu.Hide();
            Rows(out bool shown, out _);
            Assert.False(shown);
            // ResetOnHide is on by default, so hiding returns the menu to ROOT.
            Assert.Equal("ROOT", menu.CurrentMenu);
            menu.ResetOnHide = false;
            OpenSub(menu);
            menu.Hide();
            Assert.Equal("sub", menu.CurrentMenu);
        }

        [Fact]
        public void ClearRemovesEntriesByPrefixOrAll()
        {
            Menu menu = Create(2);
            menu.Menus.Add("sub2", new MenuCollectionStructure(null) { Parent = "ROOT" });
            menu.Menus.Add("other", new MenuCollectionStructure(null) { Parent = "ROOT" });
            menu.ClearMenus("sub");
            // ClearMenus("sub") removes sub and sub2 by prefix; ROOT, listed first, and other
            // remain.
            Assert.Equal(new[] { "ROOT", "other" }, menu.Menus.Select(p => p.Key));
            menu.ClearItems("s");
            Assert.Equal(new[] { "i0", "i1" }, menu.Items.Select(p => p.Key));
            // Clear keeps only ROOT, empties Items and makes its argument the selection.
            menu.Clear(new NameType("x", Type.Item));
            Assert.Equal(new[] { "ROOT" }, menu.Menus.Select(p => p.Key));
            Assert.Empty(menu.Items);
            Assert.Equal("x", menu.Selected.Name);
        }

        [Fact]
        public void AppearanceReachesTheDrawnBlock()
        {
            Menu menu = Create(2);
            menu.X = 10;
            // 65535 is the largest ushort; the asserts below expect -1 and 65536 to throw
            // OverflowException.
            menu.Y = 65535;
            menu.Width = 300;
            menu.Height = 100;
            // unchecked keeps the bit pattern of a literal that lies beyond int's range.
            menu.Color = unchecked((int)0xFF00FF00);
            menu.Background = true;
            menu.Monotype = true;
            menu.FontSize = 12;
            menu.Bold = true;
            menu.Show();
            Rows(out _, out string data);
            Assert.Equal("x=10, y=65535, color=0xFF00FF00, background=1, fontSize=12, bold=1, width=300, height=100, font=1", data);
            Assert.Throws<OverflowException>(() => menu.X = -1);
            Assert.Throws<OverflowException>(() => menu.Y = 65536);
        }
    }
}
