/*
 * Shows the displays returned by Display.getDisplays in a user control whose XAML binds to two
 * dependency properties on the control itself. The list and its count are filled when the control
 * loads, not when it is constructed.
 */
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for DisplayInfoView.xaml
    /// </summary>
    public partial class DisplayInfoView : UserControl, IDoNotCache
    {
        public ObservableCollection<Display> displays
        {
            get { return (ObservableCollection<Display>)GetValue(displaysProperty); }
            set { SetValue(displaysProperty,value); }
        }

        public int numDisplays
        {
            get { return (int)GetValue(numDisplaysProperty); }
            set { SetValue(numDisplaysProperty, value); }
        }

        public static readonly DependencyProperty displaysProperty =
                DependencyProperty.Register("displays",
                typeof(ObservableCollection<Display>), typeof(DisplayInfoView),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty numDisplaysProperty =
                DependencyProperty.Register("numDisplays",
                typeof(int), typeof(DisplayInfoView),
                new FrameworkPropertyMetadata(0));

        public DisplayInfoView()
        {
            InitializeComponent();

            ((FrameworkElement)Content).DataContext = this;
            // Loaded can fire again when the control is re-added to a visual tree, and each time
            // the collection is rebuilt and replaced.
            Loaded += (s, e) =>
               {
                   loadInfo();
               };
        }

        private void loadInfo()
        {
            displays = new ObservableCollection<Display>(Display.getDisplays());
            // The count is copied once, so later changes to the collection do not update
            // numDisplays.
            numDisplays = displays.Count;

            int pp = displays[0].displayNumber;
        }
    }
}
