/*
 * Runs the app's server-facing code against a ContestServer.exe process under mono, over HTTP on a
 * loopback port. The fixture picks a free port, starts the process with its URL and a fresh data
 * folder, and is shared by every class in the ContestServer collection. Each test opens a
 * temporary local data folder through Connect, which points DataService at the fixture. Writes go
 * through DataService, Log or the generated proxies; read-backs use the same path or Read, which
 * deserializes the JSON proxy's string replies. Because Log sends in the background, tests that
 * log poll with WaitFor before asserting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Threading;
using DalbeLia.Model;
using DalbeLia.WcfJson;
using DalbeLia.WsJudging;
using GalaSoft.MvvmLight.Messaging;
using Xunit;
using Keystrokes = DalbeLia.NetworkKeystrokeServiceWS;

namespace DalbeLia.Tests
{
    /// <summary>
    /// Runs the contest server stand-in (mono ContestServer.exe) on a free loopback port with a
    /// temporary data folder, which starts from its seed.
    /// </summary>
    public sealed class ContestServerFixture : IDisposable
    {
        /// <summary>
        /// Set once in the constructor to the loopback URL on the port found free; it is passed to
        /// the process and to every test.
        /// </summary>
        public string Url { get; }
        /// <summary>The stand-in's data folder.</summary>
        public string Data { get; } = Path.Combine(Path.GetTempPath(), "ContestServerTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The started mono process; Dispose talks to it through its redirected standard input.
        /// </summary>
        readonly Process server;

        public ContestServerFixture()
        {
            // Binding port 0 lets the operating system choose a free port; the listener is stopped
            // right after reading it so the server process can bind the same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ContestServer.exe");
            // The arguments are the executable path, the URL and the data folder, with the paths
            // quoted. Standard output is redirected so the constructor can read the startup line,
            // and standard input so Dispose can write to it.
            server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {Url} \"{Data}\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            // its one line of output says that all three services listen
            string line = server.StandardOutput.ReadLine();
            // A null line means the process closed its output without starting. The check for
            // listening turns that, or any other message, into a failed fixture that reports the
            // line it got.
            if (line == null || !line.Contains("listening")) throw new InvalidOperationException("The contest server stand-in did not start: " + line);
        }

        public void Dispose()
        {
            // A blank line is written to the process's input before waiting for it to exit. If it
            // has not exited after ten seconds, it is killed, and only then is the data folder
            // deleted recursively.
            server.StandardInput.WriteLine();
            if (!server.WaitForExit(10000)) server.Kill();
            Directory.Delete(Data, true);
        }
    }

    /// <summary>
    /// xUnit creates one ContestServerFixture for all classes in this collection and runs their
    /// tests one at a time. This matters because they all share DataService.ds.
    /// </summary>
    [CollectionDefinition("ContestServer")]
    public class ContestServerCollection : ICollectionFixture<ContestServerFixture> { }

    /// <summary>
    /// The app's server jobs, through DataService, Log and the app's own proxies, against the
    /// stand-in. Several DataService reads fill an ObservableCollection&lt;T&gt;, which Mono's
    /// JavaScriptSerializer cannot: those read-backs go through the proxy and JSON instead.
    /// </summary>
    [Collection("ContestServer")]
    public class ContestServerTests
    {
        /// <summary>
        /// The organisation held by the server's seed; tests find it among the orgs and use it for
        /// profiles and judging.
        /// </summary>
        const string Club = "Example Photo Club";
        readonly string url, data;

        /// <summary>
        /// xUnit injects the shared fixture; only its URL and data folder are kept.
        /// </summary>
        public ContestServerTests(ContestServerFixture server) { url = server.Url; data = server.Data; }

        /// <summary>
        /// The caller disposes the returned folder with using, which ends the test's local data.
        /// Setting WebServiceURL in the prefs sends DataService's server calls to this fixture's
        /// process.
        /// </summary>
        TempDataFolder Connect()
        {
            var folder = new TempDataFolder();
            DataService.ds.GetPrefs().WebServiceURL = url;
            return folder;
        }

        static void LogIn(UserProfile user) => DataService.ds.CurrentUserProfile = user;

        /// <summary>
        /// Opens a new client for each call, disposes it after the reply, and turns the returned
        /// JSON string into T with Utils.ser.
        /// </summary>
        static T Read<T>(Func<WcfJsonClient, string> call)
        {
            using (WcfJsonClient client = ServiceClient.client) return Utils.ser.Deserialize<T>(call(client));
        }

        /// <summary>Log sends in the background: this waits until the stand-in has what it sent.</summary>
        static void WaitFor(Func<bool> arrived)
        {
            // Polls up to 100 times at 100 ms, about ten seconds in all; the final assert checks
            // once more and fails the test if the data never arrived.
            for (int i = 0; i < 100 && !arrived(); i++) Thread.Sleep(100);
            Assert.True(arrived());
        }

        [Fact]
        public void OrganisationIsSavedReadBackAndDeleted()
        {
            using (Connect())
            {
                IDataService ds = DataService.ds;
                // CanSync is set so the read-back can show that a flag survives the round trip.
                ds.SaveOrgToServer(new Organization { OrgName = "Lens Club", CanSync = true });

                // GetOrgsFromServer: ObservableCollection
                var orgs = Read<List<Organization>>(c => c.GetOrgs(XferKey.GenKey()));
                Assert.Contains(orgs, o => o.OrgName == Club);
                Organization saved = orgs.Single(o => o.OrgName == "Lens Club");
                Assert.True(saved.CanSync);
                // Adding the server's copy to the disk collection and saving checks that it
                // serializes into the orgs file.
                ds.GetOrgsFromDisk().Add(saved);
                ds.SaveOrgsToDisk();
                Assert.Contains(Utils.DeserializeFile<List<Organization>>(Utils.OrgsDataPath), o => o.OrgName == "Lens Club");

                // Deleted by name; the fresh read shows it gone while the seed's club stays.
                ds.DeleteOrgFromServer("Lens Club");
                Assert.DoesNotContain(Read<List<Organization>>(c => c.GetOrgs(XferKey.GenKey())), o => o.OrgName == "Lens Club");
            }
        }

        [Fact]
        public void UserProfileIsSavedAndGetsItsPasswords()
        {
            using (Connect())
            {
                var profile = new UserProfile { OrgName = Club, FirstName = " Ann ", LastName = "Lee", Email = "ann@club.example", Password = "first" };
                // saveUserProfile reports success with an empty string; FirstName is saved
                // trimmed, as the read-back of Ann shows.
                Assert.Equal(string.Empty, UserProfile.saveUserProfile(profile));
                // The email differs in case from the saved one, yet the password lands on that
                // profile, so the match ignores case.
                DataService.ds.SetPasswords("ANN@club.example", "second");

                // GetUserProfilesFromServer: ObservableCollection
                var profiles = Read<List<UserProfile>>(c => c.GetUserProfilesJson(XferKey.GenKey()));
                UserProfile saved = profiles.Single(p => p.UserProfileID == profile.UserProfileID);
                Assert.Equal("Ann", saved.FirstName);
                Assert.Equal("second", saved.Password);
                // The seeded admin account is expected to carry both admin flags.
                UserProfile admin = profiles.Single(p => p.Email == "admin@club.example");
                Assert.True(admin.GlobalAdmin && admin.OrgAdmin);

                // as EditUserProfilesViewModel lists a saved profile, a new one without a password
                // yet is still checked against it
                DataService.ds.GetUserProfilesFromDisk().Add(profile);
                var twin = new UserProfile { OrgName = Club, FirstName = "Ann", LastName = "Lee", Email = "ann@club.example" };
                // The twin has its own ID but the same email and club, so it is refused with this
                // message.
                Assert.Equal("There is already a user with the same email in this organization", UserProfile.saveUserProfile(twin));

                DataService.ds.DeleteUserProfileOnServer(saved);
                Assert.DoesNotContain(Read<List<UserProfile>>(c => c.GetUserProfilesJson(XferKey.GenKey())), p => p.UserProfileID == profile.UserProfileID);
            }
        }

        [Fact]
        public void ActivityLogIsFilteredCountedAndDeletedByDate()
        {
            using (Connect())
            {
                IDataService ds = DataService.ds;
                LogIn(new UserProfile { OrgName = Club, FirstName = "Ann", Email = "ann@club.example" });
                Log.LogActivity("Save Org", "Spring", 20240315, 20240310, "Lens Club");
                // Taken after logging, so the entry's time lies shortly before it; the windows of
                // five minutes and one day leave room for send delays.
                DateTime now = DateTime.UtcNow;
                // Counts only entries before the given date: one before now plus five minutes,
                // none before yesterday.
                WaitFor(() => ds.GetActivityLogCountBeforeDate(now.AddMinutes(5)) == 1);
                Assert.Equal(0, ds.GetActivityLogCountBeforeDate(now.AddDays(-1)));
                Assert.True(Math.Abs((ds.GetOldestActivityLog() - now).TotalMinutes) < 5);

                // GetActivityLogFromServer: ObservableCollection
                ActivityLog log = Read<List<ActivityLog>>(c => c.GetActivityLogJson(XferKey.GenKey(), now.AddDays(-1), now)).Single();
                Assert.Equal(new[] { "Save Org", "Ann", "Spring", "Lens Club" }, new[] { log.CommandName, log.FirstName, log.ContestName, log.Note });
                Assert.Equal(20240315, log.ContestDateNumber);
                // A window from nine to three days ago holds no entry, which shows the date range
                // is applied.
                Assert.Empty(Read<List<ActivityLog>>(c => c.GetActivityLogJson(XferKey.GenKey(), now.AddDays(-9), now.AddDays(-3))));

                // Deleting before yesterday keeps today's entry, and deleting before tomorrow
                // removes it, as the two counts show.
                ds.DeleteActivityLogBeforeDateOnServer(now.AddDays(-1));
                Assert.Equal(1, ds.GetActivityLogCountBeforeDate(now.AddMinutes(5)));
                ds.DeleteActivityLogBeforeDateOnServer(now.AddDays(1));
                Assert.Equal(0, ds.GetActivityLogCountBeforeDate(now.AddMinutes(5)));
            }
        }

        [Fact]
        public void PageUsageLogIsDeletedByPageName()
        {
            using (Connect())
            {
                IDataService ds = DataService.ds;
                // as Nav.goToPage logs each page visit
                Log.LogActivity("PageUsage", "Contests", 0, 0, string.Empty);
                Log.LogActivity("PageUsage", "Prefs", 0, 0, string.Empty);
                // Reads a fresh, sorted list of the last day's page names at each call, so it can
                // be polled and then checked again.
                Func<string[]> pages = () => ds.GetPageUsageLogFromServer(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow).Select(p => p.PageName).OrderBy(p => p).ToArray();
                WaitFor(() => pages().Length == 2);
                Assert.Equal(new[] { "Contests", "Prefs" }, pages());
                Assert.Equal(2, ds.GetPageUsageLogCountBeforeDate(DateTime.UtcNow.AddMinutes(5)));

                // Only entries whose page name matches are removed.
                ds.DeletePageUsageLogsByPageName("Contests");
                Assert.Equal(new[] { "Prefs" }, pages());
            }
        }

        [Fact]
        public void ErrorReportOfLogExceptionArrives()
        {
            using (Connect())
            {
                LogIn(new UserProfile { OrgName = Club, FirstName = "Ann", LastName = "Lee" });
                // The inner exception's message must reach the report, and FullName is built from
                // the logged-in profile's first and last names.
                Log.LogException("ContestServerTests", new InvalidOperationException("outer", new Exception("inner cause")));
                List<ErrorLog> reports = null;
                // The lambda stores each read, so after the wait reports holds the list that had
                // one entry.
                WaitFor(() => (reports = Read<List<ErrorLog>>(c => c.GetErrorReportsJson(XferKey.GenKey()))).Count == 1);
                Assert.Equal("Ann Lee", reports[0].FullName);
                Assert.Contains("inner cause", reports[0].Msg);

                // Deleted by the ID the server gave the report.
                using (WcfJsonClient client = ServiceClient.client) client.DeleteErrorReport(XferKey.GenKey(), reports[0].ErrorReportID);
                Assert.Empty(Read<List<ErrorLog>>(c => c.GetErrorReportsJson(XferKey.GenKey())));
            }
        }

        [Fact]
        public void StartupConstantsAreSavedAndCounted()
        {
            using (Connect())
            {
                IDataService ds = DataService.ds;
                ds.SaveStartupConstants(new[] { new StartupConstant { StartupConstantName = "networkKeystrokeRefreshInterval", StartupConstantValue = "3" } });
                Assert.Equal("3", ds.GetStartupConstants().Single(c => c.StartupConstantName == "networkKeystrokeRefreshInterval").StartupConstantValue);
                // The row-count entry for the StartupConstants table reports one row after this
                // save.
                Assert.Contains(ds.GetDataTableRowCounts(), r => r.StringValue == "StartupConstants" && r.IntValue == 1);
            }
        }

        [Fact]
        public void ClubPictureIsUploadedReadAndCompacted()
        {
            using (Connect())
            {
                IDataService ds = DataService.ds;
                byte[] jpeg;
                // A blank 400 by 200 bitmap gives real JPEG bytes, whose length the server's size
                // usage must match.
                using (var bitmap = new Bitmap(400, 200))
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Jpeg);
                    jpeg = stream.ToArray();
                }
                // as ManageClubGalleryViewModel uploads (view models need WPF under Mono)
                var picture = new ClubPicture { PictureID = "cp1", ContestID = "c1", ContestName = "Spring", Title = "Dawn", Category = "Nature" };
                using (WcfJsonClient client = ServiceClient.client) client.SaveClubPictureJson(XferKey.GenKey(), "Gallery Club", Utils.ser.Serialize(picture), jpeg);
                // Re-reads the usage on each call, so it gives the size both before and after
                // compacting.
                Func<long> size = () => Read<List<ClubFileSizeUsage>>(c => c.GetClubFileSizeUsagesJson(XferKey.GenKey())).Single(u => u.OrgName == "Gallery Club").TotalFileSize;

                ClubPicture read = ds.GetClubPictures("Gallery Club").Single();
                // OrgName comes from the club argument of the upload, since the picture data set
                // none.
                Assert.Equal(new[] { "Dawn", "Nature", "Gallery Club" }, new[] { read.Title, read.Category, read.OrgName });
                // No contest was saved separately, so the club's contest is listed through the
                // uploaded picture's contest fields.
                Assert.Equal("Spring", ds.GetClubContests("Gallery Club").Single().ContestName);
                Assert.Equal(jpeg.Length, size());

                // The first compact returns true and shrinks the stored file below its original
                // length; a second call with the same value returns false.
                Assert.True(ds.CompactClubPicture("cp1", "Gallery Club", 100));
                Assert.InRange(size(), 1, jpeg.Length - 1);
                Assert.False(ds.CompactClubPicture("cp1", "Gallery Club", 100));

                // Removes every gallery picture of the club.
                ds.DeleteClubGalleryPicsOnSvr("Gallery Club");
                Assert.Empty(ds.GetClubPictures("Gallery Club"));
            }
        }

        [Fact]
        public void RemoteJudgingContestGetsItsPictures()
        {
            using (Connect())
            using (WsJudgingSoapClient proxy = ServiceClient.judgingClient)
            {
                // as RemoteJudgingAdmin.updateToJudges sends a contest to its judges
                proxy.SaveContestRemoteInfo(XferKey.GenKey(), new ContestRemoteInfo { ContestID = "rc1", ContestName = "Autumn", OrgName = Club, JudgeEmails = "judge@club.example" });
                // A newly saved contest starts with no pictures.
                Assert.Empty(proxy.getRemoteJudgingPictureIDs(XferKey.GenKey(), "rc1"));
                proxy.postRemoteJudgingPictureBytes(XferKey.GenKey(), "rc1", "rp1", "Leaves", new byte[] { 1, 2, 3 });
                Assert.Equal(new[] { "rp1" }, proxy.getRemoteJudgingPictureIDs(XferKey.GenKey(), "rc1"));

                ContestRemoteInfo info = proxy.GetContestRemoteInfo(XferKey.GenKey(), "rc1");
                Assert.Equal(new[] { "Autumn", "judge@club.example" }, new[] { info.ContestName, info.JudgeEmails });
                // NumPictures counts the one posted picture.
                Assert.Equal(1, info.NumPictures);
                Assert.Equal("Leaves", proxy.getAllRemotePictureFiles(XferKey.GenKey()).Single().Title);

                // Deleting the contest removes both its folder and its info, which leaves this
                // server with no remote folders at all.
                proxy.deleteRemoteJudgingContest(XferKey.GenKey(), "rc1");
                Assert.Empty(proxy.getAllContestRemoteFolders(XferKey.GenKey()));
                Assert.Null(proxy.GetContestRemoteInfo(XferKey.GenKey(), "rc1"));
            }
        }

        [Fact]
        public void NetworkKeystrokeIsQueuedThenRead()
        {
            // NetworkKeystrokeUtils makes its client from App.config's endpoint, whose contract
            // name Mono looks up by scanning DalbeLia.exe's types, which need WPF: the contract is
            // put in Mono's cache of named contracts first, and the endpoint at the stand-in.
            var endpoint = ((ClientSection)ConfigurationManager.GetSection("system.serviceModel/client")).Endpoints.Cast<ChannelEndpointElement>().Single(e => e.Name == "NetworkKeystrokeServiceSoap");
            // Keeps the configured path but takes the scheme, host and port from the fixture's
            // URL.
            endpoint.Address = new Uri(url + endpoint.Address.AbsolutePath);
            Type named = typeof(ClientSection).Assembly.GetType("System.ServiceModel.Configuration.NamedConfigType");
            // Built by reflection because the type is internal to System.ServiceModel. Name must
            // equal the endpoint's contract name, and Type is the proxy interface that name
            // resolves to.
            object contract = Activator.CreateInstance(named);
            named.GetProperty("Name").SetValue(contract, endpoint.Contract);
            named.GetProperty("Category").SetValue(contract, Enum.ToObject(named.GetProperty("Category").PropertyType, 1)); // Contract
            named.GetProperty("Type").SetValue(contract, typeof(Keystrokes.NetworkKeystrokeServiceSoap));
            ((IList)typeof(ClientSection).Assembly.GetType("System.ServiceModel.Configuration.ConfigUtil").GetField("cached_named_config_types", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Add(contract);

            using (Connect())
            {
                var arrived = new List<Keystrokes.NetworkKeystroke>();
                // Messages arrive on the polling thread, so the list is locked both where it is
                // filled and where it is read.
                Messenger.Default.Register<NetworkKeystrokeMessage>(this, m => { lock (arrived) arrived.Add(m.keystroke); });
                // Taken before the key is sent, so the stored timestamp must lie between this
                // moment and the end of the test.
                long before = DateTime.UtcNow.Ticks;
                // as a network keypad sends a key
                new ChannelFactory<ContestServer.IKeystrokeService>(new BasicHttpBinding(), new EndpointAddress(endpoint.Address)).CreateChannel()
                    .setKeystroke(new ContestServer.KeypadKeystrokeRequest { sessionID = "pad-7", keystroke = "Enter" });
                // Started after the key is queued. The finally block stops polling and unregisters
                // even when the wait fails, so no later test receives these messages.
                NetworkKeystrokeUtils.start();
                try { WaitFor(() => { lock (arrived) return arrived.Count > 0; }); }
                finally { NetworkKeystrokeUtils.stop(); Messenger.Default.Unregister<NetworkKeystrokeMessage>(this); }

                // Single also checks that the key was delivered exactly once.
                Keystrokes.NetworkKeystroke keystroke = arrived.Single();
                Assert.Equal(new[] { "pad-7", "Enter" }, new[] { keystroke.SessionID, keystroke.Keystroke });
                Assert.InRange(keystroke.TimeStampUtcTics, before, DateTime.UtcNow.Ticks);
            }
        }

        [Fact]
        public void PictureWithoutItsFileIsListedAndCleaned()
        {
            // The calls ServerPictureCheckViewModel makes (its RelayCommand fields need WPF under Mono).
            using (Connect())
            using (WcfJsonClient client = ServiceClient.client)
            {
                const string contestID = "00000000-0000-4000-8000-0000000000c1"; // the seed's Example Contest
                // The two byte arrays differ, so the lost picture's file can be found by its
                // content alone.
                byte[] lost = { 1, 2, 3, 4, 5 }, kept = { 6, 7, 8, 9, 10 };
                // as TransferPicturesToAnotherContestViewModel sends pictures
                client.SavePicture(XferKey.GenKey(), contestID, Utils.ser.Serialize(new Picture { PictureID = "lost", Title = "Lost" }), lost);
                client.SavePicture(XferKey.GenKey(), contestID, Utils.ser.Serialize(new Picture { PictureID = "kept", Title = "Kept" }), kept);
                Assert.Empty(client.GetPictureIDsNoFile(XferKey.GenKey()));
                // Deletes the one file under the server's files folder that holds the lost bytes,
                // which leaves that picture's record without a file.
                File.Delete(Directory.GetFiles(Path.Combine(data, "files"), "*", SearchOption.AllDirectories).Single(f => File.ReadAllBytes(f).SequenceEqual(lost)));

                Assert.Equal(new[] { "lost" }, client.GetPictureIDsNoFile(XferKey.GenKey()));
                // Removes the records without files; kept stays listed in the contest.
                client.CleanPicturesNoFile(XferKey.GenKey());
                Assert.Empty(client.GetPictureIDsNoFile(XferKey.GenKey()));
                Assert.Equal(new[] { "kept" }, Read<List<PictureDescription>>(c => c.GetPictureDescriptionsJson(XferKey.GenKey(), Club, contestID)).Select(p => p.PictureID));

                // Removing the kept picture leaves the seed's contest as it was for the other
                // tests sharing this server.
                client.DeletePictureOnServer(XferKey.GenKey(), "kept", contestID);
            }
        }

        [Fact]
        public void StaleTransferKeyIsRefused()
        {
            using (Connect())
            using (WcfJsonClient client = ServiceClient.client)
            using (WsJudgingSoapClient judging = ServiceClient.judgingClient)
            {
                // The tick count of eleven minutes ago with its digits reversed; both services are
                // expected to fault on it.
                string stale = new string(DateTime.UtcNow.AddMinutes(-11).Ticks.ToString().Reverse().ToArray());
                Assert.ThrowsAny<FaultException>(() => client.GetOrgs(stale));
                Assert.ThrowsAny<FaultException>(() => judging.GetJudge(stale, "admin@club.example"));
                // A fresh key from XferKey.GenKey still works on the same client after the faults.
                Assert.Contains(Club, client.GetOrgs(XferKey.GenKey()));
            }
        }
    }
}
