/*
 * Shows a progress window owned by the host process's main window and drives its bar and two
 * labels through static fields. OtevriProgessBar must run first, because the other methods use the
 * fields it fills. After that, NastavRozsah sets the range, AktualizujPrBar adds steps, NastavText
 * changes the message and ZavriProgessBar closes the window. Label changes are dispatched at
 * Background priority, so queued higher-priority work such as rendering runs before each call
 * returns.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace SydeNia
{
    /// <summary>
    /// Wraps a raw window handle so it can be used wherever a Windows Forms IWin32Window owner is
    /// expected.
    /// </summary>
    public class WindowHandle : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        public WindowHandle(IntPtr h)
        {
            this._hwnd = h;
        }
        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
    public static class ProgressBarControl
    {
        private static WindowHandle _hWndRevit = null;
        private static ProgressBar progressBar = null;
        private static Label labProgressBar = null;
        private static Label labProgressBarText = null;
        private static ProgressbarWindow proBar = null;
        /// <summary>
        /// The step count that stands for 100 %; AktualizujPrBar uses it as the bar maximum and
        /// RozsahProgressPlus divides by it.
        /// </summary>
        private static int RozsahProgressBar = 0;
        private static string TextProgressBar = "";
        private delegate void ProgressBarDelegate();
        private static void RozsahProgress()
        {
            labProgressBar.Content = "0 %";
            progressBar.Value = 0;
        }
        private static void RozsahProgressNull()
        {
            // Reassigns the same content, so dispatching it only lets the dispatcher process work
            // queued earlier.
            labProgressBar.Content = labProgressBar.Content;
        }
        private static void RozsahProgressPlus()
        {
            // Example: with a range of 40 and a value of 10, 10 / 40 * 100 rounds to 25 and the
            // label reads "25 %".
            labProgressBar.Content = (Math.Round(((progressBar.Value / RozsahProgressBar) * 100), 0).ToString() + " %");
        }
        private static void TextProgress()
        {
            labProgressBarText.Content = TextProgressBar;
        }
        private static void TextProgressNull()
        {
            labProgressBarText.Content = labProgressBarText.Content;
        }
        public static void OtevriProgessBar()
        {
            // Any exception is ignored, and the fields then stay null, so later NastavText or
            // NastavRozsah calls throw.
            try
            {
                _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
                proBar = new ProgressbarWindow();
                // Setting the native owner keeps the progress window above the host window.
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(proBar) { Owner = _hWndRevit.Handle };
                proBar.Show();
                progressBar = proBar.progressBarPrubeh;
                labProgressBar = proBar.labelPrubeh;
                labProgressBarText = proBar.labelText;
            }
            catch { }
        }
        public static void ZavriProgessBar()
        {
            try
            {
                proBar.Close();
            }
            catch { }

        }
        public static void AktualizujPrBar()
        {
            try
            {
                // Maximum is set again on every step so that the increment is measured against the
                // current range.
                progressBar.IsIndeterminate = false;
                progressBar.Maximum = RozsahProgressBar;
                progressBar.Minimum = 0;
                progressBar.Value++;

                labProgressBar.Dispatcher.Invoke(new ProgressBarDelegate(ProgressBarControl.RozsahProgressPlus), System.Windows.Threading.DispatcherPriority.Background);
                AktualizujPrBarPrazdna();
            }
            catch { }
        }
        private static void AktualizujPrBarPrazdna()
        {
            labProgressBar.Dispatcher.Invoke(new ProgressBarDelegate(ProgressBarControl.RozsahProgressNull), System.Windows.Threading.DispatcherPriority.Background);
            labProgressBarText.Dispatcher.Invoke(new ProgressBarDelegate(ProgressBarControl.TextProgressNull), System.Windows.Threading.DispatcherPriority.Background);
        }
        public static void NastavText(string text)
        {
            labProgressBarText.Dispatcher.Invoke(delegate () { labProgressBarText.Content = text; }, System.Windows.Threading.DispatcherPriority.Background);
            AktualizujPrBarPrazdna();
        }
        public static void NastavRozsah(int rozsah)
        {
            RozsahProgressBar = rozsah;
            labProgressBar.Dispatcher.Invoke(new ProgressBarDelegate(ProgressBarControl.RozsahProgress), System.Windows.Threading.DispatcherPriority.Background);
            AktualizujPrBarPrazdna();
        }
    }
}
