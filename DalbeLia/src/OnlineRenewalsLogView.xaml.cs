using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for OnlineRenewalsLogView.xaml
    /// </summary>
    public partial class OnlineRenewalsLogView : UserControl
    {
        public OnlineRenewalsLogView()
        {
            InitializeComponent();
        }
    }
}
