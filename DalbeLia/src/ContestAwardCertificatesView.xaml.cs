/*
 * Code-behind for a WPF user control with no members besides a constructor that loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for ContestAwardCertificatesView.xaml
    /// </summary>
    public partial class ContestAwardCertificatesView : UserControl, IDoNotCache
    {
        public ContestAwardCertificatesView()
        {
            InitializeComponent();
        }
    }
}
