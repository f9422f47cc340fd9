/*
 * Builds three HTML snippets for embedding a club's widgets in another web page: an iframe
 * slideshow, a contest-results link and an image-gallery link. Each snippet is kept as a bindable
 * string property. Each one is assembled by its own load method from the organisation name on the
 * data service and from the colour, size and option properties. Setting any of those properties
 * reruns the matching load method, so the snippet text always reflects the current settings. The
 * constructor fills the month list first, because picking the default month already triggers the
 * contest-results build that reads it.
 */
using GalaSoft.MvvmLight;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;

namespace DalbeLia.ViewModel
{
    public class ClubGalleryInfoViewModelSSL : ViewModelBase
    {
        #region Class Members
        /// <summary>
        /// Assigned once in the constructor before any load method runs; every load method reads
        /// CurrentUserProfile.OrgName through it, so it must be set first.
        /// </summary>
        private readonly DalbeLia.Model.IDataService dataService;
        #endregion

        #region Properties

        public const string ContestResultsPropertyName = "ContestResults";
        private string _ContestResults = string.Empty;
        /// <summary>
        /// Holds the generated contest-results anchor; loadContestResults writes it, and the copy
        /// command reads it by its property-name constant.
        /// </summary>
        public string ContestResults
        {
            get
            {
                return _ContestResults;
            }

            set
            {
                // Every setter in this class compares before assigning, so assigning the same
                // value raises no notifications and, for the option properties, does not
                // regenerate any snippet.
                if (_ContestResults != value)
                {
                    RaisePropertyChanging(ContestResultsPropertyName);
                    _ContestResults = value;
                    RaisePropertyChanged(ContestResultsPropertyName);
                }
            }
        }

        public const string SlideshowPropertyName = "Slideshow";
        private string _Slideshow = string.Empty;
        /// <summary>
        /// Holds the iframe markup produced by loadSlideshow; it is rebuilt whenever a slideshow
        /// colour, size, caption or interval setting changes.
        /// </summary>
        public string Slideshow
        {
            get
            {
                return _Slideshow;
            }

            set
            {
                if (_Slideshow != value)
                {
                    RaisePropertyChanging(SlideshowPropertyName);
                    _Slideshow = value;
                    RaisePropertyChanged(SlideshowPropertyName);
                }
            }
        }

        public const string ImageGalleryPropertyName = "ImageGallery";
        private string _ImageGallery = string.Empty;
        /// <summary>
        /// Holds the image-gallery anchor produced by loadImageGallery.
        /// </summary>
        public string ImageGallery
        {
            get
            {
                return _ImageGallery;
            }

            set
            {
                if (_ImageGallery != value)
                {
                    RaisePropertyChanging(ImageGalleryPropertyName);
                    _ImageGallery = value;
                    RaisePropertyChanged(ImageGalleryPropertyName);
                }
            }
        }

        /// <summary>
        /// The three colour strings are escaped before they go into the query string, so any
        /// text is carried through to the produced snippet as typed.
        /// </summary>
        public const string fgSlideShowPropertyName = "fgSlideShow";
        private string _fgSlideShow = "Black";
        public string fgSlideShow
        {
            get
            {
                return _fgSlideShow;
            }

            set
            {
                if (_fgSlideShow != value)
                {
                    RaisePropertyChanging(fgSlideShowPropertyName);
                    _fgSlideShow = value;
                    RaisePropertyChanged(fgSlideShowPropertyName);
                    // The rebuild sits inside the inequality check, so only a real change
                    // regenerates the slideshow markup; the other slideshow settings follow the
                    // same pattern.
                    loadSlideshow();
                }
            }
        }

        public const string bgSlideShowPropertyName = "bgSlideShow";
        private string _bgSlideShow = "White";
        public string bgSlideShow
        {
            get
            {
                return _bgSlideShow;
            }

            set
            {
                if (_bgSlideShow != value)
                {
                    RaisePropertyChanging(bgSlideShowPropertyName);
                    _bgSlideShow = value;
                    RaisePropertyChanged(bgSlideShowPropertyName);
                    loadSlideshow();
                }
            }
        }

        public const string bdSlideShowPropertyName = "bdSlideShow";
        private string _bdSlideShow = "Gray";
        public string bdSlideShow
        {
            get
            {
                return _bdSlideShow;
            }

            set
            {
                if (_bdSlideShow != value)
                {
                    RaisePropertyChanging(bdSlideShowPropertyName);
                    _bdSlideShow = value;
                    RaisePropertyChanged(bdSlideShowPropertyName);
                    loadSlideshow();
                }
            }
        }

