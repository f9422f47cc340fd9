// Part of the stand-in for the contest server (not the real server): the WsJudging (remote judging) service.
using System;
using System.Linq;
using System.ServiceModel;
using DalbeLia.WsJudging;
using static ContestServer.Store;
using Rec = System.Collections.Generic.Dictionary<string, object>;

namespace ContestServer
{
    /// <summary>
    /// Implements the app's own WsJudgingSoap contract, which holds exactly the operations the app
    /// calls. Judges, contest infos, remote pictures, scores and judge-usage logs are store tables;
    /// scores and usage logs come from the judges' side, which the stand-in does not serve, so they
    /// hold only what the store file has.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class JudgingService : WsJudgingSoap
    {
        readonly Store db;

        public JudgingService(Store db) { this.db = db; }

        static string[] Orgs(Rec judge) => S(judge, "OrgNames").Split('|').Select(o => o.Trim()).Where(o => o.Length > 0).ToArray();

        /// <summary>An empty org name gives every judge.</summary>
        public Judge[] GetJudgesByOrgName(string xferKey, string orgName) => db.Read(xferKey, s =>
            s["Judges"].Where(j => string.IsNullOrEmpty(orgName) || Orgs(j).Contains(orgName)).Select(As<Judge>).ToArray());

        public Judge GetJudge(string xferKey, string email) => db.Read(xferKey, s => As<Judge>(s["Judges"].FirstOrDefault(j => Same(S(j, "Email"), email))));

        /// <summary>A judge made from the user profiles with that e-mail, or null.</summary>
        public Judge GetJudgeFromUserProfilesByEmail(string xferKey, string email) => db.Read(xferKey, s =>
        {
            var profiles = s["UserProfiles"].Where(p => Same(S(p, "Email"), email)).ToList();
            if (profiles.Count == 0) return null;
            Rec p = profiles[0];
            return new Judge
            {
                Email = S(p, "Email"), FirstName = S(p, "FirstName"), LastName = S(p, "LastName"), FullName = (S(p, "FirstName") + " " + S(p, "LastName")).Trim(),
                Phone = S(p, "Phone"), CellPhone = S(p, "CellPhone"), Password = S(p, "Password"),
                OrgNames = string.Join("|", profiles.Select(u => S(u, "OrgName")).Distinct()),
            };
        });

        public void SaveJudge(string xferKey, Judge judge) => db.Write(xferKey, s =>
        {
            Rec j = ToRec(judge);
            j.Remove("assignedToContest");
            j["FullName"] = (judge.FirstName + " " + judge.LastName).Trim();
            s["Judges"].RemoveAll(r => Same(S(r, "Email"), judge.Email));
            s["Judges"].Add(j);
        });

        /// <summary>Takes the org from the judge's orgs; a judge left with none is deleted.</summary>
        public void DeleteJudge(string xferKey, string email, string orgName) => db.Write(xferKey, s =>
        {
            foreach (Rec j in s["Judges"].Where(j => Same(S(j, "Email"), email))) j["OrgNames"] = string.Join("|", Orgs(j).Where(o => o != orgName));
            s.Remove("Judges", j => Same(S(j, "Email"), email) && Orgs(j).Length == 0);
        });

        ContestRemoteInfo Info(Store s, Rec r)
        {
            ContestRemoteInfo info = As<ContestRemoteInfo>(r);
            info.NumPictures = s["RemotePictures"].Count(p => S(p, "ContestID") == info.ContestID);
            return info;
        }

        public ContestRemoteInfo GetContestRemoteInfo(string xferKey, string contestID) => db.Read(xferKey, s =>
        {
            Rec r = s["ContestRemoteInfos"].FirstOrDefault(c => S(c, "ContestID") == contestID);
            return r == null ? null : Info(s, r);
        });

        public ContestRemoteInfo[] GetAllContestRemoteInfos(string xferKey) => db.Read(xferKey, s => s["ContestRemoteInfos"].Select(r => Info(s, r)).ToArray());

        public void SaveContestRemoteInfo(string xferKey, ContestRemoteInfo info) => db.Write(xferKey, s => s.Upsert("ContestRemoteInfos", ToRec(info), "ContestID"));

        public RemotePictureScore[] getAllScores(string xferKey, string contestID) => db.Read(xferKey, s =>
            s["RemotePictureScores"].Where(r => S(r, "ContestID") == contestID).Select(r => As<RemotePictureScore>(r)).ToArray());

        public ArrayOfString getRemoteJudgingPictureIDs(string xferKey, string contestID) => db.Read(xferKey, s =>
        {
            var ids = new ArrayOfString();
            ids.AddRange(s["RemotePictures"].Where(p => S(p, "ContestID") == contestID).Select(p => S(p, "PictureID")));
            return ids;
        });

        public void postRemoteJudgingPictureBytes(string xferKey, string contestID, string pictureID, string title, byte[] bytes) => db.Write(xferKey, s =>
        {
            s.Upsert("RemotePictures", new Rec { ["ContestID"] = contestID, ["PictureID"] = pictureID, ["Title"] = title, ["FileSize"] = bytes?.Length ?? 0 }, "ContestID", "PictureID");
            s.PutBlob("remote", contestID + "/" + pictureID, bytes);
        });

        /// <summary>Deletes the contest's info, pictures and scores (a contest "folder" is its remote pictures).</summary>
        public void deleteRemoteJudgingContest(string xferKey, string contestID) => db.Write(xferKey, s =>
        {
            foreach (Rec p in s["RemotePictures"].Where(p => S(p, "ContestID") == contestID)) s.DropBlob("remote", contestID + "/" + S(p, "PictureID"));
            foreach (string table in new[] { "ContestRemoteInfos", "RemotePictures", "RemotePictureScores" }) s.Remove(table, r => S(r, "ContestID") == contestID);
        });

        public ArrayOfString getAllContestRemoteFolders(string xferKey) => db.Read(xferKey, s =>
        {
            var folders = new ArrayOfString();
            folders.AddRange(s["RemotePictures"].Select(p => S(p, "ContestID")).Distinct());
            return folders;
        });

        public RemotePictureFile[] getAllRemotePictureFiles(string xferKey) => db.Read(xferKey, s =>
            s["RemotePictures"].Select(p => new RemotePictureFile { ContestID = S(p, "ContestID"), Title = S(p, "Title") }).ToArray());

        public JudgeUsageLog[] getJudgeUsageLogs(string xferKey, long startDateUtcTicks, long endDateUtcTicks, string orgName) => db.Read(xferKey, s =>
            s["JudgeUsageLogs"].Where(r => OfOrg(r, orgName) && Time(r).Ticks >= startDateUtcTicks && Time(r).Ticks <= endDateUtcTicks).Select(r => As<JudgeUsageLog>(r)).ToArray());

        public void DeleteJudgeUsageLogOnServer(string xferKey, string judgeUsageLogID) => db.Write(xferKey, s => s.DeleteLog("JudgeUsageLogs", judgeUsageLogID));
    }
}
