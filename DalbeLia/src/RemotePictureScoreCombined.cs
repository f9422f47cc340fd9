/*
 * Groups all judges' scores for one picture in one contest, builds a multi-line score and comment
 * text from them, and combines them into a single total or average string. calculateScoreString
 * reads Scores directly, so Scores must be set before it is called, while
 * longScoreAndCommentString accepts a null Scores.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace DalbeLia {

    public class RemotePictureScoreCombined : INotifyPropertyChanged {

        #region fields
        private string _ContestID = string.Empty;
        private string _PictureID = string.Empty;
        private ObservableCollection<PictureScoreForJudge> _Scores = null;
        #endregion fields

        #region properties

        public string ContestID {
            get {
                return _ContestID;
            }
            set {
                if ( value == _ContestID ) return;
                _ContestID = value;
                OnPropertyChanged("ContestID");
            }
        }

        public string PictureID {
            get {
                return _PictureID;
            }
            set {
                if ( value == _PictureID ) return;
                _PictureID = value;
                OnPropertyChanged("PictureID");
            }
        }

        /// <summary>
        /// Replacing the collection raises Scores, but adding or removing items inside it raises no
        /// notification for longScoreAndCommentString.
        /// </summary>
        public ObservableCollection<PictureScoreForJudge> Scores {
            get {
                return _Scores;
            }
            set {
                if ( value == _Scores ) return;
                _Scores = value;
                OnPropertyChanged("Scores");
            }
        }

        /// <summary>
        /// Each judge gets a blank line, a name-and-score line and, when present, a comments line.
        /// Trim removes the leading blank line and the trailing newline, and a null Scores gives an
        /// empty string.
        /// </summary>
        public string longScoreAndCommentString {
            get {
                StringBuilder theString = new StringBuilder();
                if ( Scores != null ) {
                    foreach ( PictureScoreForJudge s in Scores ) {
                        theString.AppendLine(string.Empty);
                        theString.AppendLine(s.JudgeFullName + "  " + s.ScoreString);
                        if ( !string.IsNullOrEmpty(s.Comments) )
                            theString.AppendLine(s.Comments);
                    }
                }

                return theString.ToString().Trim();
            }
        }

        #endregion properties

        public override string ToString() {
            return longScoreAndCommentString;
        }

        #region implement events

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string PropertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        #endregion implement events

        #region misc

        /// <summary>
        /// Any disqualified judge makes the whole result Disqualified. Otherwise, for scores 8, 0,
        /// 6 and an unscored -1: scoreSum is 14, zeroScoreCount is 1 and divisor is 2. An average
        /// ignoring zeros gives 7.00, and an average counting zeros gives 14/3 = 4.67. A sum
        /// ignoring zeros scales 14 by 3/2, as if the zero were replaced by the average of the
        /// others, giving 21.00, and a plain sum gives 14.00.
        /// </summary>
        public string calculateScoreString(bool ignoreZeroScores, bool useAverage) {
            string sum = string.Empty;

            // disqualification test
            if ( Scores.Where(s => s.IsDisqualified).Count() != 0 ) {
                sum = "Disqualified";
            } else {
                // add up scores
                double scoreSum = Scores.Where(a => !a.IsDisqualified && a.NumericScore != -1).Sum(a => a.NumericScore);

                // track score 0
                int zeroScoreCount = Scores.Where(s => s.NumericScore == 0 && !s.IsDisqualified).Count();

                // how many scores per picture?
                int divisor = Scores.Where(s => s.NumericScore != -1).Count() - zeroScoreCount;

                // calculate total value
                if ( useAverage ) {
                    // Divides only by the non-zero scores, so a zero does not pull the average
                    // down.
                    if ( ignoreZeroScores ) {
                        if ( divisor == 0 ) {
                            // No entry has a non-zero score, so the result is 0 instead of a division by
                            // zero.
                            scoreSum = 0;
                        } else {
                            scoreSum = scoreSum / divisor;
                        }
                    } else {
                        // flip zero scores as needed - zero scores not ignored
                        if ( divisor == 0 ) {
                            // divisor 0 means every scored entry is zero or there are none, so the
                            // average is 0 either way.
                            scoreSum = 0;
                        } else {
                            // how many scores?
                            int scoreCount = Scores.Where(s => !s.IsDisqualified && s.NumericScore != -1).Count();

                            if ( scoreCount == 0 )
                                scoreSum = 0;
                            else
                                scoreSum = scoreSum / scoreCount;
                        }
                    }
                } else {
                    // flip zero scores as needed
                    if ( ignoreZeroScores && zeroScoreCount != 0 && divisor != 0 )
                        scoreSum *= ((double)(divisor + zeroScoreCount) / (double)divisor);
                }

                // Formats with two decimals and group separators for the current culture before
                // NumberConverter is applied.
                sum = scoreSum.ToString("n2").NumberConverter();
            }

            return sum;
        }


        #endregion misc

    }
}
