namespace DalbeLia.Model
{
    /// <summary>
    /// A notice with a caption, kept on the server (GetNotice4/SaveNotice4).
    /// </summary>
    public class Notice
    {
        public string CaptionText { get; set; } = string.Empty;
        public string NoticeText { get; set; } = string.Empty;
        public bool Highlight { get; set; }
    }
}
