/*
 * Holds a contest's settings as properties that raise change notifications for bound views, and
 * reads, writes, deletes, checks and reorders contests on disk through static helpers. Setting
 * ContestDateNumber also announces ContestDate, and setting TimeZoneString announces
 * IsTimeZoneLocal, because those two are computed from them and have no setters of their own.
 * ReadContestFromDisk repairs PictureIDs against the picture files it finds, and
 * SetRandomDisplayOrder rewrites every picture's file, so both work from the Pictures folder as
 * well as the contest itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using GalaSoft.MvvmLight;

namespace DalbeLia.Model
{
    /// <summary>
    /// One contest, kept as Contest.json in its own folder under Utils.DataFolderPath, with its
    /// pictures in the Pictures subfolder. PictureIDs, ClassesString and the org name lists are
    /// '|'-separated. Dates are yyyyMMdd numbers.
    /// </summary>
    public class Contest : ObservableObject
    {
        /// <summary>
        /// Each property pairs a name constant with a backing field; MvvmLight's Set stores a new
        /// value, raises PropertyChanged under that name and returns true only when the value
        /// actually changed.
        /// </summary>
        public const string ContestIDPropertyName = "ContestID";
        private string _ContestID = string.Empty;
        public string ContestID { get { return _ContestID; } set { Set(ContestIDPropertyName, ref _ContestID, value); } }

        public const string ContestNamePropertyName = "ContestName";
        private string _ContestName = string.Empty;
        public string ContestName { get { return _ContestName; } set { Set(ContestNamePropertyName, ref _ContestName, value); } }

        public const string ContestDateNumberPropertyName = "ContestDateNumber";
        /// <summary>
        /// Starts as today's date number, so a new contest is dated the day it is made.
        /// </summary>
        private int _ContestDateNumber = Utils.DateToDateNumber(DateTime.Today);
        public int ContestDateNumber
        {
            get { return _ContestDateNumber; }
            // Set returns true only on a change, so ContestDate is re-announced just then; without
            // this a view bound to ContestDate would keep showing the old date.
            set { if (Set(ContestDateNumberPropertyName, ref _ContestDateNumber, value)) RaisePropertyChanged(ContestDatePropertyName); }
        }

        public const string ContestDatePropertyName = "ContestDate";
        [ScriptIgnore]
        public DateTime ContestDate { get { return Utils.DateNumberToDate(ContestDateNumber); } }

        /// <summary>
        /// The name and date, as lists without a template show a contest.
        /// </summary>
        public override string ToString()
        {
            // ToShortDateString follows the current culture, so the same contest shows its date
            // differently on computers with other regional settings.
            return ContestName + " (" + ContestDate.ToShortDateString() + ")";
        }

        public const string FinalEntryDateNumberPropertyName = "FinalEntryDateNumber";
        /// <summary>
        /// Also starts as today, equal to the contest date, so a new contest passes
        /// validateContest's date check without edits.
        /// </summary>
        private int _FinalEntryDateNumber = Utils.DateToDateNumber(DateTime.Today);
        public int FinalEntryDateNumber { get { return _FinalEntryDateNumber; } set { Set(FinalEntryDateNumberPropertyName, ref _FinalEntryDateNumber, value); } }

        public const string FinalEntryDateTimeUtcStringPropertyName = "FinalEntryDateTimeUtcString";
        private string _FinalEntryDateTimeUtcString = string.Empty;
        public string FinalEntryDateTimeUtcString { get { return _FinalEntryDateTimeUtcString; } set { Set(FinalEntryDateTimeUtcStringPropertyName, ref _FinalEntryDateTimeUtcString, value); } }

        public const string TimeZoneStringPropertyName = "TimeZoneString";
        /// <summary>
        /// Starts as this computer's zone in TimeZoneInfo's serialized form, whose first
        /// ';'-separated field is the zone id that IsTimeZoneLocal compares.
        /// </summary>
        private string _TimeZoneString = TimeZoneInfo.Local.ToSerializedString();
        public string TimeZoneString
        {
            get { return _TimeZoneString; }
            // Re-announces IsTimeZoneLocal only on an actual change, since that property is
            // derived from this string and has no setter.
            set { if (Set(TimeZoneStringPropertyName, ref _TimeZoneString, value)) RaisePropertyChanged(IsTimeZoneLocalPropertyName); }
        }

        public const string IsTimeZoneLocalPropertyName = "IsTimeZoneLocal";
        /// <summary>
        /// True when the contest's time zone id, the first ';' field of TimeZoneString, is this
        /// computer's.
        /// </summary>
        [ScriptIgnore]
        public bool IsTimeZoneLocal
        {
            // Only the id field is compared, so two serialized zones with the same id count as
            // local even if the rest of their strings differ; a null TimeZoneString reads as
            // empty, whose first field is empty and matches no real id.
            get { return (TimeZoneString ?? string.Empty).Split(';')[0] == TimeZoneInfo.Local.ToSerializedString().Split(';')[0]; }
        }

        public const string OrgNamePropertyName = "OrgName";
        private string _OrgName = string.Empty;
        public string OrgName { get { return _OrgName; } set { Set(OrgNamePropertyName, ref _OrgName, value); } }

        public const string JudgesPropertyName = "Judges";
        private string _Judges = string.Empty;
        public string Judges { get { return _Judges; } set { Set(JudgesPropertyName, ref _Judges, value); } }

        public const string ClassesStringPropertyName = "ClassesString";
        private string _ClassesString = string.Empty;
        public string ClassesString { get { return _ClassesString; } set { Set(ClassesStringPropertyName, ref _ClassesString, value); } }

        public const string PictureIDsPropertyName = "PictureIDs";
        private string _PictureIDs = string.Empty;
        public string PictureIDs { get { return _PictureIDs; } set { Set(PictureIDsPropertyName, ref _PictureIDs, value); } }

        public const string IsScoredPropertyName = "IsScored";
        private bool _IsScored = false;
        public bool IsScored { get { return _IsScored; } set { Set(IsScoredPropertyName, ref _IsScored, value); } }

        public const string AwardsPropertyName = "Awards";
        /// <summary>
        /// Starts as an ObservableCollection, so a new contest's list reports added and removed
        /// awards to views.
        /// </summary>
        private IList<Award> _Awards = new ObservableCollection<Award>();
        /// <summary>
        /// Read back from JSON this is a plain list: a view sees added awards once the list is
        /// replaced.
        /// </summary>
        public IList<Award> Awards { get { return _Awards; } set { Set(AwardsPropertyName, ref _Awards, value); } }

        public const string ContestNotesPropertyName = "ContestNotes";
        private string _ContestNotes = string.Empty;
        public string ContestNotes { get { return _ContestNotes; } set { Set(ContestNotesPropertyName, ref _ContestNotes, value); } }

        public const string MinPictureSizePropertyName = "MinPictureSize";
        /// <summary>
        /// Sizes and limits start at 0; validateContest reads a MaxPictureSize of 0 as no maximum
        /// and skips the min/max comparison then.
        /// </summary>
        private int _MinPictureSize = 0;
        public int MinPictureSize { get { return _MinPictureSize; } set { Set(MinPictureSizePropertyName, ref _MinPictureSize, value); } }

        public const string MaxPictureSizePropertyName = "MaxPictureSize";
        private int _MaxPictureSize = 0;
        public int MaxPictureSize { get { return _MaxPictureSize; } set { Set(MaxPictureSizePropertyName, ref _MaxPictureSize, value); } }

        public const string RecommendedPictureSizePropertyName = "RecommendedPictureSize";
        private int _RecommendedPictureSize = 0;
        public int RecommendedPictureSize { get { return _RecommendedPictureSize; } set { Set(RecommendedPictureSizePropertyName, ref _RecommendedPictureSize, value); } }

        public const string MaxPicturesPerPhotographerPropertyName = "MaxPicturesPerPhotographer";
        private int _MaxPicturesPerPhotographer = 0;
        public int MaxPicturesPerPhotographer { get { return _MaxPicturesPerPhotographer; } set { Set(MaxPicturesPerPhotographerPropertyName, ref _MaxPicturesPerPhotographer, value); } }

        public const string TotalPicturesPerPhotographerThisDatePropertyName = "TotalPicturesPerPhotographerThisDate";
        private int _TotalPicturesPerPhotographerThisDate = 0;
        public int TotalPicturesPerPhotographerThisDate { get { return _TotalPicturesPerPhotographerThisDate; } set { Set(TotalPicturesPerPhotographerThisDatePropertyName, ref _TotalPicturesPerPhotographerThisDate, value); } }

        public const string MaxTitleLengthPropertyName = "MaxTitleLength";
        private int _MaxTitleLength = 0;
        public int MaxTitleLength { get { return _MaxTitleLength; } set { Set(MaxTitleLengthPropertyName, ref _MaxTitleLength, value); } }

        public const string OrgNamesWhoseMembersCanUploadPropertyName = "OrgNamesWhoseMembersCanUpload";
        private string _OrgNamesWhoseMembersCanUpload = string.Empty;
        public string OrgNamesWhoseMembersCanUpload { get { return _OrgNamesWhoseMembersCanUpload; } set { Set(OrgNamesWhoseMembersCanUploadPropertyName, ref _OrgNamesWhoseMembersCanUpload, value); } }

        public const string OrgNamesWhoseAdminsCanTransferPropertyName = "OrgNamesWhoseAdminsCanTransfer";
        private string _OrgNamesWhoseAdminsCanTransfer = string.Empty;
        public string OrgNamesWhoseAdminsCanTransfer { get { return _OrgNamesWhoseAdminsCanTransfer; } set { Set(OrgNamesWhoseAdminsCanTransferPropertyName, ref _OrgNamesWhoseAdminsCanTransfer, value); } }

        public const string AutoShrinkOversizePicturesOnUploadPropertyName = "AutoShrinkOversizePicturesOnUpload";
        private bool _AutoShrinkOversizePicturesOnUpload = false;
        public bool AutoShrinkOversizePicturesOnUpload { get { return _AutoShrinkOversizePicturesOnUpload; } set { Set(AutoShrinkOversizePicturesOnUploadPropertyName, ref _AutoShrinkOversizePicturesOnUpload, value); } }

        /// <summary>
        /// The contest as saved, or null when there is none. Its PictureIDs are those of the
        /// pictures in its Pictures folder, saved ones first in their order, since pictures are
        /// written there without Contest.json.
        /// </summary>
        public static Contest ReadContestFromDisk(string contestID)
        {
            // DeserializeFile's result for this path is null when no contest is saved, and the
            // method hands that null straight back.
            Contest contest = Utils.DeserializeFile<Contest>(Utils.ContestFilePath(contestID));
            if (contest == null) return null;
            string folder = Utils.ContestPicturesFolderPath(contestID);
            // The ids are the names, without extension, of every .json in the Pictures folder; a
            // missing folder yields an empty list instead of an exception.
            var ids = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json").Select(Path.GetFileNameWithoutExtension).ToList() : new List<string>();
            // Intersect keeps the saved ids that still have a file, in saved order, and Union
            // appends ids found only on disk; both drop duplicates. A saved list a, b, c with
            // files for a, b and d gives a, b, d. The repaired list stays in memory and is not
            // written back.
            contest.PictureIDs = Utils.StringCollectionToString(Utils.StringToCollection(contest.PictureIDs).Intersect(ids).Union(ids));
            return contest;
        }

        public static void SaveContestToDisk(Contest contest)
        {
            // CreateDirectory makes the contest folder and its Pictures subfolder if they are
            // missing and does nothing if they exist, so the write that follows always has a
            // folder to go into.
            Directory.CreateDirectory(Utils.ContestPicturesFolderPath(contest.ContestID));
            Utils.SerializeToFile<Contest>(contest, Utils.ContestFilePath(contest.ContestID), false);
        }

        /// <summary>
        /// Removes the contest's folder with its pictures and scores.
        /// </summary>
        public static void DeleteContestOnDisk(string contestID)
        {
            // A null or empty id returns without deleting anything.
            if (string.IsNullOrEmpty(contestID)) return;
            Utils.DeleteFolderRecursively(Utils.ContestFolderPath(contestID));
        }

        /// <summary>
        /// What is wrong with the contest, for the editor to show; empty when it can be saved.
        /// </summary>
        public static string validateContest(Contest contest)
        {
            // Checks run in a fixed order and the first failure is returned, so the editor shows
            // one message at a time.
            if (contest == null) return "No contest.";
            // A null name counts as empty, and a name of only spaces is rejected as well.
            if ((contest.ContestName ?? string.Empty).Trim().Length == 0) return "Enter a contest name.";
            if (contest.OrgName.Length == 0) return "The contest has no organization.";
            // Date numbers are yyyyMMdd, so plain integer order is date order; a final entry date
            // equal to the contest date passes.
            if (contest.FinalEntryDateNumber > contest.ContestDateNumber) return "The final entry date must not be after the contest date.";
            // A MaxPictureSize of 0 means no maximum and skips the comparison; equal minimum and
            // maximum pass.
            if (contest.MaxPictureSize != 0 && contest.MinPictureSize > contest.MaxPictureSize) return "The minimum picture size must not be larger than the maximum.";
            return string.Empty;
        }

        /// <summary>
        /// Gives the contest's pictures a new random display order, 1 to n, and saves them.
        /// </summary>
        public static void SetRandomDisplayOrder(Contest contest)
        {
            // A null contest is ignored rather than failing.
            if (contest == null) return;
            Random rnd = new Random();
            int order = 0;
            // The pictures come from the folder, not from PictureIDs, and ordering by a fresh
            // rnd.Next() per picture shuffles them; ToList fixes that order once before any file
            // is rewritten in the loop.
            foreach (Picture p in Picture.GetPicturesFromDisk(contest.ContestID).OrderBy(p => rnd.Next()).ToList())
            {
                // Pre-increment makes the first picture 1, so three pictures get 1, 2 and 3 in
                // their shuffled order; each picture's file is saved as soon as its number is set.
                p.DisplayOrder = ++order;
                Picture.SavePictureToDisk(p, contest.ContestID);
            }
        }
    }
}
