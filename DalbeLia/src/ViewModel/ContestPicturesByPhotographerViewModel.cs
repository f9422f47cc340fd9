/*
 * Lists photographers found across all cached contests and, for the one selected, the pictures
 * they entered, optionally narrowed to award winners, for a picture view with thumbnail and
 * caption settings. The constructor builds the photographer list once from every contest's
 * pictures. Choosing a photographer or toggling the winners-only switch rebuilds picInfos by
 * scanning those contests again. Thumbnail size and caption visibility come from the stored
 * preferences and are applied when the view's LoadedCommand runs, with the thumbnail height kept
 * 30 above the width.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalbeLia.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalbeLia.ViewModel {
    public class ContestPicturesByPhotographerViewModel : ViewModelBase {
        /// <summary>
        /// Bindable name pair used both as a list entry and as the match key for pictures:
        /// loadPictures compares each picture's PhotographerFullName with fullName, so the names
        /// must be set exactly as the pictures carry them.
        /// </summary>
        public class photographer : ObservableObject {
            public const string firstNamePropertyName = "firstName";
            private string _firstName = string.Empty;

            public string firstName {
                get { return _firstName; }
                set {
                    if (_firstName != value) {
                        // Changing is raised before the assignment and Changed after it, so
                        // listeners see the old value first and the new one second.
                        RaisePropertyChanging(firstNamePropertyName);
                        _firstName = value;
                        RaisePropertyChanged(firstNamePropertyName);
                        // fullName has no setter or backing field, so each name setter also
                        // announces it as changed; without this a binding to fullName would keep
                        // showing the old name.
                        RaisePropertyChanged("fullName");
                    }
                }
            }

            public const string lastNamePropertyName = "lastName";
            private string _lastName = string.Empty;

            public string lastName {
                get { return _lastName; }
                set {
                    if (_lastName != value) {
                        RaisePropertyChanging(lastNamePropertyName);
                        _lastName = value;
                        RaisePropertyChanged(lastNamePropertyName);
                        RaisePropertyChanged("fullName");
                    }
                }
            }

            /// <summary>
            /// Computed on every read; first "A" and last "B" give "A B", and an empty last name
            /// leaves a trailing space ("A ") since both names default to empty.
            /// </summary>
            public string fullName {
                get {
                    return firstName + " " + lastName;
                }
            }
        }

        readonly IDataService dataService;

        public const string photographersPropertyName = "photographers";
        private ObservableCollection<photographer> _photographers = null;

        public ObservableCollection<photographer> photographers {
            get {
                return _photographers;
            }

            set {
                if (_photographers == value) {
                    return;
                }
                RaisePropertyChanging(photographersPropertyName);
                _photographers = value;
                RaisePropertyChanged(photographersPropertyName);
            }
        }

        public const string selectedPhotographerPropertyName = "selectedPhotographer";
        private photographer _selectedPhotographer = null;

        public photographer selectedPhotographer {
            get {
                return _selectedPhotographer;
            }

            set {
                if (_selectedPhotographer == value) {
                    return;
                }
                RaisePropertyChanging(selectedPhotographerPropertyName);
                _selectedPhotographer = value;
                RaisePropertyChanged(selectedPhotographerPropertyName);
                // Changing the selection reloads the picture list at once; setting it to null
                // clears picInfos.
                loadPictures();
            }
        }

        public const string picInfosPropertyName = "picInfos";
        private ObservableCollection<picInfo> _picInfos = null;

        public ObservableCollection<picInfo> picInfos {
            get {
                return _picInfos;
            }

            set {
                if (_picInfos == value) {
                    return;
                }
                RaisePropertyChanging(picInfosPropertyName);
                _picInfos = value;
                RaisePropertyChanged(picInfosPropertyName);
            }
        }

        public const string prefsPropertyName = "prefs";
        private Prefs _prefs = null;

        public Prefs prefs {
            get {
                return _prefs;
            }

            set {
                if (_prefs == value) {
                    return;
                }
                RaisePropertyChanging(prefsPropertyName);
                _prefs = value;
                RaisePropertyChanged(prefsPropertyName);
            }
        }

        public const string showWinnersOnlyPropertyName = "showWinnersOnly";
        private bool _showWinnersOnly = false;

        public bool showWinnersOnly {
            get {
                return _showWinnersOnly;
            }

            set {
                if (_showWinnersOnly == value) {
                    return;
                }
                RaisePropertyChanging(showWinnersOnlyPropertyName);
                _showWinnersOnly = value;
                RaisePropertyChanged(showWinnersOnlyPropertyName);
                // Toggling the filter re-runs the whole scan for the current photographer; with no
                // selection picInfos stays null.
                loadPictures();
            }
        }

        public const string showCaptionsPropertyName = "showCaptions";
        /// <summary>
        /// Captions start visible until LoadedCommand copies the stored preference.
        /// </summary>
        private bool _showCaptions = true;

        public bool showCaptions {
            get {
                return _showCaptions;
            }

            set {
                if (_showCaptions == value) {
                    return;
                }
                RaisePropertyChanging(showCaptionsPropertyName);
                _showCaptions = value;
                RaisePropertyChanged(showCaptionsPropertyName);
            }
        }

        public const string sliderThumbWidthPropertyName = "sliderThumbWidth";
        private double _sliderThumbWidth = 0.0;

        public double sliderThumbWidth {
            get {
                return _sliderThumbWidth;
            }

            set {
                if (_sliderThumbWidth == value) {
                    return;
                }
                RaisePropertyChanging(sliderThumbWidthPropertyName);
                _sliderThumbWidth = value;
                RaisePropertyChanged(sliderThumbWidthPropertyName);
                // Height follows width with a fixed 30 added, e.g. a width of 120 sets the height
                // to 150; a height set directly is overwritten at the next width change.
                sliderThumbHeight = value + 30;
            }
        }

        public const string sliderThumbHeightPropertyName = "sliderThumbHeight";
        private double _sliderThumbHeight = 0.0;

        public double sliderThumbHeight {
            get {
                return _sliderThumbHeight;
            }

            set {
                if (_sliderThumbHeight == value) {
                    return;
                }
                RaisePropertyChanging(sliderThumbHeightPropertyName);
                _sliderThumbHeight = value;
                RaisePropertyChanged(sliderThumbHeightPropertyName);

            }
        }

        private RelayCommand _LoadedCommand;

        /// <summary>
        /// Created on first read and reused. It reads captions from a fresh GetPrefs call but the
        /// thumbnail size from the prefs fetched in the constructor, and setting the width also
        /// sets the height through its setter.
        /// </summary>
        public RelayCommand LoadedCommand {
            get {
                return _LoadedCommand
                    ?? (_LoadedCommand = new RelayCommand(
                                          () => {
                                              showCaptions = dataService.GetPrefs().PictureViewShowCaptions;
                                              sliderThumbWidth = prefs.PictureViewThumbSize;
                                          }));
            }
        }

        /// <summary>
        /// prefs must be assigned before LoadedCommand runs, since that command reads
        /// prefs.PictureViewThumbSize; no pictures load here because selectedPhotographer starts
        /// null.
        /// </summary>
        public ContestPicturesByPhotographerViewModel() {
            dataService = Model.DataService.ds;
            prefs = dataService.GetPrefs();
            loadPhotographers();
        }

        /// <summary>
        /// Walks every picture of every cached contest and keeps one photographer per distinct
        /// PhotographerFullName; the first picture met for a name supplies the first and last
        /// names, and later pictures with that full name are skipped.
        /// </summary>
        void loadPhotographers() {
            var dict = new Dictionary<string, photographer>();
            foreach(Contest c in dataService.GetContestsFromCache())
                foreach(Picture pic in Picture.GetPicturesFromDisk(c.ContestID))
                    if(!dict.ContainsKey(pic.PhotographerFullName)) dict.Add(pic.PhotographerFullName, new photographer() { firstName = pic.PhotographerFirstName, lastName = pic.PhotographerLastName });

            // Sorted by last name alone, with no tie-break on first name.
            photographers = new ObservableCollection<photographer>(dict.Values.OrderBy(o => o.lastName));
        }

        /// <summary>
        /// Rebuilds picInfos from scratch on each call by rescanning all cached contests, so its
        /// cost grows with the total number of pictures rather than the selected photographer's
        /// share.
        /// </summary>
        void loadPictures() {
            if(selectedPhotographer == null) { picInfos = null; return; }
            var l = new List<picInfo>();
            var picList = new List<Picture>();
            foreach(Contest c in dataService.GetContestsFromCache())
                foreach(Picture pic in Picture.GetPicturesFromDisk(c.ContestID)) {
                    // Exact, case-sensitive match between the picture's stored full name and the
                    // photographer's composed first + " " + last.
                    if(pic.PhotographerFullName == selectedPhotographer.fullName) {
                        // A picture passes when the filter is off or its award name is non-empty;
                        // with showWinnersOnly true, a picture whose AwardName is "" or null is
                        // skipped.
                        if(!showWinnersOnly || !string.IsNullOrEmpty(pic.Score.Award.AwardName)) {
                            // Each entry copies contest and picture fields into one record for
                            // display, turning the contest's date number into a date via
                            // Utils.DateNumberToDate.
                            picInfo pi = new picInfo() {
                                contestID = c.ContestID,
                                contestDate = Utils.DateNumberToDate(c.ContestDateNumber),
                                contestName = c.ContestName,
                                pictureID = pic.PictureID,
                                orgName = c.OrgName,
                                photographerFirstName = pic.PhotographerFirstName,
                                photographerLastName = pic.PhotographerLastName,
                                score = pic.Score,
                                title = pic.Title,
                                classesString = pic.ClassesString
                            };
                            l.Add(pi);
                            picList.Add(pic);
                        }
                    }
                }
            // Assigning a new collection instead of adding to the old one raises one picInfos
            // change and replaces the bound list; no matches give an empty collection, not null.
            picInfos = new ObservableCollection<picInfo>(l);
        }

    }
}
