/*
 * Exercises the contest and picture storage of DalbeLia.Model against a temporary data folder, and
 * the contest validation check. A contest is written, pictures are written under its ID, and the
 * reads must rebuild both, including values derived from stored numbers and joined names. Deletes
 * must then leave nothing readable.
 */
using System.IO;
using System.Linq;
using DalbeLia.Model;
using Xunit;

namespace DalbeLia.Tests
{
    public class ContestDiskTests
    {
        [Fact]
        public void ContestWithPicturesIsSavedFoundAndDeleted()
        {
            using (new TempDataFolder())
            {
                // ContestDateNumber is stored as a number; 20240315 is expected to read back as a
                // ContestDate of 15 March 2024.
                var contest = new Contest { ContestID = "c1", ContestName = "Spring", ContestDateNumber = 20240315, ClassesString = "A|B" };
                contest.Awards.Add(new Award { AwardName = "Gold", AwardValue = 1 });
                Contest.SaveContestToDisk(contest);
                var p1 = new Picture { PictureID = "p1", Title = "Dawn", PhotographerFirstName = "Ann", PhotographerLastName = "Lee" };
                p1.Score.Scores.Add(8.5);
                Picture.SavePictureToDisk(p1, "c1", new byte[] { 1, 2, 3 });
                // Saved without bytes, so only its data is written; the listing below still finds
                // it.
                Picture.SavePictureToDisk(new Picture { PictureID = "p2", Title = "Dusk" }, "c1");
                // Runs after both pictures exist and must hand them the orders 1 and 2 in some
                // order, which is why the check sorts them first.
                Contest.SetRandomDisplayOrder(contest);

                Contest read = Contest.ReadContestFromDisk("c1");
                Assert.Equal("Spring", read.ContestName);
                Assert.Equal(new System.DateTime(2024, 3, 15), read.ContestDate);
                Assert.Equal("Gold", read.Awards.Single().AwardName);

                var pictures = Picture.GetPicturesFromDisk("c1").OrderBy(p => p.PictureID).ToList();
                Assert.Equal(new[] { "p1", "p2" }, pictures.Select(p => p.PictureID));
                Assert.Equal("Ann Lee", pictures[0].PhotographerFullName);
                Assert.Equal("8.5", pictures[0].Score.ToShortString());
                Assert.Equal(new[] { 1, 2 }, pictures.Select(p => p.DisplayOrder).OrderBy(o => o));
                Assert.Equal(new byte[] { 1, 2, 3 }, Picture.ReadPictureBytesFromDisk("c1", "p1"));

                // Deleting one picture removes both its record and its image bytes, as the two
                // null reads show.
                Picture.DeletePictureOnDisk("c1", "p1");
                Assert.Null(Picture.ReadPictureFromDisk("c1", "p1"));
                Assert.Null(Picture.ReadPictureBytesFromDisk("c1", "p1"));

                // Deleting the contest removes its whole folder, so the contest and its remaining
                // picture both read back as absent rather than throwing.
                Contest.DeleteContestOnDisk("c1");
                Assert.False(Directory.Exists(Utils.ContestFolderPath("c1")));
                Assert.Null(Contest.ReadContestFromDisk("c1"));
                Assert.Empty(Picture.GetPicturesFromDisk("c1"));
            }
        }

        // End of season, a loaded package and the Pictures page write pictures without Contest.json.
        [Fact]
        public void AContestReadBackListsThePicturesInItsFolder()
        {
            using (new TempDataFolder())
            {
                Contest.SaveContestToDisk(new Contest { ContestID = "c1", ContestName = "Spring", PictureIDs = "p2|gone" });
                Picture.SavePictureToDisk(new Picture { PictureID = "p1" }, "c1", new byte[] { 1 });
                Picture.SavePictureToDisk(new Picture { PictureID = "p2" }, "c1");

                // The saved list names p2 and an ID that was never saved; reading back keeps p2
                // first, drops gone, and appends p1, which exists on disk.
                Assert.Equal("p2|p1", Contest.ReadContestFromDisk("c1").PictureIDs);
            }
        }

        [Fact]
        public void ValidateContestNamesTheFirstProblem()
        {
            var contest = new Contest { ContestName = " ", OrgName = "Club", ContestDateNumber = 20240315, FinalEntryDateNumber = 20240310 };
            // validateContest returns an empty string when the contest passes and a message
            // otherwise: a blank name fails, and so does a final entry date of 20240316, one day
            // after the contest.
            Assert.NotEmpty(Contest.validateContest(contest));
            contest.ContestName = "Spring";
            Assert.Equal(string.Empty, Contest.validateContest(contest));
            contest.FinalEntryDateNumber = 20240316;
            Assert.NotEmpty(Contest.validateContest(contest));
        }
    }
}
