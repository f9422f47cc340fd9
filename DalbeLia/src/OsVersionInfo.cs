using System;

namespace DalbeLia
{
    /// <summary>
    /// The operating system, as reported with usage logs and error reports.
    /// </summary>
    public static class OsVersionInfo
    {
        public static string OsVersion
        {
            get { return Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " (64 bit)" : " (32 bit)"); }
        }
    }
}
