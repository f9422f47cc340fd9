/*
 * Defines the contract for all persistent reads and writes, to local disk or a remote server. Many
 * entities have paired FromDisk and FromServer getters, with save and delete calls for each side.
 * CurrentUserProfile, CurrentOrg and CurrentContest are settable properties, so every caller
 * sharing one instance sees the same selection.
 */
using DalbeLia.WcfJson;
using System;
using System.Collections.Generic;

namespace DalbeLia.Model {
    public interface IDataService {
        string GetVersion();
        byte[] GetSetupProgramBytes();

        Prefs GetPrefs();
        /// <summary>
        /// SetPrefsToDefault and SavePrefs take no Prefs argument, so they can only act on
        /// preferences the implementation already holds.
        /// </summary>
        void SetPrefsToDefault();        
        void SavePrefs();
        void PurgePrefsLog(int months);

        AppData GetAppData();
        void SaveAppData();

        DateTime getUncorrectedServerLocalTimeUTC();

        /// <summary>
        /// Both sources return ObservableCollection, which raises notifications on add and remove,
        /// so either result can be bound directly.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<Organization> GetOrgsFromDisk();
        System.Collections.ObjectModel.ObservableCollection<Organization> GetOrgsFromServer();
        void SaveOrgToServer(Organization org);
        void SaveOrgsToDisk();
        /// <summary>
        /// Save takes the whole Organization but delete takes only a name, so the name alone must
        /// identify an org on the server.
        /// </summary>
        void DeleteOrgFromServer(string OrgName);
        System.Collections.ObjectModel.ObservableCollection<PhotographerClass> GetPhotographerClassesFromDisk();
        System.Collections.ObjectModel.ObservableCollection<PhotographerClass> GetPhotographerClassesFromServer();
        /// <summary>
        /// The server save carries only class names under an org name, while the disk save below
        /// takes full PhotographerClass objects, so the two paths store different data.
        /// </summary>
        void SavePhotographerClassesToServer(string orgName, IEnumerable<string> classNames);
        void SavePhotographerClassesToDisk(System.Collections.ObjectModel.ObservableCollection<PhotographerClass> photographerClasses);
        System.Collections.ObjectModel.ObservableCollection<UserProfile> GetUserProfilesFromDisk();
        System.Collections.ObjectModel.ObservableCollection<UserProfile> GetUserProfilesFromServer();
        /// <summary>
        /// This overload limits the server fetch to profiles between startDate and endDate.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<UserProfile> GetUserProfilesFromServer(DateTime startDate, DateTime endDate);
        void SaveUserProfilesToDisk();
        void SaveUserProfileToServer(UserProfile profile);
        void UpdateLastLogin(string userProfileID);
        /// <summary>
        /// Keyed by email, not profile ID, so an email must match one profile.
        /// </summary>
        void SetPasswords(string email, string password);
        void DeleteUserProfileOnServer(UserProfile profile);
        UserProfile CurrentUserProfile { get; set; }

        Organization CurrentOrg { get; set; }
        Contest CurrentContest { get; set; }
        /// <summary>
        /// Contests are read only from a cache; unlike orgs and profiles, there is no disk or
        /// server getter for Contest.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<Contest> GetContestsFromCache();
        void DeleteClubGalleryPicsOnSvr(string orgName);

        /// <summary>
        /// These return arrays, not observable collections, so a caller that binds them must wrap
        /// them to get change notifications.
        /// </summary>
        ClubPicture[] GetClubPictures(string OrgName);
        ClubContest[] GetClubContests(string orgName);
        bool CompactClubPicture(string pictureID, string orgName, int pictureLongDimension);
        Notice GetNoticeFromServer();
        void SaveNoticeToServer(Notice notice);
        NoticeWeb GetNoticeWebFromServer();
        void SaveNoticeWebToServer(NoticeWeb notice);
        StartupConstant[] GetStartupConstants();
        void SaveStartupConstants(IEnumerable<StartupConstant> startupConstants);
        System.Collections.ObjectModel.ObservableCollection<SyncableContestInfo> GetContestInfosFromServer(string orgName, bool allContests);
        System.Collections.ObjectModel.ObservableCollection<ContestPictureInfo> GetContestPictureInfosFromServer(string orgName);
        System.Collections.ObjectModel.ObservableCollection<PictureDescription> GetPictureDescriptionsFromServer(string orgName, string serverContestID);
        void DeletePictureOnServer(string pictureID, string contestID);
        System.Collections.ObjectModel.ObservableCollection<PicDiff> GetPicDiffsFromServer();

