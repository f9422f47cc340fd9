using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.WcfJson;
using DalbeLia.WsJudging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.ServiceModel;

namespace DalbeLia.Model
{
    /// <summary>
    /// Class DataService.
    /// </summary>
    public class DataService : ObservableObject, IDataService
    {
        private Prefs _Prefs = null;
        private AppData _AppData = null;
        private ObservableCollection<Organization> _orgs = null;
        private ObservableCollection<PhotographerClass> _photographerClasses = null;
        private ObservableCollection<UserProfile> _userProfiles = null;
        /// <summary>
        /// Set once the first time GetContestsFromCache attaches its CollectionChanged handler, so
        /// later calls never add a second handler and send each ContestsChangedMessage twice.
        /// </summary>
        private bool isContestsInitialized = false; // flag used to check if the Contest collection has had the proper events assigned
        /// <summary>
        /// Created up front and never replaced in the code shown, so every caller of
        /// GetContestsFromCache shares this one instance and sees the same changes.
        /// </summary>
        private ObservableCollection<Contest> _contests = new ObservableCollection<Contest>();
        private static IDataService _ds;

        /// <summary>
        /// Gets the ds.
        /// </summary>
        /// <value>The ds.</value>
        public static IDataService ds
        {
            get
            {
                // Created lazily on first access. The designer gets design-time data, and the
                // running app gets the real service. Nothing guards this check, so two threads
                // reaching it at the same moment could each create an instance.
                if (_ds == null)
                {
                    if (!GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic)
                    {
                        _ds = new DataService();
                    }
                    else
                    {
                        // Create design time data
                        _ds = new Design.DesignDataService();
                    }
                }
                return _ds;
            }
        }

        /// <summary>
        /// Gets the preferences.
        /// </summary>
        /// <returns>Prefs.</returns>
        public Prefs GetPrefs()
        {
            // The file is read only once, and after that the cached instance is returned. If the
            // file is missing or yields null, new default Prefs are used, and they are not written
            // to disk until SavePrefs is called.
            if (_Prefs == null) _Prefs = Utils.DeserializeFile<Prefs>(Utils.PrefsDataPath);
            if (_Prefs == null) _Prefs = new Prefs();

            return _Prefs;
        }

        /// <summary>
        /// Saves the prefs.
        /// </summary>
        public void SavePrefs()
        {
            // This writes _Prefs as it is. If GetPrefs or SetPrefsToDefault has not been called
            // first, the field is still null.
            Utils.SerializeToFile<Prefs>(_Prefs, Utils.PrefsDataPath, true);
        }

        /// <summary>
        /// Sets the prefs to default.
        /// </summary>
        public void SetPrefsToDefault()
        {
            // The cached object is replaced. Callers still holding the old Prefs instance will not
            // see the defaults.
            _Prefs = new Prefs();
            SavePrefs();
        }

        /// <summary>
        /// Purges the prefs log.
        /// </summary>
        /// <param name="months">The months.</param>
        public void PurgePrefsLog(int months)
        {
            // Each call takes a client from ServiceClient.client, sends a freshly generated key
            // with the request, and disposes the client when the using block ends. The other
            // server calls in this class follow the same pattern.
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.PurgePrefsLog(XferKey.GenKey(), months);
            }
        }

        /// <summary>
        /// Get the current version
        /// </summary>
        /// <returns>System.String.</returns>
        public string GetVersion()
        {
            string result = string.Empty;
            using (WcfJsonClient client = ServiceClient.client)
            {
                result = client.GetVersion(XferKey.GenKey());
            }

            return result;
        }

        /// <summary>
        /// Get the setup program bytes
        /// </summary>
        /// <returns>System.Byte[].</returns>
        public byte[] GetSetupProgramBytes()
        {
            byte[] result = null;
            using (WcfJsonClient client = ServiceClient.client)
            {
                result = client.GetSetupProgramBytes(XferKey.GenKey());
            }
            return result;
        }

