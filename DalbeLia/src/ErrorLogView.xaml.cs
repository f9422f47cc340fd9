using System.Windows;
using System.Windows.Controls;
using DalbeLia.Model;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for ErrorLogView.xaml
    /// </summary>
    public partial class ErrorLogView : UserControl
    {
        public ErrorLogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows a report's whole message in the text viewer, where it can be copied.
        /// </summary>
        private void doViewMessage(object sender, RoutedEventArgs e)
        {
            ErrorLog log = (ErrorLog)((FrameworkElement)sender).DataContext;
            var win = new WinShowTextMessage(log.Msg, log.FullName, false);
            win.Owner = Window.GetWindow(this);
            win.ShowDialog();
        }
    }
}