        public const string captionBoldSlidesShowPropertyName = "captionBoldSlidesShow";
        private bool _captionBoldSlidesShow = false;
        /// <summary>
        /// Written into the slideshow URL as cbld through bool.ToString, so it appears as "True" or
        /// "False" with a capital letter.
        /// </summary>
        public bool captionBoldSlidesShow
        {
            get
            {
                return _captionBoldSlidesShow;
            }

            set
            {
                if (_captionBoldSlidesShow != value)
                {
                    RaisePropertyChanging(captionBoldSlidesShowPropertyName);
                    _captionBoldSlidesShow = value;
                    RaisePropertyChanged(captionBoldSlidesShowPropertyName);
                    loadSlideshow();
                }
            }
        }

        public const string intervalSlideshowSecondsPropertyName = "intervalSlideshowSeconds";
        private int _intervalSlideshowSeconds = 4;
        /// <summary>
        /// Sent to the slideshow URL as given, e.g. the default 4 becomes interval=4; the setter
        /// applies no range check.
        /// </summary>
        public int intervalSlideshowSeconds
        {
            get
            {
                return _intervalSlideshowSeconds;
            }

            set
            {
                if (_intervalSlideshowSeconds != value)
                {
                    RaisePropertyChanging(intervalSlideshowSecondsPropertyName);
                    _intervalSlideshowSeconds = value;
                    RaisePropertyChanged(intervalSlideshowSecondsPropertyName);
                    loadSlideshow();
                }
            }
        }

        public const string fgImageGalleryPropertyName = "fgImageGallery";
        private string _fgImageGallery = "Black";
        public string fgImageGallery
        {
            get
            {
                return _fgImageGallery;
            }

            set
            {
                if (_fgImageGallery != value)
                {
                    RaisePropertyChanging(fgImageGalleryPropertyName);
                    _fgImageGallery = value;
                    RaisePropertyChanged(fgImageGalleryPropertyName);
                    loadImageGallery();
                }
            }
        }

        public const string bgImageGalleryPropertyName = "bgImageGallery";
        private string _bgImageGallery = "White";
        public string bgImageGallery
        {
            get
            {
                return _bgImageGallery;
            }

            set
            {
                if (_bgImageGallery != value)
                {
                    RaisePropertyChanging(bgImageGalleryPropertyName);
                    _bgImageGallery = value;
                    RaisePropertyChanged(bgImageGalleryPropertyName);
                    loadImageGallery();
                }
            }
        }

        public const string bdImageGalleryPropertyName = "bdImageGallery";
        private string _bdImageGallery = "Gray";
        public string bdImageGallery
        {
            get
            {
                return _bdImageGallery;
            }

            set
            {
                if (_bdImageGallery != value)
                {
                    RaisePropertyChanging(bdImageGalleryPropertyName);
                    _bdImageGallery = value;
                    RaisePropertyChanged(bdImageGalleryPropertyName);
                    loadImageGallery();
                }
            }
        }

        public const string captionLocationIsRightPropertyName = "captionLocationIsRight";
        private bool _captionLocationIsRight = true;
        /// <summary>
        /// Changing this also raises a change for captionLocation, because that property has no
        /// field of its own and bound views would otherwise keep showing the old word.
        /// </summary>
        public bool captionLocationIsRight
        {
            get
            {
                return _captionLocationIsRight;
            }

            set
            {
                if (_captionLocationIsRight != value)
                {
                    RaisePropertyChanging(captionLocationIsRightPropertyName);
                    _captionLocationIsRight = value;
                    RaisePropertyChanged(captionLocationIsRightPropertyName);
                    RaisePropertyChanged(captionLocationPropertyName);
                    loadImageGallery();
                }
            }
        }
        public const string captionLocationPropertyName = "captionLocation";
        /// <summary>
        /// Derived from captionLocationIsRight: true gives "right" and false gives "below". Since
        /// only these two fixed words can result, loadImageGallery appends it without escaping.
        /// </summary>
        public string captionLocation
        {
            get
            {
                return captionLocationIsRight ? "right" : "below";
            }
        }


