/*
 * Holds one contest picture's data as change-notifying properties and provides static helpers that
 * read, write and delete its .json and .jpg files in the contest's Pictures folder.
 * PhotographerFullName and FileSizeString are computed, re-announced from the setters they depend
 * on, and left out of the JSON by ScriptIgnore. The jpg write, the jpg read and the delete of both
 * files take Utils.objLockFileIO, so none of them runs while other code holds that lock; the
 * JSON-only save and the JSON reads here take no lock. PictureWithContest adds a contest reference
 * for display and derives the jpg path from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using GalaSoft.MvvmLight;

namespace DalbeLia.Model
{
    /// <summary>
    /// One picture of a contest, kept as &lt;PictureID&gt;.json beside its &lt;PictureID&gt;.jpg in the
    /// contest's Pictures folder.
    /// </summary>
    public class Picture : ObservableObject
    {
        public const string PictureIDPropertyName = "PictureID";
        private string _PictureID = string.Empty;
        public string PictureID { get { return _PictureID; } set { Set(PictureIDPropertyName, ref _PictureID, value); } }

        public const string TitlePropertyName = "Title";
        private string _Title = string.Empty;
        public string Title { get { return _Title; } set { Set(TitlePropertyName, ref _Title, value); } }

        public const string OrgNamePropertyName = "OrgName";
        private string _OrgName = string.Empty;
        public string OrgName { get { return _OrgName; } set { Set(OrgNamePropertyName, ref _OrgName, value); } }

        public const string PhotographerFirstNamePropertyName = "PhotographerFirstName";
        private string _PhotographerFirstName = string.Empty;
        /// <summary>
        /// Both name setters re-announce PhotographerFullName on a change, so a view bound to the
        /// full name follows edits to either part.
        /// </summary>
        public string PhotographerFirstName { get { return _PhotographerFirstName; } set { if (Set(PhotographerFirstNamePropertyName, ref _PhotographerFirstName, value)) RaisePropertyChanged(PhotographerFullNamePropertyName); } }

        public const string PhotographerLastNamePropertyName = "PhotographerLastName";
        private string _PhotographerLastName = string.Empty;
        public string PhotographerLastName { get { return _PhotographerLastName; } set { if (Set(PhotographerLastNamePropertyName, ref _PhotographerLastName, value)) RaisePropertyChanged(PhotographerFullNamePropertyName); } }

        public const string UploadedByUserProfileIDPropertyName = "UploadedByUserProfileID";
        private string _UploadedByUserProfileID = string.Empty;
        public string UploadedByUserProfileID { get { return _UploadedByUserProfileID; } set { Set(UploadedByUserProfileIDPropertyName, ref _UploadedByUserProfileID, value); } }

        public const string ClassesStringPropertyName = "ClassesString";
        private string _ClassesString = string.Empty;
        public string ClassesString { get { return _ClassesString; } set { Set(ClassesStringPropertyName, ref _ClassesString, value); } }

        public const string ScorePropertyName = "Score";
        /// <summary>
        /// Starts as a new Score, so a new picture's Score is not null.
        /// </summary>
        private Score _Score = new Score();
        public Score Score { get { return _Score; } set { Set(ScorePropertyName, ref _Score, value); } }

        public const string DisplayOrderPropertyName = "DisplayOrder";
        private int _DisplayOrder = 0;
        public int DisplayOrder { get { return _DisplayOrder; } set { Set(DisplayOrderPropertyName, ref _DisplayOrder, value); } }

        public const string ScoreSortOrderPropertyName = "ScoreSortOrder";
        private int _ScoreSortOrder = 0;
        public int ScoreSortOrder { get { return _ScoreSortOrder; } set { Set(ScoreSortOrderPropertyName, ref _ScoreSortOrder, value); } }

        public const string ColorSpacePropertyName = "ColorSpace";
        private string _ColorSpace = string.Empty;
        public string ColorSpace { get { return _ColorSpace; } set { Set(ColorSpacePropertyName, ref _ColorSpace, value); } }

        public const string WidthPropertyName = "Width";
        private int _Width = 0;
        public int Width { get { return _Width; } set { Set(WidthPropertyName, ref _Width, value); } }

        public const string HeightPropertyName = "Height";
        private int _Height = 0;
        public int Height { get { return _Height; } set { Set(HeightPropertyName, ref _Height, value); } }

        public const string FileSizePropertyName = "FileSize";
        private int _FileSize = 0;
        /// <summary>
        /// A change re-announces FileSizeString, which is derived from this value.
        /// </summary>
        public int FileSize { get { return _FileSize; } set { if (Set(FileSizePropertyName, ref _FileSize, value)) RaisePropertyChanged(FileSizeStringPropertyName); } }

        public const string SavedAtUTCPropertyName = "SavedAtUTC";
        private DateTime? _SavedAtUTC = null;
        /// <summary>
        /// Stays null until a time is assigned.
        /// </summary>
        public DateTime? SavedAtUTC { get { return _SavedAtUTC; } set { Set(SavedAtUTCPropertyName, ref _SavedAtUTC, value); } }

        public const string PhotographerFullNamePropertyName = "PhotographerFullName";
        [ScriptIgnore]
        public string PhotographerFullName { get { return (PhotographerFirstName + " " + PhotographerLastName).Trim(); } }

        public const string FileSizeStringPropertyName = "FileSizeString";
        /// <summary>
        /// The jpg's size in KB, empty while it is not known.
        /// </summary>
        [ScriptIgnore]
        public string FileSizeString { get { return FileSize > 0 ? ((FileSize + 1023) / 1024).ToString("n0") + " KB" : string.Empty; } }

        /// <summary>
        /// Every picture saved in the contest's folder; empty when there is none.
        /// </summary>
        public static List<Picture> GetPicturesFromDisk(string contestID)
        {
            var pictures = new List<Picture>();
            string folder = Utils.ContestPicturesFolderPath(contestID);
            // A missing folder gives an empty list instead of an exception.
            if (!Directory.Exists(folder)) return pictures;
            // Only the .json files are read, in the order GetFiles returns them; the jpgs beside
            // them are not opened.
            foreach (string fPath in Directory.GetFiles(folder, "*.json"))
            {
                Picture p = Utils.DeserializeFile<Picture>(fPath);
                // A file whose deserialized result is null is skipped, so one such file does not
                // stop the rest from loading.
                if (p != null) pictures.Add(p);
            }
            return pictures;
        }

        /// <summary>
        /// The saved picture, or null when there is none.
        /// </summary>
        public static Picture ReadPictureFromDisk(string contestID, string pictureID)
        {
            return Utils.DeserializeFile<Picture>(Utils.PicturePathJson(contestID, pictureID));
        }

        public static void SavePictureToDisk(Picture p, string contestID)
        {
            // Makes the Pictures folder and any missing parent first, so a picture can be saved
            // before its contest is.
            Directory.CreateDirectory(Utils.ContestPicturesFolderPath(contestID));
            // The file name comes from p.PictureID, so saving a picture with an id already on disk
            // overwrites that picture's JSON.
            Utils.SerializeToFile(p, Utils.PicturePathJson(contestID, p.PictureID), false);
        }

        /// <summary>
        /// Saves the picture with its jpg.
        /// </summary>
        public static void SavePictureToDisk(Picture p, string contestID, byte[] bytes)
        {
            // The JSON is written first, outside the lock; if the jpg write then throws, the JSON
            // is already saved.
            SavePictureToDisk(p, contestID);
            lock (Utils.objLockFileIO)
            {
                File.WriteAllBytes(Utils.PicturePathJpg(contestID, p.PictureID), bytes);
            }
        }

        /// <summary>
        /// The jpg's bytes, or null when it is missing.
        /// </summary>
        public static byte[] ReadPictureBytesFromDisk(string contestID, string pictureID)
        {
            string fPath = Utils.PicturePathJpg(contestID, pictureID);
            lock (Utils.objLockFileIO)
            {
                // The existence check and the read happen under one lock, so no delete that also
                // takes the lock can run between them.
                return File.Exists(fPath) ? File.ReadAllBytes(fPath) : null;
            }
        }

        public static void DeletePictureOnDisk(string contestID, string pictureID)
        {
            lock (Utils.objLockFileIO)
            {
                // File.Delete raises no error for a missing file, so a picture with only one of
                // its two files is still cleaned up; a missing folder would still throw.
                File.Delete(Utils.PicturePathJson(contestID, pictureID));
                File.Delete(Utils.PicturePathJpg(contestID, pictureID));
            }
        }
    }

    /// <summary>
    /// A picture shown together with its contest.
    /// </summary>
    public class PictureWithContest : Picture
    {
        /// <summary>
        /// ScriptIgnore keeps the contest out of any JSON written for this picture, so only the
        /// picture's own fields are saved.
        /// </summary>
        [ScriptIgnore]
        public Contest Contest { get; set; }

        [ScriptIgnore]
        public string ImagePath { get { return Contest == null ? null : Utils.PicturePathJpg(Contest.ContestID, PictureID); } }
    }
}
