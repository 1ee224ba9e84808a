/*
 * Drives a single, shared progress window from static state. OtevriProgessBar creates the window,
 * owns it to Revit's main window and stores its bar and two labels in static fields. NastavRozsah
 * then sets the step count, each AktualizujPrBar call advances the bar by one, and ZavriProgessBar
 * closes the window. Label updates run through the labels' dispatchers at Render priority, so the
 * window can repaint while long work runs on the same thread.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using Window = System.Windows.Window;

namespace SydeNia
{
    public static class ProgressBarControl
    {
        #region innerspace
        /// <summary>
        /// Only one progress window can be open at a time: opening a second one replaces these
        /// fields, so the first window can no longer be updated.
        /// </summary>
        static WindowHandle _hWndRevit = null;

        static System.Windows.Controls.ProgressBar progressBar = null;
        static System.Windows.Controls.Label labProgressBar = null;
        static System.Windows.Controls.Label labProgressBarText = null;
        static ProgressbarWindow proBar = null;
        #endregion

        #region inner
        /// <summary>
        /// RozsahProgressBar is the total step count; it is used both as the bar's Maximum and as
        /// the divisor for the percentage.
        /// </summary>
        static int RozsahProgressBar = 0;
        private delegate void ProgressBarDelegate();

        static string TextProgressBar = "";
        //========================================================================
        static void RozsahProgress()
        {
            labProgressBar.Content = "0 %";
            progressBar.Value = 0;
        }
        /// <summary>
        /// The label is set to its own value so that a Render-priority dispatcher call runs, which
        /// lets pending layout and paint work happen without changing the text.
        /// </summary>
        static void RozsahProgressNull()
        {
            labProgressBar.Content = labProgressBar.Content;
        }
        /// <summary>
        /// The percentage is Value divided by the range, times 100, rounded to a whole number. For
        /// example, 10 of 40 steps shows "25 %". If the range is still 0, the division does not
        /// produce a finite percentage.
        /// </summary>
        static void RozsahProgressPlus()
        {
            labProgressBar.Content = Math.Round((progressBar.Value / RozsahProgressBar) * 100, 0).ToString() + " %";
        }

        static void TextProgress()
        {
            labProgressBarText.Content = TextProgressBar;
        }
        static void TextProgressNull()
        {
            labProgressBarText.Content = labProgressBarText.Content;

        }
        #endregion


        /// <summary>
        /// If any step fails, the exception is swallowed and some static fields may stay null.
        /// AktualizujPrBar then does nothing without error, but NastavText and NastavRozsah have no
        /// try block and would throw.
        /// </summary>
        public static void OtevriProgessBar()
        {
            try
            {
                _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
                proBar = new ProgressbarWindow();

                // Setting the owner to Revit's window keeps the progress window above Revit and
                // lets the XAML's CenterOwner place it over Revit.
                new WindowInteropHelper(proBar).Owner = _hWndRevit.Handle;

                proBar.Show();

                progressBar = proBar.progressBarPrubeh;
                labProgressBar = proBar.labelPrubeh;
                labProgressBarText = proBar.labelText;

            }
            catch { }
        }
        public static void ZavriProgessBar()
        {
            try { proBar.Close(); } catch { }
        }
        /// <summary>
        /// Minimum and Maximum are set again on every call. Value is changed directly on the
        /// calling thread, and only the percentage label goes through the dispatcher.
        /// </summary>
        public static void AktualizujPrBar()
        {
            try
            {
                progressBar.IsIndeterminate = false;
                progressBar.Maximum = RozsahProgressBar;
                progressBar.Minimum = 0;
                progressBar.Value = progressBar.Value + 1;

                labProgressBar.Dispatcher.Invoke(new ProgressBarDelegate(RozsahProgressPlus), DispatcherPriority.Render);

                AktualizujPrBarPrazdna();
            }
            catch { }
        }

        static void AktualizujPrBarPrazdna()
        {
            labProgressBar.Dispatcher.Invoke(new ProgressBarDelegate(RozsahProgressNull), DispatcherPriority.Render);
            labProgressBarText.Dispatcher.Invoke(new ProgressBarDelegate(TextProgressNull), DispatcherPriority.Render);
        }
        /// <summary>
        /// This writes the text into labProgressBarText, beside the percentage label.
        /// </summary>
        public static void NastavText(string text)
        {
            labProgressBarText.Dispatcher.Invoke(new Action(() => { labProgressBarText.Content = text; }), DispatcherPriority.Render);
            AktualizujPrBarPrazdna();
        }
        /// <summary>
        /// Call this after OtevriProgessBar and before the first AktualizujPrBar. It resets both
        /// the label and the bar to 0.
        /// </summary>
        public static void NastavRozsah(int rozsah)
        {
            RozsahProgressBar = rozsah;
            labProgressBar.Dispatcher.Invoke(new ProgressBarDelegate(RozsahProgress), DispatcherPriority.Render);
            AktualizujPrBarPrazdna();
        }
    }
}
