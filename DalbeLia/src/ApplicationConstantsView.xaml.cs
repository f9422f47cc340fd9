using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for ApplicationConstantsView.xaml
    /// </summary>
    public partial class ApplicationConstantsView : UserControl
    {
        public ApplicationConstantsView()
        {
            InitializeComponent();
        }
    }
}
