/*
 * Builds a cached list of the monitors, each with pixel bounds, working area, primary flag,
 * per-monitor DPI scale and display strings for binding. getDisplays sorts screens by device name,
 * measures each screen's scale by briefly showing a small WPF window on it, marks the screen
 * holding the main window's top-left corner, and moves the primary screen to the front.
 * getPrimaryDisplay and getRunningOnDisplayNumber read that array. The first call needs the main
 * window to be shown already, because it reads the main window's presentation source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DalbeLia {

    public class Display : INotifyPropertyChanged {

        #region fields

        /// <summary>
        /// Filled by the first getDisplays call and returned unchanged afterwards, so screens
        /// added, removed or rescaled later are not picked up.
        /// </summary>
        private static Display[] _displays = null;
        private static Display primaryDisplay = null;

        private int _displayNumber = 0;
        private Rectangle _bounds = new Rectangle();
        private Rectangle _workingArea = new Rectangle();
        /// <summary>
        /// Device pixels per device-independent unit on this screen, taken from M11 and M22 of its
        /// transform; 1.5 means 150% scaling.
        /// </summary>
        private double _dpiWidthFactor = 1;
        private double _dpiHeightFactor = 1;
        private bool _isPrimary = false;
        private bool _isRunningOn = false;
        private string _sizeString = string.Empty;
        private string _dpiWidthHeightFactorsString = string.Empty;

        #endregion fields

        #region propeties

        public int displayNumber {
            get {
                return _displayNumber;
            } set {
                if (value == _displayNumber) return;
                _displayNumber = value;
                OnPropertyChanged("displayNumber");
            }
        }

        public Rectangle bounds {
            get {
                return _bounds;
            }
            set {
                if (value == _bounds) return;
                _bounds = value;
                OnPropertyChanged("bounds");
            }

        }

        public Rectangle workingArea {
            get {
                return _workingArea;
            }
            set {
                if (value == _workingArea) return;
                _workingArea = value;
                OnPropertyChanged("workingArea");
            }
        }

        public double dpiWidthFactor {
            get {
                return _dpiWidthFactor;
            }
            set {
                if (value == _dpiWidthFactor) return;
                _dpiWidthFactor = value;
                OnPropertyChanged("dpiWidthFactor");
            }
        }

        public double dpiHeightFactor {
            get {
                return _dpiHeightFactor;
            }
            set {
                if (value == _dpiHeightFactor) return;
                _dpiHeightFactor = value;
                OnPropertyChanged("dpiHeightFactor");
            }
        }

        public bool isPrimary {
            get {
                return _isPrimary;
            }
            set {
                if (value == _isPrimary) return;
                _isPrimary = value;
                OnPropertyChanged("isPrimary");
            }
        }

        public bool isRunningOn {
            get {
                return _isRunningOn;
            }
            set {
                if (value == _isRunningOn) return;
                _isRunningOn = value;
                OnPropertyChanged("isRunningOn");
            }
        }

        public string sizeString {
            get {
                return _sizeString;
            }
            set {
                if (value == _sizeString) return;
                _sizeString = value;
                OnPropertyChanged("sizeString");
            }
        }

        public string dpiWidthHeightFactorsString {
            get {
                return _dpiWidthHeightFactorsString;
            }
            set {
                if (value == _dpiWidthHeightFactorsString) return;
                _dpiWidthHeightFactorsString = value;
                OnPropertyChanged("dpiWidthHeightFactorsString");
            }
        }
        #endregion properties

        #region implement events

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string PropertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        #endregion implement events

        /// <summary>
        /// Returns the cached array when there is one; otherwise builds it, caches it and returns
        /// it, with the primary screen first and the rest in DeviceName order.
        /// </summary>
        public static Display[] getDisplays() {

            if (_displays != null) return _displays;

            List<Display> theDisplays = new List<Display>();
            var displaysSorted = System.Windows.Forms.Screen.AllScreens.OrderBy(s => s.DeviceName).ToArray();

            // WPF window positions are in device-independent units while Screen.Bounds is in
            // device pixels, so the main window's transform converts between them: Left 800 at a
            // scale of 1.5 becomes pixel 1200.
            var toDevice = PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow).CompositionTarget.TransformToDevice;
            var left = (int)(System.Windows.Application.Current.MainWindow.Left * toDevice.M11);
            var top = (int)(System.Windows.Application.Current.MainWindow.Top * toDevice.M22);
            System.Drawing.Point mainWindowUpperLeftCorner = new System.Drawing.Point(left, top);

            foreach ( var s in displaysSorted ) {
                // displayNumber parses only the first digit in DeviceName, so a name ending in
                // DISPLAY12 gives 1, and a name with no digit makes First throw. The string and
                // DPI values set here are overwritten just below.
                Display d = new Display() {
                    displayNumber = int.Parse((from n in s.DeviceName.ToCharArray() where Char.IsDigit(n) select n).First().ToString()),
                    bounds = s.Bounds,
                    workingArea = s.WorkingArea,
                    isPrimary = s.Primary,
                    isRunningOn = s.Bounds.Contains(mainWindowUpperLeftCorner),
                    sizeString = string.Empty,
                    dpiWidthFactor = 1,
                    dpiHeightFactor = 1,
                    dpiWidthHeightFactorsString = string.Empty
                };
                var dpiDisplay = getScreenScalingMatrix(s);
                d.dpiWidthFactor = dpiDisplay.M11;
                d.dpiHeightFactor = dpiDisplay.M22;
                d.dpiWidthHeightFactorsString = dpiDisplay.M11.ToString() + ", " + dpiDisplay.M22.ToString();
                // For bounds at 1920,0 sized 2560 by 1440 with factors 1.5 this gives "1920, 0
                // (2560 X 1440) [1.5, 1.5]", with numbers formatted per the current culture.
                d.sizeString = s.Bounds.X.ToString() + ", " + s.Bounds.Y.ToString() + "  (" + s.Bounds.Width.ToString() + " X " + s.Bounds.Height.ToString() + ") [" + dpiDisplay.M11.ToString() + ", " + dpiDisplay.M22.ToString() + "]";

                theDisplays.Add(d);
            }

            // ensure the PRIMARY display is first in the collection
            Display primaryDisplay = theDisplays.Where(d => d.isPrimary).FirstOrDefault();
            // Moves the primary screen to index 0 so callers can treat the first entry as the
            // primary; with no primary flagged, the DeviceName order stays.
            if ( primaryDisplay != null ) {
                theDisplays.Remove(primaryDisplay);
                theDisplays.Insert(0, primaryDisplay);
            }

            _displays = theDisplays.ToArray();
            return _displays;
        }

        /// <summary>
        /// Finds a screen's own scale, which can differ from the main window's, by showing a
        /// temporary 60 by 60 window on it, reading that window's device transform once it is
        /// shown, and closing it again.
        /// </summary>
        private static Matrix getScreenScalingMatrix(System.Windows.Forms.Screen screen) {
            var matrix = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
            Window w = new Window();
            w.Owner = Application.Current.MainWindow;
            // Converts the screen's pixel origin to device-independent units with the main
            // window's scale and adds 20 units so the window lands inside the target screen rather
            // than on its edge.
            w.Left = screen.Bounds.X / matrix.M11 + 20;
            w.Top = screen.Bounds.Y / matrix.M22 + 20;
            w.Width = 60;
            w.Height = 60;
            w.Show();
            matrix = PresentationSource.FromVisual(w).CompositionTarget.TransformToDevice;

            w.Close();
            return matrix;
        }

        /// <summary>
        /// Caches the first display flagged primary on the first call; First throws if no screen is
        /// flagged.
        /// </summary>
        public static Display getPrimaryDisplay() {
            if ( primaryDisplay == null )
                primaryDisplay = getDisplays().Where(d => d.isPrimary).First();

            return primaryDisplay;
        }

        /// <summary>
        /// Returns 0 when no screen contains the main window's corner: reading displayNumber on the
        /// null result throws and the empty catch swallows it. Any exception from getDisplays also
        /// yields 0.
        /// </summary>
        public static int getRunningOnDisplayNumber() {
            int displayNumber = 0;
            try {
                displayNumber = getDisplays().Where(d => d.isRunningOn).FirstOrDefault().displayNumber;
            } catch { }
            return displayNumber;
        }
    }
}
