// Stand-in for the WindowsInput input-simulator library (not served here): a plain device
// stand-in with only the members the program calls. The mouse moves the cursor; clicks and keys
// have no Windows input queue to go to here, so they do nothing.
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using WindowsInput.Native;

namespace WindowsInput
{
    public class InputSimulator
    {
        public MouseSimulator Mouse { get; } = new MouseSimulator();
        public KeyboardSimulator Keyboard { get; } = new KeyboardSimulator();
    }

    public class MouseSimulator
    {
        /// <summary>Absolute position, 0..65535 across the primary screen.</summary>
        public void MoveMouseTo(double absoluteX, double absoluteY)
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            Cursor.Position = new Point((int)(absoluteX * screen.Width / 65535), (int)(absoluteY * screen.Height / 65535));
        }

        public void Sleep(int millisecondsTimeout)
        {
            Thread.Sleep(millisecondsTimeout);
        }

        public void LeftButtonClick()
        {
        }
    }

    public class KeyboardSimulator
    {
        public void KeyPress(VirtualKeyCode keyCode)
        {
        }

        public void TextEntry(string text)
        {
        }
    }
}

namespace WindowsInput.Native
{
    public enum VirtualKeyCode
    {
        TAB = 0x09,
    }
}
