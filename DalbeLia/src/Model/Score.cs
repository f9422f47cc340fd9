using System;
using System.Collections.Generic;
using System.Linq;

namespace DalbeLia.Model
{
    /// <summary>
    /// The result of judging one picture: one score per scoring pass, a disqualification, and an
    /// award. A new Score is unscored. Scores order best first: awards by AwardValue, then scored
    /// pictures by their last pass (then the earlier passes), then disqualified, then unscored.
    /// </summary>
    public class Score : IComparable<Score>, IComparable
    {
        public List<double> Scores { get; set; } = new List<double>();
        public bool IsDisqualified { get; set; }
        public Award Award { get; set; } = new Award();

        bool hasAward { get { return Award != null && !string.IsNullOrEmpty(Award.AwardName); } }
        bool isUnscored { get { return !hasAward && !IsDisqualified && (Scores == null || Scores.Count == 0); } }

        static string format(double d)
        {
            return d.ToString("0.##");
        }

        /// <summary>
        /// The pass scores, first pass first, e.g. "8, 9.5"; "Disqualified" or "None" without them.
        /// </summary>
        public string ToNumericString()
        {
            if (Scores != null && Scores.Count > 0) return string.Join(", ", Scores.Select(format));
            return IsDisqualified ? "Disqualified" : "None";
        }

        /// <summary>
        /// "None", "Disqualified", the award name, or the last pass score.
        /// </summary>
        public string ToShortString()
        {
            if (isUnscored) return "None";
            if (IsDisqualified) return "Disqualified";
            if (hasAward) return Award.AwardName;
            return format(Scores[Scores.Count - 1]);
        }

        /// <summary>
        /// The award or score a picture is grouped by: "None", "Disqualified", the award name
        /// whatever the pass scores, or the pass scores, e.g. "8, 9.5".
        /// </summary>
        public string ToLongString()
        {
            if (isUnscored) return "None";
            if (IsDisqualified) return "Disqualified";
            return hasAward ? Award.AwardName : string.Join(", ", Scores.Select(format));
        }

        /// <summary>
        /// The same text as ToLongString, so lists of scores told apart by either agree.
        /// </summary>
        public override string ToString()
        {
            return ToLongString();
        }

        int rank { get { return hasAward ? 0 : IsDisqualified ? 2 : isUnscored ? 3 : 1; } }

        public int CompareTo(Score other)
        {
            if (other == null) return -1;
            int c = rank.CompareTo(other.rank);
            if (c != 0) return c;
            if (rank == 0)
            {
                c = Award.AwardValue.CompareTo(other.Award.AwardValue);
                if (c != 0) return c;
            }
            // higher pass scores first, the last pass counting most
            for (int i = 1; i <= Math.Max(Scores.Count, other.Scores.Count); i++)
            {
                double mine = i <= Scores.Count ? Scores[Scores.Count - i] : double.MinValue;
                double theirs = i <= other.Scores.Count ? other.Scores[other.Scores.Count - i] : double.MinValue;
                c = theirs.CompareTo(mine);
                if (c != 0) return c;
            }
            return 0;
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as Score);
        }
    }
}
