/*
 * Holds one judge's verdict on a picture as bindable email, name, numeric score, disqualification
 * flag and comments. ScoreString and ToString format that verdict for display.
 */
using System.ComponentModel;

namespace DalbeLia {
    public class PictureScoreForJudge : INotifyPropertyChanged {

        #region fields

        private string _JudgeEmail = string.Empty;
        private string _JudgeFullName = string.Empty;
        /// <summary>
        /// -1 marks that no score has been given; ScoreString shows any value of -1 or lower as
        /// None.
        /// </summary>
        private int _NumericScore = -1;
        private bool _IsDisqualified = false;
        private string _Comments = string.Empty;

        #endregion fields

        #region properties

        public string JudgeEmail {
            get {
                return _JudgeEmail;
            } set {
                if ( value == _JudgeEmail ) return;
                _JudgeEmail = value;
                OnPropertyChanged("JudgeEmail");
            }
        }

        public string JudgeFullName {
            get {
                return _JudgeFullName;
            } set {
                if ( value == _JudgeFullName ) return;
                _JudgeFullName = value;
                OnPropertyChanged("JudgeFullName");
            }
        }

        public int NumericScore {
            get {
                return _NumericScore;
            } set {
                if ( value == _NumericScore ) return;
                _NumericScore = value;
                OnPropertyChanged("NumericScore");
            }
        }

        public bool IsDisqualified {
            get {
                return _IsDisqualified;
            } set {
                if ( value == _IsDisqualified ) return;
                _IsDisqualified = value;
                OnPropertyChanged("IsDisqualified");
            }
        }

        public string Comments {
            get {
                return _Comments;
            } set {
                if ( value == _Comments ) return;
                _Comments = value;
                OnPropertyChanged("Comments");
            }
        }

        /// <summary>
        /// Disqualification wins over any score, then a missing score; otherwise the score is
        /// formatted to two decimals and passed through NumberConverter. No PropertyChanged is
        /// raised for ScoreString, so bindings to it refresh only when they read it again.
        /// </summary>
        public string ScoreString {
            get {
                string score = string.Empty;
                if ( IsDisqualified )
                    score = "Disqualified";
                else if ( NumericScore <= -1 )
                    score = "None";
                else
                    score = NumericScore.ToString("n2").NumberConverter();
                return score;
            }
        }

        #endregion properties

        /// <summary>
        /// Gives the judge's name followed by "(None)" for an unscored entry or "(Disqualified)"
        /// when the entry is flagged.
        /// </summary>
        public override string ToString() {
            return JudgeFullName + " (" + ScoreString + ")";
        }

        #region implement events

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised with the exact property name, which WPF bindings use to decide which targets to
        /// refresh.
        /// </summary>
        protected void OnPropertyChanged(string PropertyName) {
            if ( PropertyChanged != null )
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }

        #endregion implement events
    }
}
