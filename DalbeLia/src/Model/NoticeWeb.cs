namespace DalbeLia.Model
{
    /// <summary>
    /// A second notice, kept apart from Notice on the server (GetNoticeWeb/SaveNoticeWeb).
    /// </summary>
    public class NoticeWeb
    {
        public string CaptionText { get; set; } = string.Empty;
        public string NoticeText { get; set; } = string.Empty;
        public bool Highlight { get; set; }
    }
}
