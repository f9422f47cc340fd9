namespace DalbeLia.Model
{
    /// <summary>
    /// Club gallery space used by one organization. The server fills OrgName, TotalFileSize and
    /// TotalPictureCount; ManageClubGalleryViewModel fills the rest from the quotas.
    /// </summary>
    public class ClubFileSizeUsage
    {
        public string OrgName { get; set; } = string.Empty;
        public long TotalFileSize { get; set; }
        public int TotalPictureCount { get; set; }
        public int ClubFileQuotaMB { get; set; }
        public string SpaceUsedMbWithPct { get; set; } = string.Empty;
        public int AverageFileSizeBytes { get; set; }
    }
}
