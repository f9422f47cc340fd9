using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// The contests page; its view model is a ContestsViewModel.
    /// </summary>
    public partial class ContestsView : UserControl
    {
        public ContestsView()
        {
            InitializeComponent();
        }
    }
}
