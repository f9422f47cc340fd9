/*
 * Backs a WPF screen that manages the pictures entered in the current contest and draws two bar
 * charts about them. Pictures are read from disk into pictures. Selecting one deep-clones it into
 * tempPicture, which the form edits, and savePictureCommand copies that edit back, or adds a new
 * entry whose JPEG was picked by newPictureCommand, then writes it to disk and records its ID in
 * the contest's PictureIDs. tempPictureJpegPath holds a path only between picking a new file and
 * saving it, and delete and move are disabled during that time. Both chart builders return at once
 * until ChartLoadedCommand hands over the chart controls, and a CurrentContestChangedMessage
 * reloads the pictures and redraws both charts.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using DalbeLia.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

using peltefen;

namespace DalbeLia.ViewModel
{
    public class ContestPicturesViewModel : ViewModelBase
    {

        /// <summary>
        /// Set once in the constructor and used by every load, save and chart routine for the
        /// current org, contest, user profile and cached contest list.
        /// </summary>
        private readonly IDataService dataService;
        /// <summary>
        /// Property-name strings passed to RaisePropertyChanging and RaisePropertyChanged by the
        /// matching setters below; each must match its property name exactly for bindings to
        /// refresh.
        /// </summary>
        public const string prefsPropertyName = "prefs";
        public const string picturesPropertyName = "pictures";
        public const string selectedPicturePropertyName = "selectedPicture";
        public const string tempPicturePropertyName = "tempPicture";
        public const string tempBitmapImagePropertyName = "tempBitmapImage";
        public const string orgNamesPropertyName = "orgNames";
        public const string photographersPropertyName = "photographers";
        public const string selectedPhotographerPropertyName = "selectedPhotographer";
        public const string colorSpaceContestRangesPropertyName = "colorSpaceContestRanges";
        public const string selectedColorSpaceContestRangePropertyName = "selectedColorSpaceContestRange";


        private Prefs _prefs = null;
        private ObservableCollection<PictureWithContest> _pictures = null;
        /// <summary>
        /// The item chosen in the list. It is never edited directly: its setter deep-clones it into
        /// _tempPicture, and changes reach it only through savePictureCommand.
        /// </summary>
        private Picture _selectedPicture = null;
        /// <summary>
        /// Working copy bound to the edit form. It is either a clone of _selectedPicture or a new,
        /// unsaved Picture built by newPictureCommand.
        /// </summary>
        private Picture _tempPicture = null;
        private BitmapImage _tempBitmapImage = null;
        /// <summary>
        /// Source file of a picture picked by newPictureCommand but not yet saved. Empty means
        /// tempPicture already has a file in the contest folder, and deletePictureCommand and
        /// movePictureCommand require that.
        /// </summary>
        private string tempPictureJpegPath = string.Empty;
        private ObservableCollection<string> _orgNames = null;
        private ObservableCollection<UserProfile> _photographers = null;
        private UserProfile _selectedPhotographer = null;

        /// <summary>
        /// Choices for the color-space chart's range. createChartColorSpaces compares
        /// selectedColorSpaceContestRange against these exact strings, so renaming an entry here
        /// without changing that method stops the chart from drawing.
        /// </summary>
        private ObservableCollection<string> _colorSpaceContestRanges = new ObservableCollection<string>
        {
            "Current Contest",
            "All Contests",
            "Contests on this Date"
        };
        private string _selectedColorSpaceContestRange = "Current Contest";

        /// <summary>
        /// Created lazily by its property getter; the command receives each chart control once it
        /// has loaded, and the chart fields below stay null until then.
        /// </summary>
        private RelayCommand<jmChart> _ChartLoadedCommand;

        RelayCommand _newPictureCommand;
        RelayCommand _savePictureCommand;
        RelayCommand _deletePictureCommand;
        RelayCommand _movePictureCommand;
        RelayCommand _nameChangedCommand;
        RelayCommand<BitmapImage> _showFullScreenPreviewCommand;
        RelayCommand<Picture> _ShowThumbFullScreenCommand;
        RelayCommand<string> _SelectContestRangeCommand;
        RelayCommand<string> _SelectTimePeriodCommand;

        /// <summary>
        /// Chart controls supplied by ChartLoadedCommand. While they are null,
        /// createChartSubmissionDate and createChartColorSpaces return without doing anything.
        /// </summary>
        private jmChart chartSubmissionDate { get; set; }
        private jmChart chartColorSpaces { get; set; }

        /// <summary>
        /// Which contests the submission-date chart counts. The string keys that select each value
        /// live in SelectContestRangeCommand.
        /// </summary>
        private enum ContestRangeEnum
        {
            AllContests,
            ThisContest,
            VisibleContests,
            ThisDate
        }
        /// <summary>
        /// Unit and window of the submission-date chart: whole days capped at 32 for LastMonth, or
        /// whole hours up to 24 for LastDay.
        /// </summary>
        private enum TimePeriodEnum
        {
            LastMonth,
            LastDay
        }
        private ContestRangeEnum contestRange = ContestRangeEnum.ThisContest;
        private TimePeriodEnum timePeriod = TimePeriodEnum.LastMonth;


        /// <summary>
        /// Initializes a new instance of the ContestPicturesViewModel class.
        /// </summary>
        public ContestPicturesViewModel()
        {
            this.dataService = DataService.ds;

            prefs = this.dataService.GetPrefs();

            // The handler is registered before the first load. A contest change reloads the list
            // and redraws both charts, which skip drawing if their controls have not loaded yet.
            Messenger.Default.Register<CurrentContestChangedMessage>(this, msg => {
                loadPictures();
                createChartSubmissionDate();
                createChartColorSpaces();
            });

            // The initial load fills only the lists; the charts are drawn later, when
            // ChartLoadedCommand supplies their controls.
            loadOrgs();
            loadPictures();
            loadPhotographers();
        }

        /// <summary>
        /// Lists the current org and every org that shares its group name, sorted by name. The
        /// Length check stops an empty group name from matching every ungrouped org: with current
        /// org "A" and group "", only "A" is listed.
        /// </summary>
        private void loadOrgs()
        {
            orgNames = new ObservableCollection<string>(
                from nn in dataService.GetOrgsFromDisk()
                where (nn.OrgName == dataService.CurrentOrg.OrgName) || (nn.OrgGroupName.Length != 0 && nn.OrgGroupName == dataService.CurrentOrg.OrgGroupName)
                orderby nn.OrgName
                select nn.OrgName
                );
        }

        /// <summary>
        /// Photographers are limited to user profiles of the current org and ordered by last name
        /// only.
        /// </summary>
        private void loadPhotographers()
        {
            photographers = new ObservableCollection<UserProfile>(from pp in dataService.GetUserProfilesFromDisk() where pp.OrgName == dataService.CurrentOrg.OrgName orderby pp.LastName select pp);
        }

        /// <summary>
        /// Rebuilds pictures for the current contest, or sets it to null when there is no contest.
        /// An existing collection is cleared and refilled, not replaced, so views bound to it stay
        /// attached.
        /// </summary>
        private void loadPictures()
        {
            Contest contest = dataService.CurrentContest;

            if (contest == null)
            {
                pictures = null;
            }
            else
            {
                List<Picture> temp = Picture.GetPicturesFromDisk(contest.ContestID);

                if (temp != null)
                {
                    if (pictures == null) pictures = new ObservableCollection<PictureWithContest>();

                    pictures.Clear();

                    foreach (Picture p in temp)
                    {
                        // Each disk Picture is deep-cloned into the PictureWithContest subtype so
                        // it can carry its Contest; the clone, not p, is what the list holds and
                        // what may be saved back.
                        PictureWithContest pp = DataUtils.DeepClone<PictureWithContest>(p);
                        
                        pictures.Add(pp);

                        pp.Contest = contest;

                        // fill in a missing color space from the image metadata
                        if(string.IsNullOrEmpty(pp.ColorSpace))
                        {
                            // Reads the color space from the stored JPEG's metadata. The record is
                            // written back only when a value was found, so pictures without one
                            // are read again on every load.
                            pp.ColorSpace = ImageMetadata.ColorSpace(Utils.PicturePathJpg(dataService.CurrentContest.ContestID, p.PictureID));

                            if(!string.IsNullOrEmpty(pp.ColorSpace))
                                Picture.SavePictureToDisk(pp, contest.ContestID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first profile in the given org whose first and last names match exactly, and
        /// returns its ClassesString, or an empty string when none matches.
        /// </summary>
        private string lookupPhotographerClasses(string orgName, string firstName, string lastName)
        {
            string classes = string.Empty;

            UserProfile up = (
                from pp in dataService.GetUserProfilesFromDisk()
                where pp.OrgName == orgName && pp.FirstName == firstName && pp.LastName == lastName
                select pp
                ).FirstOrDefault();

            if (up != null)
                classes = up.ClassesString;

            return classes;

        }

        public Prefs prefs
        {
            get
            {
                return _prefs;
            }

            set
            {
                // Every setter in this class follows the same pattern: do nothing when the
                // reference is unchanged, otherwise raise PropertyChanging, store the value and
                // raise PropertyChanged.
                if (_prefs != value)
                {
                    RaisePropertyChanging(prefsPropertyName);
                    _prefs = value;
                    RaisePropertyChanged(prefsPropertyName);
                }
            }
        }

        public ObservableCollection<PictureWithContest> pictures
        {
            get
            {
                return _pictures;
            }

            set
            {
                if (_pictures != value)
                {
                    RaisePropertyChanging(picturesPropertyName);
                    _pictures = value;
                    RaisePropertyChanged(picturesPropertyName);
                }
            }
        }
        public Picture selectedPicture
        {
            get
            {
                return _selectedPicture;
            }

            set
            {
                if (_selectedPicture != value)
                {
                    RaisePropertyChanging(selectedPicturePropertyName);

                    _selectedPicture = value;

                    RaisePropertyChanged(selectedPicturePropertyName);

                    // The form edits this clone, so edits do not touch the listed item until
                    // savePictureCommand copies them back. Setting null here also clears
                    // tempPicture and, through its setter, the preview image.
                    tempPicture = DataUtils.DeepClone<Picture>(value);
                }
            }
        }

        public Picture tempPicture
        {
            get
            {
                return _tempPicture;
            }

            set
            {
                if (_tempPicture != value)
                {
                    RaisePropertyChanging(tempPicturePropertyName);

                    _tempPicture = value;

                    RaisePropertyChanged(tempPicturePropertyName);
                    // The preview image is then reloaded from the picture's stored JPEG in the
                    // current contest folder. newPictureCommand overrides this afterwards with an
                    // image read from the picked file, because a new picture has no stored file
                    // yet.
                    RaisePropertyChanged(tempBitmapImagePropertyName);

                    if (value != null)
                    {
                        tempBitmapImage = PictureUtils.getBitMapImage(dataService.CurrentContest.ContestID, value.PictureID);
                    }
                    else
                    {
                        tempBitmapImage = null;
                    }
                }
            }
        }

        public BitmapImage tempBitmapImage
        {
            get
            {
                return _tempBitmapImage;
            }

            set
            {
                if (_tempBitmapImage != value)
                {
                    RaisePropertyChanging(tempBitmapImagePropertyName);
                    _tempBitmapImage = value;
                    RaisePropertyChanged(tempBitmapImagePropertyName);
                }
            }
        }

        public ObservableCollection<string> orgNames
        {
            get
            {
                return _orgNames;
            }

            set
            {
                if (_orgNames != value)
                {
                    RaisePropertyChanging(orgNamesPropertyName);
                    _orgNames = value;
                    RaisePropertyChanged(orgNamesPropertyName);
                }
            }
        }

        public ObservableCollection<UserProfile> photographers
        {
            get
            {
                return _photographers;
            }

            set
            {
                if (_photographers != value)
                {
                    RaisePropertyChanging(photographersPropertyName);
                    _photographers = value;
                    RaisePropertyChanged(photographersPropertyName);
                }
            }
        }

        public UserProfile selectedPhotographer
        {
            get
            {
                return _selectedPhotographer;
            }

            set
            {
                if (_selectedPhotographer != value)
                {
                    RaisePropertyChanging(selectedPhotographerPropertyName);
                    _selectedPhotographer = value;
                    RaisePropertyChanged(selectedPhotographerPropertyName);

                    // Picking a photographer writes that person's names into the picture being
                    // edited, and clearing the pick blanks them. The notifications are raised
                    // under the field names so the bound name boxes refresh.
                    if (tempPicture != null)
                    {
                        if (value != null)
                        {
                            tempPicture.PhotographerFirstName = value.FirstName;
                            tempPicture.PhotographerLastName = value.LastName;
                        }
                        else
                        {
                            tempPicture.PhotographerFirstName = string.Empty;
                            tempPicture.PhotographerLastName = string.Empty;
                        }

                        RaisePropertyChanged("PhotographerFirstName");
                        RaisePropertyChanged("PhotographerLastName");
                    }
                }
            }
        }
        
        public ObservableCollection<string> colorSpaceContestRanges
        {
            get
            {
                return _colorSpaceContestRanges;
            }

            set
            {
                if (_colorSpaceContestRanges != value)
                {
                    RaisePropertyChanging(colorSpaceContestRangesPropertyName);

                    _colorSpaceContestRanges = value;

                    RaisePropertyChanged(colorSpaceContestRangesPropertyName);
                }
            }
        }

        public string selectedColorSpaceContestRange
        {
            get
            {
                return _selectedColorSpaceContestRange;
            }

            set
            {
                if (_selectedColorSpaceContestRange != value)
                {
                    RaisePropertyChanging(selectedColorSpaceContestRangePropertyName);

                    _selectedColorSpaceContestRange = value;

                    RaisePropertyChanged(selectedColorSpaceContestRangePropertyName);

                    // Changing the range redraws the color-space chart at once; the
                    // submission-date chart keeps its own range in contestRange.
                    createChartColorSpaces();
                }
            }
        }


        #region ChartCommands
        public RelayCommand<jmChart> ChartLoadedCommand
        {
            get
            {
                return _ChartLoadedCommand
                    ?? (_ChartLoadedCommand = new RelayCommand<jmChart>(
                    p =>
                    {
                        // The chart control identifies itself by its Name. Any name other than
                        // these two is ignored, and each known chart is drawn right after it is
                        // stored.
                        switch (p.Name)
                        {
                            case "chartSubmissionDate":
                                chartSubmissionDate = p;
                                // The tooltip duration is read from fresh prefs each time rather
                                // than from the prefs property.
                                chartSubmissionDate.ToolTipDurationMS = dataService.GetPrefs().ChartToolTipDurationMS;
                                createChartSubmissionDate();
                                break;
                            case "chartColorSpaces":
                                chartColorSpaces = p;
                                chartColorSpaces.ToolTipDurationMS = dataService.GetPrefs().ChartToolTipDurationMS;
                                createChartColorSpaces();
                                break;
                        }
                    }));
            }
        }
        #endregion

        public RelayCommand newPictureCommand
        {
            get
            {
                return _newPictureCommand
                    ?? (_newPictureCommand = new RelayCommand(
                    () =>
                    {
                        // Clearing both fields first resets the form, so a cancelled dialog leaves
                        // nothing selected and nothing to edit.
                        selectedPicture = null;
                        tempPicture = null;

                        OpenFileDialog dlg = new OpenFileDialog();

                        dlg.CheckFileExists = true;
                        dlg.CheckPathExists = true;
                        dlg.ValidateNames = false;
                        dlg.DefaultExt = ".jpg";
                        dlg.AddExtension = true;
                        dlg.Filter = "jpeg image|*.jpg";
                        dlg.FileName = string.Empty;

                        // The last folder a picture was picked from is reused only when it is
                        // non-empty and still exists; otherwise the dialog opens in its default
                        // location.
                        if (dataService.GetAppData().LastNewPictureFolderPath.Length != 0
                            && System.IO.Directory.Exists(dataService.GetAppData().LastNewPictureFolderPath))
                        {
                            if (System.IO.Directory.Exists(dataService.GetAppData().LastNewPictureFolderPath))
                                dlg.InitialDirectory = dataService.GetAppData().LastNewPictureFolderPath;
                        }


                        dlg.FilterIndex = 1;
                        bool? result = dlg.ShowDialog();

                        if (result.GetValueOrDefault())
                        {
                            // Remembers the folder of the chosen file for the next time the dialog
                            // opens.
                            dataService.GetAppData().LastNewPictureFolderPath = System.IO.Path.GetDirectoryName(dlg.FileName);

                            // The new picture gets a fresh GUID as its ID, the current org and
                            // uploader, and the names of the currently selected photographer when
                            // there is one. It is not in pictures or on disk until
                            // savePictureCommand runs.
                            tempPicture = new Picture
                            {
                                PictureID = Guid.NewGuid().ToString(),
                                OrgName = dataService.CurrentOrg.OrgName,
                                UploadedByUserProfileID = dataService.CurrentUserProfile.UserProfileID,
                                PhotographerFirstName = selectedPhotographer != null ? selectedPhotographer.FirstName : string.Empty,
                                PhotographerLastName = selectedPhotographer != null ? selectedPhotographer.LastName : string.Empty
                            };

                            Contest.SetRandomDisplayOrder(dataService.CurrentContest);

                            // The preview is read from the picked file, because nothing has been
                            // copied into the contest folder yet; savePictureCommand later reads
                            // Width and Height from this image.
                            tempBitmapImage = PictureUtils.getBitMapImage(dlg.FileName);

                            // A non-empty path marks the picture as new: deletePictureCommand and
                            // movePictureCommand stay disabled, and savePictureCommand will copy
                            // this file into the contest folder.
                            tempPictureJpegPath = dlg.FileName;

                            RaisePropertyChanged(tempBitmapImagePropertyName);
                        }
                    },
                    () => dataService.CurrentContest != null && !dataService.CurrentContest.IsScored));
            }
        }


        public RelayCommand savePictureCommand
        {
            get
            {
                return _savePictureCommand
                    ?? (_savePictureCommand = new RelayCommand(
                    () =>
                    {
                        PictureWithContest localPicture = null;

                        // A title written in a single letter case is first offered for correction
                        // in a dialog, and the new text is used only if the dialog is accepted.
                        if (Utils.IsSingleCase(tempPicture.Title))
                        {
                            WinAllCapsDialog dlg = new WinAllCapsDialog(tempPicture.Title);
                            dlg.Owner = Application.Current.MainWindow;

                            if (dlg.ShowDialog().GetValueOrDefault())
                                tempPicture.Title = dlg.Text;
                        }

                        // A match by PictureID means an existing picture is being edited; no match
                        // means it is the new one built by newPictureCommand.
                        localPicture = (from pp in pictures where pp != null && pp.PictureID == tempPicture.PictureID select pp).FirstOrDefault();

                        // For an existing picture, the edited clone's values are copied into the
                        // listed object, so the same instance stays in pictures.
                        if (localPicture != null)
                            DataUtils.DeepCopyObject(tempPicture, localPicture);
                        else
                        {
                            // The first save stamps the UTC save time, which
                            // createChartSubmissionDate later compares with the entry deadline.
                            if (!tempPicture.SavedAtUTC.HasValue)
                                tempPicture.SavedAtUTC = DateTime.UtcNow;

                            tempPicture.ClassesString = lookupPhotographerClasses(tempPicture.OrgName, tempPicture.PhotographerFirstName, tempPicture.PhotographerLastName);

                            localPicture = DataUtils.DeepClone<PictureWithContest>(tempPicture);

                            if (!System.IO.Directory.Exists(Utils.ContestPicturesFolderPath(dataService.CurrentContest.ContestID)))
                                System.IO.Directory.CreateDirectory(Utils.ContestPicturesFolderPath(dataService.CurrentContest.ContestID));

                            // The picked JPEG is copied into the contest folder under the
                            // picture's GUID. File.Copy throws if that destination already exists,
                            // which the fresh GUID normally prevents.
                            System.IO.File.Copy(tempPictureJpegPath, Utils.PicturePathJpg(dataService.CurrentContest.ContestID, localPicture.PictureID));

                            pictures.Add(localPicture);
                        }

                        // Dimensions come from the preview bitmap and the size from the stored
                        // JPEG. This is done for edits as well as new pictures, so both are
                        // refreshed on every save.
                        localPicture.Width = tempBitmapImage.PixelWidth;
                        localPicture.Height = tempBitmapImage.PixelHeight;

                        using (System.IO.FileStream s = System.IO.File.OpenRead(Utils.PicturePathJpg(dataService.CurrentContest.ContestID, localPicture.PictureID)))
                        {
                            localPicture.FileSize = (int)s.Length;
                        }

                        if(string.IsNullOrEmpty(localPicture.ColorSpace))
                            localPicture.ColorSpace = ImageMetadata.ColorSpace(Utils.PicturePathJpg(dataService.CurrentContest.ContestID, localPicture.PictureID));

                        // Selecting the saved item replaces tempPicture with a fresh clone of it,
                        // and its preview is then loaded from the copied file in the contest
                        // folder.
                        selectedPicture = localPicture;

                        Picture.SavePictureToDisk(localPicture, dataService.CurrentContest.ContestID);

                        // PictureIDs is kept as one string. It is split into a collection, the ID
                        // is appended only if it is missing, and the string is rebuilt, so
                        // repeated saves add no duplicates.
                        ObservableCollection<string> arr = Utils.StringToCollection(dataService.CurrentContest.PictureIDs);

                        if (!arr.Contains(localPicture.PictureID))
                        {
                            arr.Add(localPicture.PictureID);
                            dataService.CurrentContest.PictureIDs = Utils.StringCollectionToString(arr);
                        }

                        // Clearing the path marks the picture as stored, which re-enables delete
                        // and move and keeps a later save from copying the file again.
                        tempPictureJpegPath = string.Empty;

                        Contest.SetRandomDisplayOrder(dataService.CurrentContest);

                    },                
                    () => dataService.CurrentContest != null && 
                        !dataService.CurrentContest.IsScored
                        && tempPicture != null
                        && tempPicture.Title.Trim().Length != 0
                        && tempPicture.OrgName.Length != 0
                        && tempPicture.PhotographerFirstName.Trim().Length != 0
                        && tempPicture.PhotographerLastName.Trim().Length != 0
                    ));
            }
        }

        public RelayCommand deletePictureCommand
        {
            get
            {
                return _deletePictureCommand
                    ?? (_deletePictureCommand = new RelayCommand(
                    () =>
                    {
                        // Nothing is changed unless the user answers Yes. The stored files are
                        // deleted before the list entry and the contest's PictureIDs are updated.
                        if (WinPopupMessage.Show("Are you sure you want to delete this picture?", WinPopupButtons.YesNo, false) == WinPopupResult.Yes)
                        {
                            Picture.DeletePictureOnDisk(dataService.CurrentContest.ContestID, tempPicture.PictureID);

                            PictureWithContest pictureToDelete = (from pp in pictures where pp != null && pp.PictureID == tempPicture.PictureID select pp).FirstOrDefault();

                            if (pictureToDelete != null)
                            {
                                pictures.Remove(pictureToDelete);

                                // The ID is removed from the contest's PictureIDs string in
                                // memory; the contest is not written to disk in this command.
                                ObservableCollection<string> arr = Utils.StringToCollection(dataService.CurrentContest.PictureIDs);
                                arr.Remove(pictureToDelete.PictureID);
                                dataService.CurrentContest.PictureIDs = Utils.StringCollectionToString(arr);
                            }

                            Contest.SetRandomDisplayOrder(dataService.CurrentContest);
                        }
                    },
                    () => dataService.CurrentContest != null 
                        && !dataService.CurrentContest.IsScored
                        && tempPicture != null
                        && tempPictureJpegPath.Length == 0
                        ));
            }
        }

        public RelayCommand movePictureCommand
        {
            get
            {
                return _movePictureCommand
                    ?? (_movePictureCommand = new RelayCommand(
                    () =>
                    {
                        List<Contest> unscoredContests = new List<Contest>();

                        // The choices list this org's unscored contests first, then those of other
                        // orgs, each ordered by date number and then by name. The current contest
                        // is left out of both groups.
                        var thisOrgUnscoredContests = from cc in dataService.GetContestsFromCache() where (cc.OrgName == dataService.CurrentOrg.OrgName && !cc.IsScored && cc.ContestID != dataService.CurrentContest.ContestID) orderby cc.ContestDateNumber, cc.ContestName select cc;

                        foreach(Contest thisOtgUnscoredContest in thisOrgUnscoredContests)
                        {
                            unscoredContests.Add(thisOtgUnscoredContest);
                        }

                        var otherOrgUnscoredContests = from cc in dataService.GetContestsFromCache() where (cc.OrgName != dataService.CurrentOrg.OrgName && !cc.IsScored && cc.ContestID != dataService.CurrentContest.ContestID) orderby cc.ContestDateNumber, cc.ContestName select cc;

                        foreach (Contest otherOtgUnscoredContest in otherOrgUnscoredContests)
                        {
                            unscoredContests.Add(otherOtgUnscoredContest);
                        }

                        if (unscoredContests.Count == 0)
                        {
                            WinPopupMessage.Show("There are no unscored contests to move this picture into", WinPopupButtons.Close);
                        }
                        else
                        {
                            WinMovePicturesToAnotherContest dlg = new WinMovePicturesToAnotherContest(unscoredContests);
                            dlg.Owner = Application.Current.MainWindow;

                            if (dlg.ShowDialog().GetValueOrDefault())
                            {
                                Contest toContest = dlg.selectedContest;

                                if (toContest != null)
                                {
                                    // move picture from current contest to selectedContest
                                    string pictureID = tempPicture.PictureID;

                                    PictureWithContest p = (from pp in pictures where pp.PictureID == tempPicture.PictureID select pp).FirstOrDefault();

                                    pictures.Remove(p);

                                    // The picture bytes must be read before DeletePictureOnDisk
                                    // runs, because the following save writes them into the target
                                    // contest's folder.
                                    byte[] bytes = Picture.ReadPictureBytesFromDisk(dataService.CurrentContest.ContestID, pictureID);

                                    Picture.DeletePictureOnDisk(dataService.CurrentContest.ContestID, pictureID);

                                    // The record p written to the target folder still holds its
                                    // current Contest reference; only its storage location
                                    // changes.
                                    Picture.SavePictureToDisk(p, toContest.ContestID, bytes);

                                    // The ID is taken out of the source contest's PictureIDs and
                                    // added to the target's. Unlike a save, no check for an
                                    // existing entry is made here.
                                    ObservableCollection<string> arr = Utils.StringToCollection(dataService.CurrentContest.PictureIDs);
                                    arr.Remove(pictureID);
                                    dataService.CurrentContest.PictureIDs = Utils.StringCollectionToString(arr);

                                    arr = Utils.StringToCollection(toContest.PictureIDs);
                                    arr.Add(pictureID);
                                    toContest.PictureIDs = Utils.StringCollectionToString(arr);

                                    Contest.SetRandomDisplayOrder(dataService.CurrentContest);
                                    Contest.SetRandomDisplayOrder(toContest);

                                    // Both contests are written to disk so that their updated
                                    // PictureIDs and display orders persist.
                                    Contest.SaveContestToDisk(dataService.CurrentContest);
                                    Contest.SaveContestToDisk(toContest);
                                }
                            }
                        }

                    },
                    () => dataService.CurrentContest != null
                        && !dataService.CurrentContest.IsScored
                        && tempPicture != null
                        && tempPictureJpegPath.Length == 0
                        ));
            }
        }

        public RelayCommand nameChangedCommand
        {
            get
            {
                return _nameChangedCommand
                    ?? (_nameChangedCommand = new RelayCommand(
                    () =>
                    {
                        // Typing a name by hand clears the photographer pick. That setter blanks
                        // both name fields, so the typed names are captured first and then
                        // restored.
                        if (tempPicture != null)
                        {
                            string firstName = tempPicture.PhotographerFirstName;
                            string lastName = tempPicture.PhotographerLastName;

                            selectedPhotographer = null;

                            tempPicture.PhotographerFirstName = firstName;
                            tempPicture.PhotographerLastName = lastName;
                        }
                    }
                    ));
            }
        }

        public RelayCommand<BitmapImage> showFullScreenPreviewCommand
        {
            get
            {
                return _showFullScreenPreviewCommand
                    ?? (_showFullScreenPreviewCommand = new RelayCommand<BitmapImage>(p =>
                    {
                        WinFullScreenPreviewView wfsv = new WinFullScreenPreviewView();
                        wfsv.Owner = Application.Current.MainWindow;


                        // CollectionViewSource.GetDefaultView returns the same view for the same
                        // collection, so moving its current item to the selected picture also
                        // moves it for any other control bound to pictures.
                        ICollectionView pictureView = CollectionViewSource.GetDefaultView(pictures);
                        pictureView.MoveCurrentTo(selectedPicture);

                        ((WinFullScreenPreviewViewModel)wfsv.DataContext).PicturesView = pictureView;

                        wfsv.ShowDialog();
                    }));
            }
        }

        public RelayCommand<Picture> ShowThumbFullScreenCommand
        {
            get
            {
                return _ShowThumbFullScreenCommand
                    ?? (_ShowThumbFullScreenCommand = new RelayCommand<Picture>(p =>
                    {
                        WinFullScreenPreviewView wfsv = new WinFullScreenPreviewView();
                        wfsv.Owner = Application.Current.MainWindow;


                        ICollectionView picturesView = CollectionViewSource.GetDefaultView(pictures);

                        // This command starts the preview at the thumbnail passed as its parameter
                        // instead of at selectedPicture.
                        picturesView.MoveCurrentTo(p);

                        ((WinFullScreenPreviewViewModel)wfsv.DataContext).PicturesView = picturesView;

                        wfsv.ShowDialog();
                    }));
            }
        }

        public RelayCommand<string> SelectContestRangeCommand
        {
            get
            {
                return _SelectContestRangeCommand
                    ?? (_SelectContestRangeCommand = new RelayCommand<string>(p =>
                    {
                        // Maps the string sent by the view to a range; an unknown string leaves
                        // contestRange unchanged. In every case the chart is redrawn.
                        switch(p)
                        {
                            case "CurrentContest":
                                contestRange = ContestRangeEnum.ThisContest;
                                break;

                            case "AllContests":
                                contestRange = ContestRangeEnum.AllContests;
                                break;

                            case "VisibleContests":
                                contestRange = ContestRangeEnum.VisibleContests;
                                break;

                            case "ContestsThisDate":
                                contestRange = ContestRangeEnum.ThisDate;
                                break;

                        }

                        createChartSubmissionDate();

                    }
                    ));
            }
        }
        public RelayCommand<string> SelectTimePeriodCommand
        {
            get
            {
                return _SelectTimePeriodCommand
                    ?? (_SelectTimePeriodCommand = new RelayCommand<string>(p =>
                    {
                        // An unknown string leaves timePeriod unchanged, and the submission-date
                        // chart is still redrawn.
                        switch (p)
                        {
                            case "LastMonth":
                                timePeriod = TimePeriodEnum.LastMonth;
                                break;

                            case "LastDay":
                                timePeriod = TimePeriodEnum.LastDay;
                                break;
                        }

                        createChartSubmissionDate();

                    }
                    ));
            }
        }




        /// <summary>
        /// Draws a histogram of how long before each contest's entry deadline its pictures were
        /// saved. Pictures are grouped into SubmissionDelay buckets keyed by lead time, missing
        /// buckets are filled with zero, and one bar per bucket is added, carrying the distinct
        /// photographer names as its tooltip.
        /// </summary>
        public void createChartSubmissionDate()
        {
            if (chartSubmissionDate == null) return;

            chartSubmissionDate.Bars.Clear();

            Dictionary<int, SubmissionDelay> submissionCounts = new Dictionary<int, SubmissionDelay>();

            int maxLeadDays = 0;
            int leadDays;

            List<SubmissionDelay> submissionData = new List<SubmissionDelay>();



            // This default, contests of the current user's org, is kept only for AllContests, the
            // one range the switch below does not replace.
            IEnumerable<Contest> contests = from cc in dataService.GetContestsFromCache() where cc.OrgName == dataService.CurrentUserProfile.OrgName select cc;
            switch(contestRange)
            {
                case ContestRangeEnum.ThisContest:
                    contests = from cc in dataService.GetContestsFromCache() where dataService.CurrentContest != null && cc.ContestID == dataService.CurrentContest.ContestID select cc;
                    break;

                case ContestRangeEnum.VisibleContests:
                    // VisibleContests counts whatever the default view of the cached contest
                    // collection currently yields, so its filter and sort decide which contests
                    // are included.
                    ICollectionView contestsView = CollectionViewSource.GetDefaultView(dataService.GetContestsFromCache());
                    List<Contest> viewContests = new List<Contest>();
                    foreach (Contest v in contestsView)
                        viewContests.Add(v);

                    contests = from cc in viewContests select cc;
                    break;

                case ContestRangeEnum.ThisDate:
                    contests = from cc in dataService.GetContestsFromCache() where dataService.CurrentContest != null && cc.ContestDateNumber == dataService.CurrentContest.ContestDateNumber select cc;
                    break;
            }

            List<Contest> selectedContests = contests.ToList();

            foreach (Contest c in selectedContests)
            {
                // Saves on the final entry date still count as before the deadline, because the
                // deadline is taken as the start of the following day and then converted to UTC to
                // match SavedAtUTC.
                DateTime deadlineUTC = Utils.DateNumberToDate(c.FinalEntryDateNumber);

                deadlineUTC = deadlineUTC.AddDays(1.0);

                deadlineUTC = deadlineUTC.ToUniversalTime();

                foreach (Picture p in Picture.GetPicturesFromDisk(c.ContestID))
                {
                    if (p.SavedAtUTC != null)
                    {
                        leadDays = 0;
                        // Both casts truncate toward zero. For a picture saved 3.5 days before the
                        // deadline, hours is 84 and days is 3.
                        int hours = (int)(deadlineUTC - p.SavedAtUTC.Value).TotalHours;
                        int days = (int)(deadlineUTC - p.SavedAtUTC.Value).TotalDays;

                        switch(timePeriod)
                        {
                            // LastMonth caps the value at 32, so every picture saved 32 or more
                            // days early falls in bucket 32; a picture saved 50 days early lands
                            // there.
                            case TimePeriodEnum.LastMonth:
                                leadDays = Math.Min(days, 32);
                                break;

                            // LastDay keeps only pictures saved at most 24 hours early and buckets
                            // them by hour. The 84-hour example is skipped, and one saved 5.5
                            // hours early lands in bucket 5.
                            case TimePeriodEnum.LastDay:
                                if (hours > 24)
                                    continue;
                                leadDays = hours;
                                break;
                        }

                        // Each bucket counts every picture but records each photographer's full
                        // name only once, for the tooltip.
                        if (!submissionCounts.ContainsKey(leadDays))
                            submissionCounts.Add(leadDays, new SubmissionDelay { LeadTime = leadDays, Count = 0 });

                        submissionCounts[leadDays].Count++;

                        if(!submissionCounts[leadDays].PhotographerFullName.Contains(p.PhotographerFullName))
                            submissionCounts[leadDays].PhotographerFullName.Add(p.PhotographerFullName);

                        if (leadDays > maxLeadDays)
                            maxLeadDays = leadDays;
                    }
                }
            }

            // Bars run from 0 to the largest lead time found, with a zero bar for each empty lead
            // time. Buckets {0: 2, 3: 1} give bars 0, 1, 2 and 3 with counts 2, 0, 0 and 1, and a
            // bucket keyed below zero gets no bar.
            for (int i = 0; i <= maxLeadDays; i++)
            {
                SubmissionDelay submissionCount = null;

                if (submissionCounts.ContainsKey(i))
                    submissionCount = submissionCounts[i];
                else
                    submissionCount = new SubmissionDelay { LeadTime = i, Count = 0 };

                submissionData.Add(submissionCount);
            }

            foreach (SubmissionDelay sd in submissionData)
            {
                Bar tempBar = new Bar();

                tempBar.BarLabel = sd.LeadTime.ToString();

                StringBuilder sb = new StringBuilder();
                foreach(string fullName in sd.PhotographerFullName)
                    sb.AppendLine(fullName);
                
                // The tooltip lists the names one per line, and Trim removes the line break left
                // after the last name.
                tempBar.DataPoints.Add(new DataPoint { YValue = sd.Count, ToolTip = sb.ToString().Trim() });

                chartSubmissionDate.Bars.Add(tempBar);
            }
            chartSubmissionDate.XAxisTitle = (timePeriod == TimePeriodEnum.LastDay ? "Hours" : "Days") + " Before Deadline";
            chartSubmissionDate.Refresh();
        }

        /// <summary>
        /// One chart bucket holding a lead time in days or hours, the number of pictures saved at
        /// that lead time, and the distinct names of their photographers.
        /// </summary>
        public class SubmissionDelay
        {
            private int _LeadTime = 0;
            public int LeadTime
            {
                get { return _LeadTime; }
                set { _LeadTime = value; }
            }

            private int _Count = 0;

            public int Count
            {
                get { return _Count; }
                set { _Count = value; }
            }

            public List<string> PhotographerFullName { get; set; } = new List<string>();

            public override string ToString()
            {
                return "Lead Time = " + LeadTime.ToString() + ", Count = " + Count.ToString();
            }
        }

        /// <summary>
        /// Counts pictures per color space over the contests selected by
        /// selectedColorSpaceContestRange and draws one bar per color space. Pictures with no color
        /// space are not counted.
        /// </summary>
        private void createChartColorSpaces()
        {
            if (chartColorSpaces == null) return;

            chartColorSpaces.Bars.Clear();

            Dictionary<string, int> colorSpaceCounts = new Dictionary<string, int>();

            ObservableCollection<Contest> contestsToTally = null;

            // The range is matched against the exact strings in _colorSpaceContestRanges. The two
            // ranges based on the current contest need one to exist; otherwise the method returns
            // after the bars have been cleared, without calling Refresh.
            if (selectedColorSpaceContestRange == "All Contests")
                contestsToTally = dataService.GetContestsFromCache();
            else if (selectedColorSpaceContestRange == "Current Contest" && dataService.CurrentContest != null)
                contestsToTally = new ObservableCollection<Contest> { dataService.CurrentContest };
            else if (selectedColorSpaceContestRange == "Contests on this Date" && dataService.CurrentContest != null)
                contestsToTally = new ObservableCollection<Contest>(from c in dataService.GetContestsFromCache() where c.ContestDateNumber == dataService.CurrentContest.ContestDateNumber select c);
            else
                return;

            foreach (Contest c in contestsToTally)
            {
                foreach (Picture p in Picture.GetPicturesFromDisk(c.ContestID))
                {
                    if (!string.IsNullOrEmpty(p.ColorSpace))
                    {
                        if (!colorSpaceCounts.ContainsKey(p.ColorSpace))
                            colorSpaceCounts.Add(p.ColorSpace, 0);

                        colorSpaceCounts[p.ColorSpace]++;
                    }
                }
            }

            // Color spaces are sorted by name, and then the first one starting with "sRGB" is
            // moved to the front. Keys "Adobe RGB", "sRGB" and "Uncalibrated" give bars in the
            // order sRGB, Adobe RGB, Uncalibrated.
            List<string> sss = (from o in colorSpaceCounts.Keys orderby o select o).ToList();
            string sRGB = (from s in sss where s.StartsWith("sRGB") select s).FirstOrDefault();
            if (!string.IsNullOrEmpty(sRGB))
            {
                sss.Remove(sRGB);
                sss.Insert(0, sRGB);
            }

            foreach (string colorSpace in sss)
            {
                Bar tempBar = new Bar();
                tempBar.BarLabel = colorSpace;

                tempBar.DataPoints.Add(new DataPoint { YValue = colorSpaceCounts[colorSpace] });

                chartColorSpaces.Bars.Add(tempBar);
            }
            chartColorSpaces.Refresh();
        }

    }
}
