/*
 * Modal message window with selectable buttons, optional print and copy actions, and drag-to-move.
 * Callers use a static Show overload, which builds the window, makes it topmost and owned by the
 * application's main window, blocks in ShowDialog and then returns Result. createButtons adds one
 * Button per choice and stores its WinPopupResult in Tag. doButtonClick copies that Tag into
 * Result and closes the window, so Result stays None if the window closes any other way. The
 * parameterized constructors bind the content root to the window itself.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using GalaSoft;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace DalbeLia {
   public partial class WinPopupMessage : Window, INotifyPropertyChanged {
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string PropertyName) {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        #endregion

        #region Properties & Variables
        string _Message = string.Empty;
        public string Message {
            get { return _Message; }
            set { if (value != _Message) { _Message = value; OnPropertyChanged("Message"); } }
        }

        bool _showPrintButtons = true;
        public bool showPrintButtons {
            get { return _showPrintButtons; }
            set { if (value != _showPrintButtons) { _showPrintButtons = value; OnPropertyChanged("showPrintButtons"); } }
        }

        FontWeight _fontWeight = FontWeights.Normal;
        public FontWeight fontWeight {
            get { return _fontWeight; }
            set { if (value != _fontWeight) { _fontWeight = value; OnPropertyChanged("fontWeight"); } }
        }

        double _fontSize = 12;
        public double fontSize {
            get { return _fontSize; }
            set { if (value != _fontSize) { _fontSize = value; OnPropertyChanged("fontSize"); } }
        }
        /// <summary>
        /// Raises no change notification; Show reads Result only after ShowDialog returns.
        /// </summary>
        WinPopupResult _Result = WinPopupResult.None;
        public WinPopupResult Result {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// Recomputed from the primary display on every read: 80% of its height here and 60% of its
        /// width below. Neither raises a change notification.
        /// </summary>
        public double MaxScreenHeight {
            get { return Display.getPrimaryDisplay().bounds.Height * 0.8; }
        }
        public double MaxScreenWidth {
            get { return Display.getPrimaryDisplay().bounds.Width * 0.6; }
        }
        #endregion

        #region static Show method
        /// <summary>
        /// Each overload follows the same order: build, set Owner, set Topmost, ShowDialog, read
        /// Result. Overloads without a ShowPrintButtons argument pass true.
        /// </summary>
        public static WinPopupResult Show(string Message, WinPopupButtons Buttons) {
            WinPopupMessage wpm = new WinPopupMessage(Message, Buttons, string.Empty, true);
            wpm.Owner = Application.Current.MainWindow;
            wpm.Topmost = true;
            wpm.ShowDialog();
            return wpm.Result;
        }
        public static WinPopupResult Show(string Message, WinPopupButtons Buttons, bool ShowPrintButtons) {
            WinPopupMessage wpm = new WinPopupMessage(Message, Buttons, string.Empty, ShowPrintButtons);
            // Only this overload ignores an exception from assigning Owner and still shows the
            // dialog, which is then unowned.
            try {
                wpm.Owner = Application.Current.MainWindow;
            } catch { }
            wpm.Topmost = true;
            wpm.ShowDialog();
            return wpm.Result;
        }
        public static WinPopupResult Show(string Message, WinPopupButtons Buttons, string Title) {
            WinPopupMessage wpm = new WinPopupMessage(Message, Buttons, Title, true);
            wpm.Owner = Application.Current.MainWindow;
            wpm.Topmost = true;
            wpm.ShowDialog();
            return wpm.Result;
        }
        public static WinPopupResult Show(string Message, WinPopupButtons Buttons, string Title, bool ShowPrintButtons) {
            WinPopupMessage wpm = new WinPopupMessage(Message, Buttons, Title, ShowPrintButtons);
            wpm.Owner = Application.Current.MainWindow;
            wpm.Topmost = true;
            wpm.ShowDialog();
            return wpm.Result;
        }
        public static WinPopupResult Show(string Message, WinPopupButtons Buttons, string Title, bool ShowPrintButtons, bool Bold, double FontSize) {
            WinPopupMessage wpm = new WinPopupMessage(Message, Buttons, Title, ShowPrintButtons, Bold, FontSize);
            wpm.Owner = Application.Current.MainWindow;
            wpm.Topmost = true;
            wpm.ShowDialog();
            return wpm.Result;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Only loads the XAML; it sets no DataContext and adds no buttons.
        /// </summary>
        private WinPopupMessage() { 
            InitializeComponent(); }

        private WinPopupMessage(string Message, WinPopupButtons Buttons, string Title, bool ShowPrintButtons) {
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            // Caps the window at 90% of the primary display's height and 80% of its width.
            this.MaxHeight = Display.getPrimaryDisplay().bounds.Height * 0.9;
            this.MaxWidth = Display.getPrimaryDisplay().bounds.Width * 0.8;
            this.Title = Title;
            this.Message = Message;
            showPrintButtons = ShowPrintButtons;
            createButtons(Buttons);
        }

        /// <summary>
        /// Unlike the other constructor, this one sets no MaxHeight or MaxWidth and writes the font
        /// straight to txt, so the fontWeight and fontSize properties keep their defaults.
        /// </summary>
        private WinPopupMessage(string Message, WinPopupButtons Buttons, string Title, bool ShowPrintButtons, bool Bold, double FontSize) {
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            this.Title = Title;
            this.Message = Message;
            showPrintButtons = ShowPrintButtons;
            txt.FontWeight = Bold ? FontWeights.Bold : FontWeights.Normal;
            txt.FontSize = FontSize;
            createButtons(Buttons);
        }
        #endregion
        
        #region private methods
        
        /// <summary>
        /// IsDefault lets Enter activate the button and IsCancel lets Esc activate it. Tag carries
        /// the result that doButtonClick reads back.
        /// </summary>
        private Button createButton(string Text, WinPopupResult Result, bool IsDefaultButton, bool isCancelButton) {

            Button btn = new Button();
            btn.Content = Text;
            btn.Tag = Result;
            btn.Click += new RoutedEventHandler(doButtonClick);
            btn.IsDefault = IsDefaultButton;
            btn.IsCancel = isCancelButton;

            return btn;
        }

        void doButtonClick(object sender, RoutedEventArgs e) {
            // Unboxes the WinPopupResult stored in Tag by createButton.
            Result = (WinPopupResult)((Button)sender).Tag;         
            this.Close();
        }
        void doPrint(object sender, RoutedEventArgs e) {
            // Passes the untrimmed message, while copying to the clipboard trims it.
            PrintText.Print(Message);
        }
        void doCopyToClipboard(object sender, RoutedEventArgs e) {
            Clipboard.SetData(DataFormats.Text, Message.Trim());
        }

        void doDrag(object sender, MouseButtonEventArgs e) {
            // Only a left-button press starts a window drag, and any exception from DragMove is
            // swallowed.
            if (e.ChangedButton == MouseButton.Left) {
                try { DragMove(); } catch { }
            }
        }
        
        /// <summary>
        /// In each case the first button is the default and the second, when present, is the cancel
        /// button. Close reports WinPopupResult.None, the same as closing the window without a
        /// button. Any value not listed adds no button.
        /// </summary>
        private void createButtons(WinPopupButtons Buttons) {
            switch (Buttons) {
                case WinPopupButtons.OK:
                    spButtons.Children.Add(createButton("Ok", WinPopupResult.OK, true, false));
                    break;
                case WinPopupButtons.OkCancel:
                    spButtons.Children.Add(createButton("Ok", WinPopupResult.OK, true, false));
                    spButtons.Children.Add(createButton("Cancel", WinPopupResult.Cancel, false, true));
                    break;
                case WinPopupButtons.YesNo:
                    spButtons.Children.Add(createButton("Yes", WinPopupResult.Yes, true, false));
                    spButtons.Children.Add(createButton("No", WinPopupResult.No, false, true));
                    break;
                case WinPopupButtons.Close:
                    spButtons.Children.Add(createButton("Close", WinPopupResult.None, true, false));
                    break;
            }

        }
        #endregion
    }
}