        /// <summary>
        /// Gets the uncorrected server local time utc.
        /// </summary>
        /// <returns>DateTime.</returns>
        public DateTime getUncorrectedServerLocalTimeUTC()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return client.getUncorrectedServerTimeUTC();
            }
        }

        /// <summary>
        /// Gets the application data.
        /// </summary>
        /// <returns>AppData.</returns>
        public AppData GetAppData()
        {
            // The file is loaded once and cached, with an empty AppData as the fallback.
            // SaveAppData writes the cached instance, so GetAppData should have run first.
            if (_AppData == null)
            {
                _AppData = Utils.DeserializeFile<AppData>(Utils.AppDataPath);
                if (_AppData == null) _AppData = new AppData();
            }

            return _AppData;
        }

        /// <summary>
        /// Saves the application data.
        /// </summary>
        public void SaveAppData()
        {
            Utils.SerializeToFile<AppData>(_AppData, Utils.AppDataPath, true);
        }

        /// <summary>
        /// Gets the orgs from disk.
        /// </summary>
        /// <returns>ObservableCollection&lt;Organization&gt;.</returns>
        public ObservableCollection<Organization> GetOrgsFromDisk()
        {
            // The cached list is returned as it is, and any edits made to it are what
            // SaveOrgsToDisk later writes out.
            if (_orgs == null) _orgs = Utils.DeserializeFile<ObservableCollection<Organization>>(Utils.OrgsDataPath);
            if (_orgs == null) _orgs = new ObservableCollection<Organization>();

            return _orgs;
        }

        /// <summary>
        /// Gets the orgs from server.
        /// </summary>
        /// <returns>ObservableCollection&lt;Organization&gt;.</returns>
        public ObservableCollection<Organization> GetOrgsFromServer()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                // The orgs are fetched once and stored here, but this result is not the one
                // returned. The return line makes a second, separate request to the server.
                var orgs = Utils.ser.Deserialize<ObservableCollection<Organization>>(client.GetOrgs(XferKey.GenKey()));

                return Utils.ser.Deserialize<ObservableCollection<Organization>>(client.GetOrgs(XferKey.GenKey()));
            }
        }

        /// <summary>
        /// Saves the orgs to disk.
        /// </summary>
        public void SaveOrgsToDisk()
        {
            // Nothing is written unless the orgs were loaded first. This keeps the file from being
            // replaced with null.
            if (_orgs != null) Utils.SerializeToFile<ObservableCollection<Organization>>(_orgs, Utils.OrgsDataPath, true);
        }

        /// <summary>
        /// Saves the org to server.
        /// </summary>
        /// <param name="org">The org.</param>
        public void SaveOrgToServer(Organization org)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.SaveOrg(XferKey.GenKey(), Utils.ser.Serialize(org));
            }
        }

        /// <summary>
        /// Deletes the org from server.
        /// </summary>
        /// <param name="OrgName">Name of the org.</param>
        public void DeleteOrgFromServer(string OrgName)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeleteOrg(XferKey.GenKey(), Utils.ser.Serialize(OrgName));
            }
        }

        /// <summary>
        /// Gets the photographer classes from disk.
        /// </summary>
        /// <returns>ObservableCollection&lt;PhotographerClass&gt;.</returns>
        public ObservableCollection<PhotographerClass> GetPhotographerClassesFromDisk()
        {
            if (_photographerClasses == null) _photographerClasses = Utils.DeserializeFile<ObservableCollection<PhotographerClass>>(Utils.PhotographerClassesDataPath);
            if (_photographerClasses == null) _photographerClasses = new ObservableCollection<PhotographerClass>();

            return _photographerClasses;
        }

        /// <summary>
        /// Gets the photographer classes from server.
        /// </summary>
        /// <returns>ObservableCollection&lt;PhotographerClass&gt;.</returns>
        public ObservableCollection<PhotographerClass> GetPhotographerClassesFromServer()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                var classes = Utils.ser.Deserialize<ObservableCollection<PhotographerClass>>(client.GetPhotographerClasses(XferKey.GenKey()));
                return classes;
            }
        }

        /// <summary>
        /// Saves the photographer classes to disk.
        /// </summary>
        /// <param name="photographerClasses">The photographer classes.</param>
        public void SavePhotographerClassesToDisk(ObservableCollection<PhotographerClass> photographerClasses)
        {
            // The argument is written to disk before the cache is updated. If serialization
            // throws, the cache still holds the previous classes.
            Utils.SerializeToFile<ObservableCollection<PhotographerClass>>(photographerClasses, Utils.PhotographerClassesDataPath, true);

            // The cache is replaced with a copy of the list. Later edits to the caller's
            // collection do not reach the cache until this method is called again.
            _photographerClasses = new ObservableCollection<PhotographerClass>(photographerClasses);
        }

        /// <summary>
        /// Saves the photographer classes to server.
        /// </summary>
        /// <param name="orgName">Name of the org.</param>
        /// <param name="classNames">The class names.</param>
        public void SavePhotographerClassesToServer(string orgName, IEnumerable<string> classNames)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.SavePhotographerClasses(XferKey.GenKey(), orgName, classNames.ToArray());
            }
        }

        /// <summary>
        /// Gets the user profiles from disk.
        /// </summary>
        /// <returns>ObservableCollection&lt;UserProfile&gt;.</returns>
        public ObservableCollection<UserProfile> GetUserProfilesFromDisk()
        {
            if (_userProfiles == null)
            {
                // A corrupt or unreadable profile file is swallowed here, and the cache starts
                // empty instead. The next SaveUserProfilesToDisk then overwrites that file with
                // the empty list.
                try
                {
                    _userProfiles = Utils.DeserializeFile<ObservableCollection<UserProfile>>(Utils.UserProfilesDataPath);
                }
                catch { }
                // Covers both a missing file that returns null and the exception case above. The
                // method never returns null.
                if (_userProfiles == null) _userProfiles = new ObservableCollection<UserProfile>();
            }

            return _userProfiles;
        }

        /// <summary>
        /// Gets the user profiles from server.
        /// </summary>
        /// <returns>ObservableCollection&lt;UserProfile&gt;.</returns>
        public ObservableCollection<UserProfile> GetUserProfilesFromServer()
        {
            ObservableCollection<UserProfile> userProfiles = null;
            using (WcfJsonClient client = ServiceClient.client)
            {
                userProfiles = Utils.ser.Deserialize<ObservableCollection<UserProfile>>(client.GetUserProfilesJson(XferKey.GenKey()));
            }

            // The deserializer may return null, for example for an empty reply. In that case null
            // is passed back to the caller unchanged rather than as an empty collection.
            if (userProfiles != null)
            {
                foreach (var profile in userProfiles)
                {
                    // The deserializer does not mark these times as UTC. SpecifyKind changes only
                    // the Kind and keeps the ticks, so a stored 14:00 stays 14:00 and is now read
                    // as UTC rather than converted from local time.
                    if (profile.LastLoginUTC.HasValue) profile.LastLoginUTC = DateTime.SpecifyKind(profile.LastLoginUTC.Value, DateTimeKind.Utc);
                    profile.LastChangeUTC = DateTime.SpecifyKind(profile.LastChangeUTC, DateTimeKind.Utc);
                }
            }

            return userProfiles;
        }

        /// <summary>
        /// Saves the user profiles to disk.
        /// </summary>
        public void SaveUserProfilesToDisk()
        {
            // Nothing is written unless the profiles were loaded first. A cache that is loaded but
            // empty is still written, which empties the file.
            if (_userProfiles != null) Utils.SerializeToFile<ObservableCollection<UserProfile>>(_userProfiles, Utils.UserProfilesDataPath, true);
        }

        /// <summary>
        /// Saves the user profile to server.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void SaveUserProfileToServer(UserProfile profile)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.SaveUserProfile(XferKey.GenKey(), Utils.ser.Serialize(profile));
            }
        }

        /// <summary>
        /// Updates the last login.
        /// </summary>
        /// <param name="userProfileID">The user profile identifier.</param>
        public void UpdateLastLogin(string userProfileID)
        {
            // Updating the login time is best-effort. Any failure is swallowed so that login is
            // never blocked.
            try
            {
                using (WcfJsonClient client = ServiceClient.client)
                {
                    client.UpdateLastLogin(XferKey.GenKey(), userProfileID);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Sets the passwords.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="password">The password.</param>
        public void SetPasswords(string email, string password)
        {
            // The server is updated first. If this call throws, the local profiles keep their old
            // passwords and the two stores still agree.
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.SetPasswords(XferKey.GenKey(), email, password);
            }

            // An empty email skips the local update, so no cached profile is changed. The server
            // call above has already run either way.
            if (email.Length != 0)
            {
                var profiles = GetUserProfilesFromDisk().Where(p => p.Email.ToLower() == email.ToLower());
                foreach (var profile in profiles) profile.Password = password;
                // The whole profile cache is written back to disk, including any other unsaved
                // edits to it.
                SaveUserProfilesToDisk();
            }
        }

        /// <summary>
        /// Deletes the user profile on server.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void DeleteUserProfileOnServer(UserProfile profile)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeleteUserProfileOnServer(XferKey.GenKey(), profile.UserProfileID);
            }
        }

        /// <summary>
        /// Gets the contests from cache.
        /// </summary>
        /// <returns>ObservableCollection&lt;Contest&gt;.</returns>
        public ObservableCollection<Contest> GetContestsFromCache()
        {
            // The handler is attached the first time the cache is asked for, not in a constructor,
            // so nothing listens for changes made before that first call.
            if (!isContestsInitialized && _contests != null)
            {
                isContestsInitialized = true;
                // Every add, remove, replace, move or reset on the shared contest collection sends
                // a ContestsChangedMessage. A bulk load of n items added one by one therefore
                // sends n messages.
                _contests.CollectionChanged += (s, e) =>
                {
                    Messenger.Default.Send<ContestsChangedMessage>(new ContestsChangedMessage());
                };
            }
            return _contests;
        }

        #region Properties

        public const string CurrentUserProfilePropertyName = "CurrentUserProfile";
        private UserProfile _CurrentUserProfile = null;

        /// <summary>
        /// Gets or sets the current user profile.
        /// </summary>
        /// <value>The current user profile.</value>
        public UserProfile CurrentUserProfile
        {
            get
            {
                return _CurrentUserProfile;
            }

            set
            {
                // An assignment of the same reference returns early, so no property notification
                // or message is sent. Messenger subscribers are told only after the field has
                // changed.
                if (_CurrentUserProfile == value) return;

                RaisePropertyChanging(CurrentUserProfilePropertyName);
                _CurrentUserProfile = value;
                RaisePropertyChanged(CurrentUserProfilePropertyName);

                // This is sent after RaisePropertyChanged, so a receiver reading
                // CurrentUserProfile already sees the new value.
                Messenger.Default.Send<CurrentUserProfileChangedMessage>(new CurrentUserProfileChangedMessage());
            }
        }
        // end - CurrentProfile

        public const string CurrentOrgPropertyName = "CurrentOrg";
        private Organization _CurrentOrg = null;

        /// <summary>
        /// Gets or sets the current org.
        /// </summary>
        /// <value>The current org.</value>
        public Organization CurrentOrg
        {
            get { return _CurrentOrg; }
            set
            {
                // Only the reference is compared. Assigning an equal but different Organization
                // object still raises the notifications and the message.
                if (_CurrentOrg == value) return;

                RaisePropertyChanging(CurrentOrgPropertyName);
                _CurrentOrg = value;
                RaisePropertyChanged(CurrentOrgPropertyName);

                Messenger.Default.Send<CurrentOrgChangedMessage>(new CurrentOrgChangedMessage());
            }
        }
        // end - CurrentOrg

        public const string CurrentContestPropertyName = "CurrentContest";
        private Contest _CurrentContest = null;

        /// <summary>
        /// Gets or sets the current contest.
        /// </summary>
        /// <value>The current contest.</value>
        public Contest CurrentContest
        {
            get { return _CurrentContest; }
            set
            {
                // Only the reference is compared. A different Contest instance always triggers
                // CurrentContestChangedMessage, even if it holds the same data.
                if (_CurrentContest == value) return;

                RaisePropertyChanging(CurrentContestPropertyName);
                _CurrentContest = value;
                RaisePropertyChanged(CurrentContestPropertyName);

                Messenger.Default.Send<CurrentContestChangedMessage>(new CurrentContestChangedMessage());
            }
        }
        // end - CurrentContest

        #endregion

        public void DeleteClubGalleryPicsOnSvr(string orgName)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeleteClubPictures(XferKey.GenKey(), orgName);
            }
        }

        /// <summary>
        /// Gets the club contests.
        /// </summary>
        /// <param name="orgName">Name of the org.</param>
        /// <returns>ClubContest[].</returns>
        public ClubContest[] GetClubContests(string orgName)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return Utils.ser.Deserialize<ClubContest[]>(client.GetClubContestsJson(XferKey.GenKey(), orgName));
            }
        }

        public ClubPicture[] GetClubPictures(string OrgName)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return Utils.ser.Deserialize<ClubPicture[]>(client.GetClubPicturesJson(XferKey.GenKey(), OrgName));
            }
        }


        /// <summary>
        /// Compacts the club picture.
        /// </summary>
        /// <param name="pictureID">The picture identifier.</param>
        /// <param name="orgName">Name of the org.</param>
        /// <param name="pictureLongDimension">The picture long dimension.</param>
        /// <returns>System.Boolean.</returns>
        public bool CompactClubPicture(string pictureID, string orgName, int pictureLongDimension)
        {
            bool result = false;
            using (WcfJsonClient client = ServiceClient.client)
            {
                result = client.CompactClubPicture(XferKey.GenKey(), pictureID, orgName, pictureLongDimension);
            }

            return result;
        }

        #region Notice (Local)

        /// <summary>
        /// Gets the notice from server.
        /// </summary>
        /// <returns>Notice.</returns>
        public Notice GetNoticeFromServer()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                var noticeJson = client.GetNotice4(XferKey.GenKey());
                return Utils.ser.Deserialize<Notice>(noticeJson);
            }
        }

        /// <summary>
        /// Saves the notice to server.
        /// </summary>
        /// <param name="notice">The notice.</param>
        public void SaveNoticeToServer(Notice notice)
        {
            // Trim throws if CaptionText or NoticeText is null. The text is trimmed in place, so
            // the caller's object is changed as well.
            notice.CaptionText = notice.CaptionText.Trim();
            notice.NoticeText = notice.NoticeText.Trim();

            using (WcfJsonClient client = ServiceClient.client)
            {
                client.SaveNotice4(XferKey.GenKey(), Utils.ser.Serialize(notice));
            }
        }

        public NoticeWeb GetNoticeWebFromServer()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                var noticeJson = client.GetNoticeWeb(XferKey.GenKey());
                return Utils.ser.Deserialize<NoticeWeb>(noticeJson);
            }
        }

        public void SaveNoticeWebToServer(NoticeWeb noticeWeb)
        {
            // Same in-place trimming as for Notice. A null caption or text throws before any
            // server call is made.
            noticeWeb.CaptionText = noticeWeb.CaptionText.Trim();
            noticeWeb.NoticeText = noticeWeb.NoticeText.Trim();

            using (WcfJsonClient client = ServiceClient.client)
            {
                client.SaveNoticeWeb(XferKey.GenKey(), Utils.ser.Serialize(noticeWeb));
            }
        }
        #endregion


        #region StartupConstants


        /// <summary>
        /// Gets the startup constants.
        /// </summary>
        /// <returns>StartupConstant[].</returns>
        public StartupConstant[] GetStartupConstants()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return Utils.ser.Deserialize<StartupConstant[]>(client.GetStartupConstantsJson(XferKey.GenKey()));
            }
        }

        /// <summary>
        /// Saves the startup constants.
        /// </summary>
        /// <param name="startupConstants">The startup constants.</param>
        public void SaveStartupConstants(IEnumerable<StartupConstant> startupConstants)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.SaveStartupConstantsJson(XferKey.GenKey(), Utils.ser.Serialize(startupConstants));
            }
        }
        #endregion StartupConstants

        #region ContestPictureInfo


        /// <summary>
        /// Gets the contest infos from server.
        /// </summary>
        /// <param name="orgName">Name of the org.</param>
        /// <param name="allContests">if set to <c>true</c> [all contests].</param>
        /// <returns>ObservableCollection&lt;SyncableContestInfo&gt;.</returns>
        public ObservableCollection<SyncableContestInfo> GetContestInfosFromServer(string orgName, bool allContests)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                // The extra wrapping copies the result into a new collection. The
                // ObservableCollection constructor throws on a null argument, so an empty or null
                // reply from the server surfaces here as an exception.
                return new ObservableCollection<SyncableContestInfo>(
                    Utils.ser.Deserialize<ObservableCollection<SyncableContestInfo>>(
                            client.GetSyncableContestInfosJson(XferKey.GenKey(), orgName, allContests)
                        )
                );
            }
        }

        /// <summary>
        /// Gets the contest picture infos from server.
        /// </summary>
        /// <param name="orgName">Name of the org.</param>
        /// <returns>ObservableCollection&lt;ContestPictureInfo&gt;.</returns>
        public ObservableCollection<ContestPictureInfo> GetContestPictureInfosFromServer(string orgName)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                // Unlike the other listings, this one deserializes with Utils.Deserialize rather
                // than Utils.ser.
                var infos = new ObservableCollection<ContestPictureInfo>(Utils.Deserialize<ObservableCollection<ContestPictureInfo>>(
                        client.GetContestPictureInfosJson(XferKey.GenKey(), orgName)
                    ));

                // A contest is flagged if any of its pictures has a FileSize of 0. For example, 12
                // pictures with one empty file sets HaveEmptyPictureFile. The flag is only ever
                // set to true here, never cleared.
                foreach (var info in infos)
                {
                    // Throws if PictureInfos is null on any entry.
                    var cnt = info.PictureInfos.Where(p => p.FileSize == 0).Count();
                    if (cnt != 0)
                    {
                        info.HaveEmptyPictureFile = true;
                    }
                }


                return infos;
            }
        }

        /// <summary>
        /// Gets the picture descriptions from server.
        /// </summary>
        /// <param name="orgName">Name of the org.</param>
        /// <param name="serverContestID">The server contest identifier.</param>
        /// <returns>ObservableCollection&lt;PictureDescription&gt;.</returns>
        public ObservableCollection<PictureDescription> GetPictureDescriptionsFromServer(string orgName, string serverContestID)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return new ObservableCollection<PictureDescription>(
                        Utils.ser.Deserialize<ObservableCollection<PictureDescription>>(client.GetPictureDescriptionsJson(XferKey.GenKey(), orgName, serverContestID)));
            }
        }

        /// <summary>
        /// Deletes the picture on server.
        /// </summary>
        /// <param name="pictureID">The picture identifier.</param>
        /// <param name="contestID">The contest identifier.</param>
        public void DeletePictureOnServer(string pictureID, string contestID)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeletePictureOnServer(XferKey.GenKey(), pictureID, contestID);
            }
        }


        /// <summary>
        /// Get the pic diffs
        /// </summary>
        /// <returns>ObservableCollection&lt;PicDiff&gt;.</returns>
        public ObservableCollection<PicDiff> GetPicDiffsFromServer()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return new ObservableCollection<PicDiff>(client.GetPicDiffs(XferKey.GenKey()));
            }
        }


        #endregion

        /// <summary>
        /// Get the activity log from server.
        /// </summary>
        /// <param name="StartDate">The start date.</param>
        /// <param name="EndDate">The end date.</param>
        /// <returns>ObservableCollection&lt;ActivityLog&gt;.</returns>
        public ObservableCollection<ActivityLog> GetActivityLogFromServer(DateTime StartDate, DateTime EndDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return new ObservableCollection<ActivityLog>(Utils.ser.Deserialize<ObservableCollection<ActivityLog>>(client.GetActivityLogJson(XferKey.GenKey(), StartDate, EndDate)));
            }
        }

        public int GetActivityLogCountBeforeDate(DateTime deleteBeforeDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return client.GetActivityLogCountBeforeDate(XferKey.GenKey(), deleteBeforeDate);
            }
        }

        public DateTime GetOldestActivityLog()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                // The server's time is marked as UTC without being converted. For example, 08:00
                // comes back as 08:00 UTC.
                return DateTime.SpecifyKind(client.GetOldestActivityLog(XferKey.GenKey()), DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Deletes the activity log on server.
        /// </summary>
        /// <param name="activityLogID">The activity log identifier.</param>
        public void DeleteActivityLogOnServer(string activityLogID)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeleteActivityLog(XferKey.GenKey(), activityLogID);
            }
        }


        public void DeleteActivityLogBeforeDateOnServer(DateTime dt)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                // Only the date part is sent, marked as UTC. For example, 2:30 PM on a given day
                // becomes midnight UTC of that same day.
                client.DeleteActivityLogsBeforeDate(XferKey.GenKey(), DateTime.SpecifyKind(dt.Date, DateTimeKind.Utc));
            }
        }


        /// <summary>
        /// Gets the page usage log from server.
        /// </summary>
        /// <param name="StartDate">The start date.</param>
        /// <param name="EndDate">The end date.</param>
        /// <returns>PageUsageLog[].</returns>
        public PageUsageLog[] GetPageUsageLogFromServer(DateTime StartDate, DateTime EndDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                var x = client.GetPageUsageLogs(XferKey.GenKey(), StartDate, EndDate);
                return x;
            }
        }


        /// <summary>
        /// Get the count of page usage log entries before a given date.
        /// </summary>
        /// <param name="deleteBeforeDate">The delete before date.</param>
        /// <returns>System.Int32.</returns>
        public int GetPageUsageLogCountBeforeDate(DateTime deleteBeforeDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return client.GetPageUsageLogCountBeforeDate(XferKey.GenKey(), deleteBeforeDate);
            }
        }

        /// <summary>
        /// Get the earliest date on the PageUsageLog
        /// </summary>
        /// <returns>DateTime.</returns>
        public DateTime GetOldestPageUsageLog()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return DateTime.SpecifyKind(client.GetOldestPageUsageLog(XferKey.GenKey()), DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Deletes the page usage log on server.
        /// </summary>
        /// <param name="pageUsageLogID">The page usage log identifier.</param>
        public void DeletePageUsageLogOnServer(string pageUsageLogID)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeletePageUsageLog(XferKey.GenKey(), pageUsageLogID);
            }
        }

        public void DeletePageUsageLogBeforeDateOnServer(DateTime dt)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                // The time of day is dropped in the same way, so deletion uses the day boundary as
                // UTC midnight.
                client.DeletePageUsageLogsBeforeDate(XferKey.GenKey(), DateTime.SpecifyKind(dt.Date, DateTimeKind.Utc));
            }
        }

        /// <summary>
        /// Deletes the page usage logs by page name.
        /// </summary>
        /// <param name="pageName">Name of the page.</param>
        public void DeletePageUsageLogsByPageName(string pageName)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeletePageUsageLogsByPageName(XferKey.GenKey(), pageName);
            }
        }


        /// <summary>
        /// Gets the activity log pcp submit pictures from server.
        /// </summary>
        /// <param name="sDate">The s date.</param>
        /// <param name="eDate">The e date.</param>
        /// <returns>ObservableCollection&lt;ActivityLogPcpSubmitPictures&gt;.</returns>
        public ObservableCollection<ActivityLogPcpSubmitPictures> GetActivityLogPcpSubmitPicturesFromServer(DateTime sDate, DateTime eDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                var x = new ObservableCollection<ActivityLogPcpSubmitPictures>(
                            Utils.ser.Deserialize<ObservableCollection<ActivityLogPcpSubmitPictures>>(client.GetActivityLogPcpSubmitPicturesFromServerJson(XferKey.GenKey(), sDate, eDate)));
                return x;
            }
        }

        /// <summary>
        /// Deletes the activity log PCP submit pictures.
        /// </summary>
        /// <param name="ActivityLogPcpSubmitPicturesID">The activity log PCP submit pictures identifier.</param>
        public void DeleteActivityLogPcpSubmitPictures(string ActivityLogPcpSubmitPicturesID)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeleteActivityLogPcpSubmitPictures(XferKey.GenKey(), ActivityLogPcpSubmitPicturesID);
            }
        }




        /// <summary>
        /// Gets the activity log pcp submit pictures awards from server.
        /// </summary>
        /// <param name="sDate">The s date.</param>
        /// <param name="eDate">The e date.</param>
        /// <returns>ObservableCollection&lt;ActivityLogPcpSubmitPicturesAward&gt;.</returns>
        ObservableCollection<ActivityLogPcpSubmitPicturesAward> IDataService.GetActivityLogPcpSubmitPicturesAwardsFromServer(DateTime sDate, DateTime eDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return new ObservableCollection<ActivityLogPcpSubmitPicturesAward>(
                       Utils.ser.Deserialize<ObservableCollection<ActivityLogPcpSubmitPicturesAward>>(client.GetActivityLogPcpSubmitPicturesAwardFromServerJson(XferKey.GenKey(), sDate, eDate)));
            }
        }

        /// <summary>
        /// Deletes the activity log PCP submit pictures award.
        /// </summary>
        /// <param name="ActivityLogPcpSubmitPicturesAwardID">The activity log PCP submit pictures award identifier.</param>
        void IDataService.DeleteActivityLogPcpSubmitPicturesAward(string ActivityLogPcpSubmitPicturesAwardID)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeleteActivityLogPcpSubmitPicturesAward(XferKey.GenKey(), ActivityLogPcpSubmitPicturesAwardID);
            }
        }


        /// <summary>
        /// Gets the activity log pcp submit pictures current from server.
        /// </summary>
        /// <param name="sDate">The s date.</param>
        /// <param name="eDate">The e date.</param>
        /// <returns>ObservableCollection&lt;ActivityLogPcpSubmitPicturesCurrent&gt;.</returns>
        ObservableCollection<ActivityLogPcpSubmitPicturesCurrent> IDataService.GetActivityLogPcpSubmitPicturesCurrentFromServer(DateTime sDate, DateTime eDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return new ObservableCollection<ActivityLogPcpSubmitPicturesCurrent>(
                    Utils.ser.Deserialize<ObservableCollection<ActivityLogPcpSubmitPicturesCurrent>>(client.GetActivityLogPcpSubmitPicturesCurrentFromServerJson(XferKey.GenKey(), sDate, eDate)));
            }
        }

        /// <summary>
        /// Deletes the activity log PCP submit pictures current.
        /// </summary>
        /// <param name="ActivityLogPcpSubmitPicturesCurrentID">The activity log PCP submit pictures current identifier.</param>
        void IDataService.DeleteActivityLogPcpSubmitPicturesCurrent(string ActivityLogPcpSubmitPicturesCurrentID)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeleteActivityLogPcpSubmitPicturesCurrent(XferKey.GenKey(), ActivityLogPcpSubmitPicturesCurrentID);
            }
        }



        /// <summary>
        /// Gets the usage log from server.
        /// </summary>
        /// <returns>ObservableCollection&lt;UsageLog&gt;.</returns>
        public ObservableCollection<UsageLog> GetUsageLogFromServer()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return Utils.ser.Deserialize<ObservableCollection<UsageLog>>(client.GetUsageLogsJson(XferKey.GenKey()));
            }
        }

        /// <summary>
        /// The xferKey argument is not used here. A freshly generated key is sent instead.
        /// </summary>
        public string deleteLogDataInfo(string xferKey, DateTime dateToDelete, string[] tableNames)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return client.deleteLogDataInfo(XferKey.GenKey(), dateToDelete, tableNames);
            }
        }

        public DateTime GetEarliestUsageDateUTC()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return client.GetEarliestUsageDateUTC(XferKey.GenKey());
            }
        }


        /// <summary>
        /// Gets the usage log from server date range.
        /// </summary>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns>ObservableCollection&lt;UsageLog&gt;.</returns>
        public ObservableCollection<UsageLog> GetUsageLogFromServerDateRange(DateTime startDate, DateTime endDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return Utils.ser.Deserialize<ObservableCollection<UsageLog>>(client.GetUsageLogsDateRangeJson(XferKey.GenKey(), startDate, endDate));
            }
        }

        public ObservableCollection<OrgUsageCount> GetOrgUsageCounts(DateTime startDate, DateTime endDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                // Both bounds are relabelled as UTC, keeping the same clock values, before they
                // are sent.
                return new ObservableCollection<OrgUsageCount>(client.GetOrgUsageCounts(XferKey.GenKey(), DateTime.SpecifyKind(startDate, DateTimeKind.Utc), DateTime.SpecifyKind(endDate, DateTimeKind.Utc)));
            }
        }


        /// <summary>
        /// Gets the certificates usage log from server.
        /// </summary>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns>ObservableCollection&lt;CertificatesUsageLog&gt;.</returns>
        public ObservableCollection<CertificatesUsageLog> GetCertificatesUsageLogFromServer(DateTime startDate, DateTime endDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return Utils.ser.Deserialize<ObservableCollection<CertificatesUsageLog>>(client.GetCertificatesUsageLogsJson(XferKey.GenKey(), startDate, endDate));
            }
        }

        /// <summary>
        /// Gets the log data infos from server.
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<LogDataInfo> GetLogDataInfosFromServer()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                var x = client.getLogDataInfos(XferKey.GenKey());
                return new ObservableCollection<LogDataInfo>(x);
            }
        }

        /// <summary>
        /// Logs the certificates usage log.
        /// </summary>
        /// <param name="log">The log.</param>
        public void LogCertificatesUsageLog(CertificatesUsageLog log)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.logCertificatesUsage(XferKey.GenKey(), Utils.ser.Serialize(log));
            }
        }

        /// <summary>
        /// Deletes the certificates usage log.
        /// </summary>
        /// <param name="certificatesLogID">The certificates log identifier.</param>
        public void DeleteCertificatesUsageLog(string certificatesLogID)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeleteCertificatesUsageLog(XferKey.GenKey(), certificatesLogID);
            }
        }

        /// <summary>
        /// Gets the user profiles from server.
        /// </summary>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns>ObservableCollection&lt;UserProfile&gt;.</returns>
        public ObservableCollection<UserProfile> GetUserProfilesFromServer(DateTime startDate, DateTime endDate)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                var profiles = Utils.ser.Deserialize<ObservableCollection<UserProfile>>(client.GetUserProfilesByDateJson(XferKey.GenKey(), startDate, endDate));

                foreach (var profile in profiles)
                {
                    // Same UTC marking as in the parameterless GetUserProfilesFromServer. This
                    // overload has no null check, though, so a null result from the deserializer
                    // throws here rather than being returned.
                    profile.LastChangeUTC = DateTime.SpecifyKind(profile.LastChangeUTC, DateTimeKind.Utc);
                    if (profile.LastLoginUTC.HasValue) profile.LastLoginUTC = DateTime.SpecifyKind(profile.LastLoginUTC.Value, DateTimeKind.Utc);
                }

                return profiles;
            }
        }

        /// <summary>
        /// Deletes the previous server usage log.
        /// </summary>
        /// <param name="usageLogID">The usage log identifier.</param>
        public void DeleteUageLogOnServer(string usageLogID)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeleteUsageLog(XferKey.GenKey(), usageLogID);
            }
        }

        /// <summary>
        /// Deletes the usage logs before date on server.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public void DeleteUsageLogsBeforeDateOnServer(DateTime dt)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                // Unlike the other delete-before-date methods, dt is passed exactly as given, with
                // no date truncation and no UTC marking.
                client.DeleteUsageLogsBeforeDate(XferKey.GenKey(), dt);
            }
        }

        /// <summary>
        /// Deletes the judge usage log on server.
        /// </summary>
        /// <param name="judgeUsageLogID">The judge usage log identifier.</param>
        public void DeleteJudgeUsageLogOnServer(string judgeUsageLogID)
        {
            // Judge usage logs go through the judging SOAP client, not the JSON client.
            using (WsJudgingSoapClient client = ServiceClient.judgingClient)
            {
                client.DeleteJudgeUsageLogOnServer(XferKey.GenKey(), judgeUsageLogID);
            }
        }


        /// <summary>
        /// Purges the old scaled pictures (reszied pictures) on server.
        /// </summary>
        public void PurgeOldScaledPicturesOnServer()
        {
            // A failure to purge is swallowed, so callers cannot tell whether the purge ran.
            try
            {
                using (WcfJsonClient client = ServiceClient.client)
                {
                    client.PurgeOldResizedPictures(XferKey.GenKey());
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Gets the org space list.
        /// </summary>
        /// <param name="OrgName">Name of the org.</param>
        /// <returns>ObservableCollection&lt;OrgSpace&gt;.</returns>
        public ObservableCollection<OrgSpace> GetOrgSpaceList(string OrgName)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return Utils.ser.Deserialize<ObservableCollection<OrgSpace>>(client.GetOrgSpaceListJson(XferKey.GenKey(), OrgName));
            }
        }


        /// <summary>
        /// Gets the org space list combined json.
        /// </summary>
        /// <param name="OrgName">Name of the org.</param>
        /// <returns>ObservableCollection&lt;OrgSpaceCombined&gt;.</returns>
        public ObservableCollection<OrgSpaceCombined> GetOrgSpaceListCombinedJson(string OrgName)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return Utils.ser.Deserialize<ObservableCollection<OrgSpaceCombined>>(client.GetOrgSpaceCombinedListJson(XferKey.GenKey(), OrgName));
            }
        }


        public ServerTimeInfo getServerTimeInfo()
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                return Utils.ser.Deserialize<ServerTimeInfo>(client.GetServerTimeInfoJson(XferKey.GenKey()));
            }
        }


        /// <summary>
        /// Save the os version for later issue diagnostics
        /// </summary>
        /// <param name="UserProfileID">The user profile identifier.</param>
        /// <param name="OsVersion">The os version.</param>
        public void saveOsVersion(string UserProfileID, string OsVersion)
        {
            // Best-effort as well: a failure to save the OS version is ignored.
            try
            {
                using (WcfJsonClient client = ServiceClient.client)
                {
                    client.saveOsVersion(XferKey.GenKey(), UserProfileID, OsVersion);
                }
            }
            catch
            { }
        }


        /// <summary>
        /// Gets the data table row counts.
        /// </summary>
        /// <returns>StringInt[].</returns>
        public StringInt[] GetDataTableRowCounts()
        {
            List<StringInt> rowCounts = new List<StringInt>();
            // On any failure the counts gathered so far are returned, which may be none. The
            // result is never null.
            try
            {
                using (WcfJsonClient client = ServiceClient.client)
                {
                    var tabledata = client.GetDataTableRowCounts(XferKey.GenKey());
                    // Each tuple pair becomes one StringInt, made from its Item1 and Item2 in that
                    // order.
                    foreach (var td in tabledata) rowCounts.Add(new StringInt(td.Item1, td.Item2));
                }
            }
            catch
            { }

            // return the array of row counts
            return rowCounts.ToArray();
        }


        /// <summary>
        /// Get the NetworkKeypadUsageLogs
        /// </summary>
        /// <param name="startDateTicks"></param>
        /// <param name="endDateTicks"></param>
        /// <param name="orgName"></param>
        /// <returns></returns>
        public NetworkKeypadUsageLog[] getNetworkKeypadUsageLogs(long startDateTicks, long endDateTicks, string orgName)
        {
            // The date bounds are passed as raw ticks rather than DateTime values.
            using (WcfJsonClient client = ServiceClient.client)
            {
                return Utils.ser.Deserialize<NetworkKeypadUsageLog[]>(client.getNetworkKeypadUsageLogsJson(XferKey.GenKey(), startDateTicks, endDateTicks, orgName));
            }
        }

        /// <summary>
        /// Logs the network keypad usage.
        /// </summary>
        /// <param name="log">The log.</param>
        public void logNetworkKeypadUsage(NetworkKeypadUsageLog log)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.logNetworkKeypadUsage(XferKey.GenKey(), log);
            }
        }

        /// <summary>
        /// Deletes the NetworkKeypad usage log on server.
        /// </summary>
        /// <param name="networkKeypadUsageLogID">The NetworkKeypad usage log identifier.</param>
        public void DeleteNetworkKeypadUsageLogOnServer(string networkKeypadUsageLogID)
        {
            using (WcfJsonClient client = ServiceClient.client)
            {
                client.DeleteNetworkKeypadUsageLogOnServer(XferKey.GenKey(), networkKeypadUsageLogID);
            }
        }
    }
    // end - DataService
}
