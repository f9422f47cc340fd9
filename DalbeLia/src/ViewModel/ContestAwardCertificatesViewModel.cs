/*
 * Drives the award certificate screen. It lists certificate templates, which are .jpg files in the
 * installation folder, and lets the user choose which distinct scores of the current contest to
 * print. It renders both a sample preview and the final certificate JPEGs through
 * AwardCertificateUtils.createBitmap. LoadedCommand runs the startup sequence, and the
 * SelectedCertificateName, contestName and CurrentContest setters cascade into fillPreviewImage
 * and loadPictures, so the preview and the picture list follow each change. Messenger messages
 * reload everything on a contest switch and spread OrgName or AwardString edits to every listed
 * picture holding the old value.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DalbeLia.Model;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// Templates, the preview and the picture list are built only once both a template name and a
    /// current contest are set.
    /// </summary>
    public class ContestAwardCertificatesViewModel : ViewModelBase
    {
        /// <summary>
        /// The shared DataService.ds instance, set once in the constructor; it supplies prefs, the
        /// current contest, the org and the user profile.
        /// </summary>
        private readonly IDataService dataService;
        #region Bind

        public const string prefsPropertyName = "prefs";
        private Model.Prefs _prefs = null;
        /// <summary>
        /// The Prefs object returned by the data service; the constructor hooks its PropertyChanged
        /// so that presenter text edits re-render the preview.
        /// </summary>
        public Model.Prefs prefs
        {
            get { return _prefs; }
            set
            {
                if (_prefs == value) return;
                RaisePropertyChanging(prefsPropertyName);
                _prefs = value;
                RaisePropertyChanged(prefsPropertyName);
            }
        }

        public const string pictInfosPropertyName = "pictInfos";
        private ObservableCollection<pictInfo> _pictInfos = null;
        /// <summary>
        /// Holds one entry per picture whose score is checked in scoresToReport. It is null while
        /// no template or contest is selected, which is why the message handlers test it for null.
        /// </summary>
        public ObservableCollection<pictInfo> pictInfos
        {
            get { return _pictInfos; }
            set
            {
                if (_pictInfos == value) return;
                RaisePropertyChanging(pictInfosPropertyName);
                _pictInfos = value;
                RaisePropertyChanged(pictInfosPropertyName);
            }
        }

        public const string CertificateNamesPropertyName = "CertificateNames";
        private ObservableCollection<string> _CertificateNames = null;
        public ObservableCollection<string> CertificateNames
        {
            get
            {
                return _CertificateNames;
            }

            set
            {
                if (_CertificateNames == value)
                    return;
                RaisePropertyChanging(CertificateNamesPropertyName);
                _CertificateNames = value;
                RaisePropertyChanged(CertificateNamesPropertyName);
            }
        }

        public const string SelectedCertificateNamePropertyName = "SelectedCertificateName";
        private string _SelectedCertificateName = null;
        /// <summary>
        /// Name of the chosen template: a .jpg file name in the installation folder, without its
        /// extension.
        /// </summary>
        public string SelectedCertificateName
        {
            get
            {
                return _SelectedCertificateName;
            }

            set
            {
                if (_SelectedCertificateName != value)
                {
                    RaisePropertyChanging(SelectedCertificateNamePropertyName);
                    _SelectedCertificateName = value;
                    RaisePropertyChanged(SelectedCertificateNamePropertyName);
                    // Changing the template re-renders the preview and rebuilds the picture list;
                    // both calls return early while no contest is set.
                    this.fillPreviewImage();
                    this.loadPictures();
                }
            }
        }

        public const string PreviewBitmapPropertyName = "PreviewBitmap";
        private System.Windows.Media.Imaging.RenderTargetBitmap _PreviewBitmap = null;
        /// <summary>
        /// The rendered sample certificate shown as the preview, rebuilt by fillPreviewImage.
        /// </summary>
        public System.Windows.Media.Imaging.RenderTargetBitmap PreviewBitmap
        {
            get
            {
                return _PreviewBitmap;
            }

            set
            {
                if (_PreviewBitmap == value)
                    return;
                RaisePropertyChanging(PreviewBitmapPropertyName);
                _PreviewBitmap = value;
                RaisePropertyChanged(PreviewBitmapPropertyName);
            }
        }

        public const string ucPropertyName = "uc";
        private UserControl _uc = null;
        public UserControl uc
        {
            get { return _uc; }
            set
            {
                if (_uc == value) return;
                RaisePropertyChanging(ucPropertyName);
                _uc = value;
                RaisePropertyChanged(ucPropertyName);
            }
        }

        public const string SelectedImagePropertyName = "SelectedImage";
        private BitmapImage _SelectedImage = null;
        public BitmapImage SelectedImage
        {
            get
            {
                return _SelectedImage;
            }

            set
            {
                if (_SelectedImage == value)
                    return;
                RaisePropertyChanging(SelectedImagePropertyName);
                _SelectedImage = value;
                RaisePropertyChanged(SelectedImagePropertyName);
            }
        }

        public const string PreviewImagePropertyName = "PreviewImage";
        private BitmapSource _PreviewImage = null;
        public BitmapSource PreviewImage
        {
            get
            {
                return _PreviewImage;
            }

            set
            {
                if (_PreviewImage == value)
                    return;
                RaisePropertyChanging(PreviewImagePropertyName);
                _PreviewImage = value;
                RaisePropertyChanged(PreviewImagePropertyName);
            }
        }

        public const string CurrentContestPropertyName = "CurrentContest";
        private Contest _CurrentContest = null;
        public Contest CurrentContest
        {
            get
            {
                return _CurrentContest;
            }

            set
            {
                if (_CurrentContest == value)
                    return;
                RaisePropertyChanging(CurrentContestPropertyName);
                _CurrentContest = value;
                RaisePropertyChanged(CurrentContestPropertyName);
                // Resets the editable contest name to the new contest's name, or to empty for
                // null; that setter then re-renders the preview only if the name differs.
                this.contestName = (value != null) ? value.ContestName : string.Empty;
            }
        }

        public const string contestNamePropertyName = "contestName";
        private string _contestName = string.Empty;
        /// <summary>
        /// The contest name printed on certificates. It starts from CurrentContest.ContestName but
        /// can be edited on its own, and each change re-renders the preview.
        /// </summary>
        public string contestName
        {
            get
            {
                return _contestName;
            }

            set
            {
                if (_contestName != value)
                {
                    RaisePropertyChanging(contestNamePropertyName);
                    _contestName = value;
                    RaisePropertyChanged(contestNamePropertyName);
                    this.fillPreviewImage();
                }
            }
        }

        public const string scoresToReportPropertyName = "scoresToReport";
        private ObservableCollection<scoreInfo> _scoresToReport = new ObservableCollection<scoreInfo>();
        /// <summary>
        /// Holds one entry per distinct score string in the current contest. The same collection
        /// instance is cleared and refilled rather than replaced.
        /// </summary>
        public ObservableCollection<scoreInfo> scoresToReport
        {
            get
            {
                return _scoresToReport;
            }
            set
            {

                if (_scoresToReport == value)
                    return;
                RaisePropertyChanging(scoresToReportPropertyName);
                _scoresToReport = value;
                RaisePropertyChanged(scoresToReportPropertyName);
            }
        }

        public const string PreviewImageSizePropertyName = "PreviewImageSize";
        private double _PreviewImageSize = 0.0d;
        /// <summary>
        /// Sets the preview dimensions: width equals the size and height is 0.8 of it, so 300 gives
        /// 300 by 240.
        /// </summary>
        public double PreviewImageSize
        {
            get
            {
                return _PreviewImageSize;
            }
            set
            {
                if (_PreviewImageSize == value)
                    return;
                RaisePropertyChanging(PreviewImageSizePropertyName);
                _PreviewImageSize = value;
                RaisePropertyChanged(PreviewImageSizePropertyName);
                // Width is set before height, so the status message sent by the height setter
                // reports both new values.
                PreviewImageWidth = _PreviewImageSize;
                PreviewImageHeight = _PreviewImageSize * 0.8d;
            }
        }

        public const string PreviewImageWidthPropertyName = "PreviewImageWidth";
        private double _PreviewImageWidth = 0;
        public double PreviewImageWidth
        {
            get
            {
                return _PreviewImageWidth;
            }

            set
            {
                if (_PreviewImageWidth == value)
                    return;
                RaisePropertyChanging(PreviewImageWidthPropertyName);
                _PreviewImageWidth = value;
                RaisePropertyChanged(PreviewImageWidthPropertyName);
            }
        }

        public const string PreviewImageHeightPropertyName = "PreviewImageHeight";
        private double _PreviewImageHeight = 0;
        public double PreviewImageHeight
        {
            get
            {
                return _PreviewImageHeight;
            }

            set
            {
                if (_PreviewImageHeight == value)
                    return;
                RaisePropertyChanging(PreviewImageHeightPropertyName);
                _PreviewImageHeight = value;
                RaisePropertyChanged(PreviewImageHeightPropertyName);

                // Reports the size as, for example, "300 X 240", formatted with no decimals; it is
                // sent only when the height actually changes.
                Messenger.Default.Send<StatusMessage>(new StatusMessage(PreviewImageWidth.ToString("n0") + " X " + PreviewImageHeight.ToString("n0")));
            }
        }

        private RelayCommand _LoadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                // The order matters. The output folder fallback runs first, and the contest and
                // its scores load before the template list. Selecting the first template triggers
                // loadPictures, which filters pictures by the checked scores.
                return _LoadedCommand
                    ?? (_LoadedCommand = new RelayCommand(
                    () =>
                    {
                        PreviewImageSize = 300;
                        setCertificateOutputFolder();
                        selectContest();
                        loadCertificateNames();
                    }));
            }
        }

        private RelayCommand _CheckAwardsCommand;
        public RelayCommand CheckAwardsCommand
        {
            get
            {
                return _CheckAwardsCommand
                    ?? (_CheckAwardsCommand = new RelayCommand(
                    () =>
                    {
                        // Checks exactly the scores whose award name is non-empty and not
                        // "Disqualified", and unchecks the rest; unlike the default set in
                        // loadScoresToReport, "Disqualified" is excluded. Every score needs a
                        // non-null Award and AwardName here, or this throws.
                        foreach (scoreInfo si in this.scoresToReport)
                        {
                            if (si.score.Award.AwardName.Length == 0 ||
                                si.score.Award.AwardName == "Disqualified")
                            {
                                si.isSelected = false;
                            }
                            else
                            {
                                si.isSelected = true;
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
                        foreach (scoreInfo si in this.scoresToReport)
                        {
                            si.isSelected = true;
                        }
                    }));
            }
        }

        private RelayCommand _ClearAllCommand;
        public RelayCommand ClearAllCommand
        {
            get
            {
                return _ClearAllCommand
                    ?? (_ClearAllCommand = new RelayCommand(
                    () =>
                    {
                        foreach (scoreInfo si in this.scoresToReport)
                        {
                            si.isSelected = false;
                        }
                    }));
            }
        }

        private RelayCommand _CheckAllElementsCommand;
        public RelayCommand CheckAllElementsCommand
        {
            get
            {
                return _CheckAllElementsCommand
                    ?? (_CheckAllElementsCommand = new RelayCommand(
                    () =>
                    {
                        // Only sets the flags; the preview is not re-rendered by these changes.
                        prefs.certificateIncludePhotographerName = true;
                        prefs.certificateIncludeOrgName = true;
                        prefs.certificateIncludeContestName = true;
                        prefs.certificateIncludeContestDate = true;
                        prefs.certificateIncludeTitle = true;
                        prefs.certificateIncludeAwardScore = true;
                        prefs.certificateIncludePicture = true;
                    }));
            }
        }

        private RelayCommand _FillPreviewImageCommand;
        public RelayCommand FillPreviewImageCommand
        {
            get
            {
                return _FillPreviewImageCommand
                    ?? (_FillPreviewImageCommand = new RelayCommand(
                    () =>
                    {
                        // Manual refresh of both the preview and the picture list, for example
                        // after include flags change.
                        this.fillPreviewImage();
                        this.loadPictures();
                    }));
            }
        }

        private RelayCommand _SearchCertificateOutputFolderCommand;
        public RelayCommand SearchCertificateOutputFolderCommand
        {
            get
            {
                return _SearchCertificateOutputFolderCommand
                    ?? (_SearchCertificateOutputFolderCommand = new RelayCommand(
                    () =>
                    {
                        searchCertificateOutputFolder();
                    }));
            }
        }

        private RelayCommand _OpenCertificateOutputFolderCommand;
        public RelayCommand OpenCertificateOutputFolderCommand
        {
            get
            {
                return _OpenCertificateOutputFolderCommand
                    ?? (_OpenCertificateOutputFolderCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Starting a folder path opens it in the shell; any exception, such as
                            // from an empty or missing setting, is swallowed and nothing happens.
                            Process.Start(prefs.CertificateOutputFolder);
                        }
                        catch
                        {
                        }
                    }));
            }
        }

        private RelayCommand _CreateCertificatesCommand;
        public RelayCommand CreateCertificatesCommand
        {
            get
            {
                return _CreateCertificatesCommand
                    ?? (_CreateCertificatesCommand = new RelayCommand(
                    () =>
                    {
                        createCertificateFiles();
                    },
                    () =>
                    {
                        // Enabled only with a contest and a template name, the same conditions
                        // under which loadPictures builds a non-null pictInfos for
                        // createCertificateFiles.
                        return CurrentContest != null && !string.IsNullOrEmpty(SelectedCertificateName);
                    }));
            }
        }

        private RelayCommand _ResetPresenterCommand;
        public RelayCommand ResetPresenterCommand
        {
            get
            {
                return _ResetPresenterCommand
                    ?? (_ResetPresenterCommand = new RelayCommand(
                    () =>
                    {
                        // Restores the default presenter text; the prefs handler in the
                        // constructor then re-renders the preview.
                        prefs.certificatePresenterText = "Presented by";
                    }));
            }
        }
        #endregion

        public ContestAwardCertificatesViewModel()
        {
            this.dataService = Model.DataService.ds;

            prefs = dataService.GetPrefs();
            // Only the presenter text triggers a re-render; every other prefs change waits for an
            // explicit refresh.
            prefs.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "certificatePresenterText")
                {
                    fillPreviewImage();
                }
            };

            // Reloads the contest and its scores, then re-renders and rebuilds explicitly, because
            // the contestName setter re-renders only when the name actually differs.
            Messenger.Default.Register<CurrentContestChangedMessage>(this, (msg) =>
            {
                selectContest();
                this.fillPreviewImage();
                this.loadPictures();
            });

            // An OrgName edit on any pictInfo is applied to every listed picture with the same old
            // org name. Each assignment goes back through the setter and re-broadcasts, but
            // pictures already updated no longer match the old value and are skipped.
            Messenger.Default.Register<OrgNameChangedMessage>(this, (msg) =>
            {
                if (pictInfos != null)
                {
                    foreach (var pi in pictInfos.Where(pc => pc.OrgName == msg.oldValue))
                    {
                        pi.OrgName = msg.newValue;
                    }
                }
            });

            // Does the same for award text: editing one picture's AwardString rewrites it on every
            // picture showing the same text, and createCertificateFiles prints this text in place
            // of the stored award.
            Messenger.Default.Register<AwardStringChangedMessage>(this, (msg) =>
            {
                if (pictInfos != null)
                {
                    foreach (var pi in pictInfos.Where(pc => pc.AwardString == msg.oldValue))
                    {
                        pi.AwardString = msg.newValue;
                    }
                }
            });

            // Any score-selection change rebuilds the picture list from disk, discarding OrgName
            // and AwardString edits made in the old list.
            Messenger.Default.Register<ScoreInfoChangedMessage>(this, (msg) =>
            {
                loadPictures();
            });
        }

        /// <summary>
        /// Lists the templates: every installation-folder file whose extension is exactly ".jpg" (a
        /// case-sensitive comparison), except the sample picture. Selecting the first template
        /// triggers the preview and the picture list; with no templates, the selection is left
        /// unchanged.
        /// </summary>
        private void loadCertificateNames()
        {
            this.CertificateNames = new ObservableCollection<string>();
            foreach (string dir in Directory.GetFiles(Utils.InstallationFolderPath))
            {
                if(Path.GetExtension(dir) == ".jpg" && Path.GetFileName(dir) != "certificateSample.jpg")
                    this.CertificateNames.Add(Path.GetFileNameWithoutExtension(dir));
            }
            if (this.CertificateNames.Count != 0)
                SelectedCertificateName = this.CertificateNames[0];
        }

        /// <summary>
        /// Setting CurrentContest first updates contestName and may re-render the preview before
        /// the scores are reloaded.
        /// </summary>
        private void selectContest()
        {
            this.CurrentContest = dataService.CurrentContest;
            scoresToReport.Clear();
            if (CurrentContest != null)
                loadScoresToReport();
        }

        /// <summary>
        /// Builds one scoreInfo per distinct score string among the contest's pictures on disk;
        /// when pictures share a string, the first picture's Score object is kept. For example,
        /// strings "A", "B", "A" yield two entries. Entries are sorted by Score's default comparer,
        /// and those with a non-empty award name start checked.
        /// </summary>
        private void loadScoresToReport()
        {
            scoresToReport.Clear();
            if (CurrentContest != null)
            {
                Dictionary<string, Score> scoreDict = new Dictionary<string, Score>();
                IEnumerable<Picture> pl = Picture.GetPicturesFromDisk(CurrentContest.ContestID);
                foreach (Picture picture in pl)
                {
                    if (!scoreDict.ContainsKey(picture.Score.ToString()))
                        scoreDict.Add(picture.Score.ToString(), picture.Score);
                }
                foreach (Score score in scoreDict.Values.OrderBy(ss => ss))
                    scoresToReport.Add(new scoreInfo() { scoreString = score.ToString(), score = score, isSelected = score.Award.AwardName.Length > 0 });
            }
        }

        /// <summary>
        /// Renders the preview from the chosen template, the installation folder's
        /// certificateSample.jpg as the photo and a placeholder Picture. It uses the editable
        /// contestName, so name edits appear. Without a template or contest, the previous preview
        /// stays.
        /// </summary>
        private void fillPreviewImage()
        {
            if (String.IsNullOrEmpty(SelectedCertificateName) || CurrentContest == null)
                return;

            BitmapImage samplePic = PictureUtils.getBitMapImage(Path.Combine(Utils.InstallationFolderPath, "certificateSample.jpg"));
            BitmapImage template = (PictureUtils.getBitMapImage(Path.Combine(Utils.InstallationFolderPath, SelectedCertificateName + ".jpg")));

            this.PreviewBitmap = AwardCertificateUtils.createBitmap(CurrentContest, this.contestName, createSamplePicture(),  samplePic, template);

        }

        /// <summary>
        /// Every picture of the data service's current contest whose score string is checked
        /// becomes a pictInfo. Its AwardString starts as the full score string, which the user may
        /// edit before printing.
        /// </summary>
        private void loadPictures()
        {
            if (String.IsNullOrEmpty(SelectedCertificateName) || CurrentContest == null)
            {
                this.pictInfos = null;
                return;
            }
            this.pictInfos = new ObservableCollection<pictInfo>();
            Dictionary<string, scoreInfo> scoreDict = new Dictionary<string, scoreInfo>();
            // Keys are unique because loadScoresToReport deduplicated by the same score string; a
            // duplicate key would make Add throw.
            foreach (scoreInfo si in scoresToReport.Where(ss => ss.isSelected))
                scoreDict.Add(si.scoreString, si);

            foreach (Picture picture in Picture.GetPicturesFromDisk(dataService.CurrentContest.ContestID))
            {
                if (scoreDict.ContainsKey(picture.Score.ToString()))
                {
                    scoreInfo si = scoreDict[picture.Score.ToString()];
                    if (si.isSelected)
                    {
                        pictInfo pi = new pictInfo();
                        DataUtils.CopyObject(picture, pi);
                        pi.AwardString = picture.Score.ToString();
                        pictInfos.Add(pi);
                    }

                }
            }
        }

        /// <summary>
        /// The placeholder for the preview carries the real org and user names with a fixed title
        /// and award text; it needs CurrentOrg and CurrentUserProfile to be set.
        /// </summary>
        private Picture createSamplePicture()
        {
            Picture samplePicture = new Picture()
            {
                OrgName = dataService.CurrentOrg.OrgName,
                PhotographerFirstName = dataService.CurrentUserProfile.FirstName,
                PhotographerLastName = dataService.CurrentUserProfile.LastName,
                Title = "Picture Title",
                Score = new Score()
            };
            samplePicture.Score.Award = new Award() { AwardName = "Award Name" };
            return samplePicture;
        }

        /// <summary>
        /// Writes one JPEG per listed picture, named from a shared timestamp prefix plus a 1-based
        /// index padded to four digits. Index 0 gives "..._0001.jpg" and index 11 gives
        /// "..._0012.jpg". File.Create overwrites any file of that name, and pictInfos must be
        /// non-null.
        /// </summary>
        private void createCertificateFiles()
        {

            DateTime createTime = System.DateTime.Now;
            // The time is read once, so all files from one run share a prefix; runs within the
            // same second produce the same names.
            string outFileBase = Path.Combine(Model.DataService.ds.GetPrefs().CertificateOutputFolder, createTime.ToString("yyyyMMdd_HHmmss_"));
            for (int i = 0; i < pictInfos.Count; i++)
            {
                string outFile = outFileBase + (i+1).ToString().PadLeft(4,'0') + ".jpg";

                pictInfo pi = pictInfos[i];
                BitmapImage picture = PictureUtils.getBitMapImage(dataService.CurrentContest.ContestID, pi.PictureID);
                BitmapImage template = PictureUtils.getBitMapImage(Path.Combine(Utils.InstallationFolderPath, SelectedCertificateName + ".jpg"));

                Picture modifiedPi = new Picture();
                DataUtils.CopyObject(pi, modifiedPi);
                // Use the Award text for print, which may have been modified
                modifiedPi.Score.Award = new Award() { AwardName = pi.AwardString };

                // Renders with the picture's real photo and the editable contest name.
                RenderTargetBitmap rtb = AwardCertificateUtils.createBitmap(CurrentContest, this.contestName, modifiedPi, picture, template);

                System.Windows.Media.Imaging.JpegBitmapEncoder encoder = new System.Windows.Media.Imaging.JpegBitmapEncoder();
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(rtb));
                using (System.IO.Stream stream = System.IO.File.Create(outFile))
                {
                    encoder.Save(stream);
                }
            }

            // Usage is logged on a thread-pool task. The lambda reads pictInfos.Count and
            // SelectedCertificateName when it runs, not when the files were written, and any
            // exception it throws stays inside the task.
            Task.Run(() =>
            {
                CertificatesUsageLog certificatesUsageLog = new CertificatesUsageLog()
                {
                    CertificatesUsageLogID = Guid.NewGuid().ToString(),
                    OrgName = dataService.CurrentUserProfile.OrgName,
                    ContestName = dataService.CurrentContest.ContestName,
                    FirstName = dataService.CurrentUserProfile.FirstName,
                    LastName = dataService.CurrentUserProfile.LastName,
                    CertificateName = SelectedCertificateName ?? string.Empty,
                    NumCertificates = pictInfos.Count,
                    TimeStampUTC = System.DateTime.UtcNow
                };
                dataService.LogCertificatesUsageLog(certificatesUsageLog);
            }
            );
        }

        /// <summary>
        /// Falls back to the user's My Pictures folder when the saved output folder is empty or no
        /// longer exists; the prefs object is changed but not saved here.
        /// </summary>
        private static void setCertificateOutputFolder()
        {
            Prefs prefs = Model.DataService.ds.GetPrefs();

            if (string.IsNullOrEmpty(prefs.CertificateOutputFolder) || !Directory.Exists(prefs.CertificateOutputFolder))
                prefs.CertificateOutputFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        }

        /// <summary>
        /// Shows a folder dialog owned by the main window, starting at the current folder; prefs
        /// are saved only when the dialog returns true and the folder differs.
        /// </summary>
        private static void searchCertificateOutputFolder()
        {
            Prefs prefs = Model.DataService.ds.GetPrefs();

            WinOpenFolderDialog fop = new WinOpenFolderDialog();
            fop.Owner = App.Current.MainWindow;
            fop.SelectedFolder = prefs.CertificateOutputFolder;
            if (fop.ShowDialog().GetValueOrDefault())
            {
                if(fop.SelectedFolder != prefs.CertificateOutputFolder)
                {
                    prefs.CertificateOutputFolder = fop.SelectedFolder;

                    Model.DataService.ds.SavePrefs();
                }
            }
        }
    }

    /// <summary>
    /// A printable copy of a Picture whose OrgName and AwardString can be edited; each real change
    /// is broadcast with its old value so that matching pictures can follow.
    /// </summary>
    public class pictInfo : DalbeLia.Model.Picture
    {

        private string _OrgName = string.Empty;
        public string OrgName
        {
            get
            {
                return _OrgName;
            }

            set
            {
                if (_OrgName != value)
                {
                    // The old value is captured before assignment so receivers can find the
                    // pictures still showing it.
                    string oldvalue = _OrgName;
                    RaisePropertyChanging(OrgNamePropertyName);
                    _OrgName = value;
                    RaisePropertyChanged(OrgNamePropertyName);

                    Messenger.Default.Send<OrgNameChangedMessage>(new OrgNameChangedMessage(oldvalue, value));
                }
            }
        }

        public const string AwardStringPropertyName = "AwardString";
        private string _AwardString = string.Empty;
        public string AwardString
        {
            get
            {
                return _AwardString;
            }

            set
            {
                if (_AwardString != value)
                {
                    string oldvalue = _AwardString;
                    RaisePropertyChanging(AwardStringPropertyName);
                    _AwardString = value;
                    RaisePropertyChanged(AwardStringPropertyName);
                    Messenger.Default.Send<AwardStringChangedMessage>(new AwardStringChangedMessage(oldvalue, value));
                }
            }
        }
    }

    /// <summary>
    /// Carries an award text edit as old and new values; receivers match pictures on oldValue.
    /// </summary>
    public class AwardStringChangedMessage
    {
        public string oldValue { get; set; }
        public string newValue { get; set; }

        public AwardStringChangedMessage(string oldValue, string newValue)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }
    }

    public class OrgNameChangedMessage
    {
        public string oldValue { get; set; }
        public string newValue { get; set; }

        public OrgNameChangedMessage(string oldValue, string newValue)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

    }

    /// <summary>
    /// Turns a template name into its image in the installation folder; non-string values give
    /// null. It is one-way, because ConvertBack always returns null.
    /// </summary>
    public class CertificateNameToImageSourceConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
      System.Globalization.CultureInfo culture)
        {
            string Id = value as string;
            if (Id == null) { return null; }

            BitmapImage image = PictureUtils.getBitMapImage(Path.Combine(Utils.InstallationFolderPath, Id + ".jpg"));
            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
