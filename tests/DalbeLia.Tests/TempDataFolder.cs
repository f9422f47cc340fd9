using System;
using System.IO;
using System.Reflection;

namespace DalbeLia.Tests
{
    /// <summary>
    /// Points Utils.DataFolderPath at a fresh temporary folder, so no test writes into the home
    /// folder's data.
    /// </summary>
    public sealed class TempDataFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DalbeLiaTests_" + Guid.NewGuid().ToString("N"));

        public TempDataFolder()
        {
            Directory.CreateDirectory(Path);
            typeof(Utils).GetField("_DataFolderPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path);
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