        public const string fgContestResultsPropertyName = "fgContestResults";
        private string _fgContestResults = "Black";
        public string fgContestResults
        {
            get
            {
                return _fgContestResults;
            }

            set
            {
                if (_fgContestResults != value)
                {
                    RaisePropertyChanging(fgContestResultsPropertyName);
                    _fgContestResults = value;
                    RaisePropertyChanged(fgContestResultsPropertyName);
                    loadContestResults();
                }
            }
        }

        public const string bgContestResultsPropertyName = "bgContestResults";
        private string _bgContestResults = "White";
        public string bgContestResults
        {
            get
            {
                return _bgContestResults;
            }

            set
            {
                if (_bgContestResults != value)
                {
                    RaisePropertyChanging(bgContestResultsPropertyName);
                    _bgContestResults = value;
                    RaisePropertyChanged(bgContestResultsPropertyName);
                    loadContestResults();
                }
            }
        }

        public const string bdContestResultsPropertyName = "bdContestResults";
        private string _bdContestResults = "Gray";
        public string bdContestResults
        {
            get
            {
                return _bdContestResults;
            }

            set
            {
                if (_bdContestResults != value)
                {
                    RaisePropertyChanging(bdContestResultsPropertyName);
                    _bdContestResults = value;
                    // Here the snippet is rebuilt before the change notification, unlike the
                    // colour setters above. loadContestResults reads the field that was just
                    // assigned, so either order leaves the same text.
                    loadContestResults();
                    RaisePropertyChanged(bdContestResultsPropertyName);
                }
            }
        }

        public const string showContestReportContestResultsPropertyName = "showContestReportContestResults";
        private bool _showContestReportContestResults = true;
        public bool showContestReportContestResults
        {
            get
            {
                return _showContestReportContestResults;
            }

            set
            {
                if (_showContestReportContestResults != value)
                {
                    RaisePropertyChanging(showContestReportContestResultsPropertyName);
                    _showContestReportContestResults = value;
                    loadContestResults();
                    RaisePropertyChanged(showContestReportContestResultsPropertyName);
                }
            }
        }

        public const string showOrgNameContestResultsPropertyName = "showOrgNameContestResults";
        private bool _showOrgNameContestResults = false;
        public bool showOrgNameContestResults
        {
            get
            {
                return _showOrgNameContestResults;
            }

            set
            {
                if (_showOrgNameContestResults != value)
                {
                    RaisePropertyChanging(showOrgNameContestResultsPropertyName);
                    _showOrgNameContestResults = value;
                    loadContestResults();
                    RaisePropertyChanged(showOrgNameContestResultsPropertyName);
                }
            }
        }

        public const string widthSlideshowPropertyName = "widthSlideshow";
        private int _widthSlideshow = 200;
        public int widthSlideshow
        {
            get
            {
                return _widthSlideshow;
            }

            set
            {
                if (_widthSlideshow != value)
                {
                    RaisePropertyChanging(widthSlideshowPropertyName);
                    _widthSlideshow = value;
                    // Width drives height: setting width 300 assigns height 340 through the height
                    // setter. That setter raises its own notifications and rebuilds the snippet
                    // with the new width already stored, and then this setter rebuilds it once
                    // more.
                    heightSlideshow = value + 40;
                    RaisePropertyChanged(widthSlideshowPropertyName);
                    RaisePropertyChanged(heightSlideshowPropertyName);
                    loadSlideshow();
                }
            }
        }

        public const string heightSlideshowPropertyName = "heightSlideshow";
        private int _heightSlideshow = 240;
        /// <summary>
        /// Can be set on its own, but the next width change overwrites it with width plus 40.
        /// </summary>
        public int heightSlideshow
        {
            get
            {
                return _heightSlideshow;
            }

            set
            {
                if (_heightSlideshow != value)
                {
                    RaisePropertyChanging(heightSlideshowPropertyName);
                    _heightSlideshow = value;
                    RaisePropertyChanged(heightSlideshowPropertyName);
                    loadSlideshow();
                }
            }
        }

        public const string SeasonMonthsPropertyName = "SeasonMonths";
        private ObservableCollection<Month> _SeasonMonths = null;
        /// <summary>
        /// Filled once by loadSeasonMonths as a list to choose the season's break month from.
        /// </summary>
        public ObservableCollection<Month> SeasonMonths
        {
            get
            {
                return _SeasonMonths;
            }

            set
            {
                if (_SeasonMonths != value)
                {
                    RaisePropertyChanging(SeasonMonthsPropertyName);
                    _SeasonMonths = value;
                    RaisePropertyChanged(SeasonMonthsPropertyName);
                }
            }
        }

