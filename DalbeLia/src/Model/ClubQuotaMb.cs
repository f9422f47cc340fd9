namespace DalbeLia.Model
{
    /// <summary>
    /// An organization's club gallery quota in decimal megabytes.
    /// </summary>
    public class ClubQuotaMb
    {
        public string OrgName { get; set; } = string.Empty;
        public int ClubFileQuotaMB { get; set; }
    }
}
