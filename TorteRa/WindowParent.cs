using System;
using System.Windows.Forms;

namespace TorteRa
{
    /// <summary>
    /// The caller's top-level window, found by FindWindow, as the owner of a dialog.
    /// </summary>
    public class WindowParent : IWin32Window
    {
        private IntPtr m_hWnd;

        public WindowParent(IntPtr hWnd)
        {
            m_hWnd = hWnd;
        }

        public IntPtr Handle
        {
            get { return m_hWnd; }
        }
    }
}
