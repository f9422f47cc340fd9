// Part of the stand-in for the contest server (not the real server): its data store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Web.Script.Serialization;
using Rec = System.Collections.Generic.Dictionary<string, object>;

namespace ContestServer
{
    /// <summary>
    /// Named tables of records, each record kept as the JSON object the app sent
    /// (Dictionary&lt;string, object&gt; from JavaScriptSerializer). The tables live in memory and
    /// are written to store.json in the data folder after every change; picture bytes go to files
    /// under files/. Every access takes the one lock, so the services may run calls at once.
    /// </summary>
    public class Store
    {
        public static readonly JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

        /// <summary>The log tables, with the name of each one's ID field. Every log record has a TimeStampUTC.</summary>
        public static readonly Dictionary<string, string> Logs = new Dictionary<string, string>
        {
            { "ActivityLogs", "ActivityLogID" }, { "PageUsageLogs", "PageUsageLogID" }, { "ErrorReports", "ErrorReportID" },
            { "RenewalLogs", "RenewalLogID" }, { "CertificatesUsageLogs", "CertificatesUsageLogID" },
            { "NetworkKeypadUsageLogs", "NetworkKeypadUsageLogID" }, { "JudgeUsageLogs", "JudgeUsageLogID" },
            { "PcpSubmitPictures", "ActivityLogPcpSubmitPicturesID" }, { "PcpSubmitPicturesAward", "ActivityLogPcpSubmitPicturesAwardID" },
            { "PcpSubmitPicturesCurrent", "ActivityLogPcpSubmitPicturesCurrentID" }, { "UsageLogs", "UsageLogID" }, { "PrefsLogs", "PrefsLogID" },
        };

        public readonly string Folder;
        readonly string file;
        readonly Dictionary<string, List<Rec>> tables;

        public Store(string folder, string seedFile)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
            file = Path.Combine(folder, "store.json");
            string from = File.Exists(file) ? file : seedFile;
            tables = File.Exists(from) ? Json.Deserialize<Dictionary<string, List<Rec>>>(File.ReadAllText(from)) : new Dictionary<string, List<Rec>>();
            tables.Remove("_about"); // the seed's note
        }

        /// <summary>Runs a read after checking the transfer key the app sent.</summary>
        public T Read<T>(string xferKey, Func<Store, T> read)
        {
            CheckKey(xferKey);
            lock (this) return read(this);
        }

        /// <summary>Runs a change after checking the transfer key, then saves the store.</summary>
        public T Write<T>(string xferKey, Func<Store, T> change)
        {
            CheckKey(xferKey);
            lock (this)
            {
                T result = change(this);
                File.WriteAllText(file, Json.Serialize(tables));
                return result;
            }
        }

        public void Write(string xferKey, Action<Store> change) => Write(xferKey, s => { change(s); return 0; });

        public static void CheckKey(string xferKey)
        {
            if (!DalbeLia.XferKey.ValidateXferKey(xferKey)) throw new FaultException("The transfer key is missing or stale.");
        }

        /// <summary>The table of that name, made empty if it is not there yet.</summary>
        public List<Rec> this[string table]
        {
            get
            {
                if (!tables.TryGetValue(table, out var list)) tables[table] = list = new List<Rec>();
                return list;
            }
            set { tables[table] = value; }
        }

        public IEnumerable<KeyValuePair<string, List<Rec>>> Tables => tables;

        /// <summary>The first record of a one-record table such as the notices, made if missing.</summary>
        public Rec Single(string table)
        {
            if (this[table].Count == 0) this[table].Add(new Rec());
            return this[table][0];
        }

        /// <summary>Replaces the record whose key fields equal the new one's, or adds it.</summary>
        public void Upsert(string table, Rec rec, params string[] keys)
        {
            int i = this[table].FindIndex(r => keys.All(k => S(r, k) == S(rec, k)));
            if (i < 0) this[table].Add(rec); else this[table][i] = rec;
        }

