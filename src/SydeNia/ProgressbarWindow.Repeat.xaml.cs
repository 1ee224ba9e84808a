/*
 * Hosts the progress bar and labels used by ProgressBarControl. Constructor flags choose
 * indeterminate mode and whether closing is blocked.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SydeNia
{
    /// <summary>
    /// Interaction logic for ProgressbarWindow.xaml
    /// </summary>
    public partial class ProgressbarWindow : Window
    {
        public bool close;
        public ProgressbarWindow(bool IsIndeterminate = false, bool close = false)
        {
            InitializeComponent();
            this.close = close;
            progressBarPrubeh.IsIndeterminate = IsIndeterminate;
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // With close set to true, every close request is cancelled. ProgressBarControl uses
            // the default false, so its Close works.
            e.Cancel = close;
        }
    }
}
