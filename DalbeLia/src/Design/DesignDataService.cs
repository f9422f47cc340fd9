/*
 * Supplies the IDataService contract with canned sample values, so views and view models can
 * render without disk or server access. Getters build fresh objects on every call. Nothing written
 * through a setter or a Save method is kept, and no state is shared between calls. Several getters
 * draw new GUIDs or random day offsets, so two calls return collections with different IDs and,
 * for contests, different dates. Most write and delete members have empty bodies;
 * SaveStartupConstants is the one member that hands data to ServiceClient.
 */
using DalbeLia.Model;
using DalbeLia.WcfJson;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalbeLia.Design
{
    /// <summary>
    /// The class declares no fields. Every member returns a value built inside that member, so
    /// calls can come in any order and none depends on an earlier one.
    /// </summary>
    public class DesignDataService : IDataService
    {
        public string GetVersion()
        {
            // A fixed string, not read from the assembly, so it is the same whatever build is
            // running.
            return "0.0.0.0";
        }

        public byte[] GetSetupProgramBytes()
        {
            // An empty array rather than null, so a caller can read Length, which is zero, without
            // a null check.
            return new byte[0];
        }

        public Prefs GetPrefs()
        {
            // Each call returns a new Prefs with its constructor defaults, so edits to one
            // instance are not seen by the next call. SavePrefs and SetPrefsToDefault below do
            // nothing.
            return new Prefs();
        }

        public void SavePrefs()
        {
        }

        public void SetPrefsToDefault()
        {
        }

        /// <summary>
        /// The month count is ignored, including zero or negative values, and nothing is removed.
        /// </summary>
        public void PurgePrefsLog(int months)
        {
        }


        public DateTime getUncorrectedServerLocalTimeUTC()
        {
            // Plain machine UTC with no server offset applied, matching the zero
            // ServerTimeOffsetSec that getServerTimeInfo reports.
            return DateTime.UtcNow;
        }


        public AppData GetAppData()
        {
            // A new AppData is built per call with both notices unhighlighted, so SaveAppData has
            // nothing to persist.
            return new AppData()
            {
                Email = "name@org.com",
                Password = "password",
                OrgName = "Design-Time Organization",
                Notice = new Notice() { CaptionText = "Notice", NoticeText = "Design time notice", Highlight = false },
                NoticeWeb = new NoticeWeb() { CaptionText = "Web Notice", NoticeText = "Design time web notice", Highlight = false },
            };
        }

        public void SaveAppData()
        {
        }

        public ObservableCollection<Organization> GetOrgsFromDisk()
        {
            ObservableCollection<Organization> list = new ObservableCollection<Organization>();
            // The loop runs i from 1 to 6 inclusive, giving six numbered orgs. Each was registered
            // four years before today and expires one month after today.
            for (int i = 1; i <= 6; i++)
            {
                list.Add(new Organization() { OrgName = "Name " + i.ToString(), RegistrationDate = DateTime.Today.AddYears(-4), RegistrationExpirationDate = DateTime.Today.AddMonths(1), CanSync = true });
            }
            return list;
        }

        public ObservableCollection<Organization> GetOrgsFromServer()
        {
            ObservableCollection<Organization> list = new ObservableCollection<Organization>();
            for (int i = 1; i <= 6; i++)
            {
                // The same six orgs as the disk list, but each also carries a group name, so
                // OrgGroupName has text only in the server list.
                list.Add(new Organization() { OrgName = "Name " + i.ToString(), OrgGroupName = "Group " + i.ToString(), RegistrationDate = DateTime.Today.AddYears(-4), RegistrationExpirationDate = DateTime.Today.AddMonths(1), CanSync = true });
            }
            return list;
        }

        public void SaveOrgsToDisk()
        {

        }

        /// <summary>
        /// Takes an org but stores nothing. The delete below likewise accepts any name, null
        /// included, and does nothing.
        /// </summary>
        public void SaveOrgToServer(Organization org)
        {
        }

        public void DeleteOrgFromServer(string OrgName)
        {
        }

        public ObservableCollection<PhotographerClass> GetPhotographerClassesFromDisk()
        {
            // Three classes across two orgs: Org A has two and Org B has one, so a view grouped by
            // OrgName shows an org with more than one class.
            return new ObservableCollection<PhotographerClass>() 
            {
                new PhotographerClass() { OrgName = "Org A", ClassName = "A" }, 
                new PhotographerClass() { OrgName = "Org A", ClassName = "B" }, 
                new PhotographerClass() { OrgName = "Org B", ClassName = "Salon" }, 
            };
        }

        public ObservableCollection<PhotographerClass> GetPhotographerClassesFromServer()
        {
            // Identical to the disk list, so comparing disk and server classes finds no
            // difference.
            return new ObservableCollection<PhotographerClass>() 
            {
                new PhotographerClass() { OrgName = "Org A", ClassName = "A" }, 
                new PhotographerClass() { OrgName = "Org A", ClassName = "B" }, 
                new PhotographerClass() { OrgName = "Org B", ClassName = "Salon" }, 
            };
        }

        public void SavePhotographerClassesToDisk(ObservableCollection<PhotographerClass> photographerClasses)
        {
        }

        /// <summary>
        /// The org and class names are accepted and discarded.
        /// </summary>
        public void SavePhotographerClassesToServer(string orgName, IEnumerable<string> classNames)
        {
        }

        public ObservableCollection<UserProfile> GetUserProfilesFromDisk()
        {
            ObservableCollection<UserProfile> list = new ObservableCollection<UserProfile>();
            // Six profiles, i from 1 to 6. Each gets a fresh GUID, so profile IDs differ between
            // calls, and an ID kept from one call matches nothing in the next. All are org admins
            // and none is a global admin.
            for (int i = 1; i <= 6; i++)
            {
                list.Add(new UserProfile()
                {
                    UserProfileID = Guid.NewGuid().ToString(),
                    OrgName = "OrgName " + i.ToString(),
                    FirstName = "First" + i.ToString(),
                    LastName = "Last" + i.ToString(),
                    Email = "Last" + i.ToString() + "@gmail.com",
                    Phone = "8887776666",
                    OrgAdmin = true,
                    GlobalAdmin = false,
                });
            }
            return list;
        }

        public ObservableCollection<UserProfile> GetUserProfilesFromServer()
        {
            ObservableCollection<UserProfile> list = new ObservableCollection<UserProfile>();
            // Same shape as the disk list but with its own GUIDs, so disk and server profiles
            // never share an ID.
            for (int i = 1; i <= 6; i++)
            {
                list.Add(new UserProfile()
                {
                    UserProfileID = Guid.NewGuid().ToString(),
                    OrgName = "OrgName " + i.ToString(),
                    FirstName = "First" + i.ToString(),
                    LastName = "Last" + i.ToString(),
                    Email = "Last" + i.ToString() + "@gmail.com",
                    Phone = "8887776666",
                    OrgAdmin = true,
                    GlobalAdmin = false,
                });
            }
            return list;
        }


        public ObservableCollection<UserProfile> GetUserProfilesFromServer(DateTime startDate, DateTime endDate)
        {
            // The date range is ignored and the call forwards to the parameterless overload, so
            // any range returns six profiles with new IDs.
            return this.GetUserProfilesFromServer();
        }


        /// <summary>
        /// Explicitly implemented, so this and the other IDataService-qualified members can be
        /// called only through an IDataService reference, not through a DesignDataService variable.
        /// It returns an empty collection for any dates.
        /// </summary>
        ObservableCollection<ActivityLogPcpSubmitPictures> IDataService.GetActivityLogPcpSubmitPicturesFromServer(DateTime sDate, DateTime eDate)
        {
            return new ObservableCollection<ActivityLogPcpSubmitPictures>() { };
        }

        ObservableCollection<ActivityLogPcpSubmitPicturesAward> IDataService.GetActivityLogPcpSubmitPicturesAwardsFromServer(DateTime sDate, DateTime eDate)
        {
            return new ObservableCollection<ActivityLogPcpSubmitPicturesAward>();
        }

        void IDataService.DeleteActivityLogPcpSubmitPicturesAward(string ActivityLogPcpSubmitPicturesID)
        {
        }

        ObservableCollection<ActivityLogPcpSubmitPicturesCurrent> IDataService.GetActivityLogPcpSubmitPicturesCurrentFromServer(DateTime sDate, DateTime eDate)
        {
            return new ObservableCollection<ActivityLogPcpSubmitPicturesCurrent>();
        }

        void IDataService.DeleteActivityLogPcpSubmitPicturesCurrent(string ActivityLogPcpSubmitPicturesID)
        {
        }

        public int GetActivityLogCountBeforeDate(DateTime deleteBeforeDate)
        {
            // Zero for any date, so a caller counting logs before a cutoff sees none to remove.
            return 0;
        }

        public DateTime GetOldestActivityLog()
        {
            // Returns the current UTC time, so the span from the oldest log to now is zero.
            return DateTime.UtcNow;
        }

        public void DeleteActivityLogPcpSubmitPictures(string ActivityLogPcpSubmitPicturesID)
        {
        }

        public void SaveUserProfilesToDisk()
        {
        }

        public void SaveUserProfileToServer(UserProfile profile)
        {
        }

        public void UpdateLastLogin(string userProfileID)
        {
        }

        public void SetPasswords(string email, string password)
        {
        }

        public void DeleteUserProfileOnServer(UserProfile profile)
        {
        }

        public ObservableCollection<Contest> GetContestsFromCache()
        {
            ObservableCollection<Contest> result = new ObservableCollection<Contest>();
            // One Random per call. Next(60) yields 0 to 59, and subtracting 30 places each contest
            // between 30 days before and 29 days after today.
            Random r = new Random();
            // With i < 6 the loop gives five contests, one fewer than the org and profile lists.
            for (int i = 1; i < 6; i++)
            {
                // Worked example: if Next returns 45, d is today plus 15 days and
                // FinalEntryDateNumber is built from today plus 13, which is always two days
                // before the contest date.
                DateTime d = DateTime.Today.AddDays(r.Next(60)-30);
                result.Add(new Contest()
                {
                    ContestID = Guid.NewGuid().ToString(),
                    ContestName = "Contest " + i.ToString(),
                    ContestDateNumber = Utils.DateToDateNumber(d),
                    FinalEntryDateNumber = Utils.DateToDateNumber(d.AddDays(-2)),
                    OrgName = "Sample Camera Club",
                });
            }
            return result;
        }

        public void DeleteClubGalleryPicsOnSvr(string orgName)
        {
        }

        public ClubContest[] GetClubContests(string orgName)
        {
            // Empty arrays rather than null, so callers that enumerate get zero items for any org
            // name.
            return new ClubContest[] { };
        }

        public ClubPicture[] GetClubPictures(string OrgName)
        {
            return new ClubPicture[] { };
        }

        public bool CompactClubPicture(string pictureID, string orgName, int pictureLongDimension)
        {
            // Reports false for any picture, org or size, and compacts nothing.
            return false;
        }

        public UserProfile CurrentUserProfile
        {
            get
            {
                // Builds a new profile on every read with a new GUID, so two reads never return
                // the same object or ID. This profile has both admin flags, upload and sync set.
                return new UserProfile()
                {
                    UserProfileID = Guid.NewGuid().ToString(),
                    FirstName = "Happy",
                    LastName = "User",
                    OrgName = "Sample Camera Club",
                    OrgAdmin = true,
                    GlobalAdmin = true,
                    Email = "happy@mail.com",
                    Phone = "4445556666",
                    CellPhone="765345123422",
                    CanUpload = true,
                    CanSync = true,
                };

            }
            // The setter discards the value, so assigning a profile and reading the property back
            // gives a fresh sample, not the assigned one. The same holds for CurrentOrg and
            // CurrentContest.
            set
            {
            }
        }

        public Organization CurrentOrg
        {
            get
            {
                // DateTime.Parse uses the current culture, but day and month are equal here, so
                // either order yields the same date. Expiration is ten days before today, unlike
                // the org lists whose expiry lies a month ahead, so this org is already past its
                // expiration date.
                return new Organization() { OrgName = "Design-Time Organization", RegistrationDate = DateTime.Parse("1/1/2010"), RegistrationExpirationDate = DateTime.Today.AddDays(-10), CanSync = true };
            }
            set
            {
            }
        }

        public Contest CurrentContest
        {
            get
            {
                // A new Random on each read places the contest up to 30 days before or 29 days
                // after today. Successive reads can show different dates and always show a
                // different ContestID.
                Random r = new Random();
                DateTime d = DateTime.Today.AddDays(r.Next(60) - 30);
                return new Contest() { ContestID = Guid.NewGuid().ToString(), ContestName = "Design Time Contest", ContestDateNumber = Utils.DateToDateNumber(d), FinalEntryDateNumber = Utils.DateToDateNumber(d.AddDays(-2)), OrgName = "Sample Camera Club" };
            }
            set
            {
            }
        }


        public Notice GetNoticeFromServer()
        {
            // Same caption and flag as the web notice below; only the returned type differs.
            return new Notice() { CaptionText = "Notice", NoticeText = "Notice from server", Highlight = false };
        }

        public void SaveNoticeToServer(Notice notice)
        {
        }

        public NoticeWeb GetNoticeWebFromServer()
        {
            return new NoticeWeb() { CaptionText = "Notice", NoticeText = "Notice from server", Highlight = false };
        }

        public void SaveNoticeWebToServer(NoticeWeb noticeWeb)
        {
        }


        public StartupConstant[] GetStartupConstants()
        {
            return new StartupConstant[] { new StartupConstant() { StartupConstantName = "One", StartupConstantValue = "1" }, new StartupConstant() { StartupConstantName = "Two", StartupConstantValue = "2" } };
        }

        public void SaveStartupConstants(IEnumerable<StartupConstant> startupConstants)
        {
            // The constants are serialized with Utils.ser and sent with a key from XferKey.GenKey.
            // The using block disposes the object that ServiceClient.client returns once the call
            // returns or throws, and any exception from the call reaches the caller.
            using (var client = ServiceClient.client)
            {
                client.SaveStartupConstantsJson(XferKey.GenKey(), Utils.ser.Serialize(startupConstants));
            }
        }

        public ObservableCollection<SyncableContestInfo> GetContestInfosFromServer(string orgName, bool allContests)
        {
            // Both arguments are ignored. Five entries are built (i < 6), each with its contest
            // ten days ahead and its final entry date eight days ahead.
            ObservableCollection<SyncableContestInfo> result = new ObservableCollection<SyncableContestInfo>();
            for (int i = 1; i < 6; i++)
            {
                // Every entry reports 5 pictures to download and 6 to upload, and carries three
                // GUIDs generated anew on each call as its server picture IDs.
                result.Add(new SyncableContestInfo()
                {
                    ContestID = Guid.NewGuid().ToString(),
                    ContestName = "Contest " + i.ToString(),
                    ContestDateNumber = Utils.DateToDateNumber(DateTime.Today.AddDays(10)),
                    FinalEntryDateNumber = Utils.DateToDateNumber(DateTime.Today.AddDays(8)),
                    OrgName = "Sample Camera Club",
                    PicsToDownload = 5,
                    PicsToUpload = 6,
                    ClientStatusString = "7",
                    ServerStatusString = "8",
                    ServerPictureIDs = new ObservableCollection<string>(new string[] { Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), Guid.NewGuid().ToString() })
                });
            }
            return result;
        }


        public ObservableCollection<ContestPictureInfo> GetContestPictureInfosFromServer(string orgName)
        {
            return new ObservableCollection<ContestPictureInfo>();
        }

        public ObservableCollection<PictureDescription> GetPictureDescriptionsFromServer(string orgName, string serverContestID)
        {
            // Both arguments are ignored; the same three numbered descriptions come back for any
            // org or contest.
            return new ObservableCollection<PictureDescription>()
            {
                new PictureDescription { PhotographerFirstName = "First Name 1", PhotographerLastName = "Last Name 1", Title = "Title 1" },
                new PictureDescription { PhotographerFirstName = "First Name 2", PhotographerLastName = "Last Name 2", Title = "Title 2" },
                new PictureDescription { PhotographerFirstName = "First Name 3", PhotographerLastName = "Last Name 3", Title = "Title 3" },
            };
        }

        public void DeletePictureOnServer(string pictureID, string contestID)
        {
        }

        public ObservableCollection<PicDiff> GetPicDiffsFromServer()
        {
            return new ObservableCollection<PicDiff>();
        }

        public ObservableCollection<ActivityLog> GetActivityLogFromServer(DateTime StartDate, DateTime EndDate)
        {
            // Three fixed entries are built, each stamped five minutes before now, with its final
            // entry date one day before its contest date. The date range is ignored, so they are
            // returned even when now falls outside it.
            ObservableCollection<ActivityLog>  c= new ObservableCollection<ActivityLog>();
            c.Add(
                new ActivityLog()
                {
                    ActivityLogID = "a",
                    TimeStampUTC = DateTime.UtcNow.AddMinutes(-5),
                    CommandName = "Command 1",
                    ProgramName = "Program 1",
                    OrgName = "Org 1",
                    FirstName = "First 1",
                    LastName = "Last 1",
                    Email = "Email1",
                    ContestName = "Contest 1",
                    ContestDateNumber = Utils.DateToDateNumber(DateTime.Today.AddDays(-5)),
                    FinalEntryDateNumber = Utils.DateToDateNumber(DateTime.Today.AddDays(-6)),
                });
            c.Add(
                new ActivityLog()
                {
                    ActivityLogID = "a",
                    TimeStampUTC = DateTime.UtcNow.AddMinutes(-5),
                    CommandName = "Command 2",
                    ProgramName = "Program 2",
                    OrgName = "Org 2",
                    FirstName = "First 2",
                    LastName = "Last 2",
                    Email = "Email2",
                    ContestName = "Contest 2",
                    ContestDateNumber = Utils.DateToDateNumber(DateTime.Today.AddDays(-8)),
                    FinalEntryDateNumber = Utils.DateToDateNumber(DateTime.Today.AddDays(-9)),
                });
            c.Add(
                new ActivityLog()
                {
                    ActivityLogID = "a",
                    TimeStampUTC = DateTime.UtcNow.AddMinutes(-5),
                    CommandName = "Command 3",
                    ProgramName = "Program 3",
                    OrgName = "Org 3",
                    FirstName = "First 3",
                    LastName = "Last 3",
                    Email = "Email3",
                    ContestName = "Contest 3",
                    ContestDateNumber = Utils.DateToDateNumber(DateTime.Today.AddDays(-2)),
                    FinalEntryDateNumber = Utils.DateToDateNumber(DateTime.Today.AddDays(-3)),
                });
            return c;
        }

        public void DeleteActivityLogOnServer(string activityLogID)
        {
        }

        public void DeleteActivityLogBeforeDateOnServer(DateTime dt)
        {
        }

        public ObservableCollection<UsageLog> GetUsageLogFromServer()
        {
            // Empty, as is the date-range version below, so usage views show no rows for any
            // range.
            return new ObservableCollection<UsageLog>();
        }

        public DateTime GetEarliestUsageDateUTC()
        {
            // Returns now, so the earliest usage date never lies in the past.
            return DateTime.UtcNow;
        }

        public ObservableCollection<UsageLog> GetUsageLogFromServerDateRange(DateTime startDate, DateTime endDate)
        {
            return new ObservableCollection<UsageLog>();
        }



        public ObservableCollection<OrgUsageCount> GetOrgUsageCounts(DateTime startDate, DateTime endDate)
        {
            // Empty for any range, so usage totals per org show no rows.
            return new ObservableCollection<OrgUsageCount>();
        }

        public void DeleteUageLogOnServer(string usageLogID)
        {
        }

        public void DeleteUsageLogsBeforeDateOnServer(DateTime dt)
        {
        }

        public PageUsageLog[] GetPageUsageLogFromServer(DateTime StartDate, DateTime EndDate)
        {
            return new PageUsageLog[] { };
        }

        public int GetPageUsageLogCountBeforeDate(DateTime deleteBeforeDate)
        {
            // Zero for any date, matching the empty page log array above.
            return 0;
        }

        public DateTime GetOldestPageUsageLog()
        {
            // Uses local DateTime.Today, where GetOldestActivityLog uses UtcNow, so the two oldest
            // dates can differ in both time of day and Kind.
            return DateTime.Today;
        }

        public void DeletePageUsageLogOnServer(string pageUsageLogID)
        {
        }

        public void DeletePageUsageLogBeforeDateOnServer(DateTime dt)
        {
        }

        public void DeletePageUsageLogsByPageName(string pageName)
        {
        }

        public void DeleteJudgeUsageLogOnServer(string judgeUsageLogID)
        {
        }

        public ObservableCollection<CertificatesUsageLog> GetCertificatesUsageLogFromServer(DateTime startDate, DateTime endDate)
        {
            return new ObservableCollection<CertificatesUsageLog>();
        }

        public ObservableCollection<LogDataInfo> GetLogDataInfosFromServer()
        {
            return new ObservableCollection<LogDataInfo>(); 
        }

        public string deleteLogDataInfo(string xferKey, DateTime dateToDelete, string[] tableNames)
        {
            // The key, date and table names are ignored; no table is touched before the return.
            return string.Empty;
        }

        public void LogCertificatesUsageLog(CertificatesUsageLog log)
        {
        }

        public void DeleteCertificatesUsageLog(string certificatesLogID)
        {
        }

        public void PurgeOldScaledPicturesOnServer()
        {   
        }


        public ObservableCollection<OrgSpace> GetOrgSpaceList(string OrgName)
        {
            // OrgName is ignored and three orgs come back. Each reports the same SpaceUsedBytes,
            // so sorting by space used leaves them tied.
            return new ObservableCollection<OrgSpace>()
            {
                new OrgSpace() { OrgName = "Org 1", ContestCount = 5, PictureCount = 25, SpaceUsedBytes = 12345 },
                new OrgSpace() { OrgName = "Org 2", ContestCount = 8, PictureCount = 14, SpaceUsedBytes = 12345 },
                new OrgSpace() { OrgName = "Org 3", ContestCount = 7, PictureCount = 18, SpaceUsedBytes = 12345 },
            };
        }


        public ObservableCollection<OrgSpaceCombined> GetOrgSpaceListCombinedJson(string OrgName)
        {
            // Returns null rather than an empty collection, so callers that enumerate or bind the
            // result need a null check.
            return null;
        }


        public ServerTimeInfo getServerTimeInfo()
        {
            // The offset is zero, so CorrectedServerTimeStringUtc holds the same UTC time as
            // ServerTimeStringUtc. The two UtcNow reads are separate, so the strings can differ if
            // the clock moves between them.
            var serverTimeInfo = new ServerTimeInfo()
            {
                ServerTimeOffsetSec = 0,
                ServerTimeStringLocal = Utils.DateToDateTimeString(DateTime.Now),
                ServerTimeStringUtc = Utils.DateToDateTimeString(DateTime.UtcNow),
                CorrectedServerTimeStringUtc = Utils.DateToDateTimeString(DateTime.UtcNow),
            };
            return serverTimeInfo;
        }

        public void saveOsVersion(string UserProfileID, string OsVersion)
        {
        }

        public StringInt[] GetDataTableRowCounts()
        {
            // Two named tables, each with a row count of 10.
            var s = new StringInt[] { new StringInt("table 1", 10), new StringInt("table 2", 10) };
            return s;
        }

        public NetworkKeypadUsageLog[] getNetworkKeypadUsageLogs(Int64 startDateTicks, Int64 endDateTicks, string orgName)
        {
            // The ticks and org name are ignored, and an empty array comes back for any range.
            return new NetworkKeypadUsageLog[] { };
        }

        public void logNetworkKeypadUsage(NetworkKeypadUsageLog log)
        {
        }

        public void DeleteNetworkKeypadUsageLogOnServer(string networkKeypadUsageLogID)
        {
        }
    }
}
