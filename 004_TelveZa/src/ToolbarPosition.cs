/*
 * Keeps toolbar placement and visibility in static fields shared by every caller.
 */
namespace TelveZa
{
    public static class ToolbarPosition
    {
        public static int Left;
        public static int Top;
        public static int Width;
        public static int Height;
        public static int RowIndex;
        public static int Position;
        public static bool Visible;
    }
}
