using System;
using System.IO;
using System.Reflection;
using DalbeLia.Model;
using GalaSoft.MvvmLight.Messaging;

namespace DalbeLia.Tests
{
    /// <summary>
    /// Points Utils.DataFolderPath at a fresh temporary folder, so no test writes into the home
    /// folder's data, and gives the test a fresh DataService.ds. It is set directly because the
    /// getter first asks MvvmLight whether a designer runs, which needs WPF. The file paths Utils
    /// caches from the data folder (Orgs.json, Profiles.json ...) are cleared with it, or a test
    /// would write into an earlier test's deleted folder. MvvmLight's Messenger also schedules its
    /// clean-up on WPF's dispatcher, which Mono lacks: it is marked as scheduled already.
    /// </summary>
    public sealed class TempDataFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DalbeLiaTests_" + Guid.NewGuid().ToString("N"));

        public TempDataFolder()
        {
            Directory.CreateDirectory(Path);
            typeof(Utils).GetField("_DataFolderPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path);
            foreach (string cached in new[] { "_PrefsDataPath", "_AppDataPath", "_OrgsDataPath", "_PhotographerClassesDataPath", "_UserProfilesDataPath", "_ErrorLogExceptionsPath" })
                typeof(Utils).GetField(cached, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(DataService).GetField("_ds", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new DataService());
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
