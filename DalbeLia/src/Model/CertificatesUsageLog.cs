/*
 * Holds a plain record with one property per logged field and no behavior; every string starts
 * empty rather than null, while the count starts at zero and the timestamp at DateTime.MinValue.
 */
using System;

namespace DalbeLia.Model
{
    /// <summary>
    /// One export of award certificates, logged to the server.
    /// </summary>
    public class CertificatesUsageLog
    {
        public string CertificatesUsageLogID { get; set; } = string.Empty;
        public string OrgName { get; set; } = string.Empty;
        public string ContestName { get; set; } = string.Empty;
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string CertificateName { get; set; } = string.Empty;
        public int NumCertificates { get; set; }
        public DateTime TimeStampUTC { get; set; }
    }
}
