/*
 * Wraps a raw window handle so Windows Forms APIs can use it as an owner window.
 */
using System;

namespace SydeNia
{
    public class WindowHandle : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        public WindowHandle(IntPtr h)
        {
            _hwnd = h;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
