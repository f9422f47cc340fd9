using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for PrefsView.xaml
    /// </summary>
    public partial class PrefsView : UserControl
    {
        public PrefsView()
        {
            InitializeComponent();
        }
    }
}
