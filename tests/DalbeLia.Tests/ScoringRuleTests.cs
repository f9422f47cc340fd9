using System.Collections.Generic;
using System.Linq;
using DalbeLia.Model;
using Xunit;

namespace DalbeLia.Tests
{
    /// <summary>
    /// The rule WinScoringMode applies to each picture: judges' keys in, the picture's Score out.
    /// </summary>
    public class ScoringRuleTests
    {
        static Score Scored(params double[] passes)
        {
            return new Score { Scores = new List<double>(passes) };
        }

        static ScoringRule Rule(Score score, int pass, string scoringValue, bool ignoreZeros)
        {
            return ScoringRule.ForPrefs(score, pass, new Prefs { KeyPadScoringValue = scoringValue, KeyPadIgnoreZeros = ignoreZeros });
        }

        /// <summary>
        /// Each judge types a number; the rule is applied to a fresh picture's first pass.
        /// </summary>
        static List<double> Judged(string scoringValue, bool ignoreZeros, params string[] numbers)
        {
            var score = new Score();
            var rule = Rule(score, 0, scoringValue, ignoreZeros);
            for (int i = 0; i < numbers.Length; i++)
                foreach (char c in numbers[i]) rule.Key("pad" + i, c, false);
            rule.ApplyTo(score);
            return score.Scores;
        }

        [Fact]
        public void PadsAreAveragedOrAddedUpAsThePrefsSay()
        {
            Assert.Equal(new[] { 4.67 }, Judged("Average", false, "8", "6", "0"));
            Assert.Equal(new[] { 7.0 }, Judged("Average", true, "8", "6", "0"));
            Assert.Equal(new[] { 14.0 }, Judged("Total", false, "8", "6", "0"));
            // A zero ignored in a total counts as the other judges' average.
            Assert.Equal(new[] { 21.0 }, Judged("Total", true, "8", "6", "0"));
            Assert.Equal(new[] { 12.0 }, Judged("Average", false, "12"));
            // No judge has a number: the pass gets no score.
            Assert.Empty(Judged("Average", false));
        }

        [Fact]
        public void KeysBuildEachJudgesNumber()
        {
            var rule = Rule(new Score(), 0, "Average", false);

            // Without Enter the number counts as typed; Backspace takes back a digit, then the number.
            Assert.True(rule.Key("a", '1', false));
            Assert.True(rule.Key("a", '0', false));
            Assert.Equal(10.0, rule.Combined);
            rule.Key("a", ScoringRule.BackspaceKey, false);
            Assert.Equal(1.0, rule.Combined);
            rule.Key("a", ScoringRule.BackspaceKey, false);
            Assert.Null(rule.Combined);

            // With Enter nothing counts until Enter, and the next digit starts a new number.
            Assert.False(rule.Key("b", '9', true));
            Assert.Null(rule.Combined);
            Assert.True(rule.Key("b", ScoringRule.EnterKey, true));
            rule.Key("b", '7', true);
            Assert.Equal(9.0, rule.Combined);
            rule.Key("b", ScoringRule.EnterKey, true);
            Assert.Equal(7.0, rule.Combined);

            // Leaving the picture drops what is typed; a later digit replaces the number.
            rule.Key("a", '5', false);
            rule.EndVisit();
            rule.Key("a", '6', false);
            Assert.Equal(6.5, rule.Combined);

            Assert.Equal(new[] { ScoringRule.EnterKey }, ScoringRule.KeysFromText("Enter"));
            Assert.Equal(new[] { ScoringRule.BackspaceKey }, ScoringRule.KeysFromText("Backspace"));
            Assert.Equal(new[] { '1', '2' }, ScoringRule.KeysFromText("12"));
        }

        [Fact]
        public void DisqualifyAndAwardAreWrittenWithTheScore()
        {
            var score = Scored(7);
            var rule = Rule(score, 1, "Average", false);
            rule.Key("a", '8', false);

            rule.ToggleDisqualified();
            rule.ApplyTo(score);
            Assert.True(score.IsDisqualified);
            Assert.Equal(new[] { 7.0 }, score.Scores);

            // D again takes it back and the judges' score returns.
            rule.ToggleDisqualified();
            rule.SetAward("Gold", 1);
            rule.ApplyTo(score);
            Assert.False(score.IsDisqualified);
            Assert.Equal(new[] { 7.0, 8.0 }, score.Scores);
            Assert.Equal("Gold", score.Award.AwardName);
            Assert.Equal(1, score.Award.AwardValue);

            // Disqualifying in a rescored pass drops that pass's score.
            var rescored = Scored(7, 8);
            var dq = Rule(rescored, 1, "Average", false);
            dq.ToggleDisqualified();
            dq.ApplyTo(rescored);
            Assert.True(rescored.IsDisqualified);
            Assert.Equal(new[] { 7.0 }, rescored.Scores);
        }

        [Fact]
        public void RescoringReplacesThePassAndIsSaved()
        {
            using (new TempDataFolder())
            {
                // Fix Score Error reopens the last pass: it is replaced, not added to.
                var picture = new Picture { PictureID = "p1", Score = Scored(7, 8) };
                var rule = Rule(picture.Score, 1, "Average", false);
                rule.Key("a", '9', false);
                rule.ApplyTo(picture.Score);
                Picture.SavePictureToDisk(picture, "c1");
                Assert.Equal(new[] { 7.0, 9.0 }, Picture.ReadPictureFromDisk("c1", "p1").Score.Scores);

                // Taking every number back restores what the pass had.
                rule.Key("a", ScoringRule.BackspaceKey, false);
                rule.ApplyTo(picture.Score);
                Assert.Equal(new[] { 7.0, 8.0 }, picture.Score.Scores);

                // The next pass is added; a negative pass (rescoring a group without a pass score
                // or with an award) means the last one.
                var next = Rule(picture.Score, 2, "Average", false);
                next.Key("a", '6', false);
                next.ApplyTo(picture.Score);
                Assert.Equal(new[] { 7.0, 8.0, 6.0 }, picture.Score.Scores);
                Assert.Equal(2, Rule(picture.Score, -2, "Average", false).Pass);
                Assert.Equal(0, Rule(new Score { IsDisqualified = true }, -1, "Average", false).Pass);
            }
        }
    }
}
