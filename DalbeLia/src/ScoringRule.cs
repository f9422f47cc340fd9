using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalbeLia.Model;

namespace DalbeLia
{
    /// <summary>
    /// The scoring rule for one picture in one scoring pass, as WinScoringMode applies it. Each
    /// judge (a keypad, the keyboard or a network keypad, named by an id the caller chooses) types
    /// a whole number; the judges' numbers are combined the way RemotePictureScoreCombined
    /// combines remote judges' scores (average or total, zeros ignored or not), and that value is
    /// the picture's score for the pass. The pass's score replaces the one the picture already
    /// has for that pass (rescoring) or is added after the earlier passes. Disqualification and
    /// the award are kept here too, so ApplyTo writes the whole result into the picture's Score.
    /// While no judge has a number, the pass keeps the scores the picture had when the rule was
    /// made.
    /// </summary>
    public class ScoringRule
    {
        public const char EnterKey = '\r';
        public const char BackspaceKey = '\b';

        /// <summary>
        /// A judge types at most this many digits; more are refused.
        /// </summary>
        public const int MaxDigits = 3;

        /// <summary>
        /// One judge's entry. Typed holds the digits typed since the judge last pressed Enter (or
        /// since the picture was shown again); Score is the number that counts, null for none.
        /// </summary>
        public class JudgeEntry
        {
            public string Judge { get; }
            public string Typed { get; internal set; } = string.Empty;
            public int? Score { get; internal set; }

            internal JudgeEntry(string judge)
            {
                Judge = judge;
            }
        }

        readonly List<double> originalScores;
        readonly List<JudgeEntry> entries = new List<JudgeEntry>();

        /// <summary>
        /// The pass this rule scores, counting from 0.
        /// </summary>
        public int Pass { get; }
        public bool UseAverage { get; }
        public bool IgnoreZeros { get; }
        public bool IsDisqualified { get; private set; }
        public string AwardName { get; private set; }
        public int AwardValue { get; private set; }

        /// <summary>
        /// A negative passNumber (ScoreContestViewModel gives one when it rescores a group with no
        /// pass score yet, or one that has an award) means the picture's last pass, or the first
        /// when it has none.
        /// </summary>
        public ScoringRule(Score score, int passNumber, bool useAverage, bool ignoreZeros)
        {
            originalScores = new List<double>(score.Scores ?? new List<double>());
            Pass = passNumber >= 0 ? passNumber : Math.Max(0, originalScores.Count - 1);
            UseAverage = useAverage;
            IgnoreZeros = ignoreZeros;
            IsDisqualified = score.IsDisqualified;
            AwardName = score.Award != null ? score.Award.AwardName ?? string.Empty : string.Empty;
            AwardValue = score.Award != null ? score.Award.AwardValue : 0;
        }

        /// <summary>
        /// "Average" in Prefs.KeyPadScoringValue averages the judges, anything else ("Total")
        /// adds them up, as RemoteJudgingAdmin reads that pref.
        /// </summary>
        public static ScoringRule ForPrefs(Score score, int passNumber, Prefs prefs)
        {
            return new ScoringRule(score, passNumber, prefs.KeyPadScoringValue == "Average", prefs.KeyPadIgnoreZeros);
        }

        /// <summary>
        /// The judge's entry, made empty on first use.
        /// </summary>
        public JudgeEntry Entry(string judge)
        {
            var e = entries.FirstOrDefault(ee => ee.Judge == judge);
            if (e == null)
            {
                e = new JudgeEntry(judge);
                entries.Add(e);
            }
            return e;
        }

        /// <summary>
        /// One key from one judge: a digit '0'-'9', BackspaceKey or EnterKey. Without requireEnter
        /// the typed number counts at once ("1" then "2" gives 12); with it, it counts when Enter
        /// is pressed, and the next digit starts a new number. Backspace takes back the last digit,
        /// or, with nothing typed, the judge's number. Returns true when the judge's number (and so
        /// maybe the picture's result) changed.
        /// </summary>
        public bool Key(string judge, char key, bool requireEnter)
        {
            var e = Entry(judge);
            int? before = e.Score;

            if (key >= '0' && key <= '9')
            {
                if (e.Typed.Length >= MaxDigits) return false;
                e.Typed += key;
                if (!requireEnter) e.Score = int.Parse(e.Typed);
            }
            else if (key == BackspaceKey)
            {
                if (e.Typed.Length > 0)
                {
                    e.Typed = e.Typed.Substring(0, e.Typed.Length - 1);
                    if (!requireEnter) e.Score = e.Typed.Length > 0 ? int.Parse(e.Typed) : (int?)null;
                }
                else
                    e.Score = null;
            }
            else if (key == EnterKey)
            {
                if (requireEnter && e.Typed.Length > 0)
                {
                    e.Score = int.Parse(e.Typed);
                    e.Typed = string.Empty;
                }
            }

            return e.Score != before;
        }

        /// <summary>
        /// Called when the picture is left: what is typed but not entered is dropped, and a judge's
        /// next digit on a later visit starts a new number.
        /// </summary>
        public void EndVisit()
        {
            foreach (var e in entries) e.Typed = string.Empty;
        }

        public void ToggleDisqualified()
        {
            IsDisqualified = !IsDisqualified;
        }

        public void SetAward(string awardName, int awardValue)
        {
            AwardName = awardName ?? string.Empty;
            AwardValue = awardValue;
        }

        /// <summary>
        /// The judges' numbers combined by RemotePictureScoreCombined.calculateScoreString (two
        /// decimals), or null while no judge has a number.
        /// </summary>
        public double? Combined
        {
            get
            {
                var scored = entries.Where(e => e.Score.HasValue).ToList();
                if (scored.Count == 0) return null;
                var combined = new RemotePictureScoreCombined
                {
                    Scores = new ObservableCollection<PictureScoreForJudge>(scored.Select(e => new PictureScoreForJudge { JudgeFullName = e.Judge, NumericScore = e.Score.Value }))
                };
                // Parsed back in the current culture it was written in, as RemoteJudgingAdmin does.
                return double.Parse(combined.calculateScoreString(IgnoreZeros, UseAverage));
            }
        }

        /// <summary>
        /// Writes the result into score: disqualified drops any score from this pass on; otherwise
        /// the combined number is this pass's score; with no number the earlier scores stay as
        /// they were. The award is written as well.
        /// </summary>
        public void ApplyTo(Score score)
        {
            var scores = new List<double>(originalScores);
            if (IsDisqualified)
            {
                if (scores.Count > Pass) scores.RemoveRange(Pass, scores.Count - Pass);
            }
            else
            {
                double? c = Combined;
                if (c.HasValue)
                {
                    if (Pass < scores.Count) scores[Pass] = c.Value;
                    else scores.Add(c.Value);
                }
            }
            score.Scores = scores;
            score.IsDisqualified = IsDisqualified;
            score.Award = new Award { AwardName = AwardName, AwardValue = AwardValue };
        }

        /// <summary>
        /// The judge keys in a network keystroke's text: "Enter"/"Return" or a line break, and
        /// "Backspace"/"Back"; otherwise its digits ("12" gives '1', '2').
        /// </summary>
        public static IEnumerable<char> KeysFromText(string text)
        {
            if (string.IsNullOrEmpty(text)) return new char[0];
            string t = text.Trim().ToLowerInvariant();
            if (t == "enter" || t == "return" || text == "\r" || text == "\n" || text == "\r\n") return new[] { EnterKey };
            if (t == "backspace" || t == "back" || text == "\b") return new[] { BackspaceKey };
            return t.Where(c => c >= '0' && c <= '9').ToArray();
        }
    }
}
