/*
 * Holds one keystroke user's session ID, judge name and number, text and accepted flag as bindable
 * properties. Each setter ignores an unchanged value and otherwise raises PropertyChanged with the
 * property's name.
 */
using System.ComponentModel;

namespace DalbeLia {
    /// <summary>
    /// The names passed to OnPropertyChanged must match the property names exactly, because
    /// bindings match change notifications by name.
    /// </summary>
    public class NetworkKeystrokeUser : INotifyPropertyChanged {
        #region fields

        /// <summary>
        /// String fields start empty rather than null, so bound text shows nothing until set.
        /// </summary>
        private string _SessionID = string.Empty;
        private string _JudgeName = string.Empty;
        private int _JudgeNumber = 0;
        private string _txt = string.Empty;
        private bool _isAccepted = false;

        #endregion fields

        #region properties

        public string SessionID {
            get {
                return _SessionID;
            } set {
                if ( value == _SessionID ) return;
                _SessionID = value;
                OnPropertyChanged("SessionID");
            }
        }

        public string JudgeName {
            get {
                return _JudgeName;
            } set {
                if ( value == _JudgeName ) return;
                _JudgeName = value;
                OnPropertyChanged("JudgeName");
            }
        }

        public int JudgeNumber {
            get {
                return _JudgeNumber;
            } set {
                if ( value == _JudgeNumber ) return;
                _JudgeNumber = value;
                OnPropertyChanged("JudgeNumber");
            }
        }

        public string txt {
            get {
                return _txt;
            } set {
                if ( value == _txt ) return;
                _txt = value;
                OnPropertyChanged("txt");
            }
        }

        public bool isAccepted {
            get {
                return _isAccepted;
            } set {
                if ( value == _isAccepted ) return;
                _isAccepted = value;
                OnPropertyChanged("isAccepted");
            }
        }

        #endregion propeties

        #region implement events

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when at least one handler is subscribed.
        /// </summary>
        protected void OnPropertyChanged(string PropertyName) {
            if ( PropertyChanged != null )
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }

        #endregion implement events
    }
}
