namespace DalbeLia.WcfJson {
    using System;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WcfJsonClient : System.ServiceModel.ClientBase<IWcfJson>, IWcfJson {
        
        public WcfJsonClient() {
        }
        
        public WcfJsonClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WcfJsonClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WcfJsonClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WcfJsonClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetOrgSpaceCombinedListJson(string xferKey, string OrgName) {
            return base.Channel.GetOrgSpaceCombinedListJson(xferKey, OrgName);
        }
        
        public System.Threading.Tasks.Task<string> GetOrgSpaceCombinedListJsonAsync(string xferKey, string OrgName) {
            return base.Channel.GetOrgSpaceCombinedListJsonAsync(xferKey, OrgName);
        }
        
        public string GetRenewalLogsJson(string xferKey, System.DateTime startDate, System.DateTime endDate) {
            return base.Channel.GetRenewalLogsJson(xferKey, startDate, endDate);
        }
        
        public System.Threading.Tasks.Task<string> GetRenewalLogsJsonAsync(string xferKey, System.DateTime startDate, System.DateTime endDate) {
            return base.Channel.GetRenewalLogsJsonAsync(xferKey, startDate, endDate);
        }
        
        public void DeleteRenewalLog(string xferKey, string renewalLogID) {
            base.Channel.DeleteRenewalLog(xferKey, renewalLogID);
        }
        
        public System.Threading.Tasks.Task DeleteRenewalLogAsync(string xferKey, string renewalLogID) {
            return base.Channel.DeleteRenewalLogAsync(xferKey, renewalLogID);
        }
        
        public void DeleteRenewalLogsBeforeDate(string xferKey, System.DateTime DeleteBeforeDate) {
            base.Channel.DeleteRenewalLogsBeforeDate(xferKey, DeleteBeforeDate);
        }
        
        public System.Threading.Tasks.Task DeleteRenewalLogsBeforeDateAsync(string xferKey, System.DateTime DeleteBeforeDate) {
            return base.Channel.DeleteRenewalLogsBeforeDateAsync(xferKey, DeleteBeforeDate);
        }
        
        public System.Nullable<System.DateTime> getLastRenewalTimeStampUTC(string xferKey, string orgName) {
            return base.Channel.getLastRenewalTimeStampUTC(xferKey, orgName);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<System.DateTime>> getLastRenewalTimeStampUTCAsync(string xferKey, string orgName) {
            return base.Channel.getLastRenewalTimeStampUTCAsync(xferKey, orgName);
        }
        
        public string GetPrefsLogsJson(string xferKey) {
            return base.Channel.GetPrefsLogsJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetPrefsLogsJsonAsync(string xferKey) {
            return base.Channel.GetPrefsLogsJsonAsync(xferKey);
        }
        
        public string GetPrefsLogPropertiesToHideJson(string xferKey) {
            return base.Channel.GetPrefsLogPropertiesToHideJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetPrefsLogPropertiesToHideJsonAsync(string xferKey) {
            return base.Channel.GetPrefsLogPropertiesToHideJsonAsync(xferKey);
        }
        
        public void SetPrefsLogPropertiesToHide(string xferKey, string[] propsToHide) {
            base.Channel.SetPrefsLogPropertiesToHide(xferKey, propsToHide);
        }
        
        public System.Threading.Tasks.Task SetPrefsLogPropertiesToHideAsync(string xferKey, string[] propsToHide) {
            return base.Channel.SetPrefsLogPropertiesToHideAsync(xferKey, propsToHide);
        }
        
        public void DeletePrefsLog(string xferKey, string PrefsLogID) {
            base.Channel.DeletePrefsLog(xferKey, PrefsLogID);
        }
        
        public System.Threading.Tasks.Task DeletePrefsLogAsync(string xferKey, string PrefsLogID) {
            return base.Channel.DeletePrefsLogAsync(xferKey, PrefsLogID);
        }
        
        public void SavePrefsLogJson(string xferKey, string UserProfileID, string DefaultPrefsJson, string CurrentPrefsJson) {
            base.Channel.SavePrefsLogJson(xferKey, UserProfileID, DefaultPrefsJson, CurrentPrefsJson);
        }
        
        public System.Threading.Tasks.Task SavePrefsLogJsonAsync(string xferKey, string UserProfileID, string DefaultPrefsJson, string CurrentPrefsJson) {
            return base.Channel.SavePrefsLogJsonAsync(xferKey, UserProfileID, DefaultPrefsJson, CurrentPrefsJson);
        }
        
        public void PurgePrefsLog(string xferKey, int months) {
            base.Channel.PurgePrefsLog(xferKey, months);
        }
        
        public System.Threading.Tasks.Task PurgePrefsLogAsync(string xferKey, int months) {
            return base.Channel.PurgePrefsLogAsync(xferKey, months);
        }
        
        public void PurgeOldResizedPictures(string xferKey) {
            base.Channel.PurgeOldResizedPictures(xferKey);
        }
        
        public System.Threading.Tasks.Task PurgeOldResizedPicturesAsync(string xferKey) {
            return base.Channel.PurgeOldResizedPicturesAsync(xferKey);
        }
        
        public string[] GetPictureIDsNoContest(string xferKey) {
            return base.Channel.GetPictureIDsNoContest(xferKey);
        }
        
        public System.Threading.Tasks.Task<string[]> GetPictureIDsNoContestAsync(string xferKey) {
            return base.Channel.GetPictureIDsNoContestAsync(xferKey);
        }
        
        public void CleanPictureIDsNoContest(string xferKey) {
            base.Channel.CleanPictureIDsNoContest(xferKey);
        }
        
        public System.Threading.Tasks.Task CleanPictureIDsNoContestAsync(string xferKey) {
            return base.Channel.CleanPictureIDsNoContestAsync(xferKey);
        }
        
        public string[] GetContestFileIDsNoDb(string xferKey) {
            return base.Channel.GetContestFileIDsNoDb(xferKey);
        }
        
        public System.Threading.Tasks.Task<string[]> GetContestFileIDsNoDbAsync(string xferKey) {
            return base.Channel.GetContestFileIDsNoDbAsync(xferKey);
        }
        
        public void CleanContestFileIDsNoDb(string xferKey) {
            base.Channel.CleanContestFileIDsNoDb(xferKey);
        }
        
        public System.Threading.Tasks.Task CleanContestFileIDsNoDbAsync(string xferKey) {
            return base.Channel.CleanContestFileIDsNoDbAsync(xferKey);
        }
        
        public string[] GetPictureIDsNoFile(string xferKey) {
            return base.Channel.GetPictureIDsNoFile(xferKey);
        }
        
        public System.Threading.Tasks.Task<string[]> GetPictureIDsNoFileAsync(string xferKey) {
            return base.Channel.GetPictureIDsNoFileAsync(xferKey);
        }
        
        public void CleanPictureFilesNoDb(string xferKey) {
            base.Channel.CleanPictureFilesNoDb(xferKey);
        }
        
        public System.Threading.Tasks.Task CleanPictureFilesNoDbAsync(string xferKey) {
            return base.Channel.CleanPictureFilesNoDbAsync(xferKey);
        }
        
        public string[] GetPictureFilesNoDb(string xferKey) {
            return base.Channel.GetPictureFilesNoDb(xferKey);
        }
        
        public System.Threading.Tasks.Task<string[]> GetPictureFilesNoDbAsync(string xferKey) {
            return base.Channel.GetPictureFilesNoDbAsync(xferKey);
        }
        
        public void CleanPicturesNoFile(string xferKey) {
            base.Channel.CleanPicturesNoFile(xferKey);
        }
        
        public System.Threading.Tasks.Task CleanPicturesNoFileAsync(string xferKey) {
            return base.Channel.CleanPicturesNoFileAsync(xferKey);
        }
        
        public string[] GetClubPictureIDsNoDbEntry(string xferKey) {
            return base.Channel.GetClubPictureIDsNoDbEntry(xferKey);
        }
        
        public System.Threading.Tasks.Task<string[]> GetClubPictureIDsNoDbEntryAsync(string xferKey) {
            return base.Channel.GetClubPictureIDsNoDbEntryAsync(xferKey);
        }
        
        public void CleanClubFilesNoDbEntry(string xferKey) {
            base.Channel.CleanClubFilesNoDbEntry(xferKey);
        }
        
        public System.Threading.Tasks.Task CleanClubFilesNoDbEntryAsync(string xferKey) {
            return base.Channel.CleanClubFilesNoDbEntryAsync(xferKey);
        }
        
        public string[] GetClubPicturesNoFile(string xferKey) {
            return base.Channel.GetClubPicturesNoFile(xferKey);
        }
        
        public System.Threading.Tasks.Task<string[]> GetClubPicturesNoFileAsync(string xferKey) {
            return base.Channel.GetClubPicturesNoFileAsync(xferKey);
        }
        
        public void CleanClubPicturesNoFile(string xferKey) {
            base.Channel.CleanClubPicturesNoFile(xferKey);
        }
        
        public System.Threading.Tasks.Task CleanClubPicturesNoFileAsync(string xferKey) {
            return base.Channel.CleanClubPicturesNoFileAsync(xferKey);
        }
        
        public string GetClubPicturesJson(string xferKey, string OrgName) {
            return base.Channel.GetClubPicturesJson(xferKey, OrgName);
        }
        
        public System.Threading.Tasks.Task<string> GetClubPicturesJsonAsync(string xferKey, string OrgName) {
            return base.Channel.GetClubPicturesJsonAsync(xferKey, OrgName);
        }
        
        public bool CompactClubPicture(string xferKey, string pictureID, string orgName, int pictureLongDimension) {
            return base.Channel.CompactClubPicture(xferKey, pictureID, orgName, pictureLongDimension);
        }
        
        public System.Threading.Tasks.Task<bool> CompactClubPictureAsync(string xferKey, string pictureID, string orgName, int pictureLongDimension) {
            return base.Channel.CompactClubPictureAsync(xferKey, pictureID, orgName, pictureLongDimension);
        }
        
        public int GetClubPictureCount(string xferKey, string OrgName) {
            return base.Channel.GetClubPictureCount(xferKey, OrgName);
        }
        
        public System.Threading.Tasks.Task<int> GetClubPictureCountAsync(string xferKey, string OrgName) {
            return base.Channel.GetClubPictureCountAsync(xferKey, OrgName);
        }
        
        public string GetClubOrgNamesJson(string xferKey) {
            return base.Channel.GetClubOrgNamesJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetClubOrgNamesJsonAsync(string xferKey) {
            return base.Channel.GetClubOrgNamesJsonAsync(xferKey);
        }
        
        public string[] GetResizedPictures(string xferKey) {
            return base.Channel.GetResizedPictures(xferKey);
        }
        
        public System.Threading.Tasks.Task<string[]> GetResizedPicturesAsync(string xferKey) {
            return base.Channel.GetResizedPicturesAsync(xferKey);
        }
        
        public void PurgeResizedPictures(string xferKey) {
            base.Channel.PurgeResizedPictures(xferKey);
        }
        
        public System.Threading.Tasks.Task PurgeResizedPicturesAsync(string xferKey) {
            return base.Channel.PurgeResizedPicturesAsync(xferKey);
        }
        
        public PrefsLog[] GetPrefsLogNoProfile(string xferKey) {
            return base.Channel.GetPrefsLogNoProfile(xferKey);
        }
        
        public System.Threading.Tasks.Task<PrefsLog[]> GetPrefsLogNoProfileAsync(string xferKey) {
            return base.Channel.GetPrefsLogNoProfileAsync(xferKey);
        }
        
        public void CleanPrefsLogNoProfile(string xferKey) {
            base.Channel.CleanPrefsLogNoProfile(xferKey);
        }
        
        public System.Threading.Tasks.Task CleanPrefsLogNoProfileAsync(string xferKey) {
            return base.Channel.CleanPrefsLogNoProfileAsync(xferKey);
        }
        
        public void CleanRemotePictureScoreNoContest(string xferKey) {
            base.Channel.CleanRemotePictureScoreNoContest(xferKey);
        }
        
        public System.Threading.Tasks.Task CleanRemotePictureScoreNoContestAsync(string xferKey) {
            return base.Channel.CleanRemotePictureScoreNoContestAsync(xferKey);
        }
        
        public RemotePictureScore[] GetRemotePictureScoreNoContest(string xferKey) {
            return base.Channel.GetRemotePictureScoreNoContest(xferKey);
        }
        
        public System.Threading.Tasks.Task<RemotePictureScore[]> GetRemotePictureScoreNoContestAsync(string xferKey) {
            return base.Channel.GetRemotePictureScoreNoContestAsync(xferKey);
        }
        
        public string[] GetClubPictureCategories(string xferKey, string ClubName) {
            return base.Channel.GetClubPictureCategories(xferKey, ClubName);
        }
        
        public System.Threading.Tasks.Task<string[]> GetClubPictureCategoriesAsync(string xferKey, string ClubName) {
            return base.Channel.GetClubPictureCategoriesAsync(xferKey, ClubName);
        }
        
        public void SaveClubPictureCategories(string xferKey, string ClubName, string[] CategoryNames) {
            base.Channel.SaveClubPictureCategories(xferKey, ClubName, CategoryNames);
        }
        
        public System.Threading.Tasks.Task SaveClubPictureCategoriesAsync(string xferKey, string ClubName, string[] CategoryNames) {
            return base.Channel.SaveClubPictureCategoriesAsync(xferKey, ClubName, CategoryNames);
        }
        
        public void DeleteClubPictureCategories(string xferKey, string ClubName) {
            base.Channel.DeleteClubPictureCategories(xferKey, ClubName);
        }
        
        public System.Threading.Tasks.Task DeleteClubPictureCategoriesAsync(string xferKey, string ClubName) {
            return base.Channel.DeleteClubPictureCategoriesAsync(xferKey, ClubName);
        }
        
        public void SaveClubPictureJson(string xferKey, string OrgName, string ClubPictureJson, byte[] ClubPictureBytes) {
            base.Channel.SaveClubPictureJson(xferKey, OrgName, ClubPictureJson, ClubPictureBytes);
        }
        
        public System.Threading.Tasks.Task SaveClubPictureJsonAsync(string xferKey, string OrgName, string ClubPictureJson, byte[] ClubPictureBytes) {
            return base.Channel.SaveClubPictureJsonAsync(xferKey, OrgName, ClubPictureJson, ClubPictureBytes);
        }
        
        public void SaveClubPictureForReportListJson(string xferKey, string ClubPictureForReportListJson) {
            base.Channel.SaveClubPictureForReportListJson(xferKey, ClubPictureForReportListJson);
        }
        
        public System.Threading.Tasks.Task SaveClubPictureForReportListJsonAsync(string xferKey, string ClubPictureForReportListJson) {
            return base.Channel.SaveClubPictureForReportListJsonAsync(xferKey, ClubPictureForReportListJson);
        }
        
        public void SaveClubURL(string xferKey, string OrgName, string SlideshowURL, string ImageGalleryURL, string ContestResultsURL) {
            base.Channel.SaveClubURL(xferKey, OrgName, SlideshowURL, ImageGalleryURL, ContestResultsURL);
        }
        
        public System.Threading.Tasks.Task SaveClubURLAsync(string xferKey, string OrgName, string SlideshowURL, string ImageGalleryURL, string ContestResultsURL) {
            return base.Channel.SaveClubURLAsync(xferKey, OrgName, SlideshowURL, ImageGalleryURL, ContestResultsURL);
        }
        
        public string GetClubContestsJson(string xferKey, string OrgName) {
            return base.Channel.GetClubContestsJson(xferKey, OrgName);
        }
        
        public System.Threading.Tasks.Task<string> GetClubContestsJsonAsync(string xferKey, string OrgName) {
            return base.Channel.GetClubContestsJsonAsync(xferKey, OrgName);
        }
        
        public void DeleteClubContest(string xferKey, string OrgName, string ContestID) {
            base.Channel.DeleteClubContest(xferKey, OrgName, ContestID);
        }
        
        public System.Threading.Tasks.Task DeleteClubContestAsync(string xferKey, string OrgName, string ContestID) {
            return base.Channel.DeleteClubContestAsync(xferKey, OrgName, ContestID);
        }
        
        public string GetClubFileSizeUsagesJson(string xferKey) {
            return base.Channel.GetClubFileSizeUsagesJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetClubFileSizeUsagesJsonAsync(string xferKey) {
            return base.Channel.GetClubFileSizeUsagesJsonAsync(xferKey);
        }
        
        public long GetClubFileSizeUsage(string xferKey, string ClubOrgName) {
            return base.Channel.GetClubFileSizeUsage(xferKey, ClubOrgName);
        }
        
        public System.Threading.Tasks.Task<long> GetClubFileSizeUsageAsync(string xferKey, string ClubOrgName) {
            return base.Channel.GetClubFileSizeUsageAsync(xferKey, ClubOrgName);
        }
        
        public string GetClubQuotasJson(string xferKey) {
            return base.Channel.GetClubQuotasJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetClubQuotasJsonAsync(string xferKey) {
            return base.Channel.GetClubQuotasJsonAsync(xferKey);
        }
        
        public string GetServerTimeInfoJson(string xferKey) {
            return base.Channel.GetServerTimeInfoJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetServerTimeInfoJsonAsync(string xferKey) {
            return base.Channel.GetServerTimeInfoJsonAsync(xferKey);
        }
        
        public void SetServerTimeJson(string xferKey, string clientTimeUtc) {
            base.Channel.SetServerTimeJson(xferKey, clientTimeUtc);
        }
        
        public System.Threading.Tasks.Task SetServerTimeJsonAsync(string xferKey, string clientTimeUtc) {
            return base.Channel.SetServerTimeJsonAsync(xferKey, clientTimeUtc);
        }
        
        public void saveOsVersion(string xferKey, string UserProfileID, string OsVersion) {
            base.Channel.saveOsVersion(xferKey, UserProfileID, OsVersion);
        }
        
        public System.Threading.Tasks.Task saveOsVersionAsync(string xferKey, string UserProfileID, string OsVersion) {
            return base.Channel.saveOsVersionAsync(xferKey, UserProfileID, OsVersion);
        }
        
        public System.Tuple<string, int>[] GetDataTableRowCounts(string xferKey) {
            return base.Channel.GetDataTableRowCounts(xferKey);
        }
        
        public System.Threading.Tasks.Task<System.Tuple<string, int>[]> GetDataTableRowCountsAsync(string xferKey) {
            return base.Channel.GetDataTableRowCountsAsync(xferKey);
        }
        
        public string getNetworkKeypadUsageLogsJson(string xferKey, long startDateTicks, long endDateTicks, string orgName) {
            return base.Channel.getNetworkKeypadUsageLogsJson(xferKey, startDateTicks, endDateTicks, orgName);
        }
        
        public System.Threading.Tasks.Task<string> getNetworkKeypadUsageLogsJsonAsync(string xferKey, long startDateTicks, long endDateTicks, string orgName) {
            return base.Channel.getNetworkKeypadUsageLogsJsonAsync(xferKey, startDateTicks, endDateTicks, orgName);
        }
        
        public void logNetworkKeypadUsage(string xferKey, NetworkKeypadUsageLog log) {
            base.Channel.logNetworkKeypadUsage(xferKey, log);
        }
        
        public System.Threading.Tasks.Task logNetworkKeypadUsageAsync(string xferKey, NetworkKeypadUsageLog log) {
            return base.Channel.logNetworkKeypadUsageAsync(xferKey, log);
        }
        
        public void DeleteNetworkKeypadUsageLogOnServer(string xferKey, string networkKeypadUsageLogID) {
            base.Channel.DeleteNetworkKeypadUsageLogOnServer(xferKey, networkKeypadUsageLogID);
        }
        
        public System.Threading.Tasks.Task DeleteNetworkKeypadUsageLogOnServerAsync(string xferKey, string networkKeypadUsageLogID) {
            return base.Channel.DeleteNetworkKeypadUsageLogOnServerAsync(xferKey, networkKeypadUsageLogID);
        }
        
        public string GetVersion(string xferKey) {
            return base.Channel.GetVersion(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetVersionAsync(string xferKey) {
            return base.Channel.GetVersionAsync(xferKey);
        }
        
        public System.DateTime GetServerUtcTime() {
            return base.Channel.GetServerUtcTime();
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetServerUtcTimeAsync() {
            return base.Channel.GetServerUtcTimeAsync();
        }
        
        public byte[] GetSetupProgramBytes(string xferKey) {
            return base.Channel.GetSetupProgramBytes(xferKey);
        }
        
        public System.Threading.Tasks.Task<byte[]> GetSetupProgramBytesAsync(string xferKey) {
            return base.Channel.GetSetupProgramBytesAsync(xferKey);
        }
        
        public System.DateTime getUncorrectedServerTimeUTC() {
            return base.Channel.getUncorrectedServerTimeUTC();
        }
        
        public System.Threading.Tasks.Task<System.DateTime> getUncorrectedServerTimeUTCAsync() {
            return base.Channel.getUncorrectedServerTimeUTCAsync();
        }
        
        public PcpManifest GetPcpManifest() {
            return base.Channel.GetPcpManifest();
        }
        
        public System.Threading.Tasks.Task<PcpManifest> GetPcpManifestAsync() {
            return base.Channel.GetPcpManifestAsync();
        }
        
        public string GetServerManifestListJson(string xferKey) {
            return base.Channel.GetServerManifestListJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetServerManifestListJsonAsync(string xferKey) {
            return base.Channel.GetServerManifestListJsonAsync(xferKey);
        }
        
        public void SaveServerManifestListJson(string xferKey, string ManifestListJson) {
            base.Channel.SaveServerManifestListJson(xferKey, ManifestListJson);
        }
        
        public System.Threading.Tasks.Task SaveServerManifestListJsonAsync(string xferKey, string ManifestListJson) {
            return base.Channel.SaveServerManifestListJsonAsync(xferKey, ManifestListJson);
        }
        
        public byte[] getFile(string xferKey, string Filename, int startPosition, int length) {
            return base.Channel.getFile(xferKey, Filename, startPosition, length);
        }
        
        public System.Threading.Tasks.Task<byte[]> getFileAsync(string xferKey, string Filename, int startPosition, int length) {
            return base.Channel.getFileAsync(xferKey, Filename, startPosition, length);
        }
        
        public string RetrievePassword(string xferKey, string email) {
            return base.Channel.RetrievePassword(xferKey, email);
        }
        
        public System.Threading.Tasks.Task<string> RetrievePasswordAsync(string xferKey, string email) {
            return base.Channel.RetrievePasswordAsync(xferKey, email);
        }
        
        public void SetPassword(string xferKey, string email, string password) {
            base.Channel.SetPassword(xferKey, email, password);
        }
        
        public System.Threading.Tasks.Task SetPasswordAsync(string xferKey, string email, string password) {
            return base.Channel.SetPasswordAsync(xferKey, email, password);
        }
        
        public void SaveReportToServerJson(string xferKey, string reportToServerJson) {
            base.Channel.SaveReportToServerJson(xferKey, reportToServerJson);
        }
        
        public System.Threading.Tasks.Task SaveReportToServerJsonAsync(string xferKey, string reportToServerJson) {
            return base.Channel.SaveReportToServerJsonAsync(xferKey, reportToServerJson);
        }
        
        public string GetOrgs(string xferKey) {
            return base.Channel.GetOrgs(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetOrgsAsync(string xferKey) {
            return base.Channel.GetOrgsAsync(xferKey);
        }
        
        public void SaveOrg(string xferKey, string orgJson) {
            base.Channel.SaveOrg(xferKey, orgJson);
        }
        
        public System.Threading.Tasks.Task SaveOrgAsync(string xferKey, string orgJson) {
            return base.Channel.SaveOrgAsync(xferKey, orgJson);
        }
        
        public void DeleteOrg(string xferKey, string orgNameJson) {
            base.Channel.DeleteOrg(xferKey, orgNameJson);
        }
        
        public System.Threading.Tasks.Task DeleteOrgAsync(string xferKey, string orgNameJson) {
            return base.Channel.DeleteOrgAsync(xferKey, orgNameJson);
        }
        
        public string GetPhotographerClasses(string xferKey) {
            return base.Channel.GetPhotographerClasses(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetPhotographerClassesAsync(string xferKey) {
            return base.Channel.GetPhotographerClassesAsync(xferKey);
        }
        
        public void SavePhotographerClasses(string xferKey, string orgName, string[] classNames) {
            base.Channel.SavePhotographerClasses(xferKey, orgName, classNames);
        }
        
        public System.Threading.Tasks.Task SavePhotographerClassesAsync(string xferKey, string orgName, string[] classNames) {
            return base.Channel.SavePhotographerClassesAsync(xferKey, orgName, classNames);
        }
        
        public string GetUserProfilesJson(string xferKey) {
            return base.Channel.GetUserProfilesJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetUserProfilesJsonAsync(string xferKey) {
            return base.Channel.GetUserProfilesJsonAsync(xferKey);
        }
        
        public void SaveUserProfile(string xferKey, string profileJson) {
            base.Channel.SaveUserProfile(xferKey, profileJson);
        }
        
        public System.Threading.Tasks.Task SaveUserProfileAsync(string xferKey, string profileJson) {
            return base.Channel.SaveUserProfileAsync(xferKey, profileJson);
        }
        
        public void UpdateLastLogin(string xferKey, string userProfileID) {
            base.Channel.UpdateLastLogin(xferKey, userProfileID);
        }
        
        public System.Threading.Tasks.Task UpdateLastLoginAsync(string xferKey, string userProfileID) {
            return base.Channel.UpdateLastLoginAsync(xferKey, userProfileID);
        }
        
        public void SetPasswords(string xferKey, string email, string password) {
            base.Channel.SetPasswords(xferKey, email, password);
        }
        
        public System.Threading.Tasks.Task SetPasswordsAsync(string xferKey, string email, string password) {
            return base.Channel.SetPasswordsAsync(xferKey, email, password);
        }
        
        public void DeleteUserProfileOnServer(string xferKey, string userProfileID) {
            base.Channel.DeleteUserProfileOnServer(xferKey, userProfileID);
        }
        
        public System.Threading.Tasks.Task DeleteUserProfileOnServerAsync(string xferKey, string userProfileID) {
            return base.Channel.DeleteUserProfileOnServerAsync(xferKey, userProfileID);
        }
        
        public void DeleteClubPictures(string xferKey, string orgName) {
            base.Channel.DeleteClubPictures(xferKey, orgName);
        }
        
        public System.Threading.Tasks.Task DeleteClubPicturesAsync(string xferKey, string orgName) {
            return base.Channel.DeleteClubPicturesAsync(xferKey, orgName);
        }
        
        public string GetNotice(string xferKey) {
            return base.Channel.GetNotice(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetNoticeAsync(string xferKey) {
            return base.Channel.GetNoticeAsync(xferKey);
        }
        
        public string GetNotice4(string xferKey) {
            return base.Channel.GetNotice4(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetNotice4Async(string xferKey) {
            return base.Channel.GetNotice4Async(xferKey);
        }
        
        public void SaveNotice(string xferKey, string NoticeJson) {
            base.Channel.SaveNotice(xferKey, NoticeJson);
        }
        
        public System.Threading.Tasks.Task SaveNoticeAsync(string xferKey, string NoticeJson) {
            return base.Channel.SaveNoticeAsync(xferKey, NoticeJson);
        }
        
        public void SaveNotice4(string xferKey, string NoticeJson) {
            base.Channel.SaveNotice4(xferKey, NoticeJson);
        }
        
        public System.Threading.Tasks.Task SaveNotice4Async(string xferKey, string NoticeJson) {
            return base.Channel.SaveNotice4Async(xferKey, NoticeJson);
        }
        
        public string GetNoticeWeb(string xferKey) {
            return base.Channel.GetNoticeWeb(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetNoticeWebAsync(string xferKey) {
            return base.Channel.GetNoticeWebAsync(xferKey);
        }
        
        public void SaveNoticeWeb(string xferKey, string NoticeWebJson) {
            base.Channel.SaveNoticeWeb(xferKey, NoticeWebJson);
        }
        
        public System.Threading.Tasks.Task SaveNoticeWebAsync(string xferKey, string NoticeWebJson) {
            return base.Channel.SaveNoticeWebAsync(xferKey, NoticeWebJson);
        }
        
        public string GetStartupConstantsJson(string xferKey) {
            return base.Channel.GetStartupConstantsJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetStartupConstantsJsonAsync(string xferKey) {
            return base.Channel.GetStartupConstantsJsonAsync(xferKey);
        }
        
        public void SaveStartupConstantsJson(string xferKey, string startupConstantsJson) {
            base.Channel.SaveStartupConstantsJson(xferKey, startupConstantsJson);
        }
        
        public System.Threading.Tasks.Task SaveStartupConstantsJsonAsync(string xferKey, string startupConstantsJson) {
            return base.Channel.SaveStartupConstantsJsonAsync(xferKey, startupConstantsJson);
        }
        
        public string GetSyncableContestInfosJson(string xferKey, string orgName, bool allContests) {
            return base.Channel.GetSyncableContestInfosJson(xferKey, orgName, allContests);
        }
        
        public System.Threading.Tasks.Task<string> GetSyncableContestInfosJsonAsync(string xferKey, string orgName, bool allContests) {
            return base.Channel.GetSyncableContestInfosJsonAsync(xferKey, orgName, allContests);
        }
        
        public string GetSyncableContestInfosAccptingPictureTransfersJson(string xferKey, string OrgName, bool GlobalAdmin) {
            return base.Channel.GetSyncableContestInfosAccptingPictureTransfersJson(xferKey, OrgName, GlobalAdmin);
        }
        
        public System.Threading.Tasks.Task<string> GetSyncableContestInfosAccptingPictureTransfersJsonAsync(string xferKey, string OrgName, bool GlobalAdmin) {
            return base.Channel.GetSyncableContestInfosAccptingPictureTransfersJsonAsync(xferKey, OrgName, GlobalAdmin);
        }
        
        public void SaveContestToServer(string xferKey, string contestJson) {
            base.Channel.SaveContestToServer(xferKey, contestJson);
        }
        
        public System.Threading.Tasks.Task SaveContestToServerAsync(string xferKey, string contestJson) {
            return base.Channel.SaveContestToServerAsync(xferKey, contestJson);
        }
        
        public string GetContestFromServer(string xferKey, string contestID) {
            return base.Channel.GetContestFromServer(xferKey, contestID);
        }
        
        public System.Threading.Tasks.Task<string> GetContestFromServerAsync(string xferKey, string contestID) {
            return base.Channel.GetContestFromServerAsync(xferKey, contestID);
        }
        
        public void DeleteContestsOnServer(string xferKey, string contestIDsString) {
            base.Channel.DeleteContestsOnServer(xferKey, contestIDsString);
        }
        
        public System.Threading.Tasks.Task DeleteContestsOnServerAsync(string xferKey, string contestIDsString) {
            return base.Channel.DeleteContestsOnServerAsync(xferKey, contestIDsString);
        }
        
        public string GetContestPictureInfosJson(string xferKey, string orgName) {
            return base.Channel.GetContestPictureInfosJson(xferKey, orgName);
        }
        
        public System.Threading.Tasks.Task<string> GetContestPictureInfosJsonAsync(string xferKey, string orgName) {
            return base.Channel.GetContestPictureInfosJsonAsync(xferKey, orgName);
        }
        
        public string GetPictureDescriptionsJson(string xferKey, string orgName, string serverContestID) {
            return base.Channel.GetPictureDescriptionsJson(xferKey, orgName, serverContestID);
        }
        
        public System.Threading.Tasks.Task<string> GetPictureDescriptionsJsonAsync(string xferKey, string orgName, string serverContestID) {
            return base.Channel.GetPictureDescriptionsJsonAsync(xferKey, orgName, serverContestID);
        }

        public void DeletePictureOnServer(string xferKey, string pictureID, string contestID) {
            base.Channel.DeletePictureOnServer(xferKey, pictureID, contestID);
        }
        
        public System.Threading.Tasks.Task DeletePictureOnServerAsync(string xferKey, string pictureID, string contestID) {
            return base.Channel.DeletePictureOnServerAsync(xferKey, pictureID, contestID);
        }
        
        public string GetPictureJson(string xferKey, string contestID, string pictureID) {
            return base.Channel.GetPictureJson(xferKey, contestID, pictureID);
        }
        
        public System.Threading.Tasks.Task<string> GetPictureJsonAsync(string xferKey, string contestID, string pictureID) {
            return base.Channel.GetPictureJsonAsync(xferKey, contestID, pictureID);
        }
        
        public byte[] GetPictureBytes(string xferKey, string contestID, string pictureID) {
            return base.Channel.GetPictureBytes(xferKey, contestID, pictureID);
        }
        
        public System.Threading.Tasks.Task<byte[]> GetPictureBytesAsync(string xferKey, string contestID, string pictureID) {
            return base.Channel.GetPictureBytesAsync(xferKey, contestID, pictureID);
        }
        
        public PicDiff[] GetPicDiffs(string xferKey) {
            return base.Channel.GetPicDiffs(xferKey);
        }
        
        public System.Threading.Tasks.Task<PicDiff[]> GetPicDiffsAsync(string xferKey) {
            return base.Channel.GetPicDiffsAsync(xferKey);
        }

        public void SavePicture(string xferKey, string contestID, string pictureJson, byte[] pictureBytes) {
            base.Channel.SavePicture(xferKey, contestID, pictureJson, pictureBytes);
        }
        
        public System.Threading.Tasks.Task SavePictureAsync(string xferKey, string contestID, string pictureJson, byte[] pictureBytes) {
            return base.Channel.SavePictureAsync(xferKey, contestID, pictureJson, pictureBytes);
        }
        
        public string MakeBrainTreePaymentJson(string xferKey, bool isSandbox, string userProfileID, string ccNumber, string expirationMonth, string expirationYear, double price, double serviceCharge) {
            return base.Channel.MakeBrainTreePaymentJson(xferKey, isSandbox, userProfileID, ccNumber, expirationMonth, expirationYear, price, serviceCharge);
        }
        
        public System.Threading.Tasks.Task<string> MakeBrainTreePaymentJsonAsync(string xferKey, bool isSandbox, string userProfileID, string ccNumber, string expirationMonth, string expirationYear, double price, double serviceCharge) {
            return base.Channel.MakeBrainTreePaymentJsonAsync(xferKey, isSandbox, userProfileID, ccNumber, expirationMonth, expirationYear, price, serviceCharge);
        }
        
        public string MakeBrainTreePaymentJsonEnc(string xferKey, bool isSandbox, string userProfileID, string ccNumberEnc, string expirationMonthEnc, string expirationYearEnc, double price, double serviceCharge) {
            return base.Channel.MakeBrainTreePaymentJsonEnc(xferKey, isSandbox, userProfileID, ccNumberEnc, expirationMonthEnc, expirationYearEnc, price, serviceCharge);
        }
        
        public System.Threading.Tasks.Task<string> MakeBrainTreePaymentJsonEncAsync(string xferKey, bool isSandbox, string userProfileID, string ccNumberEnc, string expirationMonthEnc, string expirationYearEnc, double price, double serviceCharge) {
            return base.Channel.MakeBrainTreePaymentJsonEncAsync(xferKey, isSandbox, userProfileID, ccNumberEnc, expirationMonthEnc, expirationYearEnc, price, serviceCharge);
        }
        
        public string GetContestsAcceptingPictureTransfersJson(string xferKey, string OrgName, bool GlobalAdmin) {
            return base.Channel.GetContestsAcceptingPictureTransfersJson(xferKey, OrgName, GlobalAdmin);
        }
        
        public System.Threading.Tasks.Task<string> GetContestsAcceptingPictureTransfersJsonAsync(string xferKey, string OrgName, bool GlobalAdmin) {
            return base.Channel.GetContestsAcceptingPictureTransfersJsonAsync(xferKey, OrgName, GlobalAdmin);
        }
        
        public int DeleteTransferredContestPictures(string xferKey, string TargetContestID, string DeleteOrgName) {
            return base.Channel.DeleteTransferredContestPictures(xferKey, TargetContestID, DeleteOrgName);
        }
        
        public System.Threading.Tasks.Task<int> DeleteTransferredContestPicturesAsync(string xferKey, string TargetContestID, string DeleteOrgName) {
            return base.Channel.DeleteTransferredContestPicturesAsync(xferKey, TargetContestID, DeleteOrgName);
        }
        
        public void LogUsage(string xferKey, string UsageJson) {
            base.Channel.LogUsage(xferKey, UsageJson);
        }
        
        public System.Threading.Tasks.Task LogUsageAsync(string xferKey, string UsageJson) {
            return base.Channel.LogUsageAsync(xferKey, UsageJson);
        }
        
        public string GetUsageLogsJson(string xferKey) {
            return base.Channel.GetUsageLogsJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetUsageLogsJsonAsync(string xferKey) {
            return base.Channel.GetUsageLogsJsonAsync(xferKey);
        }
        
        public System.DateTime GetEarliestUsageDateUTC(string xferKey) {
            return base.Channel.GetEarliestUsageDateUTC(xferKey);
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetEarliestUsageDateUTCAsync(string xferKey) {
            return base.Channel.GetEarliestUsageDateUTCAsync(xferKey);
        }
        
        public LogDataInfo[] getLogDataInfos(string xferKey) {
            return base.Channel.getLogDataInfos(xferKey);
        }
        
        public System.Threading.Tasks.Task<LogDataInfo[]> getLogDataInfosAsync(string xferKey) {
            return base.Channel.getLogDataInfosAsync(xferKey);
        }
        
        public string deleteLogDataInfo(string xferKey, System.DateTime dateToDelete, string[] tableNames) {
            return base.Channel.deleteLogDataInfo(xferKey, dateToDelete, tableNames);
        }
        
        public System.Threading.Tasks.Task<string> deleteLogDataInfoAsync(string xferKey, System.DateTime dateToDelete, string[] tableNames) {
            return base.Channel.deleteLogDataInfoAsync(xferKey, dateToDelete, tableNames);
        }
        
        public string GetUsageLogsDateRangeJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetUsageLogsDateRangeJson(xferKey, StartDate, EndDate);
        }
        
        public System.Threading.Tasks.Task<string> GetUsageLogsDateRangeJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetUsageLogsDateRangeJsonAsync(xferKey, StartDate, EndDate);
        }
        
        public OrgUsageCount[] GetOrgUsageCounts(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetOrgUsageCounts(xferKey, StartDate, EndDate);
        }
        
        public System.Threading.Tasks.Task<OrgUsageCount[]> GetOrgUsageCountsAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetOrgUsageCountsAsync(xferKey, StartDate, EndDate);
        }
        
        public string GetActivityLogJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetActivityLogJson(xferKey, StartDate, EndDate);
        }
        
        public System.Threading.Tasks.Task<string> GetActivityLogJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetActivityLogJsonAsync(xferKey, StartDate, EndDate);
        }
        
        public int GetActivityLogCountBeforeDate(string xferKey, System.DateTime deleteBeforeDate) {
            return base.Channel.GetActivityLogCountBeforeDate(xferKey, deleteBeforeDate);
        }
        
        public System.Threading.Tasks.Task<int> GetActivityLogCountBeforeDateAsync(string xferKey, System.DateTime deleteBeforeDate) {
            return base.Channel.GetActivityLogCountBeforeDateAsync(xferKey, deleteBeforeDate);
        }
        
        public System.DateTime GetOldestActivityLog(string xferKey) {
            return base.Channel.GetOldestActivityLog(xferKey);
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetOldestActivityLogAsync(string xferKey) {
            return base.Channel.GetOldestActivityLogAsync(xferKey);
        }
        
        public void DeleteActivityLog(string xferKey, string ActivityLogID) {
            base.Channel.DeleteActivityLog(xferKey, ActivityLogID);
        }
        
        public System.Threading.Tasks.Task DeleteActivityLogAsync(string xferKey, string ActivityLogID) {
            return base.Channel.DeleteActivityLogAsync(xferKey, ActivityLogID);
        }
        
        public void DeleteActivityLogsBeforeDate(string xferKey, System.DateTime DeleteBeforeDate) {
            base.Channel.DeleteActivityLogsBeforeDate(xferKey, DeleteBeforeDate);
        }
        
        public System.Threading.Tasks.Task DeleteActivityLogsBeforeDateAsync(string xferKey, System.DateTime DeleteBeforeDate) {
            return base.Channel.DeleteActivityLogsBeforeDateAsync(xferKey, DeleteBeforeDate);
        }
        
        public string GetPageUsageLogJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetPageUsageLogJson(xferKey, StartDate, EndDate);
        }
        
        public System.Threading.Tasks.Task<string> GetPageUsageLogJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetPageUsageLogJsonAsync(xferKey, StartDate, EndDate);
        }
        
        public PageUsageLog[] GetPageUsageLogs(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetPageUsageLogs(xferKey, StartDate, EndDate);
        }
        
        public System.Threading.Tasks.Task<PageUsageLog[]> GetPageUsageLogsAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetPageUsageLogsAsync(xferKey, StartDate, EndDate);
        }
        
        public int GetPageUsageLogCountBeforeDate(string xferKey, System.DateTime deleteBeforeDate) {
            return base.Channel.GetPageUsageLogCountBeforeDate(xferKey, deleteBeforeDate);
        }
        
        public System.Threading.Tasks.Task<int> GetPageUsageLogCountBeforeDateAsync(string xferKey, System.DateTime deleteBeforeDate) {
            return base.Channel.GetPageUsageLogCountBeforeDateAsync(xferKey, deleteBeforeDate);
        }
        
        public System.DateTime GetOldestPageUsageLog(string xferKey) {
            return base.Channel.GetOldestPageUsageLog(xferKey);
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetOldestPageUsageLogAsync(string xferKey) {
            return base.Channel.GetOldestPageUsageLogAsync(xferKey);
        }
        
        public void DeletePageUsageLog(string xferKey, string PageUsageLogID) {
            base.Channel.DeletePageUsageLog(xferKey, PageUsageLogID);
        }
        
        public System.Threading.Tasks.Task DeletePageUsageLogAsync(string xferKey, string PageUsageLogID) {
            return base.Channel.DeletePageUsageLogAsync(xferKey, PageUsageLogID);
        }
        
        public void DeletePageUsageLogsBeforeDate(string xferKey, System.DateTime DeleteBeforeDate) {
            base.Channel.DeletePageUsageLogsBeforeDate(xferKey, DeleteBeforeDate);
        }
        
        public System.Threading.Tasks.Task DeletePageUsageLogsBeforeDateAsync(string xferKey, System.DateTime DeleteBeforeDate) {
            return base.Channel.DeletePageUsageLogsBeforeDateAsync(xferKey, DeleteBeforeDate);
        }
        
        public void DeletePageUsageLogsByPageName(string xferKey, string pageName) {
            base.Channel.DeletePageUsageLogsByPageName(xferKey, pageName);
        }
        
        public System.Threading.Tasks.Task DeletePageUsageLogsByPageNameAsync(string xferKey, string pageName) {
            return base.Channel.DeletePageUsageLogsByPageNameAsync(xferKey, pageName);
        }
        
        public void logCertificatesUsage(string xferKey, string CertificatesUsageLogJson) {
            base.Channel.logCertificatesUsage(xferKey, CertificatesUsageLogJson);
        }
        
        public System.Threading.Tasks.Task logCertificatesUsageAsync(string xferKey, string CertificatesUsageLogJson) {
            return base.Channel.logCertificatesUsageAsync(xferKey, CertificatesUsageLogJson);
        }
        
        public string GetCertificatesUsageLogsJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetCertificatesUsageLogsJson(xferKey, StartDate, EndDate);
        }
        
        public System.Threading.Tasks.Task<string> GetCertificatesUsageLogsJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetCertificatesUsageLogsJsonAsync(xferKey, StartDate, EndDate);
        }
        
        public void DeleteCertificatesUsageLog(string xferKey, string CertificatesUsageLogID) {
            base.Channel.DeleteCertificatesUsageLog(xferKey, CertificatesUsageLogID);
        }
        
        public System.Threading.Tasks.Task DeleteCertificatesUsageLogAsync(string xferKey, string CertificatesUsageLogID) {
            return base.Channel.DeleteCertificatesUsageLogAsync(xferKey, CertificatesUsageLogID);
        }
        
        public void DeleteCertificatesUsageLogsBeforeDate(string xferKey, System.DateTime DeleteBeforeDate) {
            base.Channel.DeleteCertificatesUsageLogsBeforeDate(xferKey, DeleteBeforeDate);
        }
        
        public System.Threading.Tasks.Task DeleteCertificatesUsageLogsBeforeDateAsync(string xferKey, System.DateTime DeleteBeforeDate) {
            return base.Channel.DeleteCertificatesUsageLogsBeforeDateAsync(xferKey, DeleteBeforeDate);
        }
        
        public string GetUserProfilesByDateJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetUserProfilesByDateJson(xferKey, StartDate, EndDate);
        }
        
        public System.Threading.Tasks.Task<string> GetUserProfilesByDateJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetUserProfilesByDateJsonAsync(xferKey, StartDate, EndDate);
        }
        
        public string GetActivityLogPcpSubmitPicturesFromServerJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetActivityLogPcpSubmitPicturesFromServerJson(xferKey, StartDate, EndDate);
        }
        
        public System.Threading.Tasks.Task<string> GetActivityLogPcpSubmitPicturesFromServerJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetActivityLogPcpSubmitPicturesFromServerJsonAsync(xferKey, StartDate, EndDate);
        }
        
        public void DeleteActivityLogPcpSubmitPictures(string xferKey, string ActivityLogPcpSubmitPicturesID) {
            base.Channel.DeleteActivityLogPcpSubmitPictures(xferKey, ActivityLogPcpSubmitPicturesID);
        }
        
        public System.Threading.Tasks.Task DeleteActivityLogPcpSubmitPicturesAsync(string xferKey, string ActivityLogPcpSubmitPicturesID) {
            return base.Channel.DeleteActivityLogPcpSubmitPicturesAsync(xferKey, ActivityLogPcpSubmitPicturesID);
        }
        
        public string GetActivityLogPcpSubmitPicturesAwardFromServerJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetActivityLogPcpSubmitPicturesAwardFromServerJson(xferKey, StartDate, EndDate);
        }
        
        public System.Threading.Tasks.Task<string> GetActivityLogPcpSubmitPicturesAwardFromServerJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetActivityLogPcpSubmitPicturesAwardFromServerJsonAsync(xferKey, StartDate, EndDate);
        }
        
        public void DeleteActivityLogPcpSubmitPicturesAward(string xferKey, string ActivityLogPcpSubmitPicturesID) {
            base.Channel.DeleteActivityLogPcpSubmitPicturesAward(xferKey, ActivityLogPcpSubmitPicturesID);
        }
        
        public System.Threading.Tasks.Task DeleteActivityLogPcpSubmitPicturesAwardAsync(string xferKey, string ActivityLogPcpSubmitPicturesID) {
            return base.Channel.DeleteActivityLogPcpSubmitPicturesAwardAsync(xferKey, ActivityLogPcpSubmitPicturesID);
        }
        
        public string GetActivityLogPcpSubmitPicturesCurrentFromServerJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetActivityLogPcpSubmitPicturesCurrentFromServerJson(xferKey, StartDate, EndDate);
        }
        
        public System.Threading.Tasks.Task<string> GetActivityLogPcpSubmitPicturesCurrentFromServerJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate) {
            return base.Channel.GetActivityLogPcpSubmitPicturesCurrentFromServerJsonAsync(xferKey, StartDate, EndDate);
        }

        public void DeleteActivityLogPcpSubmitPicturesCurrent(string xferKey, string ActivityLogPcpSubmitPicturesID) {
            base.Channel.DeleteActivityLogPcpSubmitPicturesCurrent(xferKey, ActivityLogPcpSubmitPicturesID);
        }
        
        public System.Threading.Tasks.Task DeleteActivityLogPcpSubmitPicturesCurrentAsync(string xferKey, string ActivityLogPcpSubmitPicturesID) {
            return base.Channel.DeleteActivityLogPcpSubmitPicturesCurrentAsync(xferKey, ActivityLogPcpSubmitPicturesID);
        }

        public string GetLastUsagesJson(string xferKey) {
            return base.Channel.GetLastUsagesJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetLastUsagesJsonAsync(string xferKey) {
            return base.Channel.GetLastUsagesJsonAsync(xferKey);
        }
        
        public void DeleteUsageLog(string xferKey, string UsageLogID) {
            base.Channel.DeleteUsageLog(xferKey, UsageLogID);
        }
        
        public System.Threading.Tasks.Task DeleteUsageLogAsync(string xferKey, string UsageLogID) {
            return base.Channel.DeleteUsageLogAsync(xferKey, UsageLogID);
        }
        
        public void DeleteUsageLogsBeforeDate(string xferKey, System.DateTime DeleteBeforeDate) {
            base.Channel.DeleteUsageLogsBeforeDate(xferKey, DeleteBeforeDate);
        }
        
        public System.Threading.Tasks.Task DeleteUsageLogsBeforeDateAsync(string xferKey, System.DateTime DeleteBeforeDate) {
            return base.Channel.DeleteUsageLogsBeforeDateAsync(xferKey, DeleteBeforeDate);
        }
        
        public void LogActivity(string xferKey, string CommandName, string ProgramName, string OrgName, string FirstName, string LastName, string Email, string ContestName, int ContestDateNumber, int FinalEntryDateNumber, string Note) {
            base.Channel.LogActivity(xferKey, CommandName, ProgramName, OrgName, FirstName, LastName, Email, ContestName, ContestDateNumber, FinalEntryDateNumber, Note);
        }
        
        public System.Threading.Tasks.Task LogActivityAsync(string xferKey, string CommandName, string ProgramName, string OrgName, string FirstName, string LastName, string Email, string ContestName, int ContestDateNumber, int FinalEntryDateNumber, string Note) {
            return base.Channel.LogActivityAsync(xferKey, CommandName, ProgramName, OrgName, FirstName, LastName, Email, ContestName, ContestDateNumber, FinalEntryDateNumber, Note);
        }
        
        public string GetTransferLogJson() {
            return base.Channel.GetTransferLogJson();
        }
        
        public System.Threading.Tasks.Task<string> GetTransferLogJsonAsync() {
            return base.Channel.GetTransferLogJsonAsync();
        }
        
        public string GetErrorReportsJson(string xferKey) {
            return base.Channel.GetErrorReportsJson(xferKey);
        }
        
        public System.Threading.Tasks.Task<string> GetErrorReportsJsonAsync(string xferKey) {
            return base.Channel.GetErrorReportsJsonAsync(xferKey);
        }
        
        public void DeleteErrorReport(string xferKey, string ErrorReportID) {
            base.Channel.DeleteErrorReport(xferKey, ErrorReportID);
        }
        
        public System.Threading.Tasks.Task DeleteErrorReportAsync(string xferKey, string ErrorReportID) {
            return base.Channel.DeleteErrorReportAsync(xferKey, ErrorReportID);
        }
        
        public void DeleteAllErrorReports(string xferKey) {
            base.Channel.DeleteAllErrorReports(xferKey);
        }
        
        public System.Threading.Tasks.Task DeleteAllErrorReportsAsync(string xferKey) {
            return base.Channel.DeleteAllErrorReportsAsync(xferKey);
        }
        
        public string GetOrgSpaceListJson(string xferKey, string OrgName) {
            return base.Channel.GetOrgSpaceListJson(xferKey, OrgName);
        }
        
        public System.Threading.Tasks.Task<string> GetOrgSpaceListJsonAsync(string xferKey, string OrgName) {
            return base.Channel.GetOrgSpaceListJsonAsync(xferKey, OrgName);
        }
    }
}
