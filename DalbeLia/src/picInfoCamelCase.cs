using System;
using System.Web.Script.Serialization;
using DalbeLia.Model;

namespace DalbeLia
{
    /// <summary>
    /// One picture with its contest, as listed by the pictures-by-photographer views and report.
    /// Not the PascalCase PicInfo, which the selected contests report uses.
    /// </summary>
    public class picInfo
    {
        public string contestID { get; set; } = string.Empty;
        public DateTime contestDate { get; set; }
        public string contestName { get; set; } = string.Empty;
        public string pictureID { get; set; } = string.Empty;
        public string orgName { get; set; } = string.Empty;
        public string photographerFirstName { get; set; } = string.Empty;
        public string photographerLastName { get; set; } = string.Empty;
        public string uploadedByUserProfileID { get; set; } = string.Empty;
        public Score score { get; set; } = new Score();
        public string title { get; set; } = string.Empty;
        public string classesString { get; set; } = string.Empty;

        [ScriptIgnore]
        public string photographerFullName { get { return (photographerFirstName + " " + photographerLastName).Trim(); } }
    }
}
