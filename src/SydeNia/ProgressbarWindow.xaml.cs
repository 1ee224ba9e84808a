/*
 * Code-behind for the progress window. When the close flag is true, every attempt to close the
 * window is cancelled.
 */
using SydeNia.Properties;
using System;
using System.Windows;

namespace SydeNia
{
    /// <summary>
    /// Interakční logika pro ProgressbarWindow.xaml
    /// </summary>
    public partial class ProgressbarWindow : Window
    {
        public bool close = false;

        public ProgressbarWindow(Boolean IsIndeterminate = false, Boolean close = false)
        {
            InitializeComponent();
            this.close = close;
            progressBarPrubeh.IsIndeterminate = IsIndeterminate;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With close left false, as in ProgressBarControl's call, Close goes ahead normally.
            e.Cancel = close;
        }
    }
}
