/*
 * A flat record of one picture for the club gallery report, carrying the contest's name and date
 * number and the photographer's names alongside the score text, so each entry stands alone.
 */
namespace DalbeLia.Model
{
    /// <summary>
    /// One judged picture of a contest as sent to the server's club gallery report.
    /// </summary>
    public class ClubPictureForReport
    {
        public string PictureID { get; set; } = string.Empty;
        public string ContestID { get; set; } = string.Empty;
        public string OrgName { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string ScoreString { get; set; } = string.Empty;
        public int ScoreSortOrder { get; set; }
        public string PhotographerFirstName { get; set; } = string.Empty;
        public string PhotographerLastName { get; set; } = string.Empty;
        /// <summary>
        /// This is kept apart from OrgName, so the photographer's organization is recorded
        /// separately from the picture's own.
        /// </summary>
        public string PhotographerOrgName { get; set; } = string.Empty;
        public string ContestName { get; set; } = string.Empty;
        public int ContestDateNumber { get; set; }
    }
}
