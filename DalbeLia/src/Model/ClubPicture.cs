/*
 * Holds one club gallery picture's data as properties. Only Category and upload raise
 * PropertyChanged, through MvvmLight's Set, so views bound to those two follow edits; the rest are
 * plain auto-properties that update no view once shown. PhotographerFullName is computed and left
 * out of the JSON by ScriptIgnore.
 */
using System;
using System.Web.Script.Serialization;
using GalaSoft.MvvmLight;

namespace DalbeLia.Model
{
    /// <summary>
    /// A picture in the club gallery on the server, or one picked to be sent there.
    /// </summary>
    public class ClubPicture : ObservableObject
    {
        public string PictureID { get; set; } = string.Empty;
        public string ContestID { get; set; } = string.Empty;
        public string OrgName { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;

        public const string CategoryPropertyName = "Category";
        private string _Category = string.Empty;
        /// <summary>
        /// Set stores the value and raises PropertyChanged only when it differs from the current
        /// one, so assigning the same category again notifies nothing.
        /// </summary>
        public string Category { get { return _Category; } set { Set(CategoryPropertyName, ref _Category, value); } }

        public string PhotographerFirstName { get; set; } = string.Empty;
        public string PhotographerLastName { get; set; } = string.Empty;
        public string PhotographerOrgName { get; set; } = string.Empty;

        [ScriptIgnore]
        public string PhotographerFullName { get { return (PhotographerFirstName + " " + PhotographerLastName).Trim(); } }

        public string ContestName { get; set; } = string.Empty;
        public int ContestDateNumber { get; set; }
        public string ScoreString { get; set; } = string.Empty;
        public int ScoreSortOrder { get; set; }
        public DateTime PostedDateTimeUTC { get; set; }
        public string PostedByFullName { get; set; } = string.Empty;

        public const string uploadPropertyName = "upload";
        /// <summary>
        /// The lower-case name is also the notified property name, so bindings must use it exactly
        /// as written.
        /// </summary>
        private bool _upload = false;
        /// <summary>
        /// Ticked for upload in ManageClubGallery.
        /// </summary>
        public bool upload { get { return _upload; } set { Set(uploadPropertyName, ref _upload, value); } }
    }
}
