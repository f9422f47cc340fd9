/*
 * Code-behind for a WPF user control that carries the IDoNotCache marker and takes all its content
 * from XAML.
 */
using System.Windows;
using System.Windows.Controls;
using peltefen;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for AwardsByPhotographerChartView.xaml
    /// </summary>
    public partial class AwardsByPhotographerChartView : UserControl, IDoNotCache
    {
        public AwardsByPhotographerChartView()
        {
            // Creates the elements declared in the markup.
            InitializeComponent();
        }
    }
}
