/*
 * Holds a plain record of three string properties, each starting empty instead of null.
 */
namespace DalbeLia.Model
{
    public class ActivityLogPcpSubmitPictures
    {
        public string ActivityLogPcpSubmitPicturesID { get; set; } = string.Empty;
        public string OrgName { get; set; } = string.Empty;
        public string ProgramVersion { get; set; } = string.Empty;
    }
}
