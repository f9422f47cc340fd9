/*
 * Displays two 17-step gray ramps and a set of nested sizes derived from the window, and closes on
 * the first mouse-button or key release. The constructor builds the ramps as BK items in two bound
 * collections, with the content root bound to the window itself. When the window has loaded,
 * showWindow places it through WindowUtils, choosing the monitor from the
 * UseSecondMonitorForScoring preference, and then derives sz through sz4 and blockSize from the
 * window's actual size.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Printing;
using System.Media;

using GalaSoft;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalbeLia.Model;


namespace DalbeLia {
    public partial class WinFocusScreen : Window, INotifyPropertyChanged {
        const double strokeWidth = 4;
        #region INotifyPropertyChanged Members

        protected void OnPropertyChanged(string PropertyName) {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        #endregion

        private readonly IDataService _dataService = DataService.ds;

        #region Properties & Variables

        ObservableCollection<BK> _blocks1 = null;
        public ObservableCollection<BK> blocks1 {
            get { return _blocks1; }
            set { if (value != _blocks1) { _blocks1 = value; OnPropertyChanged("blocks1"); } }
        }

        ObservableCollection<BK> _blocks2 = null;
        public ObservableCollection<BK> blocks2 {
            get { return _blocks2; }
            set { if (value != _blocks2) { _blocks2 = value; OnPropertyChanged("blocks2"); } }
        }

        double _blockSize = 20;
        public double blockSize {
            get { return _blockSize; }
            set { if (value != _blockSize) { _blockSize = value; OnPropertyChanged("blockSize"); } }
        }

        string _szString = string.Empty;
        public string szString {
            get { return _szString; }
            set { if (value != _szString) { _szString = value; OnPropertyChanged("szString"); } }
        }

        string _version = null;
        public string version {
            get { return _version; }
            set { if (value != _version) { _version = value; OnPropertyChanged("version"); } }
        }
        double _sz = 100;
        public double sz {
            get { return _sz; }
            set { if (value != _sz) { _sz = value; OnPropertyChanged("sz"); } }
        }
        double _sz1 = 100;
        public double sz1 {
            get { return _sz1; }
            set { if (value != _sz1) { _sz1 = value; OnPropertyChanged("sz1"); } }
        }
        double _sz2 = 100;
        public double sz2 {
            get { return _sz2; }
            set { if (value != _sz2) { _sz2 = value; OnPropertyChanged("sz2"); } }
        }
        double _sz3 = 100;
        public double sz3 {
            get { return _sz3; }
            set { if (value != _sz3) { _sz3 = value; OnPropertyChanged("sz3"); } }
        }
        double _sz4 = 100;
        public double sz4 {
            get { return _sz4; }
            set { if (value != _sz4) { _sz4 = value; OnPropertyChanged("sz4"); } }
        }
        #endregion

        public WinFocusScreen() {
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            version = Utils.Version;

            // Releasing any mouse button anywhere on the window, or releasing any key, closes it.
            this.MouseUp += (s, e) => { Close(); };
            this.KeyUp += (s, e) => { Close(); };
            // Sizing waits for Loaded because ActualWidth and ActualHeight are 0 before the first
            // layout pass.
            this.Loaded += (s, e) => { showWindow(); };

            #region generate blocks1 and blocks2

            blocks1 = new ObservableCollection<BK>();
            blocks2 = new ObservableCollection<BK>();
            // tt is the step count and x runs from 0 to 16, so blocks1 goes from black (0) to
            // white (255) and blocks2 holds the complement at each index.
            for (int tt = 17, x = 0; x < tt; x++) {
                // Each step is 255/16 = 15.9375 and the cast truncates, so x = 1 gives 15, x = 8
                // gives 127 and x = 16 gives 255. Because of the truncation blocks2 is not blocks1
                // reversed: index 1 of blocks2 is 240, while index 15 of blocks1 is 239.
                int grayI = ((int)(x * 255.0 / (tt - 1)));
                int grayI2 = 255 - grayI;
                byte b = (byte)grayI;
                byte b2 = (byte)(255 - b);

                blocks1.Add(new BK(new SolidColorBrush(Color.FromRgb(b, b, b)), grayI));
                blocks2.Add(new BK(new SolidColorBrush(Color.FromRgb(b2, b2, b2)), grayI2));
            }
            #endregion
        }

        /// <summary>
        /// The window's actual size is read only after WindowUtils has set its size and position,
        /// and szString keeps the string that call returns.
        /// </summary>
        private void showWindow() {
            szString = WindowUtils.setWindowSizeAndPosition(this, _dataService.GetPrefs().UseSecondMonitorForScoring);

            // Each level is 90% of the previous one, starting from the shorter side. For a 1000 x
            // 800 window: sz 800, sz1 720, sz2 648, sz3 583.2, sz4 524.88.
            sz = Math.Min(this.ActualWidth, this.ActualHeight);
            sz1 = sz * 0.9;
            sz2 = sz1 * 0.9;
            sz3 = sz2 * 0.9;
            sz4 = sz3 * 0.9;
            // 17 matches the ramp length, so 17 blocks of this size span 90% of sz4. With the
            // example above, blockSize is about 27.79.
            blockSize = sz4 * 0.9 / 17;
        }

        #region BK subclass

        /// <summary>
        /// Ramp item: a brush plus the integer gray level (0 to 255) used for all three of its
        /// color channels.
        /// </summary>
        public class BK : INotifyPropertyChanged {
            #region INotifyPropertyChanged Members

            protected void OnPropertyChanged(string PropertyName) {
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
            #endregion

            #region Properties & Variables

            Brush _bb = null;
            public Brush bb {
                get { return _bb; }
                set { if (value != _bb) { _bb = value; OnPropertyChanged("bb"); } }
            }

            int _val = 0;
            public int val {
                get { return _val; }
                set { if (value != _val) { _val = value; OnPropertyChanged("val"); } }
            }

            #endregion

            /// <summary>
            /// Assigns through the properties, so PropertyChanged fires here, but no handler can be
            /// attached yet.
            /// </summary>
            public BK(Brush bb, int val) {
                this.bb = bb;
                this.val = val;
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
