using GalaSoft.MvvmLight;

namespace DalbeLia.Model
{
    /// <summary>
    /// A contest that has pictures in the club gallery on the server.
    /// </summary>
    public class ClubContest : ObservableObject
    {
        public string ContestName { get; set; } = string.Empty;

        public const string IsSelectedPropertyName = "IsSelected";
        private bool _IsSelected = false;
        public bool IsSelected { get { return _IsSelected; } set { Set(IsSelectedPropertyName, ref _IsSelected, value); } }
    }
}
