/*
 * Makes and checks time-limited keys. GenKey writes the current UTC tick count with its digits
 * reversed, and ValidateXferKey reverses them back and accepts times within 10 minutes of now.
 */
using System;
using System.Linq;
using System.Text;

namespace DalbeLia {
    public class XferKey {
        [System.Diagnostics.DebuggerStepThrough]
        public static string GenKey() {
            string rawKey = DateTime.UtcNow.Ticks.ToString();
            StringBuilder sb = new StringBuilder(rawKey.Length);
            // Ticks of 12345 would give the key 54321.
            for (var i=rawKey.Length-1; i>=0; i--) {
                sb.Append(rawKey[i]);
            }
            return sb.ToString();
        }
        public static bool ValidateXferKey(string key) {
            if (String.IsNullOrEmpty(key)) return false;

            // decode key
            StringBuilder sb = new StringBuilder(key.Length);
            for (var i = key.Length - 1; i >= 0; i--) {
                sb.Append(key[i]);
            }

            try {
                long ttKey = long.Parse(sb.ToString());
                long ttNow = DateTime.UtcNow.Ticks;
                long ttMax = TimeSpan.FromMinutes(10).Ticks;    // amount of time to use key after generation
                // The absolute difference accepts keys up to 10 minutes old or ahead; 10 minutes
                // is 6,000,000,000 ticks of 100 ns.
                long ttVal = Math.Abs(ttNow - ttKey);
                bool rtn = (ttVal < ttMax);
                return rtn;
            } catch {
                return false;
            }

        }
    }
}
