/*
 * Checks how a picture's Score sorts and prints. Awarded scores come first by award value, then
 * pass scores, then disqualified and then unscored ones. The short, long, numeric and plain
 * strings are checked for empty, scored, awarded and disqualified scores. Another test groups
 * scores by ToString and ticks them by ToLongString. The last checks that a remote combined score
 * leaves out a judge's zero or unset score.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalbeLia.Model;
using Xunit;

namespace DalbeLia.Tests
{
    public class ScoreTests
    {
        static Score Scored(params double[] passes)
        {
            // Each argument is one pass's score, in pass order.
            return new Score { Scores = new List<double>(passes) };
        }

        [Fact]
        public void ScoresOrderBestFirst()
        {
            var unscored = new Score();
            var disqualified = new Score { IsDisqualified = true };
            var second = Scored(9);
            second.Award = new Award { AwardName = "Second", AwardValue = 2 };
            var first = Scored(8);
            first.Award = new Award { AwardName = "First", AwardValue = 1 };
            var nine = Scored(7, 9);
            var eight = Scored(9, 8);

            var ordered = new[] { unscored, eight, disqualified, second, nine, first }.OrderBy(s => s).ToList();

            // Award values 1 then 2 lead. nine (7, 9) beats eight (9, 8), so the later pass
            // decides ahead of the earlier one; disqualified and unscored scores come last.
            Assert.Equal(new[] { first, second, nine, eight, disqualified, unscored }, ordered);
            // Two scores with the same passes compare as equal.
            Assert.Equal(0, Scored(7, 9).CompareTo(nine));
        }

        [Fact]
        public void StringsShowWhatTheScoreHolds()
        {
            Assert.Equal("None", new Score().ToString());
            Assert.Equal("None", new Score().ToLongString());

            var passes = Scored(7, 8.5);
            // The short form shows only the last pass, 8.5, while the numeric and long forms list
            // every pass.
            Assert.Equal("8.5", passes.ToShortString());
            Assert.Equal("7, 8.5", passes.ToNumericString());
            Assert.Equal("7, 8.5", passes.ToLongString());
            Assert.Equal(passes.ToString(), Scored(7, 8.5).ToString());

            passes.Award = new Award { AwardName = "Gold", AwardValue = 1 };
            // With an award set, the short and long forms show its name and the numeric form still
            // lists the passes.
            Assert.Equal("Gold", passes.ToShortString());
            Assert.Equal("Gold", passes.ToLongString());
            Assert.Equal("7, 8.5", passes.ToNumericString());

            var disqualified = new Score { IsDisqualified = true };
            Assert.Equal("Disqualified", disqualified.ToShortString());
            Assert.Equal("Disqualified", disqualified.ToNumericString());
        }

        // End of season lists the scores told apart by ToString and copies the pictures whose
        // ToLongString is ticked.
        [Fact]
        public void PicturesWithOneAwardAndOtherPassScoresAreInTheTickedAwardsGroup()
        {
            var gold = new Award { AwardName = "Gold", AwardValue = 1 };
            var pictures = new[] { Scored(9), Scored(7, 8), Scored(9) };
            pictures[0].Award = gold;
            pictures[1].Award = gold;

            var listed = pictures.GroupBy(s => s.ToString()).Select(g => g.First()).ToList();
            var ticked = listed.Where(s => s.Award.AwardName.Length != 0).Select(s => s.ToLongString()).ToList();

            Assert.Equal(2, listed.Count);
            // Both Gold pictures have the long string Gold, so ticking the listed award copies
            // both even though their passes differ.
            Assert.Equal(2, pictures.Count(s => ticked.Contains(s.ToLongString())));
        }

        [Fact]
        public void RemoteScoresLeaveOutTheJudgeWhoHasNotScoredYet()
        {
            // The -1 is a judge who has not scored yet and counts in neither result.
            var combined = new RemotePictureScoreCombined
            {
                Scores = new ObservableCollection<PictureScoreForJudge>(new[] { 8, 0, -1 }.Select(n => new PictureScoreForJudge { NumericScore = n }))
            };

            // zeros ignored: the average is over the one non-zero score, and the total counts
            // the zero as that average
            Assert.Equal("8", combined.calculateScoreString(true, true));
            // Total: the 8, plus the zero taken as the average 8, gives 16.
            Assert.Equal("16", combined.calculateScoreString(true, false));
        }
    }
}
