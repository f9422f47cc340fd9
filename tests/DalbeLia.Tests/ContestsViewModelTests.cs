/*
 * Exercises the contest list view model and the package loader, each inside a temporary data
 * folder. Contests are added to the shared data service's cache and then shown or hidden by
 * organisation, date range and search text. Selecting a contest makes it the service's current
 * contest until a messenger notice clears it. The second test saves a contest with one picture,
 * zips its folder into a .pcp package and deletes the folder. It then loads the package and waits
 * for the contest to come back with the picture's data.
 */
using System;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using DalbeLia.Model;
using DalbeLia.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace DalbeLia.Tests
{
    public class ContestsViewModelTests
    {
        [Fact]
        public void TheListFiltersByOrganisationDatesAndNameAndTheSelectionIsTheCurrentContest()
        {
            using (new TempDataFolder())
            {
                IDataService ds = DataService.ds;
                ds.CurrentOrg = new Organization { OrgName = "Club" };
                var spring = new Contest { ContestID = "c1", ContestName = "Spring Open", OrgName = "Club", ContestDateNumber = 20240315 };
                var autumn = new Contest { ContestID = "c2", ContestName = "Autumn", OrgName = "Club", ContestDateNumber = 20241015 };
                var other = new Contest { ContestID = "c3", ContestName = "Spring", OrgName = "Other", ContestDateNumber = 20240601 };
                foreach (var c in new[] { spring, autumn, other }) ds.GetContestsFromCache().Add(c);
                var vm = new ContestsViewModel();

                // The range starts at the earliest and latest contest dates, read from the
                // yyyyMMdd numbers 20240315 and 20241015; Other, dated 20240601, lies inside it,
                // so only its organisation hides it.
                Assert.Equal(new DateTime(2024, 3, 15), vm.startDate);
                Assert.Equal(new DateTime(2024, 10, 15), vm.endDate);
                Assert.True(vm.isVisible(spring) && vm.isVisible(autumn));
                Assert.False(vm.isVisible(other));
                vm.selectedOrgName = ContestsViewModel.AllOrgs;
                Assert.True(vm.isVisible(other));
                // The padded search still matches Spring Open and Spring, so spaces round the text
                // are ignored, while Autumn drops out.
                vm.searchText = " spring ";
                Assert.False(vm.isVisible(autumn));
                Assert.True(vm.isVisible(spring));
                // Other is dated 1 June, after the new end date of 1 May, so it is hidden although
                // its name matches.
                vm.endDate = new DateTime(2024, 5, 1);
                Assert.False(vm.isVisible(other));

                vm.SelectedContest = spring;
                Assert.Same(spring, ds.CurrentContest);
                Messenger.Default.Send("CurrentContest Cleared");
                Assert.Null(ds.CurrentContest);
                // The default messenger is shared and static, so the view model is unregistered to
                // stop it taking messages sent by later tests.
                Messenger.Default.Unregister(vm);
            }
        }

        [Fact]
        public void AnOlderPackageLoadsAsAContestWithItsPictures()
        {
            using (var folder = new TempDataFolder())
            {
                var contest = new Contest { ContestID = "c1", ContestName = "Spring" };
                Contest.SaveContestToDisk(contest);
                Picture.SavePictureToDisk(new Picture { PictureID = "p1", Title = "Dawn" }, "c1", new byte[] { 1, 2 });
                string package = System.IO.Path.Combine(folder.Path, "Spring.pcp");
                ZipFile.CreateFromDirectory(Utils.ContestFolderPath("c1"), package);
                Contest.DeleteContestOnDisk("c1");

                PackageV3.LoadPackageV3(package);

                // Polls up to 100 times at 100 ms, about ten seconds, in case the contest reaches
                // the cache after LoadPackageV3 returns.
                for (int i = 0; i < 100 && !DataService.ds.GetContestsFromCache().Any(); i++) Thread.Sleep(100);
                Assert.Equal("Spring", DataService.ds.GetContestsFromCache().Single().ContestName);
                Picture picture = Picture.GetPicturesFromDisk("c1").Single();
                Assert.Equal("Dawn", picture.Title);
                // The picture was saved with no display order, yet after loading it has order 1.
                Assert.Equal(1, picture.DisplayOrder);
                Assert.Equal(new byte[] { 1, 2 }, Picture.ReadPictureBytesFromDisk("c1", "p1"));
            }
        }
    }
}
