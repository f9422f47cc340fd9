using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DalbeLia
{
    public static class ExtensionMethods
    {
        // '|' is left out of the local part on purpose: emails are stored in '|'-separated lists
        // (ContestRemoteInfo.JudgeEmails).
        static readonly Regex emailRegex = new Regex(@"^[A-Za-z0-9._%+'-]+@(?:[A-Za-z0-9-]+\.)+[A-Za-z]{2,}\z");
        static readonly Regex phoneRegex = new Regex(@"^\+?[0-9 ().-]+\z");

        public static bool IsValidEmail(this string s)
        {
            return s != null && emailRegex.IsMatch(s);
        }

        /// <summary>
        /// Phone fields are optional, so null, empty or blank counts as valid. Otherwise digits,
        /// spaces, ( ) . - and a leading + are allowed, with 10 to 15 digits, e.g. "(888) 777-6666".
        /// </summary>
        public static bool IsValidPhone(this string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return true;
            var phone = s.Trim();
            if (!phoneRegex.IsMatch(phone)) return false;
            int digits = phone.Count(c => c >= '0' && c <= '9');
            return digits >= 10 && digits <= 15;
        }

        /// <summary>
        /// Phones are stored as digits only, e.g. "(888) 777-6666" gives "8887776666".
        /// </summary>
        public static string ToInternalFormat(this string phone)
        {
            if (phone == null) return string.Empty;
            return new string(phone.Where(c => c >= '0' && c <= '9').ToArray());
        }

        /// <summary>
        /// Formats a number string with two decimals and drops trailing zeros, as the
        /// NumberConverter value converter does: "7.00" gives "7", "1,234.50" gives "1,234.5".
        /// Text that is not a number is returned unchanged.
        /// </summary>
        public static string NumberConverter(this string s)
        {
            double d;
            if (!double.TryParse(s, out d)) return s;
            var result = d.ToString("n2");
            // The current culture's separator, so "7,00" is trimmed too where ',' is the decimal
            // point.
            var sep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            if (result.Contains(sep))
            {
                result = result.TrimEnd('0');
                if (result.EndsWith(sep)) result = result.Substring(0, result.Length - sep.Length);
            }
            return result;
        }

        /// <summary>
        /// Splits a '|'-separated list, trimming each item and dropping blank ones, like
        /// Utils.StringToCollection. Null gives an empty array.
        /// </summary>
        public static string[] StringToArray(this string s)
        {
            if (s == null) return new string[0];
            return s.Split('|').Select(ss => ss.Trim()).Where(ss => ss.Length > 0).ToArray();
        }

        /// <summary>
        /// Joins the items with '|', the reverse of StringToArray.
        /// </summary>
        public static string ArrayToString(this IEnumerable<string> items)
        {
            return Utils.StringCollectionToString(items);
        }

        /// <summary>
        /// The type, message and stack trace of the exception and of each inner exception in turn.
        /// </summary>
        public static string ToExpandedString(this Exception ex)
        {
            var sb = new StringBuilder();
            for (var e = ex; e != null; e = e.InnerException)
            {
                if (e != ex) sb.AppendLine().AppendLine("Inner exception:");
                sb.AppendLine(e.GetType().FullName + ": " + e.Message);
                if (e.StackTrace != null) sb.AppendLine(e.StackTrace);
            }
            return sb.ToString().TrimEnd();
        }
    }
}
