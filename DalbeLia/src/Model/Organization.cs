/*
 * Holds an organization's settings as properties that raise PropertyChanged through MvvmLight's
 * Set, only when a value actually changes, so bound views follow edits. There are no methods; each
 * property pairs a name constant with a private backing field and starts from a fixed default.
 */
using System;
using GalaSoft.MvvmLight;

namespace DalbeLia.Model
{
    /// <summary>
    /// A club or other organization using the program, kept in Orgs.json and on the server.
    /// OrgName is the key that contests, pictures and user profiles refer to.
    /// </summary>
    public class Organization : ObservableObject
    {
        public const string OrgNamePropertyName = "OrgName";
        private string _OrgName = string.Empty;
        public string OrgName { get { return _OrgName; } set { Set(OrgNamePropertyName, ref _OrgName, value); } }

        public const string OrgGroupNamePropertyName = "OrgGroupName";
        private string _OrgGroupName = string.Empty;
        public string OrgGroupName { get { return _OrgGroupName; } set { Set(OrgGroupNamePropertyName, ref _OrgGroupName, value); } }

        public const string RegistrationDatePropertyName = "RegistrationDate";
        private DateTime _RegistrationDate = DateTime.Today;
        /// <summary>
        /// Both registration dates start as today's date at midnight, so a new organization's
        /// expiration equals its registration date until one is set.
        /// </summary>
        public DateTime RegistrationDate { get { return _RegistrationDate; } set { Set(RegistrationDatePropertyName, ref _RegistrationDate, value); } }

        public const string RegistrationExpirationDatePropertyName = "RegistrationExpirationDate";
        private DateTime _RegistrationExpirationDate = DateTime.Today;
        public DateTime RegistrationExpirationDate { get { return _RegistrationExpirationDate; } set { Set(RegistrationExpirationDatePropertyName, ref _RegistrationExpirationDate, value); } }

        public const string CanSyncPropertyName = "CanSync";
        private bool _CanSync = false;
        /// <summary>
        /// Both flags start false, so a new organization neither syncs nor is a demo until set.
        /// </summary>
        public bool CanSync { get { return _CanSync; } set { Set(CanSyncPropertyName, ref _CanSync, value); } }

        public const string IsDemoPropertyName = "IsDemo";
        private bool _IsDemo = false;
        public bool IsDemo { get { return _IsDemo; } set { Set(IsDemoPropertyName, ref _IsDemo, value); } }

        public const string OrgApiKeyPropertyName = "OrgApiKey";
        private string _OrgApiKey = string.Empty;
        public string OrgApiKey { get { return _OrgApiKey; } set { Set(OrgApiKeyPropertyName, ref _OrgApiKey, value); } }
    }
}
