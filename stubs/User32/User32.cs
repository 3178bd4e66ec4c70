// Stands in for the three user32.dll functions that Platforms.Windows.WindowsSystem calls (GetCursorPos,
// SetCursorPos, mouse_event). There is no Windows desktop here: the cursor's desktop position is kept in
// memory, and each move and click is printed.
using UnityEngine;

namespace Platforms.Windows
{
    public static class User32
    {
        public struct POINT { public int X, Y; }

        static POINT cursor;

        public static bool GetCursorPos(out POINT point)
        {
            point = cursor;
            return true;
        }

        public static bool SetCursorPos(int x, int y)
        {
            cursor = new POINT { X = x, Y = y };
            EngineLoop.Print("[cursor] at (" + x + ", " + y + ")");
            return true;
        }

        // Only the buttons' down flags count (left 0x0002, right 0x0008, middle 0x0020); a click is where the cursor is.
        public static void mouse_event(uint flags, uint dx, uint dy, uint data, System.UIntPtr extraInfo)
        {
            foreach (var (down, button) in new[] { (0x0002u, "left"), (0x0008u, "right"), (0x0020u, "middle") })
                if ((flags & down) != 0) EngineLoop.Print("[cursor] " + button + " click at (" + cursor.X + ", " + cursor.Y + ")");
        }
    }
}
