using System.Collections.Generic;

namespace DalbeLia.Model
{
    /// <summary>
    /// A contest on the server with the file sizes of its pictures. HaveEmptyPictureFile is set
    /// by DataService.GetContestPictureInfosFromServer.
    /// </summary>
    public class ContestPictureInfo
    {
        public List<PictureInfo> PictureInfos { get; set; } = new List<PictureInfo>();
        public bool HaveEmptyPictureFile { get; set; }
    }
}