        /// <summary>
        /// Each log family follows one pattern: a fetch by date range, a count before a date, the
        /// oldest entry's date, a delete by ID and a delete before a date.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<ActivityLog> GetActivityLogFromServer(DateTime StartDate, DateTime EndDate);
        int GetActivityLogCountBeforeDate(DateTime StartDate);
        DateTime GetOldestActivityLog();
        void DeleteActivityLogOnServer(string activityLogID);
        void DeleteActivityLogBeforeDateOnServer(DateTime dt);

        /// <summary>
        /// Same pattern as the activity logs, but it returns an array and adds deletion by page
        /// name.
        /// </summary>
        PageUsageLog[] GetPageUsageLogFromServer(DateTime StartDate, DateTime EndDate);
        int GetPageUsageLogCountBeforeDate(DateTime StartDate);
        DateTime GetOldestPageUsageLog();
        void DeletePageUsageLogOnServer(string pageUsageLogID);
        void DeletePageUsageLogBeforeDateOnServer(DateTime dt);
        void DeletePageUsageLogsByPageName(string pageName);

        /// <summary>
        /// The three Pcp submit-picture log kinds each have only a fetch by date range and a delete
        /// by ID, with no count or delete-before-date call.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<ActivityLogPcpSubmitPictures> GetActivityLogPcpSubmitPicturesFromServer(DateTime sDate, DateTime eDate);
        void DeleteActivityLogPcpSubmitPictures(string ActivityLogPcpSubmitPicturesID);
        System.Collections.ObjectModel.ObservableCollection<ActivityLogPcpSubmitPicturesAward> GetActivityLogPcpSubmitPicturesAwardsFromServer(DateTime sDate, DateTime eDate);
        void DeleteActivityLogPcpSubmitPicturesAward(string ActivityLogPcpSubmitPicturesID);
        System.Collections.ObjectModel.ObservableCollection<ActivityLogPcpSubmitPicturesCurrent> GetActivityLogPcpSubmitPicturesCurrentFromServer(DateTime sDate, DateTime eDate);
        void DeleteActivityLogPcpSubmitPicturesCurrent(string ActivityLogPcpSubmitPicturesID);

        System.Collections.ObjectModel.ObservableCollection<UsageLog> GetUsageLogFromServer();
        DateTime GetEarliestUsageDateUTC();
        System.Collections.ObjectModel.ObservableCollection<UsageLog> GetUsageLogFromServerDateRange(DateTime startDate, DateTime endDate);
        System.Collections.ObjectModel.ObservableCollection<OrgUsageCount> GetOrgUsageCounts(DateTime startDate, DateTime endDate);
        System.Collections.ObjectModel.ObservableCollection<LogDataInfo> GetLogDataInfosFromServer();
        /// <summary>
        /// Unlike the other deletes, it returns a string and takes an xferKey, a date and an array
        /// of table names, so one call can target several tables.
        /// </summary>
        string deleteLogDataInfo(string xferKey, DateTime dateToDelete, string[] tableNames);
        void DeleteUageLogOnServer(string usageLogID);
        void DeleteUsageLogsBeforeDateOnServer(DateTime dt);
        void DeleteJudgeUsageLogOnServer(string judgeUsageLogID);
        System.Collections.ObjectModel.ObservableCollection<CertificatesUsageLog> GetCertificatesUsageLogFromServer(DateTime startDate, DateTime endDate);
        void LogCertificatesUsageLog(CertificatesUsageLog log);
        void DeleteCertificatesUsageLog(string certificatesLogID);
        void PurgeOldScaledPicturesOnServer();
        System.Collections.ObjectModel.ObservableCollection<OrgSpace> GetOrgSpaceList(string OrgName);
        System.Collections.ObjectModel.ObservableCollection<OrgSpaceCombined> GetOrgSpaceListCombinedJson(string OrgName);
        ServerTimeInfo getServerTimeInfo();
        void saveOsVersion(string UserProfileID, string OsVersion);
        StringInt[] GetDataTableRowCounts();
        /// <summary>
        /// Dates come in as long tick counts, not DateTime, so DateTimeKind is lost in the
        /// conversion; this is the only log fetch filtered by orgName.
        /// </summary>
        NetworkKeypadUsageLog[] getNetworkKeypadUsageLogs(long startDateTicks, long endDateTicks, string orgName);
        void logNetworkKeypadUsage(NetworkKeypadUsageLog log);
        void DeleteNetworkKeypadUsageLogOnServer(string networkKeypadUsageLogID);
    }
}
