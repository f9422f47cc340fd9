namespace DalbeLia.Model
{
    /// <summary>
    /// The server's clock, and its stored offset with the clock corrected by it. The strings are in
    /// Utils.DateToDateTimeString format.
    /// </summary>
    public class ServerTimeInfo
    {
        public int ServerTimeOffsetSec { get; set; }
        public string ServerTimeStringUtc { get; set; } = string.Empty;
        public string ServerTimeStringLocal { get; set; } = string.Empty;
        public string CorrectedServerTimeStringUtc { get; set; } = string.Empty;
        public string CorrectedServerTimeStringLocal { get; set; } = string.Empty;
    }
}
