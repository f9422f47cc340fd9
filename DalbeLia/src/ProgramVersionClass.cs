using System;

namespace DalbeLia
{
    /// <summary>
    /// A program version such as "1.10.0.3", ordered part by part as numbers, so "1.10.0" comes
    /// after "1.9.3". A part that is not a number is compared as text; when one version is the
    /// other with parts added, the shorter one comes first. ToString gives back the string as set.
    /// </summary>
    public class ProgramVersionClass : IComparable<ProgramVersionClass>
    {
        private string version = string.Empty;
        private string[] parts = new string[0];

        public void setString(string version)
        {
            this.version = version;
            parts = (version ?? string.Empty).Split('.');
        }

        public int CompareTo(ProgramVersionClass other)
        {
            if (other == null) return 1;
            for (int i = 0; i < parts.Length && i < other.parts.Length; i++)
            {
                int c;
                long a, b;
                if (long.TryParse(parts[i], out a) && long.TryParse(other.parts[i], out b)) c = a.CompareTo(b);
                else c = string.CompareOrdinal(parts[i], other.parts[i]);
                if (c != 0) return c;
            }
            return parts.Length.CompareTo(other.parts.Length);
        }

        public override string ToString()
        {
            return version;
        }
    }
}