        public int Remove(string table, Func<Rec, bool> match) => this[table].RemoveAll(r => match(r));

        /// <summary>Adds a log record, giving it an ID and the time now when it has none.</summary>
        public Rec AddLog(string table, Rec rec)
        {
            if (S(rec, Logs[table]).Length == 0) rec[Logs[table]] = Guid.NewGuid().ToString();
            if (D(rec, "TimeStampUTC").Year < 1900) rec["TimeStampUTC"] = DateTime.UtcNow; // unset, or the app's default
            this[table].Add(rec);
            return rec;
        }

        /// <summary>The log records from start to the end of end's day.</summary>
        public IEnumerable<Rec> LogRange(string table, DateTime start, DateTime end) =>
            this[table].Where(r => Time(r) >= Utc(start) && Time(r) < Utc(end).AddDays(1));

        public int CountBefore(string table, DateTime date) => this[table].Count(r => Time(r) < Utc(date));

        public int DeleteBefore(string table, DateTime date) => Remove(table, r => Time(r) < Utc(date));

        public int DeleteLog(string table, string id) => Remove(table, r => S(r, Logs[table]) == id);

        /// <summary>The oldest log time, or now for an empty log.</summary>
        public DateTime Oldest(string table) => this[table].Count == 0 ? DateTime.UtcNow : this[table].Min(r => Time(r));

        // Picture bytes, one file each, named from the kind and the key.
        string BlobPath(string kind, string key) =>
            Path.Combine(Folder, "files", kind, BitConverter.ToString(Encoding.UTF8.GetBytes(key)).Replace("-", ""));

        public void PutBlob(string kind, string key, byte[] bytes)
        {
            string path = BlobPath(kind, key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes ?? new byte[0]);
        }

        public bool HasBlob(string kind, string key) => File.Exists(BlobPath(kind, key));

        /// <summary>The keys of the kind's files, read back from their names.</summary>
        public List<string> BlobKeys(string kind)
        {
            string folder = Path.Combine(Folder, "files", kind);
            return (Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0]).Select(Path.GetFileName)
                .Select(n => Encoding.UTF8.GetString(Enumerable.Range(0, n.Length / 2).Select(i => Convert.ToByte(n.Substring(2 * i, 2), 16)).ToArray())).ToList();
        }

        public byte[] GetBlob(string kind, string key) => File.Exists(BlobPath(kind, key)) ? File.ReadAllBytes(BlobPath(kind, key)) : new byte[0];

        public void DropBlob(string kind, string key) => File.Delete(BlobPath(kind, key));

        // Field access on records.
        public static string S(Rec r, string key) => r.TryGetValue(key, out var v) && v != null ? v.ToString() : string.Empty;

        public static long L(Rec r, string key) => r.TryGetValue(key, out var v) && v != null && !(v is string) && !(v is DateTime) ? Convert.ToInt64(v) : 0;

        public static bool B(Rec r, string key) => r.TryGetValue(key, out var v) && v is bool b && b;

        public static DateTime D(Rec r, string key) => r.TryGetValue(key, out var v) && v is DateTime d ? Utc(d) : DateTime.MinValue;

        public static DateTime Time(Rec r) => D(r, "TimeStampUTC");

        public static DateTime Utc(DateTime d) => d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : DateTime.SpecifyKind(d, DateTimeKind.Utc);

        public static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        /// <summary>An empty org name asks for every org.</summary>
        public static bool OfOrg(Rec r, string orgName) => string.IsNullOrEmpty(orgName) || S(r, "OrgName") == orgName;

        public static Rec Parse(string json) => Json.Deserialize<Rec>(json);

        public static List<Rec> ParseList(string json) => Json.Deserialize<List<Rec>>(json) ?? new List<Rec>();

        /// <summary>A record made from one of the app's typed objects, and back.</summary>
        public static Rec ToRec(object o) => Parse(Json.Serialize(o));

        public static T As<T>(Rec r) => r == null ? default(T) : Json.ConvertToType<T>(r);
    }
}
