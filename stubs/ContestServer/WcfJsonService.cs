// Part of the stand-in for the contest server (not the real server): the WcfJson service.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.ServiceModel;
using DalbeLia.WcfJson;
using static ContestServer.Store;
using Rec = System.Collections.Generic.Dictionary<string, object>;

namespace ContestServer
{
    /// <summary>
    /// The WcfJson operations the app calls, and only those. The class is its own contract: its
    /// name and namespace make the default actions http://tempuri.org/IWcfJson/&lt;Op&gt; (and
    /// ...Response), as in the app's IWcfJson.cs, and the parameter names are the client's. Most
    /// operations move JSON made with JavaScriptSerializer from the app's model classes.
    /// </summary>
    [ServiceContract(Name = "IWcfJson", Namespace = "http://tempuri.org/")]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class WcfJsonService
    {
        readonly Store db;

        public WcfJsonService(Store db) { this.db = db; }

        static string J(object o) => Json.Serialize(o);

        static int Today => int.Parse(DateTime.Today.ToString("yyyyMMdd"));

        // ---- organisations, photographer classes

        [OperationContract] public string GetOrgs(string xferKey) => db.Read(xferKey, s => J(s["Orgs"]));

        [OperationContract] public void SaveOrg(string xferKey, string orgJson) => db.Write(xferKey, s => s.Upsert("Orgs", Parse(orgJson), "OrgName"));

        /// <summary>The org name comes JSON-serialized; the org's user profiles go with it.</summary>
        [OperationContract]
        public void DeleteOrg(string xferKey, string orgNameJson) => db.Write(xferKey, s =>
        {
            string orgName = Json.Deserialize<string>(orgNameJson);
            foreach (string table in new[] { "Orgs", "UserProfiles" }) s.Remove(table, r => S(r, "OrgName") == orgName);
        });

        [OperationContract] public string GetPhotographerClasses(string xferKey) => db.Read(xferKey, s => J(s["PhotographerClasses"]));

        [OperationContract]
        public void SavePhotographerClasses(string xferKey, string orgName, string[] classNames) => db.Write(xferKey, s =>
        {
            s.Remove("PhotographerClasses", r => S(r, "OrgName") == orgName);
            foreach (string c in classNames ?? new string[0]) s["PhotographerClasses"].Add(new Rec { ["OrgName"] = orgName, ["ClassName"] = c });
        });

        // ---- user profiles and passwords

        [OperationContract] public string GetUserProfilesJson(string xferKey) => db.Read(xferKey, s => J(s["UserProfiles"]));

        [OperationContract] public string GetUserProfilesByDateJson(string xferKey, DateTime StartDate, DateTime EndDate) =>
            db.Read(xferKey, s => J(s["UserProfiles"].Where(r => D(r, "LastLoginUTC") >= Utc(StartDate) && D(r, "LastLoginUTC") < Utc(EndDate).AddDays(1))));

        [OperationContract] public void SaveUserProfile(string xferKey, string profileJson) => db.Write(xferKey, s => s.Upsert("UserProfiles", Parse(profileJson), "UserProfileID"));

        [OperationContract] public void DeleteUserProfileOnServer(string xferKey, string userProfileID) => db.Write(xferKey, s => s.Remove("UserProfiles", r => S(r, "UserProfileID") == userProfileID));

        [OperationContract] public void UpdateLastLogin(string xferKey, string userProfileID) => SetOnProfile(xferKey, userProfileID, "LastLoginUTC", DateTime.UtcNow);

        [OperationContract] public void saveOsVersion(string xferKey, string UserProfileID, string OsVersion) => SetOnProfile(xferKey, UserProfileID, "OsVersion", OsVersion);

        void SetOnProfile(string xferKey, string id, string field, object value) => db.Write(xferKey, s =>
        {
            foreach (Rec r in s["UserProfiles"].Where(r => S(r, "UserProfileID") == id)) r[field] = value;
        });

        /// <summary>Every profile with that e-mail, in any org, gets the password.</summary>
        [OperationContract]
        public void SetPasswords(string xferKey, string email, string password) => db.Write(xferKey, s =>
        {
            foreach (Rec r in s["UserProfiles"].Where(r => !string.IsNullOrEmpty(email) && Same(S(r, "Email"), email))) r["Password"] = password;
        });

        /// <summary>Records in the Mails table the mail a real server would send, and answers the text the app shows.</summary>
        [OperationContract]
        public string RetrievePassword(string xferKey, string email) => db.Write(xferKey, s =>
        {
            Rec profile = s["UserProfiles"].FirstOrDefault(r => Same(S(r, "Email"), email) && S(r, "Password").Length > 0);
            if (profile == null) return "No user with the e-mail address " + email + " was found.";
            s["Mails"].Add(new Rec { ["To"] = email, ["Subject"] = "Your DalbeLia password", ["Body"] = "Your password is: " + S(profile, "Password"), ["TimeStampUTC"] = DateTime.UtcNow });
            return "Your password has been sent to " + email + ".";
        });

        // ---- notices, startup constants, server time, version

        [OperationContract] public string GetNotice4(string xferKey) => GetNotice(xferKey, "Notice4");

        [OperationContract] public void SaveNotice4(string xferKey, string NoticeJson) => db.Write(xferKey, s => s["Notice4"] = new[] { Parse(NoticeJson) }.ToList());

        [OperationContract] public string GetNoticeWeb(string xferKey) => GetNotice(xferKey, "NoticeWeb");

        [OperationContract] public void SaveNoticeWeb(string xferKey, string NoticeWebJson) => db.Write(xferKey, s => s["NoticeWeb"] = new[] { Parse(NoticeWebJson) }.ToList());

        string GetNotice(string xferKey, string table) => db.Read(xferKey, s =>
            J(s[table].FirstOrDefault() ?? new Rec { ["CaptionText"] = "", ["NoticeText"] = "", ["Highlight"] = false }));

        [OperationContract] public string GetStartupConstantsJson(string xferKey) => db.Read(xferKey, s => J(s["StartupConstants"]));

        [OperationContract] public void SaveStartupConstantsJson(string xferKey, string startupConstantsJson) => db.Write(xferKey, s => s["StartupConstants"] = ParseList(startupConstantsJson));

        /// <summary>The times are in Utils.DateToDateTimeString's yyyyMMddHHmmss; the offset is the one SetServerTimeJson stored.</summary>
        [OperationContract]
        public string GetServerTimeInfoJson(string xferKey) => db.Read(xferKey, s =>
        {
            int offset = (int)L(s.Single("Settings"), "ServerTimeOffsetSec");
            DateTime now = DateTime.UtcNow, corrected = now.AddSeconds(offset);
            Func<DateTime, string> f = d => d.ToString("yyyyMMddHHmmss");
            return J(new Rec
            {
                ["ServerTimeOffsetSec"] = offset, ["ServerTimeStringUtc"] = f(now), ["ServerTimeStringLocal"] = f(now.ToLocalTime()),
                ["CorrectedServerTimeStringUtc"] = f(corrected), ["CorrectedServerTimeStringLocal"] = f(corrected.ToLocalTime()),
            });
        });

        /// <summary>Sets the offset so that the corrected server time equals the client's UTC time sent.</summary>
        [OperationContract]
        public void SetServerTimeJson(string xferKey, string clientTimeUtc) => db.Write(xferKey, s =>
        {
            DateTime client = DateTime.ParseExact(clientTimeUtc, "yyyyMMddHHmmss", null);
            s.Single("Settings")["ServerTimeOffsetSec"] = (int)Math.Round((client - DateTime.UtcNow).TotalSeconds);
        });

        [OperationContract] public DateTime getUncorrectedServerTimeUTC() => DateTime.UtcNow;

        /// <summary>version.txt in the data folder, or empty.</summary>
        [OperationContract] public string GetVersion(string xferKey) => db.Read(xferKey, s => File.Exists(Path.Combine(s.Folder, "version.txt")) ? File.ReadAllText(Path.Combine(s.Folder, "version.txt")).Trim() : string.Empty);

        /// <summary>DalbeLiaSetup.exe in the data folder, or no bytes.</summary>
        [OperationContract] public byte[] GetSetupProgramBytes(string xferKey) => db.Read(xferKey, s => File.Exists(Path.Combine(s.Folder, "DalbeLiaSetup.exe")) ? File.ReadAllBytes(Path.Combine(s.Folder, "DalbeLiaSetup.exe")) : new byte[0]);

        // ---- store maintenance

        [OperationContract] public Tuple<string, int>[] GetDataTableRowCounts(string xferKey) => db.Read(xferKey, s => s.Tables.Select(t => Tuple.Create(t.Key, t.Value.Count)).ToArray());

        /// <summary>Every log table; an empty one gives now as its earliest date.</summary>
        [OperationContract] public LogDataInfo[] getLogDataInfos(string xferKey) => db.Read(xferKey, s =>
            Logs.Keys.Select(t => new LogDataInfo { tableName = t, earliestDateUTC = s.Oldest(t) }).ToArray());

        [OperationContract]
        public string deleteLogDataInfo(string xferKey, DateTime dateToDelete, string[] tableNames) => db.Write(xferKey, s =>
            (tableNames ?? new string[0]).Where(Logs.ContainsKey).Sum(t => s.DeleteBefore(t, dateToDelete)) + " rows deleted");

        [OperationContract] public void PurgePrefsLog(string xferKey, int months) => db.Write(xferKey, s => s.DeleteBefore("PrefsLogs", DateTime.UtcNow.AddMonths(-months)));

        /// <summary>The stand-in keeps no resized copies of pictures, so there is nothing to purge.</summary>
        [OperationContract] public void PurgeOldResizedPictures(string xferKey) => CheckKey(xferKey);

        // ---- the server picture check: records and files that have lost their counterpart. Each
        // Clean removes exactly what its Get lists; a file's key is contestID/pictureID (contest
        // pictures) or orgName/pictureID (club gallery), as the listings of files show it.

        static string PictureKey(Rec p) => S(p, "ContestID") + "/" + S(p, "PictureID");

        static string ClubKey(Rec p) => S(p, "OrgName") + "/" + S(p, "PictureID");

        static bool NoContest(Store s, string contestID) => !s["Contests"].Any(c => S(c, "ContestID") == contestID);

        /// <summary>The kind's files whose key no record of the table has.</summary>
        static string[] FilesNoRecord(Store s, string kind, string table, Func<Rec, string> key) => s.BlobKeys(kind).Except(s[table].Select(key)).ToArray();

        static void DropFiles(Store s, string kind, string[] keys) { foreach (string k in keys) s.DropBlob(kind, k); }

        /// <summary>Pictures whose contest is not in the store; cleaning deletes them with their files.</summary>
        [OperationContract] public string[] GetPictureIDsNoContest(string xferKey) => db.Read(xferKey, s => s["Pictures"].Where(p => NoContest(s, S(p, "ContestID"))).Select(p => S(p, "PictureID")).ToArray());

        [OperationContract] public void CleanPictureIDsNoContest(string xferKey) => db.Write(xferKey, s => DeletePictures(s, p => NoContest(s, S(p, "ContestID"))));

        /// <summary>The contest IDs of picture files whose contest is not in the store; cleaning deletes those files.</summary>
        [OperationContract] public string[] GetContestFileIDsNoDb(string xferKey) => db.Read(xferKey, ContestFilesNoDb);

        [OperationContract] public void CleanContestFileIDsNoDb(string xferKey) => db.Write(xferKey, s =>
        {
            string[] contestIDs = ContestFilesNoDb(s);
            DropFiles(s, "contest", s.BlobKeys("contest").Where(k => contestIDs.Contains(k.Split('/')[0])).ToArray());
        });

        static string[] ContestFilesNoDb(Store s) =>
            s.BlobKeys("contest").Select(k => k.Split('/')[0]).Distinct().Where(id => NoContest(s, id)).ToArray();

        /// <summary>Pictures whose file is missing; cleaning deletes the records.</summary>
        [OperationContract] public string[] GetPictureIDsNoFile(string xferKey) => db.Read(xferKey, s =>
            s["Pictures"].Where(p => !s.HasBlob("contest", PictureKey(p))).Select(p => S(p, "PictureID")).ToArray());

        [OperationContract] public void CleanPicturesNoFile(string xferKey) => db.Write(xferKey, s => s.Remove("Pictures", p => !s.HasBlob("contest", PictureKey(p))));

        /// <summary>Picture files with no picture record; cleaning deletes the files.</summary>
        [OperationContract] public string[] GetPictureFilesNoDb(string xferKey) => db.Read(xferKey, s => FilesNoRecord(s, "contest", "Pictures", PictureKey));

        [OperationContract] public void CleanPictureFilesNoDb(string xferKey) => db.Write(xferKey, s => DropFiles(s, "contest", FilesNoRecord(s, "contest", "Pictures", PictureKey)));

        /// <summary>Club gallery files with no club picture record; cleaning deletes the files.</summary>
        [OperationContract] public string[] GetClubPictureIDsNoDbEntry(string xferKey) => db.Read(xferKey, s => FilesNoRecord(s, "club", "ClubPictures", ClubKey));

        [OperationContract] public void CleanClubFilesNoDbEntry(string xferKey) => db.Write(xferKey, s => DropFiles(s, "club", FilesNoRecord(s, "club", "ClubPictures", ClubKey)));

        /// <summary>Club gallery pictures whose file is missing; cleaning deletes the records.</summary>
        [OperationContract] public string[] GetClubPicturesNoFile(string xferKey) => db.Read(xferKey, s =>
            s["ClubPictures"].Where(p => !s.HasBlob("club", ClubKey(p))).Select(p => S(p, "PictureID")).ToArray());

        [OperationContract] public void CleanClubPicturesNoFile(string xferKey) => db.Write(xferKey, s => s.Remove("ClubPictures", p => !s.HasBlob("club", ClubKey(p))));

        /// <summary>The stand-in keeps no resized copies (CompactClubPicture shrinks in place): none to list or purge.</summary>
        [OperationContract] public string[] GetResizedPictures(string xferKey) { CheckKey(xferKey); return new string[0]; }

        [OperationContract] public void PurgeResizedPictures(string xferKey) => CheckKey(xferKey);

        static bool NoProfile(Store s, Rec log) => !s["UserProfiles"].Any(u => S(u, "UserProfileID") == S(log, "UserProfileID"));

        /// <summary>Prefs logs whose UserProfileID no profile has, one empty PrefsLog each (the app's declares no members).</summary>
        [OperationContract] public PrefsLog[] GetPrefsLogNoProfile(string xferKey) => db.Read(xferKey, s => s["PrefsLogs"].Where(r => NoProfile(s, r)).Select(r => new PrefsLog()).ToArray());

        [OperationContract] public void CleanPrefsLogNoProfile(string xferKey) => db.Write(xferKey, s => s.Remove("PrefsLogs", r => NoProfile(s, r)));

        static bool NoRemoteContest(Store s, Rec score) => !s["ContestRemoteInfos"].Any(c => S(c, "ContestID") == S(score, "ContestID"));

        /// <summary>
        /// Remote-judging scores whose contest has no ContestRemoteInfo any more, one empty
        /// RemotePictureScore each (the app's WcfJson one declares no members).
        /// </summary>
        [OperationContract] public RemotePictureScore[] GetRemotePictureScoreNoContest(string xferKey) => db.Read(xferKey, s =>
            s["RemotePictureScores"].Where(r => NoRemoteContest(s, r)).Select(r => new RemotePictureScore()).ToArray());

        [OperationContract] public void CleanRemotePictureScoreNoContest(string xferKey) => db.Write(xferKey, s => s.Remove("RemotePictureScores", r => NoRemoteContest(s, r)));

        // ---- contests and their pictures (the Contests table holds the app's Contest JSON)

        Rec Syncable(Store s, Rec c) => new Rec
        {
            ["ContestID"] = S(c, "ContestID"), ["ContestName"] = S(c, "ContestName"), ["ContestDateNumber"] = L(c, "ContestDateNumber"),
            ["FinalEntryDateNumber"] = L(c, "FinalEntryDateNumber"), ["OrgName"] = S(c, "OrgName"),
            ["ServerPictureIDs"] = s["Pictures"].Where(p => S(p, "ContestID") == S(c, "ContestID")).Select(p => S(p, "PictureID")).ToArray(),
        };

        /// <summary>The org's contests; without allContests only those dated today or later.</summary>
        [OperationContract] public string GetSyncableContestInfosJson(string xferKey, string orgName, bool allContests) => db.Read(xferKey, s =>
            J(s["Contests"].Where(c => OfOrg(c, orgName) && (allContests || L(c, "ContestDateNumber") >= Today)).Select(c => Syncable(s, c))));

        /// <summary>Every contest for a global admin, else those whose OrgNamesWhoseAdminsCanTransfer names the org.</summary>
        [OperationContract] public string GetSyncableContestInfosAccptingPictureTransfersJson(string xferKey, string OrgName, bool GlobalAdmin) => db.Read(xferKey, s =>
            J(s["Contests"].Where(c => GlobalAdmin || S(c, "OrgNamesWhoseAdminsCanTransfer").Split('|').Select(o => o.Trim()).Contains(OrgName)).Select(c => Syncable(s, c))));

        [OperationContract] public string GetPictureDescriptionsJson(string xferKey, string orgName, string serverContestID) => db.Read(xferKey, s =>
            J(s["Pictures"].Where(p => S(p, "ContestID") == serverContestID).Select(p => new Rec
            {
                ["PictureID"] = S(p, "PictureID"), ["ContestID"] = serverContestID, ["Title"] = S(p, "Title"),
                ["PhotographerFirstName"] = S(p, "PhotographerFirstName"), ["PhotographerLastName"] = S(p, "PhotographerLastName"),
            })));

        /// <summary>A picture sent to another org's contest; it is marked as transferred.</summary>
        [OperationContract]
        public void SavePicture(string xferKey, string contestID, string pictureJson, byte[] pictureBytes) => db.Write(xferKey, s =>
        {
            if (!s["Contests"].Any(c => S(c, "ContestID") == contestID)) throw new FaultException("No contest " + contestID + " on the server.");
            Rec p = Parse(pictureJson);
            p["ContestID"] = contestID;
            p["FileSize"] = pictureBytes?.Length ?? 0;
            p["Transferred"] = true;
            s.Upsert("Pictures", p, "ContestID", "PictureID");
            s.PutBlob("contest", contestID + "/" + S(p, "PictureID"), pictureBytes);
        });

        [OperationContract] public void DeletePictureOnServer(string xferKey, string pictureID, string contestID) => db.Write(xferKey, s =>
            DeletePictures(s, p => S(p, "ContestID") == contestID && S(p, "PictureID") == pictureID));

        /// <summary>Deletes the pictures that org transferred into the contest, and says how many.</summary>
        [OperationContract] public int DeleteTransferredContestPictures(string xferKey, string TargetContestID, string DeleteOrgName) => db.Write(xferKey, s =>
            DeletePictures(s, p => S(p, "ContestID") == TargetContestID && B(p, "Transferred") && S(p, "OrgName") == DeleteOrgName));

        static int DeletePictures(Store s, Func<Rec, bool> match)
        {
            foreach (Rec p in s["Pictures"].Where(match)) s.DropBlob("contest", S(p, "ContestID") + "/" + S(p, "PictureID"));
            return s.Remove("Pictures", match);
        }

        /// <summary>Pictures whose uploader (a user profile) is not their photographer.</summary>
        [OperationContract] public PicDiff[] GetPicDiffs(string xferKey) => db.Read(xferKey, s =>
            (from p in s["Pictures"]
             join u in s["UserProfiles"] on S(p, "UploadedByUserProfileID") equals S(u, "UserProfileID")
             where !Same(S(u, "FirstName"), S(p, "PhotographerFirstName")) || !Same(S(u, "LastName"), S(p, "PhotographerLastName"))
             select new PicDiff
             {
                 OrgName = S(p, "OrgName"), PhotographerFullName = (S(p, "PhotographerFirstName") + " " + S(p, "PhotographerLastName")).Trim(),
                 PhotographerLastName = S(p, "PhotographerLastName"), SubmitterFirstName = S(u, "FirstName"), SubmitterLastName = S(u, "LastName"),
             }).ToArray());

        /// <summary>Contests, pictures and their bytes per org; an empty name gives every org.</summary>
        [OperationContract] public string GetOrgSpaceListJson(string xferKey, string OrgName) => db.Read(xferKey, s => J(OrgSpaces(s, OrgName, false)));

        /// <summary>The same, with the club gallery's pictures and bytes added.</summary>
        [OperationContract] public string GetOrgSpaceCombinedListJson(string xferKey, string OrgName) => db.Read(xferKey, s => J(OrgSpaces(s, OrgName, true)));

        static Rec[] OrgSpaces(Store s, string orgName, bool withClub) =>
            s["Orgs"].Where(o => OfOrg(o, orgName)).Select(o => S(o, "OrgName")).Select(org =>
            {
                var contestIDs = s["Contests"].Where(c => S(c, "OrgName") == org).Select(c => S(c, "ContestID")).ToList();
                var pics = s["Pictures"].Where(p => contestIDs.Contains(S(p, "ContestID"))).ToList();
                var space = new Rec { ["OrgName"] = org, ["ContestCount"] = contestIDs.Count, ["PictureCount"] = pics.Count, ["SpaceUsedBytes"] = pics.Sum(p => L(p, "FileSize")) };
                if (withClub)
                {
                    var club = s["ClubPictures"].Where(p => S(p, "OrgName") == org).ToList();
                    space["ClubPictureCount"] = club.Count;
                    space["ClubSpaceUsedBytes"] = club.Sum(p => L(p, "FileSize"));
                }
                return space;
            }).ToArray();

        // ---- club gallery

        [OperationContract]
        public void SaveClubPictureJson(string xferKey, string OrgName, string ClubPictureJson, byte[] ClubPictureBytes) => db.Write(xferKey, s =>
        {
            Rec p = Parse(ClubPictureJson);
            p["OrgName"] = OrgName;
            p["FileSize"] = ClubPictureBytes?.Length ?? 0;
            p["PostedDateTimeUTC"] = DateTime.UtcNow;
            p.Remove("upload");
            s.Upsert("ClubPictures", p, "OrgName", "PictureID");
            s.PutBlob("club", OrgName + "/" + S(p, "PictureID"), ClubPictureBytes);
        });

        [OperationContract] public void SaveClubPictureForReportListJson(string xferKey, string ClubPictureForReportListJson) => db.Write(xferKey, s =>
            ParseList(ClubPictureForReportListJson).ForEach(r => s.Upsert("ClubPicturesForReport", r, "OrgName", "PictureID")));

        [OperationContract] public string GetClubPicturesJson(string xferKey, string OrgName) => db.Read(xferKey, s => J(s["ClubPictures"].Where(p => OfOrg(p, OrgName))));

        [OperationContract] public int GetClubPictureCount(string xferKey, string OrgName) => db.Read(xferKey, s => s["ClubPictures"].Count(p => OfOrg(p, OrgName)));

        [OperationContract] public string GetClubOrgNamesJson(string xferKey) => db.Read(xferKey, s => J(s["ClubPictures"].Select(p => S(p, "OrgName")).Distinct().OrderBy(o => o)));

        /// <summary>The contests the org's gallery pictures come from.</summary>
        [OperationContract] public string GetClubContestsJson(string xferKey, string OrgName) => db.Read(xferKey, s =>
            J(s["ClubPictures"].Where(p => OfOrg(p, OrgName)).GroupBy(p => S(p, "ContestID")).Select(g => new Rec
            {
                ["ContestID"] = g.Key, ["ContestName"] = S(g.First(), "ContestName"), ["ContestDateNumber"] = L(g.First(), "ContestDateNumber"), ["OrgName"] = OrgName,
            })));

        [OperationContract] public void DeleteClubContest(string xferKey, string OrgName, string ContestID) => db.Write(xferKey, s =>
            DeleteClubPictures(s, p => S(p, "OrgName") == OrgName && S(p, "ContestID") == ContestID));

        [OperationContract] public void DeleteClubPictures(string xferKey, string orgName) => db.Write(xferKey, s => DeleteClubPictures(s, p => S(p, "OrgName") == orgName));

        static void DeleteClubPictures(Store s, Func<Rec, bool> match)
        {
            foreach (Rec p in s["ClubPictures"].Where(match)) s.DropBlob("club", S(p, "OrgName") + "/" + S(p, "PictureID"));
            s.Remove("ClubPictures", match);
        }

        /// <summary>
        /// Shrinks the stored JPEG so its long side is at most pictureLongDimension; false when it
        /// already is, or the picture is unknown.
        /// </summary>
        [OperationContract]
        public bool CompactClubPicture(string xferKey, string pictureID, string orgName, int pictureLongDimension) => db.Write(xferKey, s =>
        {
            Rec p = s["ClubPictures"].FirstOrDefault(r => S(r, "OrgName") == orgName && S(r, "PictureID") == pictureID);
            if (p == null || pictureLongDimension <= 0) return false;
            string key = orgName + "/" + pictureID;
            using (var image = Image.FromStream(new MemoryStream(s.GetBlob("club", key))))
            {
                double scale = (double)pictureLongDimension / Math.Max(image.Width, image.Height);
                if (scale >= 1) return false;
                using (var small = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))))
                using (var bytes = new MemoryStream())
                {
                    small.Save(bytes, ImageFormat.Jpeg);
                    s.PutBlob("club", key, bytes.ToArray());
                    p["FileSize"] = (int)bytes.Length;
                }
            }
            return true;
        });

        [OperationContract] public string[] GetClubPictureCategories(string xferKey, string ClubName) => db.Read(xferKey, s =>
            s["ClubCategories"].Where(c => S(c, "OrgName") == ClubName).Select(c => S(c, "CategoryName")).ToArray());

        [OperationContract]
        public void SaveClubPictureCategories(string xferKey, string ClubName, string[] CategoryNames) => db.Write(xferKey, s =>
        {
            s.Remove("ClubCategories", c => S(c, "OrgName") == ClubName);
            foreach (string n in CategoryNames ?? new string[0]) s["ClubCategories"].Add(new Rec { ["OrgName"] = ClubName, ["CategoryName"] = n });
        });

        [OperationContract] public string GetClubFileSizeUsagesJson(string xferKey) => db.Read(xferKey, s =>
            J(s["ClubPictures"].GroupBy(p => S(p, "OrgName")).Select(g => new Rec
            {
                ["OrgName"] = g.Key, ["TotalFileSize"] = g.Sum(p => L(p, "FileSize")), ["TotalPictureCount"] = g.Count(),
            })));

        /// <summary>The ClubQuotas table, records of OrgName and ClubFileQuotaMB.</summary>
        [OperationContract] public string GetClubQuotasJson(string xferKey) => db.Read(xferKey, s => J(s["ClubQuotas"]));

        // ---- activity and page-usage logs; LogActivity with the command "PageUsage" (Nav.goToPage) is a page visit

        [OperationContract]
        public void LogActivity(string xferKey, string CommandName, string ProgramName, string OrgName, string FirstName, string LastName, string Email, string ContestName, int ContestDateNumber, int FinalEntryDateNumber, string Note) => db.Write(xferKey, s =>
        {
            if (CommandName == "PageUsage")
                s.AddLog("PageUsageLogs", new Rec { ["PageName"] = ContestName, ["OrgName"] = OrgName, ["ProgramName"] = ProgramName, ["Email"] = Email });
            else
                s.AddLog("ActivityLogs", new Rec
                {
                    ["CommandName"] = CommandName, ["ProgramName"] = ProgramName, ["OrgName"] = OrgName, ["FirstName"] = FirstName, ["LastName"] = LastName, ["Email"] = Email,
                    ["ContestName"] = ContestName, ["ContestDateNumber"] = ContestDateNumber, ["FinalEntryDateNumber"] = FinalEntryDateNumber, ["Note"] = Note,
                });
        });

        [OperationContract] public string GetActivityLogJson(string xferKey, DateTime StartDate, DateTime EndDate) => LogJson(xferKey, "ActivityLogs", StartDate, EndDate);

        [OperationContract] public int GetActivityLogCountBeforeDate(string xferKey, DateTime deleteBeforeDate) => db.Read(xferKey, s => s.CountBefore("ActivityLogs", deleteBeforeDate));

        [OperationContract] public DateTime GetOldestActivityLog(string xferKey) => db.Read(xferKey, s => s.Oldest("ActivityLogs"));

        [OperationContract] public void DeleteActivityLog(string xferKey, string ActivityLogID) => DeleteLog(xferKey, "ActivityLogs", ActivityLogID);

        [OperationContract] public void DeleteActivityLogsBeforeDate(string xferKey, DateTime DeleteBeforeDate) => DeleteBefore(xferKey, "ActivityLogs", DeleteBeforeDate);

        [OperationContract] public PageUsageLog[] GetPageUsageLogs(string xferKey, DateTime StartDate, DateTime EndDate) => db.Read(xferKey, s =>
            s.LogRange("PageUsageLogs", StartDate, EndDate).Select(r => new PageUsageLog { PageUsageLogID = S(r, "PageUsageLogID"), PageName = S(r, "PageName"), OrgName = S(r, "OrgName") }).ToArray());

        [OperationContract] public int GetPageUsageLogCountBeforeDate(string xferKey, DateTime deleteBeforeDate) => db.Read(xferKey, s => s.CountBefore("PageUsageLogs", deleteBeforeDate));

        [OperationContract] public DateTime GetOldestPageUsageLog(string xferKey) => db.Read(xferKey, s => s.Oldest("PageUsageLogs"));

        [OperationContract] public void DeletePageUsageLog(string xferKey, string PageUsageLogID) => DeleteLog(xferKey, "PageUsageLogs", PageUsageLogID);

        [OperationContract] public void DeletePageUsageLogsBeforeDate(string xferKey, DateTime DeleteBeforeDate) => DeleteBefore(xferKey, "PageUsageLogs", DeleteBeforeDate);

        /// <summary>PageUsageLogView sends the name with a trailing "View" stripped: entries named with it go too.</summary>
        [OperationContract] public void DeletePageUsageLogsByPageName(string xferKey, string pageName) => db.Write(xferKey, s =>
            s.Remove("PageUsageLogs", r => S(r, "PageName") == pageName || S(r, "PageName") == pageName + "View"));

        string LogJson(string xferKey, string table, DateTime start, DateTime end) => db.Read(xferKey, s => J(s.LogRange(table, start, end)));

        void DeleteLog(string xferKey, string table, string id) => db.Write(xferKey, s => s.DeleteLog(table, id));

        void DeleteBefore(string xferKey, string table, DateTime date) => db.Write(xferKey, s => s.DeleteBefore(table, date));

        // ---- error reports (Log.LogException sends a ReportToServer)

        [OperationContract]
        public void SaveReportToServerJson(string xferKey, string reportToServerJson) => db.Write(xferKey, s =>
        {
            Rec report = Parse(reportToServerJson);
            report["FullName"] = (S(report, "FirstName") + " " + S(report, "LastName")).Trim();
            report["Msg"] = S(report, "OrgName") + " " + S(report, "ProgramVersion") + " " + S(report, "OsVersion") + Environment.NewLine + S(report, "Errors");
            s.AddLog("ErrorReports", report);
        });

        [OperationContract] public string GetErrorReportsJson(string xferKey) => db.Read(xferKey, s => J(s["ErrorReports"]));

        [OperationContract] public void DeleteErrorReport(string xferKey, string ErrorReportID) => DeleteLog(xferKey, "ErrorReports", ErrorReportID);

        [OperationContract] public void DeleteAllErrorReports(string xferKey) => db.Write(xferKey, s => s["ErrorReports"].Clear());

        // ---- the other logs: renewals (nothing here renews: the log only has what the store holds),
        // certificates, network keypads, PCP submissions, program usage

        [OperationContract] public string GetRenewalLogsJson(string xferKey, DateTime startDate, DateTime endDate) => LogJson(xferKey, "RenewalLogs", startDate, endDate);

        [OperationContract] public void DeleteRenewalLog(string xferKey, string renewalLogID) => DeleteLog(xferKey, "RenewalLogs", renewalLogID);

        [OperationContract] public void DeleteRenewalLogsBeforeDate(string xferKey, DateTime DeleteBeforeDate) => DeleteBefore(xferKey, "RenewalLogs", DeleteBeforeDate);

        [OperationContract] public void logCertificatesUsage(string xferKey, string CertificatesUsageLogJson) => db.Write(xferKey, s => s.AddLog("CertificatesUsageLogs", Parse(CertificatesUsageLogJson)));

        [OperationContract] public string GetCertificatesUsageLogsJson(string xferKey, DateTime StartDate, DateTime EndDate) => LogJson(xferKey, "CertificatesUsageLogs", StartDate, EndDate);

        [OperationContract] public void DeleteCertificatesUsageLog(string xferKey, string CertificatesUsageLogID) => DeleteLog(xferKey, "CertificatesUsageLogs", CertificatesUsageLogID);

        [OperationContract] public void logNetworkKeypadUsage(string xferKey, NetworkKeypadUsageLog log) => db.Write(xferKey, s =>
            s.AddLog("NetworkKeypadUsageLogs", new Rec { ["NetworkKeypadUsageLogID"] = log?.NetworkKeypadUsageLogID ?? "", ["OrgName"] = log?.OrgName ?? "" }));

        [OperationContract] public string getNetworkKeypadUsageLogsJson(string xferKey, long startDateTicks, long endDateTicks, string orgName) => db.Read(xferKey, s =>
            J(s["NetworkKeypadUsageLogs"].Where(r => OfOrg(r, orgName) && Time(r).Ticks >= startDateTicks && Time(r).Ticks <= endDateTicks)));

        [OperationContract] public void DeleteNetworkKeypadUsageLogOnServer(string xferKey, string networkKeypadUsageLogID) => DeleteLog(xferKey, "NetworkKeypadUsageLogs", networkKeypadUsageLogID);

        [OperationContract] public string GetActivityLogPcpSubmitPicturesFromServerJson(string xferKey, DateTime StartDate, DateTime EndDate) => LogJson(xferKey, "PcpSubmitPictures", StartDate, EndDate);

        [OperationContract] public void DeleteActivityLogPcpSubmitPictures(string xferKey, string ActivityLogPcpSubmitPicturesID) => DeleteLog(xferKey, "PcpSubmitPictures", ActivityLogPcpSubmitPicturesID);

        [OperationContract] public string GetActivityLogPcpSubmitPicturesAwardFromServerJson(string xferKey, DateTime StartDate, DateTime EndDate) => LogJson(xferKey, "PcpSubmitPicturesAward", StartDate, EndDate);

        [OperationContract] public void DeleteActivityLogPcpSubmitPicturesAward(string xferKey, string ActivityLogPcpSubmitPicturesID) => DeleteLog(xferKey, "PcpSubmitPicturesAward", ActivityLogPcpSubmitPicturesID);

        [OperationContract] public string GetActivityLogPcpSubmitPicturesCurrentFromServerJson(string xferKey, DateTime StartDate, DateTime EndDate) => LogJson(xferKey, "PcpSubmitPicturesCurrent", StartDate, EndDate);

        [OperationContract] public void DeleteActivityLogPcpSubmitPicturesCurrent(string xferKey, string ActivityLogPcpSubmitPicturesID) => DeleteLog(xferKey, "PcpSubmitPicturesCurrent", ActivityLogPcpSubmitPicturesID);

        [OperationContract] public string GetUsageLogsJson(string xferKey) => db.Read(xferKey, s => J(s["UsageLogs"]));

        [OperationContract] public string GetUsageLogsDateRangeJson(string xferKey, DateTime StartDate, DateTime EndDate) => LogJson(xferKey, "UsageLogs", StartDate, EndDate);

        [OperationContract] public DateTime GetEarliestUsageDateUTC(string xferKey) => db.Read(xferKey, s => s.Oldest("UsageLogs"));

        /// <summary>One entry per org with usage in the range (the app's OrgUsageCount declares no members).</summary>
        [OperationContract] public OrgUsageCount[] GetOrgUsageCounts(string xferKey, DateTime StartDate, DateTime EndDate) => db.Read(xferKey, s =>
            s.LogRange("UsageLogs", StartDate, EndDate).Select(r => S(r, "OrgName")).Distinct().Select(o => new OrgUsageCount()).ToArray());

        [OperationContract] public void DeleteUsageLog(string xferKey, string UsageLogID) => DeleteLog(xferKey, "UsageLogs", UsageLogID);

        [OperationContract] public void DeleteUsageLogsBeforeDate(string xferKey, DateTime DeleteBeforeDate) => DeleteBefore(xferKey, "UsageLogs", DeleteBeforeDate);
    }
}
