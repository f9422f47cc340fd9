/*
 * Code-behind for a WPF user control whose content is defined entirely in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using DalbeLia.ViewModel;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for AwardsByDateChartView.xaml
    /// </summary>
    public partial class AwardsByDateChartView : UserControl, IDoNotCache
    {
        public AwardsByDateChartView()
        {
            // Builds the element tree declared in the XAML.
            InitializeComponent();
        }
    }
}
