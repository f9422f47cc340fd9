namespace DalbeLia.Model
{
    /// <summary>
    /// One entry of the server's online renewals log.
    /// </summary>
    public class RenewalLog
    {
        public string RenewalLogID { get; set; } = string.Empty;
        public string OrgName { get; set; } = string.Empty;
    }
}
