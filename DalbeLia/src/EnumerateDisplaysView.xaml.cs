/*
 * Shows a list of displays and the number of the display the app is running on, with its content
 * bound to this control. When the control loads, doIt fills both values from Display, and each
 * setter raises PropertyChanged only when the value changes.
 */
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for EnumerateDisplaysView.xaml
    /// </summary>
    public partial class EnumerateDisplaysView : UserControl, INotifyPropertyChanged, IDoNotCache
    {
        private ObservableCollection<Display> _displays = new ObservableCollection<Display>();
        public ObservableCollection<Display> displays
        {
            get { return _displays; }
            // The comparison is by reference, so assigning a new collection always notifies
            // bindings, even if it holds the same displays.
            set { if (value != _displays) { _displays = value; OnPropertyChanged("displays"); } }
        }


        private int _runningOn = 0;
        public int runningOn
        {
            get { return _runningOn; }
            set { if (value != _runningOn) { _runningOn = value; OnPropertyChanged("runningOn"); } }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }

        public EnumerateDisplaysView()
        {
            InitializeComponent();
            ((FrameworkElement)this.Content).DataContext = this;
            // Loaded fires each time the control enters the visual tree, so the display data is
            // fetched again on every load.
            Loaded += (s, e) =>
            {
                doIt();
            };
        }


        private void doIt()
        {
                displays = new ObservableCollection<Display>(Display.getDisplays());
                runningOn = Display.getRunningOnDisplayNumber();
        }

    }
}
