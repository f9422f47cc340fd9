using System;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace DalbeLia {
    /// <summary>
    /// Interaction logic for WinShowTextMessage.xaml
    /// </summary>
    public partial class WinShowTextMessage : Window, INotifyPropertyChanged {

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string PropertyName) {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        #endregion

        string _DisplayMessage = string.Empty;
        public string DisplayMessage {
            get { return _DisplayMessage; }
            set { if (value != _DisplayMessage) { _DisplayMessage = value; OnPropertyChanged("DisplayMessage"); } }
        }

        #region Constructors
        private WinShowTextMessage() {
            this.InitializeComponent();
        }
        /// <summary>If MessageIsFilePath = true, Message contains the file name to open, otherwise Message contains the message to write to screen</summary>
        public WinShowTextMessage(string Message, bool MessageIsFilePath) {
            this.InitializeComponent();
            // File.Exists is false for a missing file, a null, empty or invalid path, or a path
            // without permission. DisplayMessage then names the file that could not be found.
            if (MessageIsFilePath) {
                if (File.Exists(Message)) {
                    // Reads the whole file at once. The encoding is taken from a byte-order mark,
                    // else UTF-8.
                    DisplayMessage = File.ReadAllText(Message);
                } else {
                    DisplayMessage = "File not found: " + Message;
                }
            } else {
                DisplayMessage = Message;
            }
        }

        /// <summary>If MessageIsFilePath = true, Message contains the file name to open, otherwise Message contains the message to write to screen</summary>
        public WinShowTextMessage(string Message, string Title, bool MessageIsFilePath) {
            InitializeComponent();
            this.Title = Title;

            // Same rules as the two-argument constructor, apart from the Title.
            if (MessageIsFilePath) {
                if (File.Exists(Message)) {
                    DisplayMessage = File.ReadAllText(Message);
                } else {
                    DisplayMessage = "File not found: " + Message;
                }
            } else {
                DisplayMessage = Message;
            }
        }
        #endregion

        private void doCopyToClipboard(object sender, RoutedEventArgs e) {
            // Copies the text without leading or trailing whitespace.
            Clipboard.SetData(DataFormats.Text, DisplayMessage.Trim());
        }
        private void doClose(object sender, RoutedEventArgs e) {
            this.Close();
        }
    }
}
