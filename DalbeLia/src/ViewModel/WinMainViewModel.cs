/*
 * Acts as the main window's shell: the constructor registers page titles once and subscribes to
 * the messages pages send about busy state, status, progress, errors, titles and navigation.
 * Logging in, from the Loaded or Login command, checks the pair against profiles refreshed from
 * the server or kept on disk. It then builds the menu for that profile, saves the pair, reloads
 * the locally saved contests and only then sets IsLoggedIn. Top-level navigation runs through
 * goToPage, whose navigating flag stops the PageNameMessage handler from starting the same
 * navigation again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DalbeLia.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// The main window: login, the menu of top-level pages, the page shown, and the messages the
    /// pages send to the shell (busy, status, progress, errors, titles, navigation).
    /// </summary>
    public class WinMainViewModel : ViewModelBase
    {
        /// <summary>
        /// Set to the shared DataService.ds in the constructor; profiles, organisations, app data,
        /// contests and the current user and organisation are all read and written through it.
        /// </summary>
        public IDataService dataService { get; private set; }

        /// <summary>
        /// One entry of the menu: a top-level page by its class name.
        /// </summary>
        public class MenuEntry : ObservableObject
        {
            /// <summary>
            /// PageName is the page's class name, which goToPage passes to Nav; Title is the text
            /// PageTitles registers for it.
            /// </summary>
            public string PageName { get; set; }
            public string Title { get; set; }

            public const string IsSelectedPropertyName = "IsSelected";
            private bool _IsSelected = false;
            /// <summary>
            /// The PageNameMessage handler sets this on the entry whose PageName matches the
            /// top-level page shown and clears it on all the others.
            /// </summary>
            public bool IsSelected { get { return _IsSelected; } set { Set(IsSelectedPropertyName, ref _IsSelected, value); } }
        }

        /// <summary>
        /// Menu holds copies of these groups filtered per profile, so a group's Entries can be
        /// shorter than in allMenuGroups.
        /// </summary>
        public class MenuGroup
        {
            public string Header { get; set; }
            public List<MenuEntry> Entries { get; set; }
        }

        /// <summary>
        /// pagesAndTitles must hold an even count of strings, read as page name then title;
        /// ("Logs", "ActivityLogView", "Activity Log") gives one entry with PageName
        /// "ActivityLogView" and Title "Activity Log".
        /// </summary>
        static MenuGroup group(string header, params string[] pagesAndTitles)
        {
            var entries = new List<MenuEntry>();
            for (int i = 0; i < pagesAndTitles.Length; i += 2) entries.Add(new MenuEntry { PageName = pagesAndTitles[i], Title = pagesAndTitles[i + 1] });
            return new MenuGroup { Header = header, Entries = entries };
        }

        /// <summary>
        /// Pages shown inside the contests page, by their class name and title.
        /// </summary>
        static readonly string[] contestPageTitles =
        {
            "ContestInfoView", "Contest Info", "ContestPicturesView", "Contest Pictures", "ScoreContestView", "Score Contest",
            "ReviewContestView", "Review Contest", "ContestReportView", "Contest Report", "ContestWithThumbsReport", "Contest Report with Thumbnails",
            "ContestAwardCertificatesView", "Award Certificates", "ManageClubGalleryView", "Club Gallery", "TransferPicturesToAnotherContestView", "Transfer Pictures",
            "RemoteJudgingAdmin", "Remote Judging"
        };

        /// <summary>
        /// Pages of the menu that only a global admin gets.
        /// </summary>
        static readonly string[] globalAdminPages =
        {
            "EditOrgsView", "ApplicationConstantsView", "ServerTimeInfoCheckView", "ServerPictureCheckView",
            "DataTableRowCountsView", "LogDataCleanup", "ErrorLogView", "RemoteContestsReport"
        };

        /// <summary>
        /// Whether the menu shows the page to the profile: Online Renewals to those that may view
        /// the renewal log, the global admin pages to global admins, every other page to anyone.
        /// </summary>
        static bool isFor(string pageName, UserProfile profile)
        {
            // The global admin check comes first, so a global admin also sees Online Renewals
            // whatever CanViewRenewalLog says.
            if (profile.GlobalAdmin) return true;
            if (pageName == "OnlineRenewalsLogView") return profile.CanViewRenewalLog;
            // A profile that is not a global admin loses, for example, Organizations from "Users
            // and Organizations" and keeps Users and Import Users.
            return !globalAdminPages.Contains(pageName);
        }

        /// <summary>
        /// Builds new groups and entries on each call, so the constructor's title registration and
        /// each login's menu never share MenuEntry objects or their IsSelected state.
        /// </summary>
        static List<MenuGroup> allMenuGroups()
        {
            return new List<MenuGroup>
            {
                group("Contests", "ContestsView", "Contests", "EndOfSeasonContestView", "End of Season Contest",
                    "SaveMultipleContestsAsPackages", "Save Contests as Packages"),
                group("Reports", "SelectedContestsReport", "Selected Contests", "ContestsOnSingleDateView", "Contests on a Date",
                    "PicturesByPhotographerReportView", "Pictures by Photographer", "AllContestsSummaryReportView", "All Contests Summary",
                    "PhotographerListView", "Photographers", "PhotographersByClassView", "Photographers by Class", "ViewPicturesByPhotographer", "View Pictures by Photographer"),
                group("Charts", "AwardsByDateChartView", "Awards by Date", "AwardsByPhotographerChartView", "Awards by Photographer",
                    "AverageScoreByPhotographerChartView", "Average Score by Photographer", "ScoreDistributionChartView", "Score Distribution",
                    "SucessByPhotographerChartView", "Success by Photographer", "NumberOfPicturesByDateChart", "Pictures by Date",
                    "PhotographerPerformanceChart", "Photographer Performance", "AwardDistributionChartView", "Award Distribution"),
                group("Club Gallery", "ClubGalleryInfoViewJS", "Club Gallery Widget", "ShrinkClubGalleryPicturesView", "Shrink Club Gallery Pictures"),
                group("Remote Judging", "EditRemoteJudges", "Remote Judges", "RemoteContestsReport", "Remote Contests"),
                group("Users and Organizations", "EditUserProfilesView", "Users", "EditOrgsView", "Organizations", "ImportBulkUserProfilesView", "Import Users"),
                group("Settings", "PrefsView", "Preferences", "ApplicationConstantsView", "Application Constants", "KeypadSetupView", "Keypads",
                    "EnumerateDisplaysView", "Monitors", "DisplayInfoView", "Display Info"),
                group("Checks", "ServerTimeInfoCheckView", "Server Time", "ServerPictureCheckView", "Server Pictures",
                    "DataTableRowCountsView", "Table Row Counts", "CheckPicturesView", "Local Pictures"),
                group("Logs", "ActivityLogView", "Activity Log", "ErrorLogView", "Error Log", "OnlineRenewalsLogView", "Online Renewals",
                    "UsageView", "Usage", "LogDataCleanup", "Log Cleanup", "PicsSubmittedByDifferentUserView", "Pictures Submitted by Another User"),
            };
        }

        public const string MenuPropertyName = "Menu";
        /// <summary>
        /// Empty until a login succeeds, so the menu shows nothing before that.
        /// </summary>
        private List<MenuGroup> _Menu = new List<MenuGroup>();
        /// <summary>
        /// The menu of the logged-in profile, set at login.
        /// </summary>
        public List<MenuGroup> Menu { get { return _Menu; } private set { Set(MenuPropertyName, ref _Menu, value); } }

        /// <summary>
        /// The preferences, whose server the login panel chooses.
        /// </summary>
        public Prefs Prefs { get { return dataService.GetPrefs(); } }

        public WinMainViewModel()
        {
            dataService = DataService.ds;

            // Uses "ContestsView", the first title registered below, as the sign that the titles
            // are already in place, so a second instance does not add them again.
            if (PageTitles.getTitle("ContestsView") == null)
            {
                foreach (var entry in allMenuGroups().SelectMany(g => g.Entries)) PageTitles.Add(entry.PageName, entry.Title);
                // This page is not in the menu but gets the same title as the menu's Club Gallery
                // Widget page.
                PageTitles.Add("ClubGalleryInfoViewSSL", "Club Gallery Widget");
                // contestPageTitles is read in pairs like the arguments of group: page class name,
                // then title.
                for (int i = 0; i < contestPageTitles.Length; i += 2) PageTitles.Add(contestPageTitles[i], contestPageTitles[i + 1]);
            }

            // Busy messages are counted: Busy, Busy, NotBusy leaves busyCount at 1, so IsBusy
            // stays true until the second NotBusy or a ClearBusy. An extra NotBusy at zero is
            // ignored.
            Messenger.Default.Register<BusyMessage>(this, msg =>
            {
                switch (msg.IsBusy)
                {
                    case BusyMessageEnum.Busy: busyCount++; break;
                    case BusyMessageEnum.NotBusy: if (busyCount > 0) busyCount--; break;
                    case BusyMessageEnum.ClearBusy: busyCount = 0; break;
                }
                IsBusy = busyCount > 0;
            });
            Messenger.Default.Register<StatusMessage>(this, msg => StatusText = msg.Message);
            // Pages send progress from their background workers; the window shows it on the UI thread.
            Messenger.Default.Register<ProgressBarMessage>(this, msg => DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Shifts the range so it starts at zero: Minimum 10, Maximum 60, Value 35 gives
                // ProgressMaximum 50 and ProgressValue 25, and the taskbar gets the same pair.
                ProgressMaximum = msg.Maximum - msg.Minimum;
                ProgressValue = msg.Value - msg.Minimum;
                Messenger.Default.Send(new TaskbarItemInfoMessage(ProgressValue, ProgressMaximum));
            }));
            // Errors can come from any thread; they are shown on the UI dispatcher at Background
            // priority, after the work queued at higher priority.
            Messenger.Default.Register<Exception>(this, ex => DispatcherHelper.UIDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => showException(ex))));
            Messenger.Default.Register<PageNameMessage>(this, msg =>
            {
                // Only top-level pages affect the menu selection and the page shown; deeper pages
                // are ignored here.
                if (msg.PageDepth != PageDepthEnum.TopLevel) return;
                foreach (var entry in Menu.SelectMany(g => g.Entries)) entry.IsSelected = entry.PageName == msg.PageName;
                // A page that goes to a top-level page through Nav itself (the packages page's
                // Cancel, a loaded package) has it shown here.
                if (!navigating && (CurrentPage == null || CurrentPage.GetType().Name != msg.PageName)) goToPage(msg.PageName);
            });
            Messenger.Default.Register<PageTitleMessage>(this, msg =>
            {
                // A null title or subtitle clears the text instead of leaving the previous page's.
                PageTitle = msg.PageTitle ?? string.Empty;
                PageSubTitle = msg.PageSubTitle ?? string.Empty;
            });
            Messenger.Default.Register<GoToTopLevelPageMessage>(this, msg => goToPage(msg.PageName));
            // The window title names the current user and organisation, so it is rebuilt when
            // either of them or the app title changes.
            Messenger.Default.Register<AppTitleMessage>(this, msg => setWindowTitle());
            Messenger.Default.Register<CurrentUserProfileChangedMessage>(this, msg => setWindowTitle());
            Messenger.Default.Register<CurrentOrgChangedMessage>(this, msg => setWindowTitle());

            // Fills the login panel with the e-mail saved at the last successful login.
            AppData appData = dataService.GetAppData();
            LoginEmail = appData.Email;
            setWindowTitle();
        }

        #region Observables

        /// <summary>
        /// Changed only by the BusyMessage handler and never goes below zero.
        /// </summary>
        private int busyCount = 0;

        public const string IsBusyPropertyName = "IsBusy";
        private bool _IsBusy = false;
        public bool IsBusy { get { return _IsBusy; } set { Set(IsBusyPropertyName, ref _IsBusy, value); } }

        public const string StatusTextPropertyName = "StatusText";
        private string _StatusText = string.Empty;
        public string StatusText { get { return _StatusText; } set { Set(StatusTextPropertyName, ref _StatusText, value); } }

        public const string ProgressValuePropertyName = "ProgressValue";
        private double _ProgressValue = 0;
        public double ProgressValue { get { return _ProgressValue; } set { Set(ProgressValuePropertyName, ref _ProgressValue, value); } }

        public const string ProgressMaximumPropertyName = "ProgressMaximum";
        /// <summary>
        /// Starts at 1 so the bar starts empty.
        /// </summary>
        private double _ProgressMaximum = 1;
        public double ProgressMaximum { get { return _ProgressMaximum; } set { Set(ProgressMaximumPropertyName, ref _ProgressMaximum, value); } }

        public const string PageTitlePropertyName = "PageTitle";
        private string _PageTitle = string.Empty;
        public string PageTitle { get { return _PageTitle; } set { Set(PageTitlePropertyName, ref _PageTitle, value); } }

        public const string PageSubTitlePropertyName = "PageSubTitle";
        private string _PageSubTitle = string.Empty;
        public string PageSubTitle { get { return _PageSubTitle; } set { Set(PageSubTitlePropertyName, ref _PageSubTitle, value); } }

        public const string WindowTitlePropertyName = "WindowTitle";
        private string _WindowTitle = string.Empty;
        public string WindowTitle { get { return _WindowTitle; } set { Set(WindowTitlePropertyName, ref _WindowTitle, value); } }

        public const string CurrentPagePropertyName = "CurrentPage";
        private object _CurrentPage = null;
        /// <summary>
        /// The page shown in the window.
        /// </summary>
        public object CurrentPage { get { return _CurrentPage; } set { Set(CurrentPagePropertyName, ref _CurrentPage, value); } }

        public const string IsLoggedInPropertyName = "IsLoggedIn";
        private bool _IsLoggedIn = false;
        public bool IsLoggedIn
        {
            get { return _IsLoggedIn; }
            // ShowLogin is raised only when Set reports that IsLoggedIn actually changed.
            set { if (Set(IsLoggedInPropertyName, ref _IsLoggedIn, value)) RaisePropertyChanged(ShowLoginPropertyName); }
        }

        public const string ShowLoginPropertyName = "ShowLogin";
        public bool ShowLogin { get { return !IsLoggedIn; } }

        public const string LoginEmailPropertyName = "LoginEmail";
        private string _LoginEmail = string.Empty;
        public string LoginEmail { get { return _LoginEmail; } set { Set(LoginEmailPropertyName, ref _LoginEmail, value); } }

        public const string LoginErrorPropertyName = "LoginError";
        private string _LoginError = string.Empty;
        public string LoginError { get { return _LoginError; } set { Set(LoginErrorPropertyName, ref _LoginError, value); } }

        #endregion

        #region Commands
        // Typed ICommand: MvvmLight's RelayCommand needs WPF as soon as a field of its type is
        // loaded, and the login and busy rules are tested without WPF.

        private ICommand _LoadedCommand;
        /// <summary>
        /// Logs in with the pair remembered from the last session, once the window is up.
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                return _LoadedCommand ?? (_LoadedCommand = new RelayCommand(() =>
                {
                    AppData appData = dataService.GetAppData();
                    // Tries nothing when the saved e-mail or password is empty, and does the
                    // start-up work only after a successful login.
                    if (appData.Email.Length != 0 && appData.Password.Length != 0 && login(appData.Email, appData.Password)) startupChores();
                }));
            }
        }

        private ICommand _LoginCommand;
        /// <summary>
        /// The parameter is the PasswordBox holding the password.
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {
                return _LoginCommand ?? (_LoginCommand = new RelayCommand<object>(p =>
                {
                    // Any parameter other than a PasswordBox logs in with an empty password.
                    var passwordBox = p as System.Windows.Controls.PasswordBox;
                    if (login(LoginEmail, passwordBox != null ? passwordBox.Password : string.Empty)) startupChores();
                }));
            }
        }

        private ICommand _RetrievePasswordCommand;
        public ICommand RetrievePasswordCommand
        {
            get
            {
                return _RetrievePasswordCommand ?? (_RetrievePasswordCommand = new RelayCommand(() =>
                {
                    // Opened modally and owned by the main window, starting from the e-mail typed
                    // in the login panel.
                    var win = new WinRetrievePassword(LoginEmail);
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();
                }));
            }
        }

        private ICommand _GoToPageCommand;
        public ICommand GoToPageCommand
        {
            // Disabled until a login succeeds; the parameter is the page's class name.
            get { return _GoToPageCommand ?? (_GoToPageCommand = new RelayCommand<string>(goToPage, p => IsLoggedIn)); }
        }

        private ICommand _OpenDialogCommand;
        /// <summary>
        /// Opens a dialog of the menu: "About", "ChangeUserInfo" or "FocusScreen".
        /// </summary>
        public ICommand OpenDialogCommand
        {
            get
            {
                return _OpenDialogCommand ?? (_OpenDialogCommand = new RelayCommand<string>(p =>
                {
                    Window win = null;
                    switch (p)
                    {
                        case "About": win = new WinAbout(); break;
                        case "ChangeUserInfo": win = new WinChangeUserInfo(dataService.CurrentUserProfile); break;
                        case "FocusScreen": win = new WinFocusScreen(); break;
                    }
                    // Any other parameter opens nothing.
                    if (win == null) return;
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();
                }, p => IsLoggedIn));
            }
        }

        #endregion

        /// <summary>
        /// Checks the pair against the user profiles from the server, or from disk when the server
        /// can't be reached. On success the user and the organisation become current, the pair is
        /// remembered for the next start and the start-up work is done.
        /// </summary>
        public bool login(string email, string password)
        {
            // Only the e-mail is trimmed and later compared case-insensitively; the password must
            // match exactly.
            email = (email ?? string.Empty).Trim();
            LoginError = string.Empty;
            ObservableCollection<UserProfile> diskProfiles = dataService.GetUserProfilesFromDisk();
            ObservableCollection<Organization> diskOrgs = dataService.GetOrgsFromDisk();
            bool serverReached = true;
            try
            {
                var serverProfiles = dataService.GetUserProfilesFromServer();
                // The collections from disk are refilled in place and saved again; a null answer
                // from the server keeps what was on disk.
                if (serverProfiles != null)
                {
                    diskProfiles.Clear();
                    foreach (var p in serverProfiles) diskProfiles.Add(p);
                    dataService.SaveUserProfilesToDisk();
                }
                var serverOrgs = dataService.GetOrgsFromServer();
                if (serverOrgs != null)
                {
                    diskOrgs.Clear();
                    foreach (var o in serverOrgs) diskOrgs.Add(o);
                    dataService.SaveOrgsToDisk();
                }
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
            {
                serverReached = false;
            }

            // The first profile matching both fields wins.
            UserProfile profile = diskProfiles.FirstOrDefault(p => p.Email.ToLower() == email.ToLower() && p.Password == password);
            if (profile == null)
            {
                LoginError = serverReached ? "Wrong e-mail or password." : "Wrong e-mail or password, or the server can't be reached.";
                return false;
            }

            // CurrentOrg becomes null when no organisation carries the profile's OrgName.
            dataService.CurrentOrg = diskOrgs.FirstOrDefault(o => o.OrgName == profile.OrgName);
            dataService.CurrentUserProfile = profile;
            // For a profile that is neither global admin nor allowed the renewal log, Logs keeps
            // Activity Log, Usage and Pictures Submitted by Another User.
            Menu = allMenuGroups().Select(g => new MenuGroup { Header = g.Header, Entries = g.Entries.Where(e => isFor(e.PageName, profile)).ToList() }).ToList();
            // Last login and the OS version are recorded only when the server answered during this
            // login.
            if (serverReached)
            {
                dataService.UpdateLastLogin(profile.UserProfileID);
                dataService.saveOsVersion(profile.UserProfileID, Utils.OsVersion);
            }

            AppData appData = dataService.GetAppData();
            // The profile's own spelling of the e-mail is saved, together with the password as
            // typed, for the next automatic login.
            appData.Email = profile.Email;
            appData.Password = password;
            appData.OrgName = profile.OrgName;
            dataService.SaveAppData();

            // Contests are loaded before IsLoggedIn becomes true, which is what enables the page
            // and dialog commands.
            loadAfterLogin(serverReached);
            IsLoggedIn = true;
            setWindowTitle();
            return true;
        }

        /// <summary>
        /// The start-up constants and the photographer classes from the server, and the contests
        /// saved on this computer.
        /// </summary>
        void loadAfterLogin(bool serverReached)
        {
            if (serverReached)
            {
                // A server failure here only sets the status text; the login still succeeds and
                // the constants already in app data stay.
                try
                {
                    var constants = dataService.GetStartupConstants();
                    if (constants != null) dataService.GetAppData().StartupConstants = constants.ToList();
                    dataService.SavePhotographerClassesToDisk(dataService.GetPhotographerClassesFromServer());
                    dataService.SaveAppData();
                }
                catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
                {
                    StatusText = "Can't connect to server";
                }
            }

            // The cached collection is cleared and refilled in place, one contest per subfolder of
            // the data folder, read by the folder's own name; folders that give no contest are
            // skipped.
            var contests = dataService.GetContestsFromCache();
            contests.Clear();
            foreach (string folder in Directory.GetDirectories(Utils.DataFolderPath))
            {
                Contest contest = Contest.ReadContestFromDisk(Path.GetFileName(folder));
                if (contest != null) contests.Add(contest);
            }
        }

        /// <summary>
        /// The update check and the clean-up of an earlier install, once the window shows a user.
        /// </summary>
        void startupChores()
        {
            Utils.deleteOldDesktopLink();
            try
            {
                // The first argument of getUpdateFromServer is true only when the server's version
                // compares higher than this program's.
                var serverVersion = new ProgramVersionClass();
                serverVersion.setString(dataService.GetVersion());
                var thisVersion = new ProgramVersionClass();
                thisVersion.setString(Utils.Version);
                UpdateUtils.getUpdateFromServer(serverVersion.CompareTo(thisVersion) > 0, false);
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
            { }
        }

        /// <summary>
        /// True only while goToPage is inside Nav.goToPage.
        /// </summary>
        bool navigating = false;

        void goToPage(string pageName)
        {
            // A PageNameMessage sent during Nav.goToPage then only updates the menu selection
            // instead of calling goToPage again.
            navigating = true;
            var page = Nav.goToPage(pageName, PageDepthEnum.TopLevel);
            navigating = false;
            // When Nav returns no page, the page already shown stays.
            if (page != null) CurrentPage = page;
        }

        void setWindowTitle()
        {
            UserProfile profile = dataService.CurrentUserProfile;
            Organization org = dataService.CurrentOrg;
            string title = "DalbeLia";
            // Gives "DalbeLia - full name - organisation name", leaving out each part that is not
            // set yet.
            if (profile != null) title += " - " + profile.FullName;
            if (org != null) title += " - " + org.OrgName;
            WindowTitle = title;
            // DispatcherHelper is set up by App, which derives from WPF's Application; without it
            // (the tests under Mono) there is no App.
            if (DispatcherHelper.UIDispatcher != null) setAppWindowName(title);
        }

        static void setAppWindowName(string title)
        {
            // Copies the same title to App.WindowNameCombined.
            App.WindowNameCombined = title;
        }

        /// <summary>
        /// Shows and reports an error a page sent. The unhandled-exception handler of App sends
        /// the error it shows and reports itself, so one shown by it is skipped.
        /// </summary>
        void showException(Exception ex)
        {
            string text = ex.ToExpandedString();
            // The expanded text identifies the error: if a popup already shows that text, as after
            // App's own handler, the error is neither logged nor shown again.
            if (Application.Current.Windows.OfType<WinPopupMessage>().Any(w => w.Message == text)) return;
            Log.LogException("Error", ex);
            WinPopupMessage.Show(text, WinPopupButtons.Close, "Error Report  (automatically sent to the administrator)");
        }
    }
}
