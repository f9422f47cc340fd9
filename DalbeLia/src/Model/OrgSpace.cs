namespace DalbeLia.Model
{
    /// <summary>
    /// Server space used by one organization's contests.
    /// </summary>
    public class OrgSpace
    {
        public string OrgName { get; set; } = string.Empty;
        public int ContestCount { get; set; }
        public int PictureCount { get; set; }
        public long SpaceUsedBytes { get; set; }
    }
}
