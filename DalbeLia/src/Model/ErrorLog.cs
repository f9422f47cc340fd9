namespace DalbeLia.Model
{
    /// <summary>
    /// An error report kept on the server. ErrorReportID is the key DeleteErrorReport takes.
    /// </summary>
    public class ErrorLog
    {
        public string ErrorReportID { get; set; } = string.Empty;
        public string FullName { get; set; } = string.Empty;
        public string Msg { get; set; } = string.Empty;
    }
}
