using System.Windows.Controls;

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
    }
}
