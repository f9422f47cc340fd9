using System.Collections.Generic;

namespace DalbeLia.Model
{
    /// <summary>
    /// What the program remembers on this computer between runs, kept in AppData.json.
    /// </summary>
    public class AppData
    {
        public string Email { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string OrgName { get; set; } = string.Empty;
        public Notice Notice { get; set; } = new Notice();
        public NoticeWeb NoticeWeb { get; set; } = new NoticeWeb();
        /// <summary>
        /// The server's constants as last fetched or saved.
        /// </summary>
        public List<StartupConstant> StartupConstants { get; set; } = new List<StartupConstant>();
        public string LastNewPictureFolderPath { get; set; } = string.Empty;
        public string LastSaveFolderPath { get; set; } = string.Empty;
        /// <summary>
        /// The zoom dialogs copy from the main window; 1 is unscaled.
        /// </summary>
        public double MainWindowScale { get; set; } = 1.0;
        /// <summary>
        /// The main window's size when it was last closed; 0 before that, when it opens at a
        /// default size.
        /// </summary>
        public double MainWindowWidth { get; set; }
        public double MainWindowHeight { get; set; }
    }
}
