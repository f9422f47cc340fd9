/*
 * Provides static helpers for a WPF application. They locate its data files under the user's
 * Documents folder, read and write JSON model files under one shared lock, convert dates and
 * pipe-delimited lists between forms, and supply binding converters. Most path properties build
 * their value once and cache it. Contest data nests as DataFolderPath\contestID, with Contest.json
 * there and one file per picture ID in the Pictures and Scores subfolders. SerializeToFile either
 * writes plain JSON or hands the object to Crypt, and DeserializeFile tries plain JSON first and
 * turns to Crypt with the same key when that yields null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Data;
using DalbeLia.Model;

namespace DalbeLia
{
   public class Utils
   {
      /// <summary>
      /// Taken by SerializeToFile, DeserializeFile and Deserialize. DeserializeFile calls
      /// Deserialize while holding it, which works because a thread can re-enter a lock it already
      /// holds.
      /// </summary>
      public static object objLockFileIO = new object();
      /// <summary>
      /// Passed to Crypt both when saving and when loading, so files written encrypted can only be
      /// read back with this same value.
      /// </summary>
      static string key = "XXXXXXXX";

      static string _DataFolderPath = null;
      /// <summary>
      /// The path is cached after the first read, but the existence check runs on every get, so the
      /// folder is recreated if it disappears while the program runs; all data and contest paths
      /// below are built from it.
      /// </summary>
      public static string DataFolderPath
      {
         get
         {
            if (_DataFolderPath == null)
               _DataFolderPath = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), @"DalbeLia");
            if (!System.IO.Directory.Exists(_DataFolderPath))
            {
               System.IO.Directory.CreateDirectory(_DataFolderPath);
            }

            return _DataFolderPath;
         }
      }

      static string _InstallationFolderPath = null;
      /// <summary>
      /// Folder of the running assembly's file; VersionDateUTC scans it for program files.
      /// </summary>
      public static string InstallationFolderPath
      {
         get
         {
            if (_InstallationFolderPath == null)
               _InstallationFolderPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return _InstallationFolderPath;
         }
      }

      static string _DownloadsFolderPath = null;
      /// <summary>
      /// Returns one fixed absolute path, and unlike the other folder properties it does not create
      /// the folder.
      /// </summary>
      public static string DownloadsFolderPath
      {
         get
         {
            if (_DownloadsFolderPath == null)
            {
               _DownloadsFolderPath = @"C:\Vs.Net2012Projects\PhotoContestPro2015\PhotoContestProWeb\Downloads4";
            }
            return _DownloadsFolderPath;
         }
      }

      static string _TempFolderPath = null;
      /// <summary>
      /// Both folders are created only on the first read, because the checks sit inside the null
      /// test; a Temp folder deleted later is not recreated, unlike DataFolderPath.
      /// </summary>
      public static string TempFolderPath
      {
         get
         {
            if (_TempFolderPath == null)
            {
               var mainFolder = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), @"Belvidex Consulting Services, LLC");
               if (!System.IO.Directory.Exists(mainFolder))
                  System.IO.Directory.CreateDirectory(mainFolder);
               _TempFolderPath = System.IO.Path.Combine(mainFolder, @"Temp");
               if (!System.IO.Directory.Exists(_TempFolderPath))
               {
                  System.IO.Directory.CreateDirectory(_TempFolderPath);
               }
            }

            return _TempFolderPath;
         }
      }

      /// <summary>
      /// This and the following file-path properties each join DataFolderPath with a fixed file
      /// name on first read and cache the result in the backing fields declared further down.
      /// </summary>
      public static string PrefsDataPath
      {
         get
         {
            if (_PrefsDataPath == null) _PrefsDataPath = Path.Combine(Utils.DataFolderPath, @"Prefs.json");
            return _PrefsDataPath;
         }
      }

      public static string AppDataPath
      {
         get
         {
            if (_AppDataPath == null) _AppDataPath = Path.Combine(Utils.DataFolderPath, @"AppData.json");
            return _AppDataPath;
         }
      }

      public static string OrgsDataPath
      {
         get
         {
            if (_OrgsDataPath == null) _OrgsDataPath = Path.Combine(Utils.DataFolderPath, @"Orgs.json");
            return _OrgsDataPath;
         }
      }

      public static string PhotographerClassesDataPath
      {
         get
         {
            if (_PhotographerClassesDataPath == null) _PhotographerClassesDataPath = Path.Combine(Utils.DataFolderPath, @"PhotographerClasses.json");
            return _PhotographerClassesDataPath;
         }
      }

      public static string UserProfilesDataPath
      {
         get
         {
            if (_UserProfilesDataPath == null) _UserProfilesDataPath = Path.Combine(Utils.DataFolderPath, @"Profiles.json");
            return _UserProfilesDataPath;
         }
      }

      public static string ErrorLogExceptionsPath
      {
         get
         {
            if (_ErrorLogExceptionsPath == null) _ErrorLogExceptionsPath = Path.Combine(Utils.DataFolderPath, @"ErrorLogExceptions.json");
            return _ErrorLogExceptionsPath;
         }
      }

      /// <summary>
      /// The contest ID is used as the folder name as given, e.g. "C1" gives DataFolderPath\C1,
      /// which holds Contest.json and the Pictures and Scores subfolders.
      /// </summary>
      public static string ContestFolderPath(string contestID)
      {
         return Path.Combine(Utils.DataFolderPath, contestID);
      }

      public static string ContestPicturesFolderPath(string contestID)
      {
         return Path.Combine(Path.Combine(Utils.DataFolderPath, contestID), "Pictures");
      }
      public static string RemotePictureScoreFolderPath(string contestID)
      {
         return Path.Combine(Path.Combine(Utils.DataFolderPath, contestID), "Scores");
      }

      static string _PrefsDataPath = null;
      static string _AppDataPath = null;
      static string _OrgsDataPath = null;
      static string _PhotographerClassesDataPath = null;
      static string _UserProfilesDataPath = null;
      static string _ErrorLogExceptionsPath = null;

      public static string ContestFilePath(string contestID)
      {
         return Path.Combine(ContestFolderPath(contestID), "Contest.json");
      }

      /// <summary>
      /// A picture's JSON and JPG share the picture ID as base name, e.g. "p7" gives
      /// Pictures\p7.json and Pictures\p7.jpg.
      /// </summary>
      public static string PicturePathJson(string contestID, string pictureID)
      {
         return Path.Combine(ContestPicturesFolderPath(contestID), pictureID + ".json");
      }

      public static string PicturePathJpg(string contestID, string pictureID)
      {
         return Path.Combine(ContestPicturesFolderPath(contestID), pictureID + ".jpg");
      }

      /// <summary>
      /// Scores are kept one file per picture, named by the same picture ID as the picture files.
      /// </summary>
      public static string RemotePictureScorePathJson(string contestID, string pictureID)
      {
         return Path.Combine(RemotePictureScoreFolderPath(contestID), pictureID + ".json");
      }


      /// <summary>
      /// Reads the yyyyMMddHHmmss layout written by DateToDateTimeString by fixed positions:
      /// characters 0–3 year, 4–5 month, 6–7 day, 8–9 hour, 10–11 minute, 12–13 second. A shorter
      /// string throws from Substring, non-digits throw from int.Parse, and the result is labelled
      /// Utc whatever zone the text came from.
      /// </summary>
      public static DateTime DateTimeStringToDateUTC(string dateTimeString)
      {
         int day = int.Parse(dateTimeString.Substring(6, 2));
         int month = int.Parse(dateTimeString.Substring(4, 2));
         int year = int.Parse(dateTimeString.Substring(0, 4));
         int hour = int.Parse(dateTimeString.Substring(8, 2));
         int minutes = int.Parse(dateTimeString.Substring(10, 2));
         int seconds = int.Parse(dateTimeString.Substring(12, 2));
         DateTime dt = new DateTime(year, month, day, hour, minutes, seconds, DateTimeKind.Utc);
         return dt;
      }

      /// <summary>
      /// Formats the value as it stands, without converting to UTC, so a local time read back
      /// through DateTimeStringToDateUTC keeps its clock reading but becomes labelled Utc.
      /// </summary>
      public static string DateToDateTimeString(DateTime dt)
      {
         return dt.ToString(@"yyyyMMddHHmmss");
      }

      /// <summary>
      /// Treats the number's decimal digits as yyyyMMdd; a number with fewer than eight digits
      /// throws from Substring, and the result has Unspecified kind.
      /// </summary>
      public static DateTime DateNumberToDate(int dateNumber)
      {
         string ss = dateNumber.ToString();
         int day = int.Parse(ss.Substring(6, 2));
         int month = int.Parse(ss.Substring(4, 2));
         int year = int.Parse(ss.Substring(0, 4));
         DateTime dt = new DateTime(year, month, day);
         return dt;
      }

      /// <summary>
      /// Padding month and day to two digits keeps every field at the fixed positions
      /// DateNumberToDate reads, e.g. month 3 and day 9 become "03" and "09".
      /// </summary>
      public static int DateToDateNumber(DateTime dt)
      {
         string year = dt.Year.ToString();
         string month = dt.Month.ToString().PadLeft(2, '0');
         string day = dt.Day.ToString().PadLeft(2, '0');
         string ss = year + month + day;
         int dateNumber = int.Parse(ss);
         return dateNumber;
      }

      /// <summary>
      /// A new serializer is built on every access, so no instance is shared between callers, and
      /// MaxJsonLength is raised to int.MaxValue so large files are not rejected for their size.
      /// </summary>
      public static System.Web.Script.Serialization.JavaScriptSerializer ser
      {
         get
         {
            var _ser = new JavaScriptSerializer();
            _ser.MaxJsonLength = int.MaxValue;
            return _ser;
         }
      }
      public static bool IsDebugging
      {
         get
         {
            return System.Diagnostics.Debugger.IsAttached;            
         }
      }

      /// <summary>
      /// With encryption on, the whole write is handed to Crypt. Otherwise an existing file is
      /// removed first; if that delete throws, the file is renamed to a random .tmp name in the
      /// same folder to free the path, and that .tmp file is left behind. The JSON is then written
      /// to a new file.
      /// </summary>
      public static void SerializeToFile<T>(T obj, string fPath, bool encryptOutputFile)
      {
         lock (objLockFileIO)
         {
            // Under a debugger files are always written as plain JSON, whatever the caller asked
            // for.
            if (IsDebugging) encryptOutputFile = false;
            if (encryptOutputFile)
            {
               Crypt.EncryptAndSaveClass(obj, fPath, key);
            }
            else
            {
               if (File.Exists(fPath))
               {
                  try
                  {
                     File.Delete(fPath);
                  }
                  catch (Exception ex)
                  {
                     var ms = ex.Message;
                     var tmpFpath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fPath), Guid.NewGuid().ToString() + ".tmp");
                     File.Move(fPath, tmpFpath);
                  }
               }
               var str = Utils.ser.Serialize(obj);

               // File.Create creates or truncates the file, and disposing the writer flushes the
               // text and closes the stream.
               using (StreamWriter file = new StreamWriter(File.Create(fPath)))
               {
                  file.Write(str);
               }
            }
         }
      }

      /// <summary>
      /// Returns default(T) when the file does not exist or when any step throws, since exceptions
      /// are caught here. Plain JSON is tried first; encrypted content fails to parse, Deserialize
      /// then gives null, and that null sends the file to Crypt with the shared key.
      /// </summary>
      public static T DeserializeFile<T>(string fPath)
      {
         T obj = default(T) ;
         lock (objLockFileIO)
         {
            try
            {
               if (File.Exists(fPath))
               {
                  using (FileStream fileStream = File.OpenRead(fPath))
                  {
                     using (StreamReader sr = new StreamReader(fileStream))
                     {
                        var str = sr.ReadToEnd();
                        // Deserialize takes objLockFileIO again on this thread, which the lock
                        // allows.
                        obj = Deserialize< T>(str);
                        if (obj == null)
                        {
                           obj = (T)Crypt.DecryptAndLoadClass<T>(fPath, key);
                        }
                     }
                  }
               }
            }
            catch (Exception ex)
            {
               var ms = ex.Message;
            }
         }
         return obj;
      }

      /// <summary>
      /// Parse errors are swallowed, so a caller sees default(T), which is null for reference
      /// types, instead of an exception; DeserializeFile depends on that null to try decryption.
      /// </summary>
      public static T Deserialize<T>(string  text)
      { 
         T obj = default(T);
         lock (objLockFileIO)
         {
            try
            {
                obj =  ser.Deserialize<T>(text);
            }
            catch (Exception ex)
            {
               var ms = ex.Message;
            }
         }
         return obj;
      }

      /// <summary>
      /// Works depth-first: subfolders first, then files, then the folder itself. Each delete is
      /// tried twice and any second failure is ignored, so content may remain, and the final
      /// recursive Directory.Delete also removes anything still inside. A missing folder does
      /// nothing.
      /// </summary>
      public static void DeleteFolderRecursively(string FolderPath)
      {
         if (Directory.Exists(FolderPath))
         {
            foreach (string subDirPath in Directory.GetDirectories(FolderPath))
               DeleteFolderRecursively(subDirPath);
            foreach (string fPath in Directory.GetFiles(FolderPath))
            {
               try
               {
                  File.Delete(fPath);
               }catch
               {
                  try
                  {
                     File.Delete(fPath);
                  }catch{ }
               }
            }
            try
            {
               Directory.Delete(FolderPath, true);
            }catch
            {
               try
               {
                  Directory.Delete(FolderPath, true);
               }catch { }
            }
         }
      }

      /// <summary>
      /// Returns true for non-empty text that has no uppercase letter, either all letters lowercase
      /// or no letters at all: "abc" and "123" give true, while "aBc", "ABC" and "" give false.
      /// </summary>
      public static bool IsSingleCase(string Text)
      {
         bool HasLetters = false;
         bool HasUpperCase = false;
         foreach (var c in Text)
         {
            if (Char.IsLetter(c))
            {
               if (Char.IsLetter(c)) HasLetters = true;
               if (Char.IsUpper(c)) HasUpperCase = true;
            }
         }
         if (Text.Length > 0 && !(HasLetters && HasUpperCase)) return true;
         return false;
      }
      /// <summary>
      /// Splits on '|', trims, and drops blank items, e.g. " a | |b" becomes ["a","b"];
      /// StringCollectionToString reverses it. A null string throws, which is why
      /// StringToCollectionConverter passes an empty string instead.
      /// </summary>
      public static ObservableCollection<string> StringToCollection(string ss)
      {
         ObservableCollection<string> Coll = new ObservableCollection<string>();
         foreach (var s in ss.Split('|').Where(s => s.Trim().Length > 0).Select(s => s.Trim()))
            Coll.Add(s);
         return Coll;
      }

      /// <summary>
      /// Joins the trimmed, non-blank items with '|', e.g. ["a ", " ", "b"] gives "a|b"; a null
      /// collection gives an empty string.
      /// </summary>
      public static string StringCollectionToString(IEnumerable<string> coll)
      {
         if (coll == null) return string.Empty;
         StringBuilder sb = new StringBuilder();
         foreach (string s in coll)
            if (s.Trim().Length > 0)
            {
               if (sb.Length > 0) sb.Append("|");
               sb.Append(s.Trim());
            }
         return sb.ToString();
      }

      /// <summary>
      /// Turns "a|b" into "a" and "b" on separate lines; the final Trim drops the trailing line
      /// break and any spaces at the ends.
      /// </summary>
      public static string StringListToString(string stringList)
      {
         StringBuilder sb = new StringBuilder();
         foreach (var s in stringList.Split('|').Where(s => s.Trim().Length > 0).Select(s => s.Trim()))
            sb.AppendLine(s);
         var ss = sb.ToString().Trim();
         return ss;
      }

      /// <summary>
      /// Each kept line is written with AppendLine after the separator, so lines "a" and "b" give
      /// "a", a line break, "|b" and a line break.
      /// </summary>
      public static string StringToStringList(string text)
      {
         StringBuilder sb = new StringBuilder();
         foreach (var s in text.Replace("\r", "").Split('\n').Where(s => s.Trim().Length > 0).Select(s => s.Trim()))
         {
            if (sb.Length > 0) sb.Append("|");
            sb.AppendLine(s);
         }
         return sb.ToString();
      }

      /// <summary>
      /// Drops only empty segments without trimming, so a segment of spaces is kept as a name.
      /// </summary>
      public static List<string> createListOfClassNames(string ClassesString)
      {
         List<string> ll = new List<string>();
         foreach (var ss in ClassesString.Split('|'))
            if (ss.Length > 0)
               ll.Add(ss);
         return ll;
      }

      /// <summary>
      /// Uses the same filtering as createListOfClassNames and joins with ", ", e.g. "A||B" gives
      /// "A, B".
      /// </summary>
      public static string ClassesStringToFriendlyString(string ClassesString)
      {

         StringBuilder sb = new StringBuilder();
         foreach (var ss in ClassesString.Split('|'))
            if (ss.Length > 0)
            {
               if (sb.Length > 0) sb.Append(", ");
               sb.Append(ss);
            }
         return sb.ToString();
      }

      /// <summary>
      /// Numbers awards from 1 in string order, e.g. "Gold|Silver" gives Gold = 1 and Silver = 2.
      /// Empty segments are skipped without using up a number.
      /// </summary>
      public static List<Award> AwardNamesStringToAwards(string awardsString)
      {
         var ll = new List<Award>();
         var awardValue = 1;
         foreach (var awardName in awardsString.Split('|').Where(ss=>ss.Length>0))
         {
            ll.Add(new Award { AwardName = awardName, AwardValue = awardValue++ });
         }
         return ll;
      }

      static string _Version = null;
      /// <summary>
      /// Read from the assembly of the main window's type and cached. Application.Current and its
      /// MainWindow must already be set, because a null at either step throws a
      /// NullReferenceException.
      /// </summary>
      public static string Version
      {
         get
         {
            if (_Version == null)
            {
               System.Reflection.AssemblyName assemblyName =
                  System.Windows.Application.Current.MainWindow.GetType().Assembly.GetName();

               _Version = assemblyName.Version.ToString();
            }
            return _Version;
         }
      }

      /// <summary>
      /// Gives the latest last-write time among .exe and .dll files in the installation folder, or
      /// DateTime.MinValue if there are none. The extension test is case-sensitive, so a file
      /// ending in ".DLL" is not counted.
      /// </summary>
      public static DateTime VersionDateUTC
      {
         get
         {
            DateTime dt = DateTime.MinValue;
            foreach (var fPath in
                  Directory.GetFiles(InstallationFolderPath).Where(f =>
                  Path.GetExtension(f) == ".exe" ||
                  Path.GetExtension(f) == ".dll"))
            {
               var fileDate = File.GetLastWriteTimeUtc(fPath);
               if (fileDate > dt) dt = fileDate;
            }
            return dt;
         }
      }

      public static string OsVersion
      {
         get
         {
            return OsVersionInfo.OsVersion;
         }
      }

      /// <summary>
      /// The pattern is anchored and uses *, so the whole string must consist of the allowed ASCII
      /// characters and the empty string passes.
      /// </summary>
      public static bool IsValidName(string Value)
      {
         System.Text.RegularExpressions.Regex r =
     new System.Text.RegularExpressions.Regex("^[-a-zA-Z0-9,&.$%#() !?'+]*$");
         var m = r.Match(Value);

         return m.Success;
      }

      /// <summary>
      /// Removes every character outside the set IsValidName allows, so the result passes
      /// IsValidName, e.g. "Café/1" becomes "Caf1".
      /// </summary>
      public static string ToValidName(string Value)
      {
         System.Text.RegularExpressions.Regex r =
            new System.Text.RegularExpressions.Regex("[^-a-zA-Z0-9,&.$%#() !?'+]");

         string s = r.Replace(Value, "");
         return s;
      }

      /// <summary>
      /// Runs on a BackgroundWorker and returns before the work finishes. The work deletes a
      /// desktop shortcut with a fixed name and a DalbeLia folder that sits beside the Temp folder,
      /// inside TempFolderPath's parent. Every failure is ignored.
      /// </summary>
      public static void deleteOldDesktopLink()
      {
         System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
         bw.DoWork += (s, e) =>
         {
            //Delete Desktop Shortcut-----------------------------------------
            string desktopPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            string shortcutPath = System.IO.Path.Combine(desktopPath, "PhotoContest Pro 4.lnk");
            if (File.Exists(shortcutPath))
            {
               try
               {
                  File.Delete(shortcutPath);
               }catch { }
            }

            //Clear out temp folder-------------------------------------------
            string tempPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(TempFolderPath), "DalbeLia");
            if(System.IO.Directory.Exists(tempPath))
            {
               try
               {
                  System.IO.Directory.Delete(tempPath,true);
               }catch { }
            }
         };
         bw.RunWorkerAsync();
      }

   }

   /// <summary>
   /// Lets a view show a pipe-delimited string as a collection and write it back. A null source
   /// becomes an empty collection, and anything that is not a sequence of strings converts back to
   /// an empty string.
   /// </summary>
   public class StringToCollectionConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         return Utils.StringToCollection(value as string ?? string.Empty);
      }

      public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         var coll = value as IEnumerable<string>;
         if (coll == null) return string.Empty;
         return Utils.StringCollectionToString(coll);
      }
   }

   /// <summary>
   /// Convert puts the items one per line and trims the ends of the result. ConvertBack drops
   /// carriage returns, splits on line feeds, trims lines and drops blank ones, so blank items do
   /// not survive a round trip.
   /// </summary>
   public class CollectionToNewLineSeparatedStringConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         StringBuilder sb = new StringBuilder();
         var coll = value as IEnumerable<string>;
         if (coll != null)
         {
            foreach (string s in coll)
               sb.AppendLine(s);
         }
         return sb.ToString().Trim();
      }

      public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         ObservableCollection<string> Coll = new ObservableCollection<string>();
         string ss = value as string ?? string.Empty;
         foreach (var s in ss.Replace("\r", "").Split('\n').Where(val => val.Trim().Length > 0).Select(val => val.Trim()))
            Coll.Add(s);
         return Coll;
      }
   }

   /// <summary>
   /// Only awards with non-empty names are shown. ConvertBack renumbers from the line order, so an
   /// award's value always follows its position in the edited text, not the value it had before.
   /// </summary>
   public class AwardsToNewLineSeparatedStringConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         StringBuilder sb = new StringBuilder();
         var coll = value as IEnumerable<Award>;
         if (coll != null)
         {
            foreach (Award a in coll)
               if(a.AwardName.Length>0) sb.AppendLine(a.AwardName);
         }
         return sb.ToString().Trim();
      }

      public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         ObservableCollection<Award> Coll = new ObservableCollection<Award>();
         string ss = value as string ?? string.Empty;
         // Starting at 0 with a pre-increment gives 1 to the first line, the same numbering as
         // AwardNamesStringToAwards.
         int awardValue = 0;
         foreach (var s in ss.Replace("\r", "").Split('\n').Where(val => val.Trim().Length > 0).Select(val => val.Trim()))
            Coll.Add(new Award { AwardName = s, AwardValue = ++awardValue });
         return Coll;
      }
   }

   /// <summary>
   /// Unspecified values are treated as UTC, and both Unspecified and Utc values are converted to
   /// local time, while Local values are shown as they are. A null or any other type gives an empty
   /// string.
   /// </summary>
   public class NullableUtcDateConverter : IValueConverter
   {
      public object Convert(object value, Type targetType,
         object parameter, System.Globalization.CultureInfo culture)
      {
         if(value is DateTime?)
         {
            DateTime? date = (DateTime?)value;
            if(date.HasValue)
            {
               DateTime dtLocal = date.Value;
               switch(date.Value.Kind)
               {
                  case DateTimeKind.Unspecified:
                     dtLocal = DateTime.SpecifyKind(date.Value, DateTimeKind.Utc).ToLocalTime();
                     break;
                  case DateTimeKind.Utc:
                     dtLocal = date.Value.ToLocalTime();
                     break;
               }

               // The format is a 12-hour clock with an AM/PM designator. ToString without a
               // provider takes the separators and designator from the thread's current culture,
               // not from the culture argument.
               return dtLocal.ToString("MM/dd/yyyy hh:mm:ss tt");
            }
         }else if(value is DateTime)
         {
            DateTime date = (DateTime)value;
            DateTime dtLocal = date;
            switch(date.Kind)
            {
               case DateTimeKind.Unspecified:
                  dtLocal = DateTime.SpecifyKind(date, DateTimeKind.Utc).ToLocalTime();
                  break;
               case DateTimeKind.Utc:
                  dtLocal = date.ToLocalTime();
                  break;
            }

            return dtLocal.ToString("MM/dd/yyyy hh:mm:ss tt");

         }
         return string.Empty;
      }

      public object ConvertBack(object value, Type targetType,
         object parameter, System.Globalization.CultureInfo culture)
      {
         // UnsetValue tells the binding that no value was produced, so edits in the target are
         // never written back to the source.
         return DependencyProperty.UnsetValue;
      }
   }
}
