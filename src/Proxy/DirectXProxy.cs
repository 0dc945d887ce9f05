/*
 * The managed face of the native overlay library DirectXProxy: the text-block calls that the
 * overlay classes make. Each block is named by an id; its data is set, shown or hidden, and
 * flushed.
 */
namespace Toolbox.Proxy
{
    using System.Runtime.InteropServices;

    public static class DirectXProxy
    {
        private const string _LIBRARY = "DirectXProxy";

        [DllImport(_LIBRARY)]
        public static extern void GPML_Flush(int id);

        [DllImport(_LIBRARY)]
        public static extern void GPML_ShowText(int id, bool show);

        /// <summary>
        /// Sets a block's position, text (rows split by "\n"), packed ARGB colour, background,
        /// font size, bold, size and font code (1 monotype, 0 not).
        /// </summary>
        [DllImport(_LIBRARY)]
        public static extern void GPML_SetTextMultilineData(int id, ushort x, ushort y, string text, int color, bool background, byte fontSize, bool bold, int width, int height, byte font);
    }
}
