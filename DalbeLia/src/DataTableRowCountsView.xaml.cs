/*
 * Code-behind for a WPF user control whose only logic is loading its XAML layout on construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for DataTableRowCountsView.xaml
    /// </summary>
    public partial class DataTableRowCountsView : UserControl, IDoNotCache
    {


        public DataTableRowCountsView()
        {
            // Loads the XAML and connects its named elements, which stay null until this call
            // runs.
            this.InitializeComponent();
        }
    }
}