        public const string SeasonMonthPropertyName = "SeasonMonth";
        private Month _SeasonMonth = null;
        /// <summary>
        /// The chosen month feeds seasonBreakMonth in the contest link. If it is set to null,
        /// loadContestResults fails on MonthNumber, the catch absorbs it, and ContestResults keeps
        /// its previous text.
        /// </summary>
        public Month SeasonMonth
        {
            get
            {
                return _SeasonMonth;
            }

            set
            {
                if (_SeasonMonth != value)
                {
                    RaisePropertyChanging(SeasonMonthPropertyName);
                    _SeasonMonth = value;
                    RaisePropertyChanged(SeasonMonthPropertyName);
                    loadContestResults();
                }
            }
        }
        #endregion

        #region Commands
        private GalaSoft.MvvmLight.Command.RelayCommand<string> _CopyToClipboardCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand<string> CopyToClipboardCommand
        {
            get
            {
                // The command is created on first access and cached, so bindings always receive
                // the same instance.
                return _CopyToClipboardCommand ?? (_CopyToClipboardCommand
                    = new GalaSoft.MvvmLight.Command.RelayCommand<string>(p =>
                    {
                        // The parameter is matched against the property-name constants; any other
                        // string, including null, leaves the clipboard untouched.
                        switch (p)
                        {
                            case SlideshowPropertyName:
                                System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, this.Slideshow);
                                break;
                            case ContestResultsPropertyName:
                                System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, this.ContestResults);
                                break;
                            case ImageGalleryPropertyName:
                                System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, this.ImageGallery);
                                break;
                        }
                    }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand<string> _GoToPageCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand<string> GoToPageCommand
        {
            get
            {
                return _GoToPageCommand ?? (_GoToPageCommand
                    = new GalaSoft.MvvmLight.Command.RelayCommand<string>(p =>
                    {
                        // Only these two page names are forwarded; any other parameter sends no
                        // message.
                        switch (p)
                        {
                            case "ClubGalleryInfoViewJS":
                                // Navigation is requested by broadcasting on the default
                                // messenger, so whatever registered for GoToTopLevelPageMessage
                                // performs the page change.
                                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<GoToTopLevelPageMessage>(new GoToTopLevelPageMessage("ClubGalleryInfoViewJS"));
                                break;
                            case "ClubGalleryInfoViewSSL":
                                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<GoToTopLevelPageMessage>(new GoToTopLevelPageMessage("ClubGalleryInfoViewSSL"));
                                break;
                        }
                    }));
            }
        }

        #endregion

        #region Constructor

        public ClubGalleryInfoViewModelSSL()
        {
            // Must come before the load calls, since each of them dereferences dataService.
            dataService = DalbeLia.Model.DataService.ds;

            // Runs first because assigning SeasonMonth inside it already triggers
            // loadContestResults, which needs SeasonMonth to be non-null.
            loadSeasonMonths();
            loadSlideshow();
            // Repeats the build already triggered by SeasonMonth; the setters' inequality check
            // means ContestResults raises no change if the text is identical.
            loadContestResults();
            loadImageGallery();
        }
        #endregion

        private void loadSeasonMonths()
        {
            SeasonMonths = new ObservableCollection<Month>();
            // The parameterless DateTimeFormatInfo constructor gives culture-independent data, so
            // the names do not follow the user's regional settings.
            var Months = new System.Globalization.DateTimeFormatInfo().MonthNames;
            for (var i = 0; i < Months.Length; i++)
            {
                // Month numbers start at 1: the name at index 0 gets MonthNumber 1, index 1 gets
                // 2, and so on.
                SeasonMonths.Add(new Month { MonthNumber = i + 1, MonthName = Months[i] });
            }
            // Index 7 selects the entry with MonthNumber 8. Going through the property setter
            // regenerates ContestResults with seasonBreakMonth=8.
            SeasonMonth = SeasonMonths[7];
        }

        /// <summary>
        /// Unlike the two link builders, this has no try block, so an exception while building
        /// reaches the caller, which is the constructor or whichever setter ran it.
        /// </summary>
        private void loadSlideshow()
        {
            var sb = new StringBuilder();
            // The parameters follow "#?", so they sit in the fragment of the iframe's src URL
            // rather than in its query part.
            sb.Append("<iframe src=\"http://www.widgethost.example/ClubPagesJS/SlideShowJS.aspx#?cn=");
            // The organisation name is escaped like the colours, so spaces or ampersands in it
            // cannot split or end the parameter.
            sb.Append(escapeQueryValue(dataService.CurrentUserProfile.OrgName));
            sb.Append("&background="+escapeQueryValue(bgSlideShow));
            sb.Append("&foreground="+escapeQueryValue(fgSlideShow));
            sb.Append("&border="+escapeQueryValue(bdSlideShow));
            // Differs from the link builders, which write booleans as lowercase "true"/"false".
            sb.Append("&cbld=" + captionBoldSlidesShow.ToString());
            sb.Append("&interval=" + intervalSlideshowSeconds.ToString());
            // Width and height go into an inline style in pixels. With the defaults this gives
            // "width: 200px; height: 240px;", and the line ends the opening tag with a line break.
            sb.AppendLine("\" frameborder=\"0\" scrolling=\"no\" seamless=\"seamless\" style=\"width: " + widthSlideshow.ToString() + "px; height: " + heightSlideshow.ToString() + "px;\">");
            sb.AppendLine("    <p>Your browser does not support iframes.</p>");
            sb.AppendLine("</iframe>");
            // Assigning through the property raises the change only when the built text differs
            // from the stored one.
            Slideshow = sb.ToString();

        }

        /// <summary>
        /// Null becomes an empty string before escaping. Uri.EscapeDataString percent-encodes
        /// reserved characters, e.g. "Light Blue" becomes "Light%20Blue" and "#FF0000" becomes
        /// "%23FF0000", which keeps a colour's "#" from starting a fragment.
        /// </summary>
        internal static string escapeQueryValue(string value)
        {
            return System.Uri.EscapeDataString(value ?? string.Empty);
        }

        private void loadContestResults()
        {
            // Any exception while building, such as a null SeasonMonth, is absorbed, and
            // ContestResults keeps whatever text it had before.
            try
            {
                var sb = new StringBuilder();
                sb.Append("<a href=\"http://www.widgethost.example/Widgets/ClubWidget.aspx?ww=r&cn=");
                sb.Append(escapeQueryValue(dataService.CurrentUserProfile.OrgName));
                // The three colours are escaped, but the month number is appended directly because
                // an int's text holds only digits and possibly a minus sign.
                sb.Append("&background=" + escapeQueryValue(bgContestResults) + "&foreground=" + escapeQueryValue(fgContestResults) + "&border=" + escapeQueryValue(bdContestResults) + "&seasonBreakMonth=" + SeasonMonth.MonthNumber.ToString());
                // Booleans are spelled out in lowercase by hand instead of using bool.ToString,
                // which would give "True" or "False".
                sb.Append("&showContestReport=" + (showContestReportContestResults ? "true" : "false"));
                sb.Append("&showOrgName=" + (showOrgNameContestResults ? "true" : "false"));
                // The anchor closes with a fixed label and opens in a new browsing context through
                // target="_blank".
                sb.Append("\" target=\"_blank\">Contest Results</a>");
                ContestResults = sb.ToString();
            }
            catch
            {

            }
        }

        private void loadImageGallery()
        {
            // As in loadContestResults, a failure is swallowed and ImageGallery keeps its previous
            // text.
            try
            {
                var sb = new StringBuilder();
                // Uses the same widget page as the contest link, but with a different ww value and
                // its own option parameters.
                sb.Append("<a href=\"http://www.widgethost.example/Widgets/ClubWidget.aspx?ww=g&cn=");
                sb.Append(escapeQueryValue(dataService.CurrentUserProfile.OrgName));
                // Reads captionLocation rather than the bool, so the URL carries "right" or
                // "below".
                sb.Append("&background=" + escapeQueryValue(bgImageGallery) + "&foreground=" + escapeQueryValue(fgImageGallery) + "&border=" + escapeQueryValue(bdImageGallery) + "&captionLocation=" + captionLocation);
                sb.Append("\" target=\"_blank\">Image Gallery</a>");
                ImageGallery = sb.ToString();
            }
            catch
            {

            }
        }
        /// <summary>
        /// A month number paired with its display name, used as the items of SeasonMonths.
        /// </summary>
        public class Month
        {
            public int MonthNumber { get; set; }
            public string MonthName { get; set; }
            /// <summary>
            /// Returning the name makes a list that shows the object directly display the month
            /// name rather than the type name.
            /// </summary>
            public override string ToString()
            {
                return MonthName;
            }
        }
    }
}
