/*
 * Asks the server to retrieve the password for an email address and shows the server's reply in
 * place of the input controls. The retrieve command is enabled only for a non-empty, valid
 * address. Running it calls the service once and puts either the reply or a connection error into
 * msg. It then hides the action area and shows the message area, so the window moves one way, from
 * input to result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using DalbeLia.Model;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for WinRetrievePassword.xaml
    /// </summary>
    public partial class WinRetrievePassword : Window, INotifyPropertyChanged
    {
        #region property handler
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }

        private string _email = string.Empty;
        public string email
        {
            get { return _email; }
            set
            {
                if (value != _email)
                {
                    _email = value;
                    OnPropertyChanged("email");
                }
            }
        }

        private string _msg = string.Empty;

        public string msg
        {
            get { return _msg; }
            set
            {
                if (value != _msg)
                {
                    _msg = value;
                    OnPropertyChanged("msg");
                }
            }
        }

        /// <summary>
        /// actionVisibility and messageVisibility start opposite to each other and are swapped
        /// together only after a retrieval attempt.
        /// </summary>
        private Visibility _actionVisibility = Visibility.Visible;

        public Visibility actionVisibility
        {
            get { return _actionVisibility; }
            set
            {
                if (value != _actionVisibility)
                {
                    _actionVisibility = value;
                    OnPropertyChanged("actionVisibility");
                }
            }
        }

        private Visibility _messageVisibility = Visibility.Collapsed;

        public Visibility messageVisibility
        {
            get { return _messageVisibility; }
            set
            {
                if (value != _messageVisibility)
                {
                    _messageVisibility = value;
                    OnPropertyChanged("messageVisibility");
                }
            }
        }
        #endregion

        public WinRetrievePassword(string email)
        {
            // Set before InitializeComponent so the field is already filled when the window's
            // bindings first read it.
            this.email = email;
            InitializeComponent();
        }

        private void canRetrievePassword(object sender, CanExecuteRoutedEventArgs e)
        {
            // The empty check runs first, so IsValidEmail is never called on a null or empty
            // address.
            e.CanExecute = !string.IsNullOrEmpty(email) && email.IsValidEmail();
        }

        private void doRetrievePassword(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The using block disposes the client whether the call returns or throws, and a
                // failure during disposal also lands in the catch below.
                using (WcfJson.WcfJsonClient client = ServiceClient.client)
                {
                    msg = client.RetrievePassword(XferKey.GenKey(), email);
                }
            }
            catch
            {
                // Any exception from getting the client, making the call or disposing the client
                // shows this single message.
                msg = "Can't connect to server";
            }
            // Runs after success and failure alike, so the input area is hidden even when the
            // server could not be reached.
            actionVisibility = Visibility.Collapsed;
            messageVisibility = Visibility.Visible;
        }

        private void doClose(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }
    }
}
