using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for EditOrgsView.xaml
    /// </summary>
    public partial class EditOrgsView : UserControl
    {
        public EditOrgsView()
        {
            InitializeComponent();
        }
    }
}
