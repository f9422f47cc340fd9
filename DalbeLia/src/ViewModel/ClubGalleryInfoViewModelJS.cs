/*
 * Builds three HTML iframe embed snippets for the current organisation, lets the user copy any one
 * of them to the clipboard, and sends navigation messages between two embed pages. The constructor
 * fills the month picker and builds every snippet once. After that, each colour, size, caption,
 * flag or month setter stores its value, raises change notification and calls the single load
 * method for its snippet. That method rebuilds the whole string from the current fields and
 * assigns it to a bound text property. All three load methods read the organisation name through
 * the shared data service, so it must be assigned before any of them runs.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using static DalbeLia.ViewModel.ClubGalleryInfoViewModelSSL;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// Builds the three iframe embed snippets (slideshow, contest results, gallery) for the current
    /// organisation. Each option's setter rebuilds only the snippet it belongs to, so the text
    /// shown is always current.
    /// </summary>
    public class ClubGalleryInfoViewModelJS : ViewModelBase
    {
        /// <summary>
        /// Assigned once in the constructor. The load methods read CurrentUserProfile.OrgName
        /// through it on every rebuild, so a change of organisation shows in the snippets only
        /// after some option is set again.
        /// </summary>
        private readonly IDataService dataService;

        #region Properties ( with Set so data binding can work )   
        /// <summary>
        /// Finished results snippet, assigned only by loadContestResults. The setter raises events
        /// only when the text differs, so a rebuild that yields the same string leaves bindings
        /// quiet.
        /// </summary>
        public const string ContestResultsPropertyName = "ContestResults"; 
        private string _ContestResults = string.Empty;
        public string ContestResults
        {
            get {return _ContestResults; }
            set
            {
                if (_ContestResults != value)
                {
                    RaisePropertyChanging(ContestResultsPropertyName);
                    _ContestResults = value;
                    RaisePropertyChanged(ContestResultsPropertyName);
                }
            }
        }
        /// <summary>
        /// Finished slideshow snippet, assigned only by loadSlideshow.
        /// </summary>
        public const string SlideshowPropertyName = "Slideshow";
        private string _Slideshow = string.Empty;
        public string Slideshow
        {
            get { return _Slideshow; }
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

        /// <summary>
        /// Finished gallery snippet, assigned only by loadImageGallery. Its text depends on the
        /// four gallery options and the organisation name.
        /// </summary>
        public const string ImageGalleryPropertyName = "ImageGallery";
        private string _ImageGallery = string.Empty;
        public string ImageGallery
        {
            get { return _ImageGallery; }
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

        public const string fgSlideShowPropertyName = "fgSlideShow";
        /// <summary>
        /// Colours are escaped into the embed query string, so the embedded page gets them as
        /// given; they must be values it accepts, such as colour names.
        /// </summary>
        private string _fgSlideShow = "Black";
        public string fgSlideShow
        {
            get { return _fgSlideShow; }
            set
            {
                if (_fgSlideShow != value)
                {
                    RaisePropertyChanging(fgSlideShowPropertyName);
                    _fgSlideShow = value;
                    RaisePropertyChanged(fgSlideShowPropertyName);
                    // The rebuild runs after the change events, so a listener reacting to
                    // fgSlideShow still sees the old Slideshow text at that moment.
                    loadSlideshow();
                }
            }
        }

        public const string bgSlideShowPropertyName = "bgSlideShow";
        private string _bgSlideShow = "White";
        public string bgSlideShow
        {
            get { return _bgSlideShow; }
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
            get { return _bdSlideShow; }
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
        public bool captionBoldSlidesShow
        {
            get { return _captionBoldSlidesShow; }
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
        /// <summary>
        /// Seconds between slides, written unchanged into the interval parameter. No range is
        /// checked here, so zero or a negative number goes into the snippet as set.
        /// </summary>
        private int _intervalSlideshowSeconds = 4;
        public int intervalSlideshowSeconds
        {
            get { return _intervalSlideshowSeconds; }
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
            get { return _fgImageGallery; }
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
            get { return _bgImageGallery; }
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
            get { return _bdImageGallery; }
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
        /// <summary>
        /// Defaults to true, so the gallery snippet starts with captionLocation=right.
        /// </summary>
        private bool _captionLocationIsRight = true;
        public bool captionLocationIsRight
        {
            get { return _captionLocationIsRight; }
            set
            {
                if (_captionLocationIsRight != value)
                {
                    RaisePropertyChanging(captionLocationIsRightPropertyName);
                    _captionLocationIsRight = value;
                    RaisePropertyChanged(captionLocationIsRightPropertyName);
                    // captionLocation is computed from this flag, so its change is announced here
                    // as well.
                    RaisePropertyChanged(captionLocationPropertyName);
                    loadImageGallery();
                }
            }
        }
        public const string captionLocationPropertyName = "captionLocation";
        /// <summary>
        /// Maps the flag to the value the gallery page expects: true gives "right", false gives
        /// "below".
        /// </summary>
        public string captionLocation 
        {
            get
            {
                return (captionLocationIsRight ? "right" : "below");
            }
        }

        public const string fgContestResultsPropertyName = "fgContestResults";
        private string _fgContestResults = "Black";
        public string fgContestResults
        {
            get { return _fgContestResults; }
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
            get { return _bgContestResults; }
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
            get { return _bdContestResults; }
            set
            {
                if (_bdContestResults != value)
                {
                    RaisePropertyChanging(bdContestResultsPropertyName);
                    _bdContestResults = value;
                    // Unlike the colour setters above, this one rebuilds the results snippet
                    // before raising PropertyChanged. By the time listeners hear of the border
                    // change, ContestResults already holds the new text.
                    loadContestResults();
                    RaisePropertyChanged(bdContestResultsPropertyName);
                }
            }
        }

        public const string showContestReportContestResultsPropertyName = "showContestReportContestResults";
        private bool _showContestReportContestResults = true;
        public bool showContestReportContestResults
        {
            get { return _showContestReportContestResults; }
            set
            {
                if (_showContestReportContestResults != value)
                {
                    RaisePropertyChanging(showContestReportContestResultsPropertyName);
                    _showContestReportContestResults = value;
                    // As with bdContestResults, ContestResults is rebuilt before this change is
                    // announced. The flag is written as the lower-case word true or false.
                    loadContestResults();
                    RaisePropertyChanged(showContestReportContestResultsPropertyName);
                }
            }
        }
        public const string showOrgNameContestResultsPropertyName = "showOrgNameContestResults";
        private bool _showOrgNameContestResults = false;
        public bool showOrgNameContestResults
        {
            get { return _showOrgNameContestResults; }
            set
            {
                if (_showOrgNameContestResults != value)
                {
                    RaisePropertyChanging(showOrgNameContestResultsPropertyName);
                    _showOrgNameContestResults = value;
                    // Same order as the two setters above: snippet first, then the change event.
                    loadContestResults();
                    RaisePropertyChanged(showOrgNameContestResultsPropertyName);
                }
            }
        }

        public const string widthSlideshowPropertyName = "widthSlideshow";
        /// <summary>
        /// The defaults 200 and 240 already keep the 40-pixel gap that the setter enforces.
        /// </summary>
        private int _widthSlideshow = 200;
        public int widthSlideshow
        {
            get { return _widthSlideshow; }
            set
            {
                if (_widthSlideshow != value)
                {
                    RaisePropertyChanging(widthSlideshowPropertyName);
                    _widthSlideshow = value;
                    // Height follows width with 40 pixels more. For example, width 300 gives
                    // height 340. Setting the width therefore always overwrites any height set
                    // before.
                    heightSlideshow = value + 40;
                    RaisePropertyChanged(widthSlideshowPropertyName);
                    RaisePropertyChanged(heightSlideshowPropertyName);

                    // When the computed height differs, the height setter has already rebuilt the
                    // snippet with the new width, because _widthSlideshow was set first; this call
                    // then rebuilds it again. When the height is unchanged, only this call
                    // rebuilds it. For example, if height was set to 340 by hand and width is then
                    // set to 300, the height setter does nothing and only this call refreshes
                    // Slideshow.
                    loadSlideshow();
                }
            }
        }

        public const string heightSlideshowPropertyName = "heightSlideshow";
        /// <summary>
        /// Can be set on its own to break the 40-pixel gap, but the next width change resets it to
        /// width plus 40.
        /// </summary>
        private int _heightSlideshow = 240;
        public int heightSlideshow
        {
            get { return _heightSlideshow; }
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

        /// <summary>
        /// Null until loadSeasonMonths runs in the constructor, which assigns a new collection
        /// holding one Month per entry of MonthNames.
        /// </summary>
        private ObservableCollection<Month> _SeasonMonths = null;

        public ObservableCollection<Month> SeasonMonths
        {
            get
            {
                return _SeasonMonths;
            }

            set
            {
                if (_SeasonMonths == value)
                {
                    return;
                }

                RaisePropertyChanging(SeasonMonthsPropertyName);
                _SeasonMonths = value;
                RaisePropertyChanged(SeasonMonthsPropertyName);
            }
        }
        public const string SeasonMonthPropertyName = "SeasonMonth";
        private Month _SeasonMonth = null;
        public Month SeasonMonth
        {
            get
            {
                return _SeasonMonth;
            }

            set
            {
                // Equality is by reference, so choosing the same Month object again does nothing.
                // A different object with the same number still rebuilds the results snippet.
                if (_SeasonMonth == value)
                {
                    return;
                }

                RaisePropertyChanging(SeasonMonthPropertyName);
                _SeasonMonth = value;
                RaisePropertyChanged(SeasonMonthPropertyName);
                // The results embed includes the season break month, so changing it rebuilds that
                // snippet.
                loadContestResults();
            }
        }

        #endregion

        #region Commands
        private RelayCommand<string> _CopyToClipboardCommand;

        public RelayCommand<string> CopyToClipboardCommand
        {
            get
            {
                // One cached command serves all three snippets. The string parameter selects which
                // text is copied.
                return _CopyToClipboardCommand
                    ?? (_CopyToClipboardCommand = new RelayCommand<string>(
                    p =>
                    {
                        // The command parameter must be one of the snippet property names. Any
                        // other value copies nothing.
                        switch (p)
                        {
                            case (SlideshowPropertyName):
                                // The text is copied as it stands. It already holds every option
                                // set so far, because each setter rebuilds its snippet straight
                                // away.
                                Clipboard.SetData(DataFormats.Text, this.Slideshow);
                                break;
                            case (ContestResultsPropertyName):
                                Clipboard.SetData(DataFormats.Text, this.ContestResults);
                                break;
                            case (ImageGalleryPropertyName):
                                Clipboard.SetData(DataFormats.Text, this.ImageGallery);
                                break;
                        }
                    }));
            }
        }

        private RelayCommand<string> _GoToPageCommand;

        /// <summary>
        /// Gets the GoToPageCommand.
        /// </summary>
        public RelayCommand<string> GoToPageCommand
        {
            get
            {
                return _GoToPageCommand
                    ?? (_GoToPageCommand = new RelayCommand<string>(
                    p =>
                    {
                        // Only the two listed page names send a navigation message. Any other
                        // parameter does nothing.
                        switch (p)
                        {
                            case ("ClubGalleryInfoViewJS"):
                                // The page name is passed on unchanged in a
                                // GoToTopLevelPageMessage on the default Messenger. This class
                                // does not change views itself.
                                Messenger.Default.Send(new GoToTopLevelPageMessage("ClubGalleryInfoViewJS"));
                                break;
                            case ("ClubGalleryInfoViewSSL"):
                                Messenger.Default.Send(new GoToTopLevelPageMessage("ClubGalleryInfoViewSSL"));
                                break;
                        }
                    }));
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The season months must be loaded before the snippets, because loadContestResults reads
        /// SeasonMonth.MonthNumber.
        /// </summary>
        public ClubGalleryInfoViewModelJS(  )
        {
            // Assigned before any load method runs, because all three read CurrentUserProfile
            // through it. loadSlideshow and loadImageGallery have no try block, so any exception
            // they raise leaves the constructor.
            this.dataService = DataService.ds;

            // Setting SeasonMonth inside this call already builds ContestResults once. The
            // explicit call below then builds it a second time from the same inputs.
            loadSeasonMonths();

            loadSlideshow();
            loadContestResults();
            loadImageGallery();

        }

        private void loadSeasonMonths()
        {
            // A new collection is assigned rather than filled in place. Because the field starts
            // null, the setter raises SeasonMonths change events.
            SeasonMonths = new ObservableCollection<Month>();
            // MonthNames on a new DateTimeFormatInfo always has 13 entries, in invariant-culture
            // English. The list therefore also gets a thirteenth item with MonthNumber 13.
            string [] months = (new DateTimeFormatInfo()).MonthNames;
            // Example: months[0] becomes MonthNumber 1 and months[11] becomes MonthNumber 12; the
            // thirteenth entry becomes 13.
            for ( int i=0; i<months.Length; i++)
                SeasonMonths.Add(new Month() { MonthNumber = (i + 1), MonthName = months[i]  });

            // Index 7 is the eighth entry, so the default season break has MonthNumber 8. Setting
            // SeasonMonth also calls loadContestResults.
            SeasonMonth = SeasonMonths[7];
        }
        #endregion

        /// <summary>
        /// Rebuilds the whole slideshow snippet from the current slideshow fields. It is called by
        /// the constructor and by each slideshow setter, including the height setter when width
        /// changes.
        /// </summary>
        private void loadSlideshow()
        {
            StringBuilder sb = new StringBuilder();
            // The parameters follow "#?", so they sit in the URL fragment, which browsers keep on
            // the client and do not send with the request. The same holds for the other two
            // snippets.
            sb.Append(@"<iframe src=""http://www.contest-gallery.example/ClubPagesJS/SlideShowJS.aspx#?cn=");
            // The organisation name and the colours are URL encoded, so any text keeps the query
            // string and the attribute whole.
            sb.Append(escapeQueryValue(dataService.CurrentUserProfile.OrgName));
            sb.Append("&background=" + escapeQueryValue(bgSlideShow));
            sb.Append("&foreground=" + escapeQueryValue(fgSlideShow));
            sb.Append("&border=" + escapeQueryValue(bdSlideShow));
            // bool.ToString gives "True" or "False" with a capital letter, unlike the lower-case
            // true and false that the results snippet writes.
            sb.Append("&cbld=" + captionBoldSlidesShow.ToString());
            // Example: the default 4 gives "&interval=4".
            sb.Append("&interval=" + intervalSlideshowSeconds.ToString() );
            // Width and height go into the inline style in pixels. With the defaults this gives
            // "width: 200px; height: 240px;".
            sb.AppendLine(@""" frameborder=""0"" scrolling=""no"" seamless=""seamless"" style=""width: " + widthSlideshow.ToString() + "px; height: " + heightSlideshow.ToString() + @"px;"">");
            sb.AppendLine(@"    <p>Your browser does not support iframes.</p>");
            sb.AppendLine("</iframe>");

            Slideshow = sb.ToString();
        }

        /// <summary>
        /// Rebuilds the results snippet from the results colours, the two show flags and the season
        /// month. It is called by the constructor, by those setters and by the SeasonMonth setter.
        /// </summary>
        private void loadContestResults()
        {
            // Any exception, such as SeasonMonth being null, is swallowed. ContestResults then
            // keeps its previous text.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(@"<iframe src=""http://www.contest-gallery.example/ClubPagesJS/ContestResultsJS.aspx#?cn=");
                sb.Append(escapeQueryValue(dataService.CurrentUserProfile.OrgName));
                // The season month goes in as its number, not its name, and is not passed through
                // escapeQueryValue.
                sb.Append(@"&background=" + escapeQueryValue(bgContestResults) + @"&foreground=" + escapeQueryValue(fgContestResults) + @"&border=" + escapeQueryValue(bdContestResults) + @"&seasonBreakMonth=" + this.SeasonMonth.MonthNumber.ToString());
                // Example with the default flags: "&showContestReport=true&showOrgName=false".
                sb.Append(@"&showContestReport=" + (showContestReportContestResults ? "true" : "false"));
                sb.Append(@"&showOrgName=" + (showOrgNameContestResults ? "true" : "false"));
                // This quote ends the src attribute. The newline written after it stays inside the
                // iframe tag, where HTML treats it as whitespace between attributes.
                sb.AppendLine(@"""");
                // The results and gallery frames have a fixed 99% width and 1200-pixel height.
                // Unlike the slideshow, their size has no options.
                sb.AppendLine(@" style=""width: 99%; height: 1200px; overflow: hidden;"" scrolling=""no"">");
                sb.AppendLine(@" <p>Your browser does not support iframes.</p>");
                sb.AppendLine("</iframe>");

                // Reached only if every append succeeded, so a failure never leaves a half-built
                // snippet in ContestResults.
                ContestResults = sb.ToString();
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the gallery snippet from the gallery colours and the caption position. It is
        /// called by the constructor and by the four gallery setters.
        /// </summary>
        private void loadImageGallery()
        {
            StringBuilder sb = new StringBuilder();
            // Same parameter layout as the results snippet, but without the month and the two show
            // flags.
            sb.Append(@"<iframe src=""http://www.contest-gallery.example/ClubPagesJS/GalleryJS.aspx#?cn=");
            sb.Append(escapeQueryValue(dataService.CurrentUserProfile.OrgName));
            // captionLocation is appended without escaping and can only be "right" or "below".
            // Example: the default flag gives "&captionLocation=right".
            sb.Append(@"&background=" + escapeQueryValue(bgImageGallery) + @"&foreground=" + escapeQueryValue(fgImageGallery) + @"&border=" + escapeQueryValue(bdImageGallery) + @"&captionLocation=" + this.captionLocation);
            sb.AppendLine(@"""");
            sb.AppendLine(@" style=""width: 99%; height: 1200px; overflow: hidden;"" scrolling=""no"">");
            sb.AppendLine(@" <p>Your browser does not support iframes.</p>");
            sb.AppendLine("</iframe>");

            // There is no try block here, unlike loadContestResults, so an exception while
            // building reaches the setter or constructor that called this method.
            ImageGallery = sb.ToString();
        }

        #region Nested classes
        /// <summary>
        /// Item for the season month picker. ToString returns the name so a plain list shows the
        /// month.
        /// </summary>
        public class Month
        {
            /// <summary>
            /// One-based, so the first name in MonthNames has number 1. This number, not the name,
            /// goes into the results snippet.
            /// </summary>
            public int MonthNumber { get; set; }
            public string MonthName { get; set; }

            /// <summary>
            /// Without this override, a list with no item template would show the type name for
            /// each item.
            /// </summary>
            public override string ToString()
            {
                return MonthName;
            }
        }
        #endregion
    }
}
