#pragma warning disable 1591

namespace DalbeLia.WcfJson {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WcfJson.IWcfJson")]
    public interface IWcfJson {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOrgSpaceCombinedListJson", ReplyAction="http://tempuri.org/IWcfJson/GetOrgSpaceCombinedListJsonResponse")]
        string GetOrgSpaceCombinedListJson(string xferKey, string OrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOrgSpaceCombinedListJson", ReplyAction="http://tempuri.org/IWcfJson/GetOrgSpaceCombinedListJsonResponse")]
        System.Threading.Tasks.Task<string> GetOrgSpaceCombinedListJsonAsync(string xferKey, string OrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetRenewalLogsJson", ReplyAction="http://tempuri.org/IWcfJson/GetRenewalLogsJsonResponse")]
        string GetRenewalLogsJson(string xferKey, System.DateTime startDate, System.DateTime endDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetRenewalLogsJson", ReplyAction="http://tempuri.org/IWcfJson/GetRenewalLogsJsonResponse")]
        System.Threading.Tasks.Task<string> GetRenewalLogsJsonAsync(string xferKey, System.DateTime startDate, System.DateTime endDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteRenewalLog", ReplyAction="http://tempuri.org/IWcfJson/DeleteRenewalLogResponse")]
        void DeleteRenewalLog(string xferKey, string renewalLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteRenewalLog", ReplyAction="http://tempuri.org/IWcfJson/DeleteRenewalLogResponse")]
        System.Threading.Tasks.Task DeleteRenewalLogAsync(string xferKey, string renewalLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteRenewalLogsBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/DeleteRenewalLogsBeforeDateResponse")]
        void DeleteRenewalLogsBeforeDate(string xferKey, System.DateTime DeleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteRenewalLogsBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/DeleteRenewalLogsBeforeDateResponse")]
        System.Threading.Tasks.Task DeleteRenewalLogsBeforeDateAsync(string xferKey, System.DateTime DeleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/getLastRenewalTimeStampUTC", ReplyAction="http://tempuri.org/IWcfJson/getLastRenewalTimeStampUTCResponse")]
        System.Nullable<System.DateTime> getLastRenewalTimeStampUTC(string xferKey, string orgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/getLastRenewalTimeStampUTC", ReplyAction="http://tempuri.org/IWcfJson/getLastRenewalTimeStampUTCResponse")]
        System.Threading.Tasks.Task<System.Nullable<System.DateTime>> getLastRenewalTimeStampUTCAsync(string xferKey, string orgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPrefsLogsJson", ReplyAction="http://tempuri.org/IWcfJson/GetPrefsLogsJsonResponse")]
        string GetPrefsLogsJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPrefsLogsJson", ReplyAction="http://tempuri.org/IWcfJson/GetPrefsLogsJsonResponse")]
        System.Threading.Tasks.Task<string> GetPrefsLogsJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPrefsLogPropertiesToHideJson", ReplyAction="http://tempuri.org/IWcfJson/GetPrefsLogPropertiesToHideJsonResponse")]
        string GetPrefsLogPropertiesToHideJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPrefsLogPropertiesToHideJson", ReplyAction="http://tempuri.org/IWcfJson/GetPrefsLogPropertiesToHideJsonResponse")]
        System.Threading.Tasks.Task<string> GetPrefsLogPropertiesToHideJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SetPrefsLogPropertiesToHide", ReplyAction="http://tempuri.org/IWcfJson/SetPrefsLogPropertiesToHideResponse")]
        void SetPrefsLogPropertiesToHide(string xferKey, string[] propsToHide);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SetPrefsLogPropertiesToHide", ReplyAction="http://tempuri.org/IWcfJson/SetPrefsLogPropertiesToHideResponse")]
        System.Threading.Tasks.Task SetPrefsLogPropertiesToHideAsync(string xferKey, string[] propsToHide);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeletePrefsLog", ReplyAction="http://tempuri.org/IWcfJson/DeletePrefsLogResponse")]
        void DeletePrefsLog(string xferKey, string PrefsLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeletePrefsLog", ReplyAction="http://tempuri.org/IWcfJson/DeletePrefsLogResponse")]
        System.Threading.Tasks.Task DeletePrefsLogAsync(string xferKey, string PrefsLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SavePrefsLogJson", ReplyAction="http://tempuri.org/IWcfJson/SavePrefsLogJsonResponse")]
        void SavePrefsLogJson(string xferKey, string UserProfileID, string DefaultPrefsJson, string CurrentPrefsJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SavePrefsLogJson", ReplyAction="http://tempuri.org/IWcfJson/SavePrefsLogJsonResponse")]
        System.Threading.Tasks.Task SavePrefsLogJsonAsync(string xferKey, string UserProfileID, string DefaultPrefsJson, string CurrentPrefsJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/PurgePrefsLog", ReplyAction="http://tempuri.org/IWcfJson/PurgePrefsLogResponse")]
        void PurgePrefsLog(string xferKey, int months);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/PurgePrefsLog", ReplyAction="http://tempuri.org/IWcfJson/PurgePrefsLogResponse")]
        System.Threading.Tasks.Task PurgePrefsLogAsync(string xferKey, int months);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/PurgeOldResizedPictures", ReplyAction="http://tempuri.org/IWcfJson/PurgeOldResizedPicturesResponse")]
        void PurgeOldResizedPictures(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/PurgeOldResizedPictures", ReplyAction="http://tempuri.org/IWcfJson/PurgeOldResizedPicturesResponse")]
        System.Threading.Tasks.Task PurgeOldResizedPicturesAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureIDsNoContest", ReplyAction="http://tempuri.org/IWcfJson/GetPictureIDsNoContestResponse")]
        string[] GetPictureIDsNoContest(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureIDsNoContest", ReplyAction="http://tempuri.org/IWcfJson/GetPictureIDsNoContestResponse")]
        System.Threading.Tasks.Task<string[]> GetPictureIDsNoContestAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanPictureIDsNoContest", ReplyAction="http://tempuri.org/IWcfJson/CleanPictureIDsNoContestResponse")]
        void CleanPictureIDsNoContest(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanPictureIDsNoContest", ReplyAction="http://tempuri.org/IWcfJson/CleanPictureIDsNoContestResponse")]
        System.Threading.Tasks.Task CleanPictureIDsNoContestAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetContestFileIDsNoDb", ReplyAction="http://tempuri.org/IWcfJson/GetContestFileIDsNoDbResponse")]
        string[] GetContestFileIDsNoDb(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetContestFileIDsNoDb", ReplyAction="http://tempuri.org/IWcfJson/GetContestFileIDsNoDbResponse")]
        System.Threading.Tasks.Task<string[]> GetContestFileIDsNoDbAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanContestFileIDsNoDb", ReplyAction="http://tempuri.org/IWcfJson/CleanContestFileIDsNoDbResponse")]
        void CleanContestFileIDsNoDb(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanContestFileIDsNoDb", ReplyAction="http://tempuri.org/IWcfJson/CleanContestFileIDsNoDbResponse")]
        System.Threading.Tasks.Task CleanContestFileIDsNoDbAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureIDsNoFile", ReplyAction="http://tempuri.org/IWcfJson/GetPictureIDsNoFileResponse")]
        string[] GetPictureIDsNoFile(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureIDsNoFile", ReplyAction="http://tempuri.org/IWcfJson/GetPictureIDsNoFileResponse")]
        System.Threading.Tasks.Task<string[]> GetPictureIDsNoFileAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanPictureFilesNoDb", ReplyAction="http://tempuri.org/IWcfJson/CleanPictureFilesNoDbResponse")]
        void CleanPictureFilesNoDb(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanPictureFilesNoDb", ReplyAction="http://tempuri.org/IWcfJson/CleanPictureFilesNoDbResponse")]
        System.Threading.Tasks.Task CleanPictureFilesNoDbAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureFilesNoDb", ReplyAction="http://tempuri.org/IWcfJson/GetPictureFilesNoDbResponse")]
        string[] GetPictureFilesNoDb(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureFilesNoDb", ReplyAction="http://tempuri.org/IWcfJson/GetPictureFilesNoDbResponse")]
        System.Threading.Tasks.Task<string[]> GetPictureFilesNoDbAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanPicturesNoFile", ReplyAction="http://tempuri.org/IWcfJson/CleanPicturesNoFileResponse")]
        void CleanPicturesNoFile(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanPicturesNoFile", ReplyAction="http://tempuri.org/IWcfJson/CleanPicturesNoFileResponse")]
        System.Threading.Tasks.Task CleanPicturesNoFileAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubPictureIDsNoDbEntry", ReplyAction="http://tempuri.org/IWcfJson/GetClubPictureIDsNoDbEntryResponse")]
        string[] GetClubPictureIDsNoDbEntry(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubPictureIDsNoDbEntry", ReplyAction="http://tempuri.org/IWcfJson/GetClubPictureIDsNoDbEntryResponse")]
        System.Threading.Tasks.Task<string[]> GetClubPictureIDsNoDbEntryAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanClubFilesNoDbEntry", ReplyAction="http://tempuri.org/IWcfJson/CleanClubFilesNoDbEntryResponse")]
        void CleanClubFilesNoDbEntry(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanClubFilesNoDbEntry", ReplyAction="http://tempuri.org/IWcfJson/CleanClubFilesNoDbEntryResponse")]
        System.Threading.Tasks.Task CleanClubFilesNoDbEntryAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubPicturesNoFile", ReplyAction="http://tempuri.org/IWcfJson/GetClubPicturesNoFileResponse")]
        string[] GetClubPicturesNoFile(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubPicturesNoFile", ReplyAction="http://tempuri.org/IWcfJson/GetClubPicturesNoFileResponse")]
        System.Threading.Tasks.Task<string[]> GetClubPicturesNoFileAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanClubPicturesNoFile", ReplyAction="http://tempuri.org/IWcfJson/CleanClubPicturesNoFileResponse")]
        void CleanClubPicturesNoFile(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanClubPicturesNoFile", ReplyAction="http://tempuri.org/IWcfJson/CleanClubPicturesNoFileResponse")]
        System.Threading.Tasks.Task CleanClubPicturesNoFileAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubPicturesJson", ReplyAction="http://tempuri.org/IWcfJson/GetClubPicturesJsonResponse")]
        string GetClubPicturesJson(string xferKey, string OrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubPicturesJson", ReplyAction="http://tempuri.org/IWcfJson/GetClubPicturesJsonResponse")]
        System.Threading.Tasks.Task<string> GetClubPicturesJsonAsync(string xferKey, string OrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CompactClubPicture", ReplyAction="http://tempuri.org/IWcfJson/CompactClubPictureResponse")]
        bool CompactClubPicture(string xferKey, string pictureID, string orgName, int pictureLongDimension);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CompactClubPicture", ReplyAction="http://tempuri.org/IWcfJson/CompactClubPictureResponse")]
        System.Threading.Tasks.Task<bool> CompactClubPictureAsync(string xferKey, string pictureID, string orgName, int pictureLongDimension);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubPictureCount", ReplyAction="http://tempuri.org/IWcfJson/GetClubPictureCountResponse")]
        int GetClubPictureCount(string xferKey, string OrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubPictureCount", ReplyAction="http://tempuri.org/IWcfJson/GetClubPictureCountResponse")]
        System.Threading.Tasks.Task<int> GetClubPictureCountAsync(string xferKey, string OrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubOrgNamesJson", ReplyAction="http://tempuri.org/IWcfJson/GetClubOrgNamesJsonResponse")]
        string GetClubOrgNamesJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubOrgNamesJson", ReplyAction="http://tempuri.org/IWcfJson/GetClubOrgNamesJsonResponse")]
        System.Threading.Tasks.Task<string> GetClubOrgNamesJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetResizedPictures", ReplyAction="http://tempuri.org/IWcfJson/GetResizedPicturesResponse")]
        string[] GetResizedPictures(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetResizedPictures", ReplyAction="http://tempuri.org/IWcfJson/GetResizedPicturesResponse")]
        System.Threading.Tasks.Task<string[]> GetResizedPicturesAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/PurgeResizedPictures", ReplyAction="http://tempuri.org/IWcfJson/PurgeResizedPicturesResponse")]
        void PurgeResizedPictures(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/PurgeResizedPictures", ReplyAction="http://tempuri.org/IWcfJson/PurgeResizedPicturesResponse")]
        System.Threading.Tasks.Task PurgeResizedPicturesAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPrefsLogNoProfile", ReplyAction="http://tempuri.org/IWcfJson/GetPrefsLogNoProfileResponse")]
        PrefsLog[] GetPrefsLogNoProfile(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPrefsLogNoProfile", ReplyAction="http://tempuri.org/IWcfJson/GetPrefsLogNoProfileResponse")]
        System.Threading.Tasks.Task<PrefsLog[]> GetPrefsLogNoProfileAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanPrefsLogNoProfile", ReplyAction="http://tempuri.org/IWcfJson/CleanPrefsLogNoProfileResponse")]
        void CleanPrefsLogNoProfile(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanPrefsLogNoProfile", ReplyAction="http://tempuri.org/IWcfJson/CleanPrefsLogNoProfileResponse")]
        System.Threading.Tasks.Task CleanPrefsLogNoProfileAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanRemotePictureScoreNoContest", ReplyAction="http://tempuri.org/IWcfJson/CleanRemotePictureScoreNoContestResponse")]
        void CleanRemotePictureScoreNoContest(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/CleanRemotePictureScoreNoContest", ReplyAction="http://tempuri.org/IWcfJson/CleanRemotePictureScoreNoContestResponse")]
        System.Threading.Tasks.Task CleanRemotePictureScoreNoContestAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetRemotePictureScoreNoContest", ReplyAction="http://tempuri.org/IWcfJson/GetRemotePictureScoreNoContestResponse")]
        RemotePictureScore[] GetRemotePictureScoreNoContest(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetRemotePictureScoreNoContest", ReplyAction="http://tempuri.org/IWcfJson/GetRemotePictureScoreNoContestResponse")]
        System.Threading.Tasks.Task<RemotePictureScore[]> GetRemotePictureScoreNoContestAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubPictureCategories", ReplyAction="http://tempuri.org/IWcfJson/GetClubPictureCategoriesResponse")]
        string[] GetClubPictureCategories(string xferKey, string ClubName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubPictureCategories", ReplyAction="http://tempuri.org/IWcfJson/GetClubPictureCategoriesResponse")]
        System.Threading.Tasks.Task<string[]> GetClubPictureCategoriesAsync(string xferKey, string ClubName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveClubPictureCategories", ReplyAction="http://tempuri.org/IWcfJson/SaveClubPictureCategoriesResponse")]
        void SaveClubPictureCategories(string xferKey, string ClubName, string[] CategoryNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveClubPictureCategories", ReplyAction="http://tempuri.org/IWcfJson/SaveClubPictureCategoriesResponse")]
        System.Threading.Tasks.Task SaveClubPictureCategoriesAsync(string xferKey, string ClubName, string[] CategoryNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteClubPictureCategories", ReplyAction="http://tempuri.org/IWcfJson/DeleteClubPictureCategoriesResponse")]
        void DeleteClubPictureCategories(string xferKey, string ClubName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteClubPictureCategories", ReplyAction="http://tempuri.org/IWcfJson/DeleteClubPictureCategoriesResponse")]
        System.Threading.Tasks.Task DeleteClubPictureCategoriesAsync(string xferKey, string ClubName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveClubPictureJson", ReplyAction="http://tempuri.org/IWcfJson/SaveClubPictureJsonResponse")]
        void SaveClubPictureJson(string xferKey, string OrgName, string ClubPictureJson, byte[] ClubPictureBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveClubPictureJson", ReplyAction="http://tempuri.org/IWcfJson/SaveClubPictureJsonResponse")]
        System.Threading.Tasks.Task SaveClubPictureJsonAsync(string xferKey, string OrgName, string ClubPictureJson, byte[] ClubPictureBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveClubPictureForReportListJson", ReplyAction="http://tempuri.org/IWcfJson/SaveClubPictureForReportListJsonResponse")]
        void SaveClubPictureForReportListJson(string xferKey, string ClubPictureForReportListJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveClubPictureForReportListJson", ReplyAction="http://tempuri.org/IWcfJson/SaveClubPictureForReportListJsonResponse")]
        System.Threading.Tasks.Task SaveClubPictureForReportListJsonAsync(string xferKey, string ClubPictureForReportListJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveClubURL", ReplyAction="http://tempuri.org/IWcfJson/SaveClubURLResponse")]
        void SaveClubURL(string xferKey, string OrgName, string SlideshowURL, string ImageGalleryURL, string ContestResultsURL);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveClubURL", ReplyAction="http://tempuri.org/IWcfJson/SaveClubURLResponse")]
        System.Threading.Tasks.Task SaveClubURLAsync(string xferKey, string OrgName, string SlideshowURL, string ImageGalleryURL, string ContestResultsURL);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubContestsJson", ReplyAction="http://tempuri.org/IWcfJson/GetClubContestsJsonResponse")]
        string GetClubContestsJson(string xferKey, string OrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubContestsJson", ReplyAction="http://tempuri.org/IWcfJson/GetClubContestsJsonResponse")]
        System.Threading.Tasks.Task<string> GetClubContestsJsonAsync(string xferKey, string OrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteClubContest", ReplyAction="http://tempuri.org/IWcfJson/DeleteClubContestResponse")]
        void DeleteClubContest(string xferKey, string OrgName, string ContestID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteClubContest", ReplyAction="http://tempuri.org/IWcfJson/DeleteClubContestResponse")]
        System.Threading.Tasks.Task DeleteClubContestAsync(string xferKey, string OrgName, string ContestID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubFileSizeUsagesJson", ReplyAction="http://tempuri.org/IWcfJson/GetClubFileSizeUsagesJsonResponse")]
        string GetClubFileSizeUsagesJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubFileSizeUsagesJson", ReplyAction="http://tempuri.org/IWcfJson/GetClubFileSizeUsagesJsonResponse")]
        System.Threading.Tasks.Task<string> GetClubFileSizeUsagesJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubFileSizeUsage", ReplyAction="http://tempuri.org/IWcfJson/GetClubFileSizeUsageResponse")]
        long GetClubFileSizeUsage(string xferKey, string ClubOrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubFileSizeUsage", ReplyAction="http://tempuri.org/IWcfJson/GetClubFileSizeUsageResponse")]
        System.Threading.Tasks.Task<long> GetClubFileSizeUsageAsync(string xferKey, string ClubOrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubQuotasJson", ReplyAction="http://tempuri.org/IWcfJson/GetClubQuotasJsonResponse")]
        string GetClubQuotasJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetClubQuotasJson", ReplyAction="http://tempuri.org/IWcfJson/GetClubQuotasJsonResponse")]
        System.Threading.Tasks.Task<string> GetClubQuotasJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetServerTimeInfoJson", ReplyAction="http://tempuri.org/IWcfJson/GetServerTimeInfoJsonResponse")]
        string GetServerTimeInfoJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetServerTimeInfoJson", ReplyAction="http://tempuri.org/IWcfJson/GetServerTimeInfoJsonResponse")]
        System.Threading.Tasks.Task<string> GetServerTimeInfoJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SetServerTimeJson", ReplyAction="http://tempuri.org/IWcfJson/SetServerTimeJsonResponse")]
        void SetServerTimeJson(string xferKey, string clientTimeUtc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SetServerTimeJson", ReplyAction="http://tempuri.org/IWcfJson/SetServerTimeJsonResponse")]
        System.Threading.Tasks.Task SetServerTimeJsonAsync(string xferKey, string clientTimeUtc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/saveOsVersion", ReplyAction="http://tempuri.org/IWcfJson/saveOsVersionResponse")]
        void saveOsVersion(string xferKey, string UserProfileID, string OsVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/saveOsVersion", ReplyAction="http://tempuri.org/IWcfJson/saveOsVersionResponse")]
        System.Threading.Tasks.Task saveOsVersionAsync(string xferKey, string UserProfileID, string OsVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetDataTableRowCounts", ReplyAction="http://tempuri.org/IWcfJson/GetDataTableRowCountsResponse")]
        System.Tuple<string, int>[] GetDataTableRowCounts(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetDataTableRowCounts", ReplyAction="http://tempuri.org/IWcfJson/GetDataTableRowCountsResponse")]
        System.Threading.Tasks.Task<System.Tuple<string, int>[]> GetDataTableRowCountsAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/getNetworkKeypadUsageLogsJson", ReplyAction="http://tempuri.org/IWcfJson/getNetworkKeypadUsageLogsJsonResponse")]
        string getNetworkKeypadUsageLogsJson(string xferKey, long startDateTicks, long endDateTicks, string orgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/getNetworkKeypadUsageLogsJson", ReplyAction="http://tempuri.org/IWcfJson/getNetworkKeypadUsageLogsJsonResponse")]
        System.Threading.Tasks.Task<string> getNetworkKeypadUsageLogsJsonAsync(string xferKey, long startDateTicks, long endDateTicks, string orgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/logNetworkKeypadUsage", ReplyAction="http://tempuri.org/IWcfJson/logNetworkKeypadUsageResponse")]
        void logNetworkKeypadUsage(string xferKey, NetworkKeypadUsageLog log);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/logNetworkKeypadUsage", ReplyAction="http://tempuri.org/IWcfJson/logNetworkKeypadUsageResponse")]
        System.Threading.Tasks.Task logNetworkKeypadUsageAsync(string xferKey, NetworkKeypadUsageLog log);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteNetworkKeypadUsageLogOnServer", ReplyAction="http://tempuri.org/IWcfJson/DeleteNetworkKeypadUsageLogOnServerResponse")]
        void DeleteNetworkKeypadUsageLogOnServer(string xferKey, string networkKeypadUsageLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteNetworkKeypadUsageLogOnServer", ReplyAction="http://tempuri.org/IWcfJson/DeleteNetworkKeypadUsageLogOnServerResponse")]
        System.Threading.Tasks.Task DeleteNetworkKeypadUsageLogOnServerAsync(string xferKey, string networkKeypadUsageLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetVersion", ReplyAction="http://tempuri.org/IWcfJson/GetVersionResponse")]
        string GetVersion(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetVersion", ReplyAction="http://tempuri.org/IWcfJson/GetVersionResponse")]
        System.Threading.Tasks.Task<string> GetVersionAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetServerUtcTime", ReplyAction="http://tempuri.org/IWcfJson/GetServerUtcTimeResponse")]
        System.DateTime GetServerUtcTime();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetServerUtcTime", ReplyAction="http://tempuri.org/IWcfJson/GetServerUtcTimeResponse")]
        System.Threading.Tasks.Task<System.DateTime> GetServerUtcTimeAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetSetupProgramBytes", ReplyAction="http://tempuri.org/IWcfJson/GetSetupProgramBytesResponse")]
        byte[] GetSetupProgramBytes(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetSetupProgramBytes", ReplyAction="http://tempuri.org/IWcfJson/GetSetupProgramBytesResponse")]
        System.Threading.Tasks.Task<byte[]> GetSetupProgramBytesAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/getUncorrectedServerTimeUTC", ReplyAction="http://tempuri.org/IWcfJson/getUncorrectedServerTimeUTCResponse")]
        System.DateTime getUncorrectedServerTimeUTC();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/getUncorrectedServerTimeUTC", ReplyAction="http://tempuri.org/IWcfJson/getUncorrectedServerTimeUTCResponse")]
        System.Threading.Tasks.Task<System.DateTime> getUncorrectedServerTimeUTCAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPcpManifest", ReplyAction="http://tempuri.org/IWcfJson/GetPcpManifestResponse")]
        PcpManifest GetPcpManifest();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPcpManifest", ReplyAction="http://tempuri.org/IWcfJson/GetPcpManifestResponse")]
        System.Threading.Tasks.Task<PcpManifest> GetPcpManifestAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetServerManifestListJson", ReplyAction="http://tempuri.org/IWcfJson/GetServerManifestListJsonResponse")]
        string GetServerManifestListJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetServerManifestListJson", ReplyAction="http://tempuri.org/IWcfJson/GetServerManifestListJsonResponse")]
        System.Threading.Tasks.Task<string> GetServerManifestListJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveServerManifestListJson", ReplyAction="http://tempuri.org/IWcfJson/SaveServerManifestListJsonResponse")]
        void SaveServerManifestListJson(string xferKey, string ManifestListJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveServerManifestListJson", ReplyAction="http://tempuri.org/IWcfJson/SaveServerManifestListJsonResponse")]
        System.Threading.Tasks.Task SaveServerManifestListJsonAsync(string xferKey, string ManifestListJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/getFile", ReplyAction="http://tempuri.org/IWcfJson/getFileResponse")]
        byte[] getFile(string xferKey, string Filename, int startPosition, int length);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/getFile", ReplyAction="http://tempuri.org/IWcfJson/getFileResponse")]
        System.Threading.Tasks.Task<byte[]> getFileAsync(string xferKey, string Filename, int startPosition, int length);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/RetrievePassword", ReplyAction="http://tempuri.org/IWcfJson/RetrievePasswordResponse")]
        string RetrievePassword(string xferKey, string email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/RetrievePassword", ReplyAction="http://tempuri.org/IWcfJson/RetrievePasswordResponse")]
        System.Threading.Tasks.Task<string> RetrievePasswordAsync(string xferKey, string email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SetPassword", ReplyAction="http://tempuri.org/IWcfJson/SetPasswordResponse")]
        void SetPassword(string xferKey, string email, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SetPassword", ReplyAction="http://tempuri.org/IWcfJson/SetPasswordResponse")]
        System.Threading.Tasks.Task SetPasswordAsync(string xferKey, string email, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveReportToServerJson", ReplyAction="http://tempuri.org/IWcfJson/SaveReportToServerJsonResponse")]
        void SaveReportToServerJson(string xferKey, string reportToServerJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveReportToServerJson", ReplyAction="http://tempuri.org/IWcfJson/SaveReportToServerJsonResponse")]
        System.Threading.Tasks.Task SaveReportToServerJsonAsync(string xferKey, string reportToServerJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOrgs", ReplyAction="http://tempuri.org/IWcfJson/GetOrgsResponse")]
        string GetOrgs(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOrgs", ReplyAction="http://tempuri.org/IWcfJson/GetOrgsResponse")]
        System.Threading.Tasks.Task<string> GetOrgsAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveOrg", ReplyAction="http://tempuri.org/IWcfJson/SaveOrgResponse")]
        void SaveOrg(string xferKey, string orgJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveOrg", ReplyAction="http://tempuri.org/IWcfJson/SaveOrgResponse")]
        System.Threading.Tasks.Task SaveOrgAsync(string xferKey, string orgJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteOrg", ReplyAction="http://tempuri.org/IWcfJson/DeleteOrgResponse")]
        void DeleteOrg(string xferKey, string orgNameJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteOrg", ReplyAction="http://tempuri.org/IWcfJson/DeleteOrgResponse")]
        System.Threading.Tasks.Task DeleteOrgAsync(string xferKey, string orgNameJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPhotographerClasses", ReplyAction="http://tempuri.org/IWcfJson/GetPhotographerClassesResponse")]
        string GetPhotographerClasses(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPhotographerClasses", ReplyAction="http://tempuri.org/IWcfJson/GetPhotographerClassesResponse")]
        System.Threading.Tasks.Task<string> GetPhotographerClassesAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SavePhotographerClasses", ReplyAction="http://tempuri.org/IWcfJson/SavePhotographerClassesResponse")]
        void SavePhotographerClasses(string xferKey, string orgName, string[] classNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SavePhotographerClasses", ReplyAction="http://tempuri.org/IWcfJson/SavePhotographerClassesResponse")]
        System.Threading.Tasks.Task SavePhotographerClassesAsync(string xferKey, string orgName, string[] classNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetUserProfilesJson", ReplyAction="http://tempuri.org/IWcfJson/GetUserProfilesJsonResponse")]
        string GetUserProfilesJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetUserProfilesJson", ReplyAction="http://tempuri.org/IWcfJson/GetUserProfilesJsonResponse")]
        System.Threading.Tasks.Task<string> GetUserProfilesJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveUserProfile", ReplyAction="http://tempuri.org/IWcfJson/SaveUserProfileResponse")]
        void SaveUserProfile(string xferKey, string profileJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveUserProfile", ReplyAction="http://tempuri.org/IWcfJson/SaveUserProfileResponse")]
        System.Threading.Tasks.Task SaveUserProfileAsync(string xferKey, string profileJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/UpdateLastLogin", ReplyAction="http://tempuri.org/IWcfJson/UpdateLastLoginResponse")]
        void UpdateLastLogin(string xferKey, string userProfileID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/UpdateLastLogin", ReplyAction="http://tempuri.org/IWcfJson/UpdateLastLoginResponse")]
        System.Threading.Tasks.Task UpdateLastLoginAsync(string xferKey, string userProfileID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SetPasswords", ReplyAction="http://tempuri.org/IWcfJson/SetPasswordsResponse")]
        void SetPasswords(string xferKey, string email, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SetPasswords", ReplyAction="http://tempuri.org/IWcfJson/SetPasswordsResponse")]
        System.Threading.Tasks.Task SetPasswordsAsync(string xferKey, string email, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteUserProfileOnServer", ReplyAction="http://tempuri.org/IWcfJson/DeleteUserProfileOnServerResponse")]
        void DeleteUserProfileOnServer(string xferKey, string userProfileID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteUserProfileOnServer", ReplyAction="http://tempuri.org/IWcfJson/DeleteUserProfileOnServerResponse")]
        System.Threading.Tasks.Task DeleteUserProfileOnServerAsync(string xferKey, string userProfileID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteClubPictures", ReplyAction="http://tempuri.org/IWcfJson/DeleteClubPicturesResponse")]
        void DeleteClubPictures(string xferKey, string orgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteClubPictures", ReplyAction="http://tempuri.org/IWcfJson/DeleteClubPicturesResponse")]
        System.Threading.Tasks.Task DeleteClubPicturesAsync(string xferKey, string orgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetNotice", ReplyAction="http://tempuri.org/IWcfJson/GetNoticeResponse")]
        string GetNotice(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetNotice", ReplyAction="http://tempuri.org/IWcfJson/GetNoticeResponse")]
        System.Threading.Tasks.Task<string> GetNoticeAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetNotice4", ReplyAction="http://tempuri.org/IWcfJson/GetNotice4Response")]
        string GetNotice4(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetNotice4", ReplyAction="http://tempuri.org/IWcfJson/GetNotice4Response")]
        System.Threading.Tasks.Task<string> GetNotice4Async(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveNotice", ReplyAction="http://tempuri.org/IWcfJson/SaveNoticeResponse")]
        void SaveNotice(string xferKey, string NoticeJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveNotice", ReplyAction="http://tempuri.org/IWcfJson/SaveNoticeResponse")]
        System.Threading.Tasks.Task SaveNoticeAsync(string xferKey, string NoticeJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveNotice4", ReplyAction="http://tempuri.org/IWcfJson/SaveNotice4Response")]
        void SaveNotice4(string xferKey, string NoticeJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveNotice4", ReplyAction="http://tempuri.org/IWcfJson/SaveNotice4Response")]
        System.Threading.Tasks.Task SaveNotice4Async(string xferKey, string NoticeJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetNoticeWeb", ReplyAction="http://tempuri.org/IWcfJson/GetNoticeWebResponse")]
        string GetNoticeWeb(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetNoticeWeb", ReplyAction="http://tempuri.org/IWcfJson/GetNoticeWebResponse")]
        System.Threading.Tasks.Task<string> GetNoticeWebAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveNoticeWeb", ReplyAction="http://tempuri.org/IWcfJson/SaveNoticeWebResponse")]
        void SaveNoticeWeb(string xferKey, string NoticeWebJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveNoticeWeb", ReplyAction="http://tempuri.org/IWcfJson/SaveNoticeWebResponse")]
        System.Threading.Tasks.Task SaveNoticeWebAsync(string xferKey, string NoticeWebJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetStartupConstantsJson", ReplyAction="http://tempuri.org/IWcfJson/GetStartupConstantsJsonResponse")]
        string GetStartupConstantsJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetStartupConstantsJson", ReplyAction="http://tempuri.org/IWcfJson/GetStartupConstantsJsonResponse")]
        System.Threading.Tasks.Task<string> GetStartupConstantsJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveStartupConstantsJson", ReplyAction="http://tempuri.org/IWcfJson/SaveStartupConstantsJsonResponse")]
        void SaveStartupConstantsJson(string xferKey, string startupConstantsJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveStartupConstantsJson", ReplyAction="http://tempuri.org/IWcfJson/SaveStartupConstantsJsonResponse")]
        System.Threading.Tasks.Task SaveStartupConstantsJsonAsync(string xferKey, string startupConstantsJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetSyncableContestInfosJson", ReplyAction="http://tempuri.org/IWcfJson/GetSyncableContestInfosJsonResponse")]
        string GetSyncableContestInfosJson(string xferKey, string orgName, bool allContests);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetSyncableContestInfosJson", ReplyAction="http://tempuri.org/IWcfJson/GetSyncableContestInfosJsonResponse")]
        System.Threading.Tasks.Task<string> GetSyncableContestInfosJsonAsync(string xferKey, string orgName, bool allContests);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetSyncableContestInfosAccptingPictureTransfersJson", ReplyAction="http://tempuri.org/IWcfJson/GetSyncableContestInfosAccptingPictureTransfersJsonResponse")]
        string GetSyncableContestInfosAccptingPictureTransfersJson(string xferKey, string OrgName, bool GlobalAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetSyncableContestInfosAccptingPictureTransfersJson", ReplyAction="http://tempuri.org/IWcfJson/GetSyncableContestInfosAccptingPictureTransfersJsonResponse")]
        System.Threading.Tasks.Task<string> GetSyncableContestInfosAccptingPictureTransfersJsonAsync(string xferKey, string OrgName, bool GlobalAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveContestToServer", ReplyAction="http://tempuri.org/IWcfJson/SaveContestToServerResponse")]
        void SaveContestToServer(string xferKey, string contestJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SaveContestToServer", ReplyAction="http://tempuri.org/IWcfJson/SaveContestToServerResponse")]
        System.Threading.Tasks.Task SaveContestToServerAsync(string xferKey, string contestJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetContestFromServer", ReplyAction="http://tempuri.org/IWcfJson/GetContestFromServerResponse")]
        string GetContestFromServer(string xferKey, string contestID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetContestFromServer", ReplyAction="http://tempuri.org/IWcfJson/GetContestFromServerResponse")]
        System.Threading.Tasks.Task<string> GetContestFromServerAsync(string xferKey, string contestID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteContestsOnServer", ReplyAction="http://tempuri.org/IWcfJson/DeleteContestsOnServerResponse")]
        void DeleteContestsOnServer(string xferKey, string contestIDsString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteContestsOnServer", ReplyAction="http://tempuri.org/IWcfJson/DeleteContestsOnServerResponse")]
        System.Threading.Tasks.Task DeleteContestsOnServerAsync(string xferKey, string contestIDsString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetContestPictureInfosJson", ReplyAction="http://tempuri.org/IWcfJson/GetContestPictureInfosJsonResponse")]
        string GetContestPictureInfosJson(string xferKey, string orgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetContestPictureInfosJson", ReplyAction="http://tempuri.org/IWcfJson/GetContestPictureInfosJsonResponse")]
        System.Threading.Tasks.Task<string> GetContestPictureInfosJsonAsync(string xferKey, string orgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureDescriptionsJson", ReplyAction="http://tempuri.org/IWcfJson/GetPictureDescriptionsJsonResponse")]
        string GetPictureDescriptionsJson(string xferKey, string orgName, string serverContestID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureDescriptionsJson", ReplyAction="http://tempuri.org/IWcfJson/GetPictureDescriptionsJsonResponse")]
        System.Threading.Tasks.Task<string> GetPictureDescriptionsJsonAsync(string xferKey, string orgName, string serverContestID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeletePictureOnServer", ReplyAction="http://tempuri.org/IWcfJson/DeletePictureOnServerResponse")]
        void DeletePictureOnServer(string xferKey, string pictureID, string contestID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeletePictureOnServer", ReplyAction="http://tempuri.org/IWcfJson/DeletePictureOnServerResponse")]
        System.Threading.Tasks.Task DeletePictureOnServerAsync(string xferKey, string pictureID, string contestID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureJson", ReplyAction="http://tempuri.org/IWcfJson/GetPictureJsonResponse")]
        string GetPictureJson(string xferKey, string contestID, string pictureID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureJson", ReplyAction="http://tempuri.org/IWcfJson/GetPictureJsonResponse")]
        System.Threading.Tasks.Task<string> GetPictureJsonAsync(string xferKey, string contestID, string pictureID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureBytes", ReplyAction="http://tempuri.org/IWcfJson/GetPictureBytesResponse")]
        byte[] GetPictureBytes(string xferKey, string contestID, string pictureID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPictureBytes", ReplyAction="http://tempuri.org/IWcfJson/GetPictureBytesResponse")]
        System.Threading.Tasks.Task<byte[]> GetPictureBytesAsync(string xferKey, string contestID, string pictureID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPicDiffs", ReplyAction="http://tempuri.org/IWcfJson/GetPicDiffsResponse")]
        PicDiff[] GetPicDiffs(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPicDiffs", ReplyAction="http://tempuri.org/IWcfJson/GetPicDiffsResponse")]
        System.Threading.Tasks.Task<PicDiff[]> GetPicDiffsAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SavePicture", ReplyAction="http://tempuri.org/IWcfJson/SavePictureResponse")]
        void SavePicture(string xferKey, string contestID, string pictureJson, byte[] pictureBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/SavePicture", ReplyAction="http://tempuri.org/IWcfJson/SavePictureResponse")]
        System.Threading.Tasks.Task SavePictureAsync(string xferKey, string contestID, string pictureJson, byte[] pictureBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/MakeBrainTreePaymentJson", ReplyAction="http://tempuri.org/IWcfJson/MakeBrainTreePaymentJsonResponse")]
        string MakeBrainTreePaymentJson(string xferKey, bool isSandbox, string userProfileID, string ccNumber, string expirationMonth, string expirationYear, double price, double serviceCharge);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/MakeBrainTreePaymentJson", ReplyAction="http://tempuri.org/IWcfJson/MakeBrainTreePaymentJsonResponse")]
        System.Threading.Tasks.Task<string> MakeBrainTreePaymentJsonAsync(string xferKey, bool isSandbox, string userProfileID, string ccNumber, string expirationMonth, string expirationYear, double price, double serviceCharge);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/MakeBrainTreePaymentJsonEnc", ReplyAction="http://tempuri.org/IWcfJson/MakeBrainTreePaymentJsonEncResponse")]
        string MakeBrainTreePaymentJsonEnc(string xferKey, bool isSandbox, string userProfileID, string ccNumberEnc, string expirationMonthEnc, string expirationYearEnc, double price, double serviceCharge);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/MakeBrainTreePaymentJsonEnc", ReplyAction="http://tempuri.org/IWcfJson/MakeBrainTreePaymentJsonEncResponse")]
        System.Threading.Tasks.Task<string> MakeBrainTreePaymentJsonEncAsync(string xferKey, bool isSandbox, string userProfileID, string ccNumberEnc, string expirationMonthEnc, string expirationYearEnc, double price, double serviceCharge);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetContestsAcceptingPictureTransfersJson", ReplyAction="http://tempuri.org/IWcfJson/GetContestsAcceptingPictureTransfersJsonResponse")]
        string GetContestsAcceptingPictureTransfersJson(string xferKey, string OrgName, bool GlobalAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetContestsAcceptingPictureTransfersJson", ReplyAction="http://tempuri.org/IWcfJson/GetContestsAcceptingPictureTransfersJsonResponse")]
        System.Threading.Tasks.Task<string> GetContestsAcceptingPictureTransfersJsonAsync(string xferKey, string OrgName, bool GlobalAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteTransferredContestPictures", ReplyAction="http://tempuri.org/IWcfJson/DeleteTransferredContestPicturesResponse")]
        int DeleteTransferredContestPictures(string xferKey, string TargetContestID, string DeleteOrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteTransferredContestPictures", ReplyAction="http://tempuri.org/IWcfJson/DeleteTransferredContestPicturesResponse")]
        System.Threading.Tasks.Task<int> DeleteTransferredContestPicturesAsync(string xferKey, string TargetContestID, string DeleteOrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/LogUsage", ReplyAction="http://tempuri.org/IWcfJson/LogUsageResponse")]
        void LogUsage(string xferKey, string UsageJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/LogUsage", ReplyAction="http://tempuri.org/IWcfJson/LogUsageResponse")]
        System.Threading.Tasks.Task LogUsageAsync(string xferKey, string UsageJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetUsageLogsJson", ReplyAction="http://tempuri.org/IWcfJson/GetUsageLogsJsonResponse")]
        string GetUsageLogsJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetUsageLogsJson", ReplyAction="http://tempuri.org/IWcfJson/GetUsageLogsJsonResponse")]
        System.Threading.Tasks.Task<string> GetUsageLogsJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetEarliestUsageDateUTC", ReplyAction="http://tempuri.org/IWcfJson/GetEarliestUsageDateUTCResponse")]
        System.DateTime GetEarliestUsageDateUTC(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetEarliestUsageDateUTC", ReplyAction="http://tempuri.org/IWcfJson/GetEarliestUsageDateUTCResponse")]
        System.Threading.Tasks.Task<System.DateTime> GetEarliestUsageDateUTCAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/getLogDataInfos", ReplyAction="http://tempuri.org/IWcfJson/getLogDataInfosResponse")]
        LogDataInfo[] getLogDataInfos(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/getLogDataInfos", ReplyAction="http://tempuri.org/IWcfJson/getLogDataInfosResponse")]
        System.Threading.Tasks.Task<LogDataInfo[]> getLogDataInfosAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/deleteLogDataInfo", ReplyAction="http://tempuri.org/IWcfJson/deleteLogDataInfoResponse")]
        string deleteLogDataInfo(string xferKey, System.DateTime dateToDelete, string[] tableNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/deleteLogDataInfo", ReplyAction="http://tempuri.org/IWcfJson/deleteLogDataInfoResponse")]
        System.Threading.Tasks.Task<string> deleteLogDataInfoAsync(string xferKey, System.DateTime dateToDelete, string[] tableNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetUsageLogsDateRangeJson", ReplyAction="http://tempuri.org/IWcfJson/GetUsageLogsDateRangeJsonResponse")]
        string GetUsageLogsDateRangeJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetUsageLogsDateRangeJson", ReplyAction="http://tempuri.org/IWcfJson/GetUsageLogsDateRangeJsonResponse")]
        System.Threading.Tasks.Task<string> GetUsageLogsDateRangeJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOrgUsageCounts", ReplyAction="http://tempuri.org/IWcfJson/GetOrgUsageCountsResponse")]
        OrgUsageCount[] GetOrgUsageCounts(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOrgUsageCounts", ReplyAction="http://tempuri.org/IWcfJson/GetOrgUsageCountsResponse")]
        System.Threading.Tasks.Task<OrgUsageCount[]> GetOrgUsageCountsAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetActivityLogJson", ReplyAction="http://tempuri.org/IWcfJson/GetActivityLogJsonResponse")]
        string GetActivityLogJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetActivityLogJson", ReplyAction="http://tempuri.org/IWcfJson/GetActivityLogJsonResponse")]
        System.Threading.Tasks.Task<string> GetActivityLogJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetActivityLogCountBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/GetActivityLogCountBeforeDateResponse")]
        int GetActivityLogCountBeforeDate(string xferKey, System.DateTime deleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetActivityLogCountBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/GetActivityLogCountBeforeDateResponse")]
        System.Threading.Tasks.Task<int> GetActivityLogCountBeforeDateAsync(string xferKey, System.DateTime deleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOldestActivityLog", ReplyAction="http://tempuri.org/IWcfJson/GetOldestActivityLogResponse")]
        System.DateTime GetOldestActivityLog(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOldestActivityLog", ReplyAction="http://tempuri.org/IWcfJson/GetOldestActivityLogResponse")]
        System.Threading.Tasks.Task<System.DateTime> GetOldestActivityLogAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteActivityLog", ReplyAction="http://tempuri.org/IWcfJson/DeleteActivityLogResponse")]
        void DeleteActivityLog(string xferKey, string ActivityLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteActivityLog", ReplyAction="http://tempuri.org/IWcfJson/DeleteActivityLogResponse")]
        System.Threading.Tasks.Task DeleteActivityLogAsync(string xferKey, string ActivityLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteActivityLogsBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/DeleteActivityLogsBeforeDateResponse")]
        void DeleteActivityLogsBeforeDate(string xferKey, System.DateTime DeleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteActivityLogsBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/DeleteActivityLogsBeforeDateResponse")]
        System.Threading.Tasks.Task DeleteActivityLogsBeforeDateAsync(string xferKey, System.DateTime DeleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPageUsageLogJson", ReplyAction="http://tempuri.org/IWcfJson/GetPageUsageLogJsonResponse")]
        string GetPageUsageLogJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPageUsageLogJson", ReplyAction="http://tempuri.org/IWcfJson/GetPageUsageLogJsonResponse")]
        System.Threading.Tasks.Task<string> GetPageUsageLogJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPageUsageLogs", ReplyAction="http://tempuri.org/IWcfJson/GetPageUsageLogsResponse")]
        PageUsageLog[] GetPageUsageLogs(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPageUsageLogs", ReplyAction="http://tempuri.org/IWcfJson/GetPageUsageLogsResponse")]
        System.Threading.Tasks.Task<PageUsageLog[]> GetPageUsageLogsAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPageUsageLogCountBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/GetPageUsageLogCountBeforeDateResponse")]
        int GetPageUsageLogCountBeforeDate(string xferKey, System.DateTime deleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetPageUsageLogCountBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/GetPageUsageLogCountBeforeDateResponse")]
        System.Threading.Tasks.Task<int> GetPageUsageLogCountBeforeDateAsync(string xferKey, System.DateTime deleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOldestPageUsageLog", ReplyAction="http://tempuri.org/IWcfJson/GetOldestPageUsageLogResponse")]
        System.DateTime GetOldestPageUsageLog(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOldestPageUsageLog", ReplyAction="http://tempuri.org/IWcfJson/GetOldestPageUsageLogResponse")]
        System.Threading.Tasks.Task<System.DateTime> GetOldestPageUsageLogAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeletePageUsageLog", ReplyAction="http://tempuri.org/IWcfJson/DeletePageUsageLogResponse")]
        void DeletePageUsageLog(string xferKey, string PageUsageLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeletePageUsageLog", ReplyAction="http://tempuri.org/IWcfJson/DeletePageUsageLogResponse")]
        System.Threading.Tasks.Task DeletePageUsageLogAsync(string xferKey, string PageUsageLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeletePageUsageLogsBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/DeletePageUsageLogsBeforeDateResponse")]
        void DeletePageUsageLogsBeforeDate(string xferKey, System.DateTime DeleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeletePageUsageLogsBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/DeletePageUsageLogsBeforeDateResponse")]
        System.Threading.Tasks.Task DeletePageUsageLogsBeforeDateAsync(string xferKey, System.DateTime DeleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeletePageUsageLogsByPageName", ReplyAction="http://tempuri.org/IWcfJson/DeletePageUsageLogsByPageNameResponse")]
        void DeletePageUsageLogsByPageName(string xferKey, string pageName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeletePageUsageLogsByPageName", ReplyAction="http://tempuri.org/IWcfJson/DeletePageUsageLogsByPageNameResponse")]
        System.Threading.Tasks.Task DeletePageUsageLogsByPageNameAsync(string xferKey, string pageName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/logCertificatesUsage", ReplyAction="http://tempuri.org/IWcfJson/logCertificatesUsageResponse")]
        void logCertificatesUsage(string xferKey, string CertificatesUsageLogJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/logCertificatesUsage", ReplyAction="http://tempuri.org/IWcfJson/logCertificatesUsageResponse")]
        System.Threading.Tasks.Task logCertificatesUsageAsync(string xferKey, string CertificatesUsageLogJson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetCertificatesUsageLogsJson", ReplyAction="http://tempuri.org/IWcfJson/GetCertificatesUsageLogsJsonResponse")]
        string GetCertificatesUsageLogsJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetCertificatesUsageLogsJson", ReplyAction="http://tempuri.org/IWcfJson/GetCertificatesUsageLogsJsonResponse")]
        System.Threading.Tasks.Task<string> GetCertificatesUsageLogsJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteCertificatesUsageLog", ReplyAction="http://tempuri.org/IWcfJson/DeleteCertificatesUsageLogResponse")]
        void DeleteCertificatesUsageLog(string xferKey, string CertificatesUsageLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteCertificatesUsageLog", ReplyAction="http://tempuri.org/IWcfJson/DeleteCertificatesUsageLogResponse")]
        System.Threading.Tasks.Task DeleteCertificatesUsageLogAsync(string xferKey, string CertificatesUsageLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteCertificatesUsageLogsBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/DeleteCertificatesUsageLogsBeforeDateResponse")]
        void DeleteCertificatesUsageLogsBeforeDate(string xferKey, System.DateTime DeleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteCertificatesUsageLogsBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/DeleteCertificatesUsageLogsBeforeDateResponse")]
        System.Threading.Tasks.Task DeleteCertificatesUsageLogsBeforeDateAsync(string xferKey, System.DateTime DeleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetUserProfilesByDateJson", ReplyAction="http://tempuri.org/IWcfJson/GetUserProfilesByDateJsonResponse")]
        string GetUserProfilesByDateJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetUserProfilesByDateJson", ReplyAction="http://tempuri.org/IWcfJson/GetUserProfilesByDateJsonResponse")]
        System.Threading.Tasks.Task<string> GetUserProfilesByDateJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesFromServerJson", ReplyAction="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesFromServerJsonResponse")]
        string GetActivityLogPcpSubmitPicturesFromServerJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesFromServerJson", ReplyAction="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesFromServerJsonResponse")]
        System.Threading.Tasks.Task<string> GetActivityLogPcpSubmitPicturesFromServerJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPictures", ReplyAction="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPicturesResponse")]
        void DeleteActivityLogPcpSubmitPictures(string xferKey, string ActivityLogPcpSubmitPicturesID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPictures", ReplyAction="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPicturesResponse")]
        System.Threading.Tasks.Task DeleteActivityLogPcpSubmitPicturesAsync(string xferKey, string ActivityLogPcpSubmitPicturesID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesAwardFromServerJson", ReplyAction="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesAwardFromServerJsonRespon" +
            "se")]
        string GetActivityLogPcpSubmitPicturesAwardFromServerJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesAwardFromServerJson", ReplyAction="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesAwardFromServerJsonRespon" +
            "se")]
        System.Threading.Tasks.Task<string> GetActivityLogPcpSubmitPicturesAwardFromServerJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPicturesAward", ReplyAction="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPicturesAwardResponse")]
        void DeleteActivityLogPcpSubmitPicturesAward(string xferKey, string ActivityLogPcpSubmitPicturesID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPicturesAward", ReplyAction="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPicturesAwardResponse")]
        System.Threading.Tasks.Task DeleteActivityLogPcpSubmitPicturesAwardAsync(string xferKey, string ActivityLogPcpSubmitPicturesID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesCurrentFromServerJson", ReplyAction="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesCurrentFromServerJsonR" +
            "esponse")]
        string GetActivityLogPcpSubmitPicturesCurrentFromServerJson(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesCurrentFromServerJson", ReplyAction="http://tempuri.org/IWcfJson/GetActivityLogPcpSubmitPicturesCurrentFromServerJsonR" +
            "esponse")]
        System.Threading.Tasks.Task<string> GetActivityLogPcpSubmitPicturesCurrentFromServerJsonAsync(string xferKey, System.DateTime StartDate, System.DateTime EndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPicturesCurrent", ReplyAction="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPicturesCurrentResponse")]
        void DeleteActivityLogPcpSubmitPicturesCurrent(string xferKey, string ActivityLogPcpSubmitPicturesID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPicturesCurrent", ReplyAction="http://tempuri.org/IWcfJson/DeleteActivityLogPcpSubmitPicturesCurrentResponse")]
        System.Threading.Tasks.Task DeleteActivityLogPcpSubmitPicturesCurrentAsync(string xferKey, string ActivityLogPcpSubmitPicturesID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetLastUsagesJson", ReplyAction="http://tempuri.org/IWcfJson/GetLastUsagesJsonResponse")]
        string GetLastUsagesJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetLastUsagesJson", ReplyAction="http://tempuri.org/IWcfJson/GetLastUsagesJsonResponse")]
        System.Threading.Tasks.Task<string> GetLastUsagesJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteUsageLog", ReplyAction="http://tempuri.org/IWcfJson/DeleteUsageLogResponse")]
        void DeleteUsageLog(string xferKey, string UsageLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteUsageLog", ReplyAction="http://tempuri.org/IWcfJson/DeleteUsageLogResponse")]
        System.Threading.Tasks.Task DeleteUsageLogAsync(string xferKey, string UsageLogID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteUsageLogsBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/DeleteUsageLogsBeforeDateResponse")]
        void DeleteUsageLogsBeforeDate(string xferKey, System.DateTime DeleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteUsageLogsBeforeDate", ReplyAction="http://tempuri.org/IWcfJson/DeleteUsageLogsBeforeDateResponse")]
        System.Threading.Tasks.Task DeleteUsageLogsBeforeDateAsync(string xferKey, System.DateTime DeleteBeforeDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/LogActivity", ReplyAction="http://tempuri.org/IWcfJson/LogActivityResponse")]
        void LogActivity(string xferKey, string CommandName, string ProgramName, string OrgName, string FirstName, string LastName, string Email, string ContestName, int ContestDateNumber, int FinalEntryDateNumber, string Note);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/LogActivity", ReplyAction="http://tempuri.org/IWcfJson/LogActivityResponse")]
        System.Threading.Tasks.Task LogActivityAsync(string xferKey, string CommandName, string ProgramName, string OrgName, string FirstName, string LastName, string Email, string ContestName, int ContestDateNumber, int FinalEntryDateNumber, string Note);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetTransferLogJson", ReplyAction="http://tempuri.org/IWcfJson/GetTransferLogJsonResponse")]
        string GetTransferLogJson();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetTransferLogJson", ReplyAction="http://tempuri.org/IWcfJson/GetTransferLogJsonResponse")]
        System.Threading.Tasks.Task<string> GetTransferLogJsonAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetErrorReportsJson", ReplyAction="http://tempuri.org/IWcfJson/GetErrorReportsJsonResponse")]
        string GetErrorReportsJson(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetErrorReportsJson", ReplyAction="http://tempuri.org/IWcfJson/GetErrorReportsJsonResponse")]
        System.Threading.Tasks.Task<string> GetErrorReportsJsonAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteErrorReport", ReplyAction="http://tempuri.org/IWcfJson/DeleteErrorReportResponse")]
        void DeleteErrorReport(string xferKey, string ErrorReportID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteErrorReport", ReplyAction="http://tempuri.org/IWcfJson/DeleteErrorReportResponse")]
        System.Threading.Tasks.Task DeleteErrorReportAsync(string xferKey, string ErrorReportID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteAllErrorReports", ReplyAction="http://tempuri.org/IWcfJson/DeleteAllErrorReportsResponse")]
        void DeleteAllErrorReports(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/DeleteAllErrorReports", ReplyAction="http://tempuri.org/IWcfJson/DeleteAllErrorReportsResponse")]
        System.Threading.Tasks.Task DeleteAllErrorReportsAsync(string xferKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOrgSpaceListJson", ReplyAction="http://tempuri.org/IWcfJson/GetOrgSpaceListJsonResponse")]
        string GetOrgSpaceListJson(string xferKey, string OrgName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWcfJson/GetOrgSpaceListJson", ReplyAction="http://tempuri.org/IWcfJson/GetOrgSpaceListJsonResponse")]
        System.Threading.Tasks.Task<string> GetOrgSpaceListJsonAsync(string xferKey, string OrgName);
    }
}

#pragma warning restore 1591
