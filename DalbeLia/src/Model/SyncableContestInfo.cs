using System.Collections.Generic;

namespace DalbeLia.Model
{
    /// <summary>
    /// A contest on the server with the IDs of the pictures it holds there.
    /// </summary>
    public class SyncableContestInfo
    {
        public string ContestID { get; set; } = string.Empty;
        public string ContestName { get; set; } = string.Empty;
        public int ContestDateNumber { get; set; }
        public int FinalEntryDateNumber { get; set; }
        public string OrgName { get; set; } = string.Empty;
        public int PicsToDownload { get; set; }
        public int PicsToUpload { get; set; }
        public string ClientStatusString { get; set; } = string.Empty;
        public string ServerStatusString { get; set; } = string.Empty;
        public IList<string> ServerPictureIDs { get; set; } = new List<string>();
    }
}
