/*
 * Holds a plain record of three string properties, each starting empty, never null, with no
 * behavior.
 */
namespace DalbeLia.Model
{
    public class ActivityLogPcpSubmitPicturesCurrent
    {
        public string ActivityLogPcpSubmitPicturesCurrentID { get; set; } = string.Empty;
        public string OrgName { get; set; } = string.Empty;
        public string ProgramVersion { get; set; } = string.Empty;
    }
}
