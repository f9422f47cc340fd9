/*
 * Holds one row of a contest's results: a Score, the pictures sharing it, a scoreSortOrder number,
 * a selection flag and three flags for which score actions the row allows. Each setter goes
 * through MvvmLight's Set, which stores the value and raises PropertyChanged under the matching
 * name constant only when the value changed.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace DalbeLia.Model
{
    /// <summary>
    /// The pictures of a contest that share one score, listed as one row.
    /// </summary>
    public class ScoreWithPictures : ObservableObject
    {
        /// <summary>
        /// These name strings must equal the property names, or bound views miss the change.
        /// </summary>
        public const string scorePropertyName = "score";
        private Score _score = new Score();
        public Score score { get { return _score; } set { Set(scorePropertyName, ref _score, value); } }

        public const string picturesPropertyName = "pictures";
        private List<Picture> _pictures = new List<Picture>();
        /// <summary>
        /// Set compares lists by reference, so changing this list in place raises no notification;
        /// assigning a new list does.
        /// </summary>
        public List<Picture> pictures { get { return _pictures; } set { Set(picturesPropertyName, ref _pictures, value); } }

        public const string scoreSortOrderPropertyName = "scoreSortOrder";
        private int _scoreSortOrder = 0;
        public int scoreSortOrder { get { return _scoreSortOrder; } set { Set(scoreSortOrderPropertyName, ref _scoreSortOrder, value); } }

        public const string isSelectedPropertyName = "isSelected";
        private bool _isSelected = false;
        public bool isSelected { get { return _isSelected; } set { Set(isSelectedPropertyName, ref _isSelected, value); } }

        public const string canScorePropertyName = "canScore";
        private bool _canScore = false;
        public bool canScore { get { return _canScore; } set { Set(canScorePropertyName, ref _canScore, value); } }

        public const string canRescorePropertyName = "canRescore";
        private bool _canRescore = false;
        public bool canRescore { get { return _canRescore; } set { Set(canRescorePropertyName, ref _canRescore, value); } }

        public const string canAssignAwardPropertyName = "canAssignAward";
        private bool _canAssignAward = false;
        public bool canAssignAward { get { return _canAssignAward; } set { Set(canAssignAwardPropertyName, ref _canAssignAward, value); } }
    }
}
