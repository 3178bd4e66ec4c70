// Stands in for the three user32.dll functions that Platforms.Windows.WindowsSystem calls (GetCursorPos,
// SetCursorPos, mouse_event). There is no Windows desktop here: the game's window lies on it with its top left
// corner at (WindowLeft, WindowTop), the desktop cursor is the game's mouse (Input.mousePosition, whose y counts
// from the window's bottom), and each move and click is printed.
using UnityEngine;

namespace Platforms.Windows
{
    public static class User32
    {
        public struct POINT { public int X, Y; }

        const int WindowLeft = 320, WindowTop = 60;

        public static bool GetCursorPos(out POINT point)
        {
            Vector3 mouse = Input.mousePosition;
            point = new POINT { X = WindowLeft + (int)mouse.x, Y = WindowTop + Screen.height - (int)mouse.y };
            return true;
        }

        public static bool SetCursorPos(int x, int y)
        {
            Input.SetMousePosition(new Vector2(x - WindowLeft, Screen.height - (y - WindowTop)));
            EngineLoop.Print("[cursor] at (" + x + ", " + y + ")");
            return true;
        }

        // Only the buttons' down flags count (left 0x0002, right 0x0008, middle 0x0020); a click is where the cursor is.
        public static void mouse_event(uint flags, uint dx, uint dy, uint data, System.UIntPtr extraInfo)
        {
            GetCursorPos(out POINT cursor);
            foreach (var (down, button) in new[] { (0x0002u, "left"), (0x0008u, "right"), (0x0020u, "middle") })
                if ((flags & down) != 0) EngineLoop.Print("[cursor] " + button + " click at (" + cursor.X + ", " + cursor.Y + ")");
        }
    }
}
