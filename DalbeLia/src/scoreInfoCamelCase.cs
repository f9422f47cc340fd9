using DalbeLia.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace DalbeLia
{
    /// <summary>
    /// One score or award that a report can be limited to, with a check box. Pictures are
    /// matched to it by scoreString, which is score.ToString(). Not the PascalCase ScoreInfo,
    /// which is a remote judge's progress.
    /// </summary>
    public class scoreInfo : ObservableObject
    {
        public const string scoreStringPropertyName = "scoreString";
        private string _scoreString = string.Empty;
        public string scoreString { get { return _scoreString; } set { Set(scoreStringPropertyName, ref _scoreString, value); } }

        public const string scorePropertyName = "score";
        private Score _score = new Score();
        public Score score { get { return _score; } set { Set(scorePropertyName, ref _score, value); } }

        public const string isSelectedPropertyName = "isSelected";
        private bool _isSelected = false;
        /// <summary>
        /// A change is announced with ScoreInfoChangedMessage, so a page showing the selected
        /// scores' pictures reloads them.
        /// </summary>
        public bool isSelected { get { return _isSelected; } set { if (Set(isSelectedPropertyName, ref _isSelected, value)) Messenger.Default.Send(new ScoreInfoChangedMessage()); } }
    }
}
