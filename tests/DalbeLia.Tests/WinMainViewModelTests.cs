/*
 * Drives WinMainViewModel's login, admin menu and busy state through DataService.ds and
 * MvvmLight's default Messenger. The server URL points at an unused port, so login has to use the
 * profiles, orgs and contests the test puts on disk. The last two tests unregister the view model
 * from Messenger.Default at the end so it stops receiving messages.
 */
using System;
using System.Linq;
using DalbeLia.Model;
using DalbeLia.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace DalbeLia.Tests
{
    public class WinMainViewModelTests
    {
        // Under Mono the profiles the server sends can't be read (JavaScriptSerializer can't fill
        // an ObservableCollection), so the login rule is tried with the server down.
        [Fact]
        public void LoginChecksThePairAgainstTheProfilesOnDiskWhenTheServerIsDown()
        {
            using (new TempDataFolder())
            {
                IDataService ds = DataService.ds;
                ds.GetPrefs().WebServiceURL = ServerDownTests.UnusedLocalUrl();
                // The profile is added straight into the list GetUserProfilesFromDisk returns, and
                // login finds it there.
                ds.GetUserProfilesFromDisk().Add(new UserProfile { UserProfileID = "u1", Email = "ann@club.example", Password = "pw", OrgName = "Club", FirstName = "Ann", LastName = "Lee" });
                ds.GetOrgsFromDisk().Add(new Organization { OrgName = "Club" });
                // This contest later shows up in GetContestsFromCache after the successful login.
                Contest.SaveContestToDisk(new Contest { ContestID = "c1", ContestName = "Spring" });
                var vm = new WinMainViewModel();

                // A wrong password leaves everything unset: no current profile, no login, and a
                // non-empty LoginError.
                Assert.False(vm.login("ann@club.example", "wrong"));
                Assert.Null(ds.CurrentUserProfile);
                Assert.NotEmpty(vm.LoginError);
                Assert.False(vm.IsLoggedIn);

                Assert.True(vm.login(" Ann@Club.example ", "pw"));
                Assert.True(vm.IsLoggedIn);
                Assert.Equal("u1", ds.CurrentUserProfile.UserProfileID);
                Assert.Equal("Club", ds.CurrentOrg.OrgName);
                // The stored email is the lower-case, trimmed form, not the text that was typed.
                Assert.Equal("ann@club.example", ds.GetAppData().Email);
                Assert.Equal("pw", ds.GetAppData().Password);
                Assert.Equal("Spring", ds.GetContestsFromCache().Single().ContestName);
                Assert.Contains("Ann Lee", vm.WindowTitle);
            }
        }

        [Fact]
        public void TheMenuShowsTheAdminPagesOnlyToTheProfilesTheyAreFor()
        {
            using (new TempDataFolder())
            {
                IDataService ds = DataService.ds;
                ds.GetPrefs().WebServiceURL = ServerDownTests.UnusedLocalUrl();
                ds.GetUserProfilesFromDisk().Add(new UserProfile { UserProfileID = "u1", Email = "ann@club.example", Password = "pw", OrgName = "Club" });
                ds.GetUserProfilesFromDisk().Add(new UserProfile { UserProfileID = "u2", Email = "root@club.example", Password = "pw", OrgName = "Club", GlobalAdmin = true });
                var vm = new WinMainViewModel();
                // This is a function rather than an array so that each call reads the menu as it
                // stands after the latest login.
                Func<string[]> pages = () => vm.Menu.SelectMany(g => g.Entries).Select(e => e.PageName).ToArray();

                Assert.True(vm.login("ann@club.example", "pw"));
                Assert.Contains("ContestsView", pages());
                Assert.DoesNotContain("EditOrgsView", pages());
                Assert.DoesNotContain("OnlineRenewalsLogView", pages());

                // A second login on the same view model, as a GlobalAdmin, rebuilds the menu to
                // include the admin pages.
                Assert.True(vm.login("root@club.example", "pw"));
                Assert.Contains("EditOrgsView", pages());
                Assert.Contains("OnlineRenewalsLogView", pages());
                Messenger.Default.Unregister(vm);
            }
        }

        [Fact]
        public void BusyStaysOnUntilEveryBusyIsMatchedAndClearBusyResets()
        {
            using (new TempDataFolder())
            {
                var vm = new WinMainViewModel();
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
                // Two Busy messages and one NotBusy still leave one Busy unmatched, so IsBusy
                // stays true.
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                Assert.True(vm.IsBusy);
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.ClearBusy));
                Assert.False(vm.IsBusy);
                // A NotBusy message after ClearBusy leaves IsBusy false.
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                Assert.False(vm.IsBusy);
                Messenger.Default.Unregister(vm);
            }
        }
    }
}
