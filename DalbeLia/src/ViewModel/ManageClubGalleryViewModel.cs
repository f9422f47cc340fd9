/*
 * Drives a screen that publishes judged contest pictures to a server-side club gallery and reports
 * on gallery storage. Pictures of the data service's current contest are read from disk and
 * grouped by score into ScoreList, and the selected groups become clubPictures rows that the user
 * can tick, categorise and upload. Server calls run on a BackgroundWorker or Task.Run, each
 * opening ServiceClient.client in a using block, and failures are reported through Messenger as an
 * exception plus a status message. loadUsages fills the quota and usage fields that startUpload
 * needs before it sends anything, and createChart draws only after ChartLoadedCommand has supplied
 * the chart.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using peltefen;
using DalbeLia.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Text;
using System.Collections.ObjectModel;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// Keeps all screen state in bindable properties. Some setters have side effects
    /// (currentContest, ClubCategoryNames, CategorySetAll and ClubGalleryOrgName reload or rewrite
    /// other state), so assigning them from code does the same work as a binding would.
    /// </summary>
    public class ManageClubGalleryViewModel : ViewModelBase
    {
        /// <summary>
        /// Taken from DataService.ds in the constructor; it supplies the current org, contest, user
        /// profile, preferences and app data that the methods below read.
        /// </summary>
        private readonly IDataService dataService;

        /// <summary>
        /// Stays null until ChartLoadedCommand hands one in; createChart fetches data regardless
        /// but only draws bars while this is set.
        /// </summary>
        jmChart chart = null;

        /// <summary>
        /// Set by loadClubCategories to whether the category list arrived; it is the only
        /// CanExecute condition of StartUploadCommand.
        /// </summary>
        private bool isReady = false;
        /// <summary>
        /// Filled by loadUsages on success, together with clubFileSizeUsages; startUpload refuses
        /// to run while either is null.
        /// </summary>
        List<ClubQuotaMb> ClubQuotas = null;
        /// <summary>
        /// Keeps every org's usage row, unlike the filtered fileSpaceUsages, so the quota check in
        /// startUpload can find the current org even when the table hides it.
        /// </summary>
        ObservableCollection<ClubFileSizeUsage> clubFileSizeUsages = null;     

        #region Properties

        public const string isGlobalAdminPropertyName = "isGlobalAdmin";
        private bool _isGlobalAdmin = false;
        /// <summary>
        /// Every property below follows one pattern: if the setter receives the stored value it
        /// returns at once; otherwise it raises PropertyChanging, stores the value and raises
        /// PropertyChanged. Collections compare by reference, so a new collection with the same
        /// items still notifies. In design mode this property reads true so admin-only parts show
        /// in the designer.
        /// </summary>
        public bool isGlobalAdmin
        {
            get { return IsInDesignMode ? true : _isGlobalAdmin; }

            set
            {
                if (_isGlobalAdmin == value) return;
                RaisePropertyChanging(isGlobalAdminPropertyName);
                _isGlobalAdmin = value;
                RaisePropertyChanged(isGlobalAdminPropertyName);
            }
        }

        public const string currentContestPropertyName = "currentContest";
        private Contest _currentContest = null;
        public Contest currentContest
        {
            get
            {
                return _currentContest;
            }
            set
            {
                if (_currentContest == value) return;
                RaisePropertyChanging(currentContestPropertyName);
                _currentContest = value;
                RaisePropertyChanged(currentContestPropertyName);
                // Any real change reloads the picture lists. loadPictures reads the contest from
                // the data service, not from this property, so callers assign the property from
                // that same source.
                loadPictures();
            }
        }

        public const string clubPicturesPropertyName = "clubPictures";
        /// <summary>
        /// Starts as an empty collection rather than null, so the CanExecute checks on Count and
        /// the Clear in loadClubPictures work before any load.
        /// </summary>
        private ObservableCollection<ClubPicture> _clubPictures = new ObservableCollection<ClubPicture>();
        public ObservableCollection<ClubPicture> clubPictures
        {
            get { return _clubPictures; }

            set
            {
                if (_clubPictures == value) return;
                RaisePropertyChanging(clubPicturesPropertyName);
                _clubPictures = value;
                RaisePropertyChanged(clubPicturesPropertyName);
            }
        }


        public const string clubContestsOnServerPropertyName = "clubContestsOnServer";
        private ObservableCollection<Contest> _clubContestsOnServer = null;
        public ObservableCollection<Contest> clubContestsOnServer
        {
            get { return _clubContestsOnServer; }

            set
            {
                if (_clubContestsOnServer == value) return;
                RaisePropertyChanging(clubContestsOnServerPropertyName);
                _clubContestsOnServer = value;
                RaisePropertyChanged(clubContestsOnServerPropertyName);
            }
        }

        public const string ScoreListPropertyName = "ScoreList";
        private List<ScoreWithPictures> _ScoreList = null;
        /// <summary>
        /// Score groups built by loadPictures, in score order; each entry's isSelected decides
        /// whether its pictures become clubPictures rows. It is null when there is no current
        /// contest, and the commands below check for that.
        /// </summary>
        public List<ScoreWithPictures> ScoreList
        {
            get { return _ScoreList; }

            set
            {
                if (_ScoreList == value) return;
                RaisePropertyChanging(ScoreListPropertyName);
                _ScoreList = value;
                RaisePropertyChanged(ScoreListPropertyName);
            }
        }

        public const string ClubCategoryNamesPropertyName = "ClubCategoryNames";
        private ObservableCollection<string> _ClubCategoryNames = null;

        public ObservableCollection<string> ClubCategoryNames
        {
            get
            {
                return _ClubCategoryNames;
            }

            set
            {
                if (_ClubCategoryNames == value) return;
                RaisePropertyChanging(ClubCategoryNamesPropertyName);
                _ClubCategoryNames = value;
                RaisePropertyChanged(ClubCategoryNamesPropertyName);
                // Whenever the list changes, a copy is made with an empty string at index 0, so
                // pickers bound to ClubCategoryNamesWithEmpty can offer "no category". For the
                // list {"Nature", "People"} the copy is {"", "Nature", "People"}.
                ClubCategoryNamesWithEmpty = new ObservableCollection<string>(value);
                ClubCategoryNamesWithEmpty.Insert(0, string.Empty);
            }
        }

        public const string ClubCategoryNamesWithEmptyPropertyName = "ClubCategoryNamesWithEmpty";
        private ObservableCollection<string> _ClubCategoryNamesWithEmpty = null;
        public ObservableCollection<string> ClubCategoryNamesWithEmpty
        {
            get
            {
                return _ClubCategoryNamesWithEmpty;
            }

            set
            {
                if (_ClubCategoryNamesWithEmpty == value) return;
                RaisePropertyChanging(ClubCategoryNamesWithEmptyPropertyName);
                _ClubCategoryNamesWithEmpty = value;
                RaisePropertyChanged(ClubCategoryNamesWithEmptyPropertyName);
            }
        }


        public const string CategorySetAllPropertyName = "CategorySetAll";
        private string _CategorySetAll = null;
        public string CategorySetAll
        {
            get { return _CategorySetAll; }
            set
            {
                if (_CategorySetAll == value) return;
                RaisePropertyChanging(CategorySetAllPropertyName);
                _CategorySetAll = value;
                RaisePropertyChanged(CategorySetAllPropertyName);
                // Choosing an entry stamps it onto the Category of every clubPictures row and
                // overwrites per-row choices. This is skipped while the picker holds only the
                // inserted empty entry or categories haven't loaded. Null is written as an empty
                // string.
                if (ClubCategoryNamesWithEmpty != null && ClubCategoryNamesWithEmpty.Count > 1)
                {
                    string vv = value ?? string.Empty;
                    foreach (var p in this.clubPictures) p.Category = vv;
                }
            }
        }

        public const string ContestNamePropertyName = "ContestName";
        private string _ContestName = string.Empty;

        public string ContestName
        {
            get
            {
                return _ContestName;
            }

            set
            {
                if (_ContestName == value) return;
                RaisePropertyChanging(ContestNamePropertyName);
                _ContestName = value;
                RaisePropertyChanged(ContestNamePropertyName);
            }
        }

        public const string UploadTotalPictureCountPropertyName = "UploadTotalPictureCount";
        private int _UploadTotalPictureCount = 0;
        public int UploadTotalPictureCount
        {
            get
            {
                return _UploadTotalPictureCount;
            }

            set
            {
                if (_UploadTotalPictureCount == value) return;
                RaisePropertyChanging(UploadTotalPictureCountPropertyName);
                _UploadTotalPictureCount = value;
                RaisePropertyChanged(UploadTotalPictureCountPropertyName);
            }
        }

        public const string WinningPictureCountPropertyName = "WinningPictureCount";
        private int _WinningPictureCount = 0;
        public int WinningPictureCount
        {
            get
            {
                return _WinningPictureCount;
            }

            set
            {
                if (_WinningPictureCount == value) return;
                RaisePropertyChanging(WinningPictureCountPropertyName);
                _WinningPictureCount = value;
                RaisePropertyChanged(WinningPictureCountPropertyName);
            }
        }
        public const string pListPropertyName = "pList";
        private ObservableCollection<Picture> _pList = null;
        /// <summary>
        /// Pictures of the current contest as read from disk; startUpload also uses a non-empty
        /// list as the condition for building report data.
        /// </summary>
        public ObservableCollection<Picture> pList
        {
            get
            {
                return _pList;
            }

            set
            {
                if (_pList == value) return;
                RaisePropertyChanging(pListPropertyName);
                _pList = value;
                RaisePropertyChanged(pListPropertyName);
            }
        }

        public const string ClubPictureToHighlightPropertyName = "ClubPictureToHighlight";
        private ClubPicture _ClubPictureToHighlight = null;
        public ClubPicture ClubPictureToHighlight
        {
            get { return _ClubPictureToHighlight; }

            set
            {
                if (_ClubPictureToHighlight == value) return;
                RaisePropertyChanging(ClubPictureToHighlightPropertyName);
                _ClubPictureToHighlight = value;
                RaisePropertyChanged(ClubPictureToHighlightPropertyName);
            }
        }

        public const string TotalPictureCountPropertyName = "TotalPictureCount";
        private int _TotalPictureCount = 0;
        /// <summary>
        /// The sum for the user profile's own org only, computed when loadUsages completes.
        /// </summary>
        public int TotalPictureCount
        {
            get
            {
                return _TotalPictureCount;
            }

            set
            {
                if (_TotalPictureCount == value) return;
                RaisePropertyChanging(TotalPictureCountPropertyName);
                _TotalPictureCount = value;
                RaisePropertyChanged(TotalPictureCountPropertyName);
            }
        }

        public const string TotalFileUsagePropertyName = "TotalFileUsage";
        private long _TotalFileUsage = 0;
        /// <summary>
        /// Whole megabytes (1,000,000 bytes each) used by the user profile's own org, set by
        /// loadUsages.
        /// </summary>
        public long TotalFileUsage
        {
            get
            {
                return _TotalFileUsage;
            }

            set
            {
                if (_TotalFileUsage == value) return;
                RaisePropertyChanging(TotalFileUsagePropertyName);
                _TotalFileUsage = value;
                RaisePropertyChanged(TotalFileUsagePropertyName);
            }
        }

        public const string AveragePictureSizePropertyName = "AveragePictureSize";
        private int _AveragePictureSize = 0;
        /// <summary>
        /// In bytes; derived in loadUsages from the per-org averages.
        /// </summary>
        public int AveragePictureSize
        {
            get
            {
                return _AveragePictureSize;
            }

            set
            {
                if (_AveragePictureSize == value) return;
                RaisePropertyChanging(AveragePictureSizePropertyName);
                _AveragePictureSize = value;
                RaisePropertyChanged(AveragePictureSizePropertyName);
            }
        }

        public const string fileSpaceUsagesPropertyName = "fileSpaceUsages";
        private ObservableCollection<ClubFileSizeUsage> _fileSpaceUsages = null;
        /// <summary>
        /// Rows shown in the usage table: every org for a global admin, otherwise only the user's
        /// org, sorted by org name.
        /// </summary>
        public ObservableCollection<ClubFileSizeUsage> fileSpaceUsages
        {
            get { return _fileSpaceUsages; }

            set
            {
                if (_fileSpaceUsages == value) return;
                RaisePropertyChanging(fileSpaceUsagesPropertyName);
                _fileSpaceUsages = value;
                RaisePropertyChanged(fileSpaceUsagesPropertyName);
            }
        }

        public const string selectedFileSpaceUsagePropertyName = "selectedFileSpaceUsage";
        private ClubFileSizeUsage _selectedFileSpaceUsage = null;
        public ClubFileSizeUsage selectedFileSpaceUsage
        {
            get { return _selectedFileSpaceUsage; }

            set
            {
                if (_selectedFileSpaceUsage == value) return;
                RaisePropertyChanging(selectedFileSpaceUsagePropertyName);
                _selectedFileSpaceUsage = value;
                RaisePropertyChanged(selectedFileSpaceUsagePropertyName);
            }
        }

        public const string ClubGalleryOrgNamePropertyName = "ClubGalleryOrgName";
        private string _ClubGalleryOrgName = string.Empty;

        public string ClubGalleryOrgName
        {
            get
            {
                return _ClubGalleryOrgName;
            }

            set
            {
                if (_ClubGalleryOrgName == value) return;
                RaisePropertyChanging(ClubGalleryOrgNamePropertyName);
                _ClubGalleryOrgName = value;
                RaisePropertyChanged(ClubGalleryOrgNamePropertyName);
                // Each change refetches that org's gallery pictures and redraws the chart. The
                // equality guard above keeps a repeated assignment of the same name from fetching
                // twice.
                createChart();
            }
        }

        public const string ClubGalleryOrgNamesPropertyName = "ClubGalleryOrgNames";
        private ObservableCollection<string> _ClubGalleryOrgNames = null;

        /// <summary>
        /// Sorted org names from loadClubOrgs, used to choose which org's gallery is charted.
        /// </summary>
        public ObservableCollection<string> ClubGalleryOrgNames
        {
            get
            {
                return _ClubGalleryOrgNames;
            }

            set
            {
                if (_ClubGalleryOrgNames == value) return;
                RaisePropertyChanging(ClubGalleryOrgNamesPropertyName);
                _ClubGalleryOrgNames = value;
                RaisePropertyChanged(ClubGalleryOrgNamesPropertyName);
            }
        }
        public const string ClubGalleryPicturesPropertyName = "ClubGalleryPictures";
        private ObservableCollection<ClubPicture> _ClubGalleryPictures = null;


        public ObservableCollection<ClubPicture> ClubGalleryPictures
        {
            get
            {
                return _ClubGalleryPictures;
            }

            set
            {
                if (_ClubGalleryPictures == value) return;
                RaisePropertyChanging(ClubGalleryPicturesPropertyName);
                _ClubGalleryPictures = value;
                RaisePropertyChanged(ClubGalleryPicturesPropertyName);
            }
        }


        public const string orgNamePropertyName = "orgName";
        private string _orgName = string.Empty;


        /// <summary>
        /// Filled from the user profile when the view raises LoadedCommand.
        /// </summary>
        public string orgName
        {
            get
            {
                return _orgName;
            }

            set
            {
                if (_orgName == value) return;
                RaisePropertyChanging(orgNamePropertyName);
                _orgName = value;
                RaisePropertyChanged(orgNamePropertyName);
            }
        }


        public const string shrinkPicturesOnUploadPropertyName = "shrinkPicturesOnUpload";
        private bool _shrinkPicturesOnUpload = true;


        /// <summary>
        /// Defaults to true. When set, both the quota estimate and the actual upload pass each
        /// picture through shrinkPicture, so the estimated and sent sizes match.
        /// </summary>
        public bool shrinkPicturesOnUpload
        {
            get
            {
                return _shrinkPicturesOnUpload;
            }

            set
            {
                if (_shrinkPicturesOnUpload == value) return;
                RaisePropertyChanging(shrinkPicturesOnUploadPropertyName);
                _shrinkPicturesOnUpload = value;
                RaisePropertyChanged(shrinkPicturesOnUploadPropertyName);
            }
        }

        #endregion Properties

        #region Commands

        private RelayCommand _LoadedCommand;

        /// <summary>
        /// Gets the LoadedCommand.
        /// </summary>
        public RelayCommand LoadedCommand
        {
            // Each command is created on first read and cached in its backing field, so every
            // binding gets the same instance.
            get
            {
                return _LoadedCommand
                    ?? (_LoadedCommand = new RelayCommand(
                    () =>
                {
                    this.orgName = this.dataService.CurrentUserProfile.OrgName;
                }));
            }
        }

        private RelayCommand<ClubPicture> _SetClubPictureToHighlight;

        /// <summary>
        /// Gets the SetClubPictureToHighlight.
        /// </summary>
        public RelayCommand<ClubPicture> SetClubPictureToHighlight
        {
            get
            {
                return _SetClubPictureToHighlight
                    ?? (_SetClubPictureToHighlight = new RelayCommand<ClubPicture>(
                    (ClubPicture p) =>
                    {
                        this.ClubPictureToHighlight = p;
                    }));
            }
        }

        private RelayCommand _SaveCategoriesCommand;

        /// <summary>
        /// Gets the SaveCategoriesCommand.
        /// </summary>
        public RelayCommand SaveCategoriesCommand
        {
            get
            {
                return _SaveCategoriesCommand
                    ?? (_SaveCategoriesCommand = new RelayCommand(
                    () =>
{
    // Pushes the whole current ClubCategoryNames list to the server.
    saveCategories();
}));
            }
        }

        private RelayCommand _LoadClubPicturesCommand;

        /// <summary>
        /// Gets the LoadClubPicturesCommand.
        /// </summary>
        public RelayCommand LoadClubPicturesCommand
        {
            get
            {
                return _LoadClubPicturesCommand
                    ?? (_LoadClubPicturesCommand = new RelayCommand(
                    () =>
{
    // Rebuilds clubPictures from the current isSelected flags of the score groups, which discards
    // per-row upload ticks and category choices.
    loadClubPictures();
}));
            }
        }


        private RelayCommand _CheckAwardsCommand;

        /// <summary>
        /// Gets the CheckAwardsCommand.
        /// </summary>
        public RelayCommand CheckAwardsCommand
        {
            get
            {
                return _CheckAwardsCommand
                    ?? (_CheckAwardsCommand = new RelayCommand(
                    () =>
                {
                    if (ScoreList != null)
                    {
                        foreach (var p in ScoreList)
                        {
                            // Selects groups whose score carries a non-empty award name other than
                            // "Disqualified". The initial selection in loadPictures includes
                            // disqualified groups, so this narrows it. Groups are only flagged
                            // here; clubPictures changes when LoadClubPicturesCommand runs.
                            p.isSelected = (p.score.Award.AwardName.Length != 0 && p.score.Award.AwardName != "Disqualified") ? true : false;
                        }
                    }
                }));
            }
        }

        private RelayCommand _CheckAllCommand;


        public RelayCommand CheckAllCommand
        {
            get
            {
                return _CheckAllCommand
                    ?? (_CheckAllCommand = new RelayCommand(
                    () =>
                    {
                        // Like the command after it, this only flags groups and does nothing while
                        // ScoreList is null.
                        if (ScoreList != null)
                        {
                            foreach (var p in ScoreList)
                            {
                                p.isSelected = true;
                            }
                        }
                    }));
            }
        }

        private RelayCommand _ClearAllCommand;

        /// <summary>
        /// Gets the ClearAllCommand.
        /// </summary>
        public RelayCommand ClearAllCommand
        {
            get
            {
                return _ClearAllCommand
                    ?? (_ClearAllCommand = new RelayCommand(
                    () =>
                    {
                        if (ScoreList != null)
                        {
                            foreach (var p in ScoreList)
                            {
                                p.isSelected = false;
                            }
                        }
                    }));
            }
        }

        private RelayCommand<string> _GoToGalleryURLCommand;

        /// <summary>
        /// Gets the GoToGalleryURLCommand.
        /// </summary>
        public RelayCommand<string> GoToGalleryURLCommand
        {
            get
            {
                return _GoToGalleryURLCommand
                    ?? (_GoToGalleryURLCommand = new RelayCommand<string>(
                    (string p) =>
{
    // The string parameter is handed unchanged to Process.Start, which opens it through the shell.
    System.Diagnostics.Process.Start(p);
}));
            }
        }

        private RelayCommand _ClearAllPicturesCommand;

        /// <summary>
        /// Gets the ClearAllPicturesCommand.
        /// </summary>
        public RelayCommand ClearAllPicturesCommand
        {
            get
            {
                return _ClearAllPicturesCommand
                    ?? (_ClearAllPicturesCommand = new RelayCommand(
                    () =>
{
    // CanExecute is false while there are no rows. Only the upload flag changes; the rows stay.
    foreach (var p in this.clubPictures)
    {
        p.upload = false;
    }
}, () => { return this.clubPictures.Count != 0; }));
            }
        }

        private RelayCommand _CheckAllPicturesCommand;

        /// <summary>
        /// Gets the CheckAllPicturesCommand.
        /// </summary>
        public RelayCommand CheckAllPicturesCommand
        {
            get
            {
                return _CheckAllPicturesCommand
                    ?? (_CheckAllPicturesCommand = new RelayCommand(
                    () =>
{
    foreach (var p in this.clubPictures)
    {
        p.upload = true;
    }
}, () => { return this.clubPictures.Count != 0; }));
            }
        }

        private RelayCommand _StartUploadCommand;

        /// <summary>
        /// Gets the StartUploadCommand.
        /// </summary>
        public RelayCommand StartUploadCommand
        {
            get
            {
                return _StartUploadCommand
                    ?? (_StartUploadCommand = new RelayCommand(
                    () =>
                    {
                        // Enabled only once loadClubCategories has fetched categories; startUpload
                        // itself also waits for usage data.
                        startUpload();
                    }, () => { return true == this.isReady; }));
            }
        }

        private RelayCommand<Contest> _DeleteClubContestCommand;

        public RelayCommand<Contest> DeleteClubContestCommand
        {
            get
            {
                return _DeleteClubContestCommand
                    ?? (_DeleteClubContestCommand = new RelayCommand<Contest>(
                    (Contest p) =>
                    {
                        // Asks the server to remove the given contest from the current org's
                        // gallery, then reloads contests and usages.
                        deleteClubContest(p);
                    }));
            }
        }

        private RelayCommand<jmChart> _ChartLoadedCommand;
        public RelayCommand<jmChart> ChartLoadedCommand
        {
            get
            {
                return _ChartLoadedCommand
                    ?? (_ChartLoadedCommand = new RelayCommand<jmChart>(
                    (jmChart p) =>
                    {
                        // Keeps the chart the view created and applies the tooltip duration from
                        // preferences. It then draws at once, because a fetch started earlier
                        // would have found no chart and drawn nothing.
                        this.chart = p;
                        this.chart.ToolTipDurationMS = this.dataService.GetPrefs().ChartToolTipDurationMS;
                        createChart();
                    }));
            }
        }


        #endregion Commands

        #region Constructors

        public ManageClubGalleryViewModel()
        {
            // The data service is taken before the design-mode check so the field is set in both
            // modes; in design mode nothing loads.
            this.dataService = DataService.ds;
            if (IsInDesignMode)
            {
                // Code runs in Blend --> create design time data.
                return;
            }

            this.isGlobalAdmin = this.dataService.CurrentUserProfile.GlobalAdmin;
            // When the data service has no current contest, the setter exits early because the
            // field is already null, so the explicit loadPictures call below is what resets the
            // picture state in that case.
            currentContest = this.dataService.CurrentContest;

            // Register for this message
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<CurrentContestChangedMessage>(this, (msg) =>
            {
                this.currentContest = this.dataService.CurrentContest;
                // On a contest change the pictures reload through the setter, and the
                // category-for-all picker returns to entry 0, the empty string; while no real
                // categories exist it becomes null.
                this.CategorySetAll = (null != this.ClubCategoryNamesWithEmpty && this.ClubCategoryNamesWithEmpty.Count > 1) ? this.ClubCategoryNamesWithEmpty[0] : null;

            });
            // Contests, categories, usages and org names are fetched in the background and may
            // finish in any order. loadPictures reads from disk and completes before the next call
            // starts.
            loadClubContests();
            loadClubCategories();
            loadPictures();
            loadUsages();

            loadClubOrgs();
        }
        #endregion Constructors

        /// <summary>
        /// LoadClubOrgs
        /// </summary>
        private void loadClubOrgs()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            // The worker fetches org names and sorts them with the default string comparer. A
            // failure is stored as the Result instead of being thrown, and RunWorkerCompleted
            // tells the two cases apart by type.
            var bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                using (var client = ServiceClient.client)
                {
                    try
                    {
                        var stringArray = Utils.ser.Deserialize<string[]>(client.GetClubOrgNamesJson(XferKey.GenKey()));
                        e.Result = stringArray.OrderBy(ss => ss).ToArray();
                    }
                    catch (Exception ex)
                    {
                        e.Result = ex;
                    }
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                if (e.Result is Exception)
                {
                    var ex = (Exception)e.Result;
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(ex);
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                }
                else
                {
                    // The list is bound before the selection so the current org's name is among
                    // the choices when it is selected.
                    ClubGalleryOrgNames = new ObservableCollection<string>((string[])e.Result);
                    ClubGalleryOrgName = this.dataService.CurrentOrg.OrgName;
                }
            };
            bw.RunWorkerAsync(this.dataService.CurrentOrg.OrgName);

            // The chart org is set now, without waiting for the name list, so the current org's
            // chart starts loading at once. The later assignment in RunWorkerCompleted is then a
            // no-op unless the org changed.
            this.ClubGalleryOrgName = this.dataService.CurrentOrg.OrgName;


            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
        }


        private void loadClubContests()
        {
            // Fetches the contests already published to the current org's gallery. The else-if
            // assigns only a real collection, so a null deserialization leaves the previous list
            // in place.
            var bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                using (var client = ServiceClient.client)
                {
                    try
                    {
                        e.Result = Utils.ser.Deserialize<ObservableCollection<Contest>>(client.GetClubContestsJson(XferKey.GenKey(), this.dataService.CurrentOrg.OrgName));
                    }
                    catch (Exception ex)
                    {
                        e.Result = ex;
                    }
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                if (e.Result is Exception)
                {
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send((Exception)e.Result);
                }
                else if (e.Result is ObservableCollection<Contest>)
                {
                    clubContestsOnServer = (ObservableCollection<Contest>)e.Result;
                }
            };
            bw.RunWorkerAsync();
        }




        private async void loadClubCategories()
        {

            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            // The request runs on the thread pool, and errors are caught there and reported
            // through Messenger, with the lambda returning null instead. The property is assigned
            // after the await, once the request has ended.
            this.ClubCategoryNames = await Task.Run(() =>
            {
                using (var client = ServiceClient.client)
                {
                    try
                    {
                        return new ObservableCollection<string>(client.GetClubPictureCategories(XferKey.GenKey(), this.dataService.CurrentOrg.OrgName));
                    }
                    catch (Exception ex)
                    {
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(ex);
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                        return null;
                    }
                }
            });
            // isReady turns true only after a successful fetch, and that is what enables
            // StartUploadCommand.
            this.isReady = (null != this.ClubCategoryNames);
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
        }

        private void loadPictures()
        {
            // Rebuilds pList, the counts and ScoreList from the data service's current contest,
            // then rebuilds clubPictures. With no contest everything is cleared and clubPictures
            // ends empty.
            Contest contest = this.dataService.CurrentContest;
            if (null != contest)
            {
                // Pictures come from local disk, keyed by contest ID, not from the server.
                this.pList = new ObservableCollection<Picture>(Picture.GetPicturesFromDisk(this.dataService.CurrentContest.ContestID));
                this.ContestName = contest.ContestName;

                this.UploadTotalPictureCount = this.pList.Count;
                // A winning picture is one whose award name is non-empty, which includes an award
                // named "Disqualified".
                this.WinningPictureCount = this.pList.Where(p => p.Score.Award.AwardName.Length != 0).Count();

                // score (judge) list
                int score_sort_index = 0;
                this.ScoreList = new List<ScoreWithPictures>();
                // Pictures are walked in score order and merged into groups whose ToShortString
                // texts match. Each new group gets the next sort number, starting at 1. For scores
                // ordered A, A, B the list gets group A (order 1, two pictures) and group B (order
                // 2, one picture). A group starts selected when its first picture has an award.
                foreach (var pict in this.pList.OrderBy(p => p.Score))
                {
                    // A linear search of the groups built so far, so pictures with equal short
                    // strings join one group even when they aren't adjacent in the sort.
                    var thisScoreWithPictures = this.ScoreList.Where(s => s.score.ToShortString() == pict.Score.ToShortString()).FirstOrDefault();
                    if (null == thisScoreWithPictures)
                    {
                        thisScoreWithPictures = new ScoreWithPictures() { score = pict.Score, scoreSortOrder = ++score_sort_index, isSelected = (pict.Score.Award.AwardName.Length != 0) ? true : false };
                        this.ScoreList.Add(thisScoreWithPictures);
                    }
                    thisScoreWithPictures.pictures.Add(pict);
                }

            }
            else
            {
                this.pList = null;
                this.ContestName = string.Empty;
                this.UploadTotalPictureCount = this.WinningPictureCount = 0;
                this.ScoreList = null;
            }
            // Runs in both branches, so clubPictures always follows the new ScoreList.
            loadClubPictures();
        }

        private void loadClubPictures()
        {
            // The old collection is emptied before it is replaced, so anything still bound to it
            // sees it clear.
            this.clubPictures.Clear();
            List<ClubPicture> cps = new List<ClubPicture>();
            if (null != ScoreList)
            {
                foreach (var c in ScoreList)
                {
                    // Only selected groups contribute. Within each group pictures go in title
                    // order, and the group's sort number is also written back onto the disk
                    // Picture.
                    if (c.isSelected)
                    {
                        foreach (var p in c.pictures.OrderBy(pp => pp.Title))
                        {
                            p.ScoreSortOrder = c.scoreSortOrder;
                            // Each row starts with an empty category and the current user as
                            // poster. PostedDateTimeUTC falls back to the current UTC time when
                            // the picture has no saved time.
                            ClubPicture cp = new ClubPicture()
                            {
                                PictureID = p.PictureID,
                                ContestID = this.dataService.CurrentContest.ContestID,
                                OrgName = p.OrgName,
                                Title = p.Title,
                                Category = string.Empty,
                                PhotographerFirstName = p.PhotographerFirstName,
                                PhotographerLastName = p.PhotographerLastName,
                                PhotographerOrgName = p.OrgName,
                                ContestName = this.dataService.CurrentContest.ContestName,
                                ContestDateNumber = this.dataService.CurrentContest.ContestDateNumber,
                                ScoreString = p.Score.ToShortString(),
                                ScoreSortOrder = p.ScoreSortOrder,
                                PostedDateTimeUTC = (p.SavedAtUTC == null) ? DateTime.UtcNow : p.SavedAtUTC.Value,
                                PostedByFullName = this.dataService.CurrentUserProfile.FullName,
                            };
                            // Every new row is ticked for upload by default.
                            cp.upload = true;
                            cps.Add(cp);
                        }
                    }
                }
            }
            // Final order is group sort number, then title, for example group 1 "Beach", group 1
            // "Fog", then group 2 "Anchor".
            clubPictures = new ObservableCollection<ClubPicture>(cps.OrderBy(cc => cc.ScoreSortOrder).ThenBy(cc => cc.Title));
        }

        private void createChart()
        {
            var bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                // The org name arrives as the worker argument, so a later change of
                // ClubGalleryOrgName does not alter a fetch already running.
                string orgname = (string)e.Argument;
                try
                {
                    using (var client = ServiceClient.client)
                    {
                        var x = Utils.ser.Deserialize<List<ClubPicture>>(client.GetClubPicturesJson(XferKey.GenKey(), orgname));
                        e.Result = x;
                    }
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };

            bw.RunWorkerCompleted += (s, e) =>
            {
                // A failed fetch or a missing chart leaves the chart as it is, and no message is
                // sent.
                if (e.Result is Exception || null == this.chart)
                {
                }
                else
                {
                    this.chart.Bars.Clear();
                    List<ClubPicture> list = (List<ClubPicture>)e.Result;
                    // Pictures are sorted by last name, then first name, and grouped by full name.
                    // Grouping keeps first-appearance order, so the bars follow surname order.
                    var pairs =
                        from cp in list.OrderBy(cp => cp.PhotographerLastName).ThenBy(cp => cp.PhotographerFirstName) group cp by cp.PhotographerFullName;
                    foreach (var p in pairs)
                    {
                        var bar = new Bar() { BarLabel = p.Key };

                        StringBuilder sb = new StringBuilder();
                        // The tooltip starts with a header such as "<full name> 3 Pictures", then
                        // has one line per picture with the contest name and quoted title. Trim
                        // drops the final line break, and YValue is the same count.
                        sb.AppendLine(p.Key + " " + p.Count().ToString() + " Pictures");
                        foreach (var c in p)
                        {
                            sb.AppendLine(c.ContestName + "  \"" + c.Title + "\"");
                        }
                        bar.DataPoints.Add(new DataPoint()
                        {
                            ToolTip = sb.ToString().Trim(),
                            YValue = p.Count()
                        });
                        this.chart.Bars.Add(bar);
                    }
                    // Refresh is called once, after all bars are added.
                    this.chart.Refresh();
                }
            };
            bw.RunWorkerAsync(this.ClubGalleryOrgName);
        }

        private void startUpload()
        {
            // Quota data comes only from loadUsages; until that succeeds the upload is refused
            // with a status message.
            if (null == ClubQuotas || null == this.clubFileSizeUsages)
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage("Club Gallery usage hasn't loaded yet"));
                return;
            }
            // check if we have exceeded the quota
            ClubQuotaMb quota = ClubQuotas.Where(c => c.OrgName == dataService.CurrentOrg.OrgName).FirstOrDefault();
            // Quota and usage are matched to the current org by name. If either is missing, both
            // quota checks below are skipped and the upload is not limited.
            ClubFileSizeUsage fileUsage = this.clubFileSizeUsages.Where(u => u.OrgName == dataService.CurrentOrg.OrgName).FirstOrDefault();
            if ((null != quota) && (null != fileUsage))
            {
                // Usage is converted to megabytes of 1,000,000 bytes. For example, 250,000,000
                // bytes is 250.0 MB, which exceeds a 200 MB quota and stops here.
                double k = fileUsage.TotalFileSize / 1000000.0;
                if (k > quota.ClubFileQuotaMB)
                {
                    WinPopupMessage.Show("You have exceeded yourClub Gallery quota.\nConsider deleting some old contests to make room.", WinPopupButtons.Close, false);
                    return;
                }
            }
            // check if this upload will exceed the quota
            long uploadFileSize = 0;
            // Each ticked picture is read from disk and, when shrinking is on, shrunk exactly as
            // the upload will do it, so the estimate is the byte count that will be sent. Every
            // picture is therefore processed twice, here and in the worker.
            var uploadCandidates = this.clubPictures.Where(p => p.upload == true);
            foreach (var p in uploadCandidates)
            {
                byte[] bytes = Picture.ReadPictureBytesFromDisk(p.ContestID, p.PictureID);
                if (shrinkPicturesOnUpload) bytes = shrinkPicture(bytes);
                uploadFileSize = uploadFileSize + bytes.Length;
            }
            // Example: 180,000,000 bytes already used plus 30,000,000 to send is 210.0 MB, which
            // is over a 200 MB quota, so nothing is uploaded.
            if ((null != quota) && (null != fileUsage) && ((fileUsage.TotalFileSize + uploadFileSize) / 1000000.0 > quota.ClubFileQuotaMB))
            {
                WinPopupMessage.Show("Uploading these pictures will exceed yourClub Gallery quota.\nConsider deleting some old contests to make room.", WinPopupButtons.Close, false);
                return;
            }

            // create report data for the contest pictures
            List<ClubPictureForReport> crs = new List<ClubPictureForReport>();
            // Report rows are built for every picture in every score group, selected or not, and
            // only when the contest has pictures on disk. ScoreString here uses the full ToString,
            // while gallery rows use ToShortString.
            if ((null != this.pList) && (this.pList.Count != 0))
            {
                // The contest name, date number and org come from the currentContest property,
                // while each row's ContestID is read from the data service.
                string contestID = currentContest.ContestID;
                string contestName = currentContest.ContestName;
                int contestDateNumber = currentContest.ContestDateNumber;
                string orgName = currentContest.OrgName;
                foreach (var c in ScoreList)
                {
                    foreach (var p in c.pictures.OrderBy(pp => pp.Title))
                    {
                        crs.Add(new ClubPictureForReport()
                        {
                            PictureID = p.PictureID,
                            ContestID = this.dataService.CurrentContest.ContestID,
                            OrgName = orgName,
                            Title = p.Title,
                            ScoreString = p.Score.ToString(),
                            ScoreSortOrder = c.scoreSortOrder,
                            PhotographerFirstName = p.PhotographerFirstName,
                            PhotographerLastName = p.PhotographerLastName,
                            PhotographerOrgName = p.OrgName,
                            ContestName = contestName,
                            ContestDateNumber = contestDateNumber
                        });
                    }
                }
            }

            // A snapshot of the ticked rows is passed to the worker as its argument, so later
            // ticking does not change which pictures are sent.
            var selectedPictures = new ObservableCollection<ClubPicture>(
                this.clubPictures.Where(pp => pp.upload == true));

            if (selectedPictures.Count() == 0)
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage("You haven't selected any pictures to upload"));
            }
            else
            {
                // All rows, ticked or not, are stamped with the current org's name. The worker
                // serializes these same objects, so the org travels with each picture.
                foreach (var p in this.clubPictures)
                {
                    p.OrgName = this.dataService.CurrentOrg.OrgName;
                }
                // Busy is raised and a parameterless ProgressBarMessage is sent before the worker
                // starts; the same pair is sent again when it completes.
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
                // Send new ProgressBarMessage to set the progress bar to visible
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new ProgressBarMessage());
                var bw = new BackgroundWorker();
                bw.WorkerReportsProgress = true;
                bw.DoWork += (s, e) =>
                {
                    // save report data for the contest pictures
                    int numErrors = 0;
                    // The report list is sent first, in one call. A failure there is logged and
                    // counted in numErrors but does not stop the picture uploads.
                    if (crs.Count != 0)
                    {
                        using (var client = ServiceClient.client)
                        {
                            try
                            {
                                string json = Utils.ser.Serialize(crs);
                                client.SaveClubPictureForReportListJson(XferKey.GenKey(), json);
                            }
                            catch (Exception ex)
                            {
                                numErrors++;
                                Log.LogException("ManageClubGallery/SaveClubPictureForReportListJson", ex);
                            }
                        }
                    }
                    int uploadTotal = 0;
                    int uploadCompleted = 0;
                    var cps = (ObservableCollection<ClubPicture>)e.Argument;
                    // Each picture gets its own client and try block, so one failure is logged and
                    // the loop continues. uploadTotal counts attempts and uploadCompleted counts
                    // successes; for example, 10 ticked pictures with 2 failures give 8 of 10.
                    for (int i = 0; i < cps.Count; i++)
                    {
                        var cp = cps[i];
                        using (var client = ServiceClient.client)
                        {
                            try
                            {
                                uploadTotal++;
                                byte[] bytes = Picture.ReadPictureBytesFromDisk(cp.ContestID, cp.PictureID);
                                if (shrinkPicturesOnUpload) bytes = shrinkPicture(bytes);

                                client.SaveClubPictureJson(XferKey.GenKey(), dataService.CurrentOrg.OrgName, Utils.ser.Serialize(cp), bytes);
                                uploadCompleted += 1;
                                // Progress is sent straight from the worker as a message carrying
                                // the total and the 1-based index; failed pictures send no
                                // progress.
                                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new ProgressBarMessage(0.0, cps.Count, i + 1));
                            }
                            catch (Exception ex)
                            {
                                Log.LogException("ManageClubGallery/SaveClubPictureJson", ex);
                            }
                        }
                    }
                    // The order of the result array (completed, total, errors) must match the
                    // unpacking in RunWorkerCompleted.
                    e.Result = new object[] { uploadCompleted, uploadTotal, numErrors };
                };
                bw.ProgressChanged += (s, e) =>
                {
                    //Send new ProgressBarMessage containing the current progress changed to update ProgressBar.
                    Messenger.Default.Send((ProgressBarMessage)e.UserState);
                };


                bw.RunWorkerCompleted += (s, e) =>
                {
                    int uploadCompleted = (int)((object[])e.Result)[0];
                    int uploadTotal = (int)((object[])e.Result)[1];
                    int numErrors = (int)((object[])e.Result)[2];
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));

                    // Send new ProgressBarMessage to set the progress bar to invisible
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new ProgressBarMessage());
                    // For example "Uploaded 8/10 pictures, Report Upload Errors: 1"; the error
                    // count covers only the report save.
                    string msg = "Uploaded " + uploadCompleted.ToString() + "/" + uploadTotal.ToString() + " pictures";
                    if (numErrors != 0)
                    {
                        msg = msg + ", Report Upload Errors: " + numErrors.ToString();
                    }
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage(msg));

                    Log.LogActivity("Club Gallery Upload", dataService.CurrentContest.ContestName, dataService.CurrentContest.ContestDateNumber, dataService.CurrentContest.FinalEntryDateNumber,
                        "Uploaded " + uploadCompleted.ToString() + "/" + uploadTotal.ToString() + " pictures");
                    // Contests and usages reload so the gallery list and quota figures include
                    // this upload.
                    loadClubContests();
                    loadUsages();
                };

                bw.RunWorkerAsync(selectedPictures);
            }
        }

        private async void deleteClubContest(Contest ctst)
        {

            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            // The delete runs on the thread pool. After it, whether or not it failed, Busy is
            // cleared, the activity is logged, and contests and usages are reloaded, all from that
            // thread.
            await Task.Run(() =>
            {
                using (var client = ServiceClient.client)
                {
                    try
                    {
                        client.DeleteClubContest(XferKey.GenKey(), dataService.CurrentOrg.OrgName, ctst.ContestID);
                    }
                    catch (Exception ex)
                    {
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(ex);
                    }
                }
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                Log.LogActivity("Club Gallery Delete", ctst.ContestName, ctst.ContestDateNumber, ctst.FinalEntryDateNumber, "Deleted " + ctst.ContestName);
                loadClubContests();
                loadUsages();
            });
        }

        private async void saveCategories()
        {

            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            // Sends the full ClubCategoryNames list for the current org in one call. As with
            // delete, the log entry and the contest reload follow even after a failure.
            await Task.Run(() =>
            {
                using (var client = ServiceClient.client)
                {
                    try
                    {
                        client.SaveClubPictureCategories(XferKey.GenKey(), this.dataService.CurrentOrg.OrgName, this.ClubCategoryNames.ToArray());
                    }
                    catch (Exception ex)
                    {
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(ex);
                    }
                }
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                Log.LogActivity("Club Gallery Save Categories", string.Empty, 0, 0, string.Empty);
                loadClubContests();
            });
        }

        private void loadUsages()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            var bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                using (var client = ServiceClient.client)
                {
                    try
                    {
                        // Usages for all orgs and all quotas are fetched in one worker run, and
                        // ClubQuotas is assigned directly from the worker thread.
                        string json = client.GetClubFileSizeUsagesJson(XferKey.GenKey());
                        e.Result = Utils.ser.Deserialize<ObservableCollection<ClubFileSizeUsage>>(json);

                        ClubQuotas = Utils.ser.Deserialize<List<ClubQuotaMb>>(client.GetClubQuotasJson(XferKey.GenKey()));
                        // Quotas are indexed by org name. A duplicate name makes Dictionary.Add
                        // throw, and the catch turns that into a failed load.
                        Dictionary<string, int> dict = new Dictionary<string, int>();
                        foreach (var q in ClubQuotas)
                        {
                            dict.Add(q.OrgName, q.ClubFileQuotaMB);
                        }
                        foreach (var u in (ObservableCollection<ClubFileSizeUsage>)e.Result)
                        {
                            // Each usage row's org is looked up by name in the org list on disk.
                            // Its quota is copied in when the quota list has that org; otherwise
                            // the row keeps the quota it arrived with.
                            var org = dataService.GetOrgsFromDisk().Where(oo => oo.OrgName == u.OrgName).FirstOrDefault();
                            if (dict.ContainsKey(org.OrgName)) u.ClubFileQuotaMB = dict[org.OrgName];
                            // Example: 150,000,000 bytes with a 500 MB quota gives "150" plus
                            // "(30%)" left-padded to seven characters, so "150  (30%)". A zero
                            // quota shows "(0%)" instead of dividing.
                            u.SpaceUsedMbWithPct = ((int)(u.TotalFileSize / 1000000.0)).ToString() + ("(" + (u.ClubFileQuotaMB == 0 ? "0" : (((int)(100.0 * u.TotalFileSize / (u.ClubFileQuotaMB * 1000000.0))).ToString())) + "%)").PadLeft(7, ' ');
                            // The average is total bytes over picture count, truncated;
                            // 150,000,000 bytes over 300 pictures gives 500,000.
                            u.AverageFileSizeBytes = (int)((double)u.TotalFileSize / u.TotalPictureCount);
                        }
                    }
                    catch (Exception ex)
                    {
                        e.Result = ex;
                    }
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                if (e.Result is Exception)
                {
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send((Exception)e.Result);
                }
                else
                {
                    // The full list is kept for the quota check in startUpload.
                    this.clubFileSizeUsages = (ObservableCollection<ClubFileSizeUsage>)e.Result;

                    // show only for logged in org or Global Admin
                    var cfsusages = this.clubFileSizeUsages.Where(ff => dataService.CurrentUserProfile.GlobalAdmin || ff.OrgName == dataService.CurrentUserProfile.OrgName);
                    var ff1 = cfsusages.OrderBy(ff => ff.OrgName);
                    this.fileSpaceUsages = new ObservableCollection<ClubFileSizeUsage>(ff1);

                    // total for this org
                    var ff2 = this.fileSpaceUsages.Where(cc => cc.OrgName == this.dataService.CurrentUserProfile.OrgName).ToList();
                    this.TotalPictureCount = ff2.Select(cc => cc.TotalPictureCount).Sum();
                    // Whole megabytes, truncated: 150,900,000 bytes gives 150.
                    this.TotalFileUsage = (int)(ff2.Select(cc => cc.TotalFileSize).Sum() / 1000000.0);
                    // The mean of the rows' average sizes, or 0 when no row matches.
                    this.AveragePictureSize = (ff2.Count == 0) ? 0 : (int)(ff2.Select(cc => cc.AverageFileSizeBytes).Sum() / (double)ff2.Count());
                }

            };
            bw.RunWorkerAsync();
        }

        private byte[] shrinkPicture(byte[] picBytes)
        {
            var data = dataService.GetAppData();
            // The target size is the ClubImageScaledSize startup constant, or 700 when that
            // constant is absent. A value that isn't an integer makes int.Parse throw.
            int scalex = int.Parse(dataService.GetAppData().StartupConstants.Where(a => a.StartupConstantName == "ClubImageScaledSize").Select(a => a.StartupConstantValue).FirstOrDefault() ?? "700");

            var ms = new System.IO.MemoryStream(picBytes);
            var bm = new System.Drawing.Bitmap(ms);
            // Pictures that already fit within scalex on both sides come back unchanged, as the
            // original bytes in their original format.
            if (bm.Width > scalex || bm.Height > scalex)
            {
                // The longer side is scaled to scalex and the aspect ratio is kept: 1400×1050 with
                // 700 gives factor 0.5 and 700×525. Fractions are truncated by the int casts.
                double factor = (double)scalex / (double)Math.Max(bm.Width, bm.Height);
                bm = new System.Drawing.Bitmap(bm, new System.Drawing.Size(new Point((int)(bm.Width * factor), (int)(bm.Height * factor))));
                var ms2 = new System.IO.MemoryStream();
                // Resized pictures are always re-encoded as JPEG, whatever the input format.
                bm.Save(ms2, ImageFormat.Jpeg);
                picBytes = ms2.ToArray();
            }
            return picBytes;
        }
    }
}
