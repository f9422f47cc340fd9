using System;
using System.Web.Script.Serialization;

namespace DalbeLia.Model
{
    /// <summary>
    /// One entry of the server's activity log (the fields of ReportToServer.Activity plus its ID).
    /// </summary>
    public class ActivityLog
    {
        public string ActivityLogID { get; set; } = string.Empty;
        public DateTime TimeStampUTC { get; set; }
        public string CommandName { get; set; } = string.Empty;
        public string ProgramName { get; set; } = string.Empty;
        public string OrgName { get; set; } = string.Empty;
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string ContestName { get; set; } = string.Empty;
        public int ContestDateNumber { get; set; }
        public int FinalEntryDateNumber { get; set; }
        public string Note { get; set; } = string.Empty;

        /// <summary>
        /// "First Last (email)", as UserProfile.FullNamePlusEmail; empty when name and email are.
        /// </summary>
        [ScriptIgnore]
        public string FullNameAndEmail
        {
            get
            {
                string fullName = (FirstName + " " + LastName).Trim();
                return string.IsNullOrEmpty(Email) ? fullName : (fullName + " (" + Email + ")").Trim();
            }
        }
    }
}
