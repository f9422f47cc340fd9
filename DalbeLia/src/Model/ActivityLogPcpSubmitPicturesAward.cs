/*
 * Holds a plain record of three string properties, each starting as empty rather than null.
 */
namespace DalbeLia.Model
{
    public class ActivityLogPcpSubmitPicturesAward
    {
        public string ActivityLogPcpSubmitPicturesAwardID { get; set; } = string.Empty;
        public string OrgName { get; set; } = string.Empty;
        public string ProgramVersion { get; set; } = string.Empty;
    }
}
