/*
 * Holds the application's settings on an MvvmLight ObservableObject. Nearly every setting is a
 * private field whose initializer is its default, behind a public property whose setter raises
 * PropertyChanging and PropertyChanged around a real change, with a string constant naming it for
 * listeners. Values enter through the setters, whether from bindings, code or reflection, and
 * leave through the getters. CaptionFontSizeTwoThirds is the one value computed rather than
 * stored. No explicit constructor exists, so a new Prefs holds only its initializer values, and
 * both static resets build such a throwaway Prefs and carry its values onto the instance that
 * DataService.ds.GetPrefs() returns.
 */
using System;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Controls;

using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;


namespace DalbeLia.Model
{
    /// <summary>
    /// Settings object whose field initializers are the defaults. setDefault and setAllDefaults
    /// both read them from a freshly built Prefs, so changing an initializer changes what a reset
    /// restores. Every setter works the same way: it does nothing when the new value equals the
    /// current one, and otherwise raises PropertyChanging, stores the value, then raises
    /// PropertyChanged. The constant beside each property is the name those notifications carry. No
    /// setter checks ranges or membership in an option list.
    /// </summary>
    public class Prefs : ObservableObject
    {
        /// <summary>
        /// Same text as the initializer of _WebServiceURL and the first entry of webServiceUrlList.
        /// A reset takes the initializer's value, not this constant.
        /// </summary>
        private const string DefaultWebServiceURL = "http://www.contestserver.example";

        /// <summary>
        /// The default is the first entry of webServiceUrlList, so a fresh Prefs selects the first
        /// address offered.
        /// </summary>
        private string _WebServiceURL = "http://www.contestserver.example";
        /// <summary>
        /// Public const, so listeners can compare an event's PropertyName with it. Because it is
        /// const, its text is copied into every caller at compile time, so changing the string
        /// means rebuilding those callers to match the new notifications.
        /// </summary>
        public const string WebServiceURLPropertyName = "WebServiceURL";
        /// <summary>
        /// Holds the chosen address as plain text. Nothing ties it to WebServiceURLs, so an address
        /// missing from that list, an empty string or null is stored and announced just like a
        /// listed one.
        /// </summary>
        public string WebServiceURL
        {
            get
            {
                return this._WebServiceURL;
            }
            // Assigning the same text again, such as the default address to a fresh Prefs, leaves
            // both events silent, so a handler cannot count on a set to tell it a value was
            // confirmed.
            set
            {
                // String != compares by value and is case-sensitive. An equal string built
                // elsewhere raises no notification, while null and an empty string count as
                // different.
                if (this._WebServiceURL != value)
                {
                    // PropertyChanging goes out while the field still holds the old address, so a
                    // handler that reads WebServiceURL at this point sees the value about to be
                    // replaced.
                    this.RaisePropertyChanging(Prefs.WebServiceURLPropertyName);
                    this._WebServiceURL = value;
                    // PropertyChanged comes only after the store, so a binding or handler that
                    // reads the property again gets the new address. Moving it above the
                    // assignment would hand listeners the old one. The other setters in this class
                    // follow the same three-step order.
                    this.RaisePropertyChanged(Prefs.WebServiceURLPropertyName);
                }
            }
        }

        /// <summary>
        /// One static array is shared by all instances. Each Prefs copies it into its own
        /// ObservableCollection, so editing WebServiceURLs leaves the array and other instances
        /// alone. A reset restores these three entries.
        /// </summary>
        static private string[] webServiceUrlList = { "http://www.contestserver.example", "http://localhost:53015", "http://judging-002-site1.example" };
        /// <summary>
        /// Static initializers complete before any instance exists, so the shared array is already
        /// filled when a new Prefs copies it here. A fresh Prefs therefore starts with the same
        /// three addresses in array order.
        /// </summary>
        private ObservableCollection<string> _WebServiceURLs = new ObservableCollection<string>(webServiceUrlList);
        public const string WebServiceURLsPropertyName = "WebServiceURLs";
        /// <summary>
        /// The getter hands out the live collection rather than a copy, so edits made through it
        /// land directly in this instance's settings.
        /// </summary>
        public ObservableCollection<string> WebServiceURLs
        {
            get
            {
                return this._WebServiceURLs;
            }
            set
            {
                // For collections != compares references, so only swapping the whole collection
                // notifies here. Adding or removing items raises the collection's own
                // CollectionChanged instead.
                if (this._WebServiceURLs != value)
                {
                    this.RaisePropertyChanging(Prefs.WebServiceURLsPropertyName);
                    // Worked example: assigning a new ObservableCollection that holds the same
                    // three addresses still counts as a change, because it is a different
                    // reference. The new list replaces the old one and both events fire.
                    this._WebServiceURLs = value;
                    this.RaisePropertyChanged(Prefs.WebServiceURLsPropertyName);
                }
            }
        }

        /// <summary>
        /// Seconds. Zero or negative values are stored as given.
        /// </summary>
        private int _WebServiceTimeoutSeconds = 20;
        public const string WebServiceTimeoutSecondsPropertyName = "WebServiceTimeoutSeconds";
        /// <summary>
        /// Whole seconds as an int, so a timeout such as 2.5 cannot be held. A fresh Prefs starts
        /// at 20, and that is what setDefault("WebServiceTimeoutSeconds") writes back.
        /// </summary>
        public int WebServiceTimeoutSeconds
        {
            get
            {
                return this._WebServiceTimeoutSeconds;
            }
            set
            {
                if (this._WebServiceTimeoutSeconds != value)
                {
                    this.RaisePropertyChanging(Prefs.WebServiceTimeoutSecondsPropertyName);
                    this._WebServiceTimeoutSeconds = value;
                    this.RaisePropertyChanged(Prefs.WebServiceTimeoutSecondsPropertyName);
                }
            }
        }

        private bool _ConstrainPicturesToSquareScoring = true;
        public const string ConstrainPicturesToSquareScoringPropertyName = "ConstrainPicturesToSquareScoring";
        /// <summary>
        /// ConstrainPicturesToSquareScoring and ConstrainPicturesToSquareReviewing are separate
        /// fields that both start true. Setting this one never touches the other, and a reset by
        /// name restores only the one named.
        /// </summary>
        public bool ConstrainPicturesToSquareScoring
        {
            get
            {
                return this._ConstrainPicturesToSquareScoring;
            }
            set
            {
                // With a bool only a real flip passes this test, so a check box that sends the
                // current state again raises no events.
                if (this._ConstrainPicturesToSquareScoring != value)
                {
                    this.RaisePropertyChanging(Prefs.ConstrainPicturesToSquareScoringPropertyName);
                    this._ConstrainPicturesToSquareScoring = value;
                    this.RaisePropertyChanged(Prefs.ConstrainPicturesToSquareScoringPropertyName);
                }
            }
        }


        private bool _ConstrainPicturesToSquareReviewing = true;
        public const string ConstrainPicturesToSquareReviewingPropertyName = "ConstrainPicturesToSquareReviewing";
        /// <summary>
        /// Twin of the scoring flag above, with its own field and its own notification name. A
        /// handler that watches one name does not hear changes to the other.
        /// </summary>
        public bool ConstrainPicturesToSquareReviewing
        {
            get
            {
                return this._ConstrainPicturesToSquareReviewing;
            }
            set
            {
                if (this._ConstrainPicturesToSquareReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ConstrainPicturesToSquareReviewingPropertyName);
                    this._ConstrainPicturesToSquareReviewing = value;
                    this.RaisePropertyChanged(Prefs.ConstrainPicturesToSquareReviewingPropertyName);
                }
            }
        }


        private bool _CaptionsWithinImageArea = false;
        public const string CaptionsWithinImageAreaPropertyName = "CaptionsWithinImageArea";
        /// <summary>
        /// Starts false, so a fresh Prefs and setDefault("CaptionsWithinImageArea") both leave it
        /// off. No other setting here changes along with it.
        /// </summary>
        public bool CaptionsWithinImageArea
        {
            get
            {
                return this._CaptionsWithinImageArea;
            }
            set
            {
                if (this._CaptionsWithinImageArea != value)
                {
                    this.RaisePropertyChanging(Prefs.CaptionsWithinImageAreaPropertyName);
                    this._CaptionsWithinImageArea = value;
                    this.RaisePropertyChanged(Prefs.CaptionsWithinImageAreaPropertyName);
                }
            }
        }


        /// <summary>
        /// Seconds. Scoring and reviewing keep separate values, both starting at 4.0.
        /// </summary>
        private double _CaptionDisplayTimeSecScoring = 4.0;
        /// <summary>
        /// Worked example: assigning the int 4 converts it to 4.0, which equals the default, so
        /// nothing is raised. Assigning 4.5 differs and raises both events.
        /// </summary>
        public const string CaptionDisplayTimeSecScoringPropertyName = "CaptionDisplayTimeSecScoring";
        public double CaptionDisplayTimeSecScoring
        {
            get
            {
                return this._CaptionDisplayTimeSecScoring;
            }
            set
            {
                // Doubles compare exactly here. NaN never equals itself, so assigning NaN raises
                // both notifications on every set.
                if (this._CaptionDisplayTimeSecScoring != value)
                {
                    this.RaisePropertyChanging(Prefs.CaptionDisplayTimeSecScoringPropertyName);
                    this._CaptionDisplayTimeSecScoring = value;
                    this.RaisePropertyChanged(Prefs.CaptionDisplayTimeSecScoringPropertyName);
                }
            }
        }


        private double _CaptionDisplayTimeSecReviewing = 4.0;
        public const string CaptionDisplayTimeSecReviewingPropertyName = "CaptionDisplayTimeSecReviewing";
        /// <summary>
        /// Kept apart from CaptionDisplayTimeSecScoring even though both start at 4.0. Changing the
        /// scoring time leaves this one at its own value, and each needs its own setDefault call.
        /// </summary>
        public double CaptionDisplayTimeSecReviewing
        {
            get
            {
                return this._CaptionDisplayTimeSecReviewing;
            }
            set
            {
                // The doubles 0.0 and -0.0 compare equal here, so switching between them stores
                // nothing and raises nothing.
                if (this._CaptionDisplayTimeSecReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.CaptionDisplayTimeSecReviewingPropertyName);
                    this._CaptionDisplayTimeSecReviewing = value;
                    this.RaisePropertyChanged(Prefs.CaptionDisplayTimeSecReviewingPropertyName);
                }
            }
        }


        private bool _AutoAdvanceReview = false;
        public const string AutoAdvanceReviewPropertyName = "AutoAdvanceReview";
        /// <summary>
        /// Starts false. It is stored apart from AutoAdvanceTimeSecReview and neither setter
        /// touches the other, so the time keeps its value while this flag is off.
        /// </summary>
        public bool AutoAdvanceReview
        {
            get
            {
                return this._AutoAdvanceReview;
            }
            set
            {
                if (this._AutoAdvanceReview != value)
                {
                    this.RaisePropertyChanging(Prefs.AutoAdvanceReviewPropertyName);
                    this._AutoAdvanceReview = value;
                    this.RaisePropertyChanged(Prefs.AutoAdvanceReviewPropertyName);
                }
            }
        }


        private double _AutoAdvanceTimeSecReview = 4.0;
        public const string AutoAdvanceTimeSecReviewPropertyName = "AutoAdvanceTimeSecReview";
        /// <summary>
        /// A third field that starts at 4.0, next to the two caption times. The equal defaults are
        /// separate numbers, so resetting one name puts back 4.0 for that property alone.
        /// </summary>
        public double AutoAdvanceTimeSecReview
        {
            get
            {
                return this._AutoAdvanceTimeSecReview;
            }
            set
            {
                if (this._AutoAdvanceTimeSecReview != value)
                {
                    this.RaisePropertyChanging(Prefs.AutoAdvanceTimeSecReviewPropertyName);
                    this._AutoAdvanceTimeSecReview = value;
                    this.RaisePropertyChanged(Prefs.AutoAdvanceTimeSecReviewPropertyName);
                }
            }
        }


        private bool _AutoRepeatReview = false;
        public const string AutoRepeatReviewPropertyName = "AutoRepeatReview";
        /// <summary>
        /// Starts false and is independent of AutoAdvanceReview. Any mix of the two flags can be
        /// stored, since neither setter checks the other.
        /// </summary>
        public bool AutoRepeatReview
        {
            get
            {
                return this._AutoRepeatReview;
            }
            set
            {
                if (this._AutoRepeatReview != value)
                {
                    this.RaisePropertyChanging(Prefs.AutoRepeatReviewPropertyName);
                    this._AutoRepeatReview = value;
                    this.RaisePropertyChanged(Prefs.AutoRepeatReviewPropertyName);
                }
            }
        }

        private bool _ShowTitleReviewing = true;
        public const string ShowTitleReviewingPropertyName = "ShowTitleReviewing";
        /// <summary>
        /// ShowTitleReviewing and ShowTitleScoring below are separate fields with separate
        /// notification names. A view bound to one does not refresh when the other changes, and a
        /// reset by name restores only the one named.
        /// </summary>
        public bool ShowTitleReviewing
        {
            get
            {
                return this._ShowTitleReviewing;
            }
            set
            {
                if (this._ShowTitleReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowTitleReviewingPropertyName);
                    this._ShowTitleReviewing = value;
                    this.RaisePropertyChanged(Prefs.ShowTitleReviewingPropertyName);
                }
            }
        }

        private bool _ShowTitleScoring = true;
        public const string ShowTitleScoringPropertyName = "ShowTitleScoring";
        /// <summary>
        /// Scoring twin of ShowTitleReviewing, and both start true. A caller that wants the two to
        /// match must set both.
        /// </summary>
        public bool ShowTitleScoring
        {
            get
            {
                return this._ShowTitleScoring;
            }
            set
            {
                if (this._ShowTitleScoring != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowTitleScoringPropertyName);
                    this._ShowTitleScoring = value;
                    this.RaisePropertyChanged(Prefs.ShowTitleScoringPropertyName);
                }
            }
        }

        private bool _ShowPhotographerReviewing = true;
        public const string ShowPhotographerReviewingPropertyName = "ShowPhotographerReviewing";
        /// <summary>
        /// Starts true. No scoring counterpart exists among these properties, so this is the only
        /// photographer display flag stored here.
        /// </summary>
        public bool ShowPhotographerReviewing
        {
            get
            {
                return this._ShowPhotographerReviewing;
            }
            set
            {
                if (this._ShowPhotographerReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowPhotographerReviewingPropertyName);
                    this._ShowPhotographerReviewing = value;
                    this.RaisePropertyChanged(Prefs.ShowPhotographerReviewingPropertyName);
                }
            }
        }

        private bool _ShowOrganizationReviewing = false;
        public const string ShowOrganizationReviewingPropertyName = "ShowOrganizationReviewing";
        /// <summary>
        /// Starts false, as ShowJudgesReviewing does. A fresh Prefs therefore holds this flag off
        /// while ShowTitleReviewing, ShowPhotographerReviewing and ShowScoreReviewing are on.
        /// </summary>
        public bool ShowOrganizationReviewing
        {
            get
            {
                return this._ShowOrganizationReviewing;
            }
            set
            {
                if (this._ShowOrganizationReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowOrganizationReviewingPropertyName);
                    this._ShowOrganizationReviewing = value;
                    this.RaisePropertyChanged(Prefs.ShowOrganizationReviewingPropertyName);
                }
            }
        }

        private bool _ShowScoreReviewing = true;
        public const string ShowScoreReviewingPropertyName = "ShowScoreReviewing";
        /// <summary>
        /// Starts true. It is a separate field from ShowScoreIntroReviewing and
        /// ShowScoreDistributionWhenReviewing, and none of the three setters reads or changes the
        /// others.
        /// </summary>
        public bool ShowScoreReviewing
        {
            get
            {
                return this._ShowScoreReviewing;
            }
            set
            {
                if (this._ShowScoreReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowScoreReviewingPropertyName);
                    this._ShowScoreReviewing = value;
                    this.RaisePropertyChanged(Prefs.ShowScoreReviewingPropertyName);
                }
            }
        }

        private bool _ShowPictureNumberReviewing = true;
        public const string ShowPictureNumberReviewingPropertyName = "ShowPictureNumberReviewing";
        /// <summary>
        /// ShowPictureNumberReviewing and ShowPictureNumberScoring both start true but are stored
        /// apart, so a caller that wants them to match must set both.
        /// </summary>
        public bool ShowPictureNumberReviewing
        {
            get
            {
                return this._ShowPictureNumberReviewing;
            }
            set
            {
                if (this._ShowPictureNumberReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowPictureNumberReviewingPropertyName);
                    this._ShowPictureNumberReviewing = value;
                    this.RaisePropertyChanged(Prefs.ShowPictureNumberReviewingPropertyName);
                }
            }
        }

        private bool _ShowPictureNumberScoring = true;
        public const string ShowPictureNumberScoringPropertyName = "ShowPictureNumberScoring";
        /// <summary>
        /// The scoring twin, with its own notification name. setDefault needs
        /// "ShowPictureNumberScoring" spelled exactly, because reflection lookups are
        /// case-sensitive.
        /// </summary>
        public bool ShowPictureNumberScoring
        {
            get
            {
                return this._ShowPictureNumberScoring;
            }
            set
            {
                if (this._ShowPictureNumberScoring != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowPictureNumberScoringPropertyName);
                    this._ShowPictureNumberScoring = value;
                    this.RaisePropertyChanged(Prefs.ShowPictureNumberScoringPropertyName);
                }
            }
        }

        private bool _ShowScoreIntroReviewing = true;
        public const string ShowScoreIntroReviewingPropertyName = "ShowScoreIntroReviewing";
        /// <summary>
        /// Starts true, like ShowContestIntroReviewing and ShowAwardIntroReviewing. Each intro flag
        /// has its own field, so turning one off leaves the others on.
        /// </summary>
        public bool ShowScoreIntroReviewing
        {
            get
            {
                return this._ShowScoreIntroReviewing;
            }
            set
            {
                if (this._ShowScoreIntroReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowScoreIntroReviewingPropertyName);
                    this._ShowScoreIntroReviewing = value;
                    this.RaisePropertyChanged(Prefs.ShowScoreIntroReviewingPropertyName);
                }
            }
        }

        private bool _ShowContestIntroReviewing = true;
        public const string ShowContestIntroReviewingPropertyName = "ShowContestIntroReviewing";
        /// <summary>
        /// Its scoring twin, ShowContestIntroScoring, sits below and also starts true. The two are
        /// never synchronized by these setters.
        /// </summary>
        public bool ShowContestIntroReviewing
        {
            get
            {
                return this._ShowContestIntroReviewing;
            }
            set
            {
                if (this._ShowContestIntroReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowContestIntroReviewingPropertyName);
                    this._ShowContestIntroReviewing = value;
                    this.RaisePropertyChanged(Prefs.ShowContestIntroReviewingPropertyName);
                }
            }
        }

        private bool _ShowJudgesReviewing = false;
        public const string ShowJudgesReviewingPropertyName = "ShowJudgesReviewing";
        /// <summary>
        /// Starts false. Judges, the text setting further down, is stored apart, and neither setter
        /// reads the other.
        /// </summary>
        public bool ShowJudgesReviewing
        {
            get
            {
                return this._ShowJudgesReviewing;
            }
            set
            {
                if (this._ShowJudgesReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowJudgesReviewingPropertyName);
                    this._ShowJudgesReviewing = value;
                    this.RaisePropertyChanged(Prefs.ShowJudgesReviewingPropertyName);
                }
            }
        }

        private bool _ShowContestIntroScoring = true;
        public const string ShowContestIntroScoringPropertyName = "ShowContestIntroScoring";
        /// <summary>
        /// Starts true. Changing ShowContestIntroReviewing above leaves this value as it was.
        /// </summary>
        public bool ShowContestIntroScoring
        {
            get
            {
                return this._ShowContestIntroScoring;
            }
            set
            {
                if (this._ShowContestIntroScoring != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowContestIntroScoringPropertyName);
                    this._ShowContestIntroScoring = value;
                    this.RaisePropertyChanged(Prefs.ShowContestIntroScoringPropertyName);
                }
            }
        }

        private bool _speakPictureTitlesScoring = false;
        public const string speakPictureTitlesScoringPropertyName = "speakPictureTitlesScoring";
        /// <summary>
        /// This property name begins with a lower-case s, and reflection lookups are
        /// case-sensitive. So setDefault("SpeakPictureTitlesScoring") throws ArgumentException,
        /// while setDefault("speakPictureTitlesScoring") resets it to false.
        /// </summary>
        public bool speakPictureTitlesScoring
        {
            get
            {
                return this._speakPictureTitlesScoring;
            }
            set
            {
                if (this._speakPictureTitlesScoring != value)
                {
                    this.RaisePropertyChanging(Prefs.speakPictureTitlesScoringPropertyName);
                    this._speakPictureTitlesScoring = value;
                    this.RaisePropertyChanged(Prefs.speakPictureTitlesScoringPropertyName);
                }
            }
        }

        private bool _speakPictureTitlesReviewing = false;
        public const string speakPictureTitlesReviewingPropertyName = "speakPictureTitlesReviewing";
        /// <summary>
        /// The twin of the flag above, with the same lower-case spelling rule. It also starts
        /// false.
        /// </summary>
        public bool speakPictureTitlesReviewing
        {
            get
            {
                return this._speakPictureTitlesReviewing;
            }
            set
            {
                if (this._speakPictureTitlesReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.speakPictureTitlesReviewingPropertyName);
                    this._speakPictureTitlesReviewing = value;
                    this.RaisePropertyChanged(Prefs.speakPictureTitlesReviewingPropertyName);
                }
            }
        }

        private bool _ShowAwardIntroReviewing = true;
        public const string ShowAwardIntroReviewingPropertyName = "ShowAwardIntroReviewing";
        /// <summary>
        /// Starts true. It is independent of the Awards list, so it keeps whatever value was set
        /// whether that list is empty or full.
        /// </summary>
        public bool ShowAwardIntroReviewing
        {
            get
            {
                return this._ShowAwardIntroReviewing;
            }
            set
            {
                if (this._ShowAwardIntroReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowAwardIntroReviewingPropertyName);
                    this._ShowAwardIntroReviewing = value;
                    this.RaisePropertyChanged(Prefs.ShowAwardIntroReviewingPropertyName);
                }
            }
        }

        private bool _ShowRemoteJudgeNames = true;
        public const string ShowRemoteJudgeNamesPropertyName = "ShowRemoteJudgeNames";
        /// <summary>
        /// ShowRemoteJudgeNames and ShowRemoteJudgeInfo below both start true and are stored apart.
        /// Turning the names flag off leaves the info flag on unless that one is set too.
        /// </summary>
        public bool ShowRemoteJudgeNames
        {
            get
            {
                return this._ShowRemoteJudgeNames;
            }
            set
            {
                if (this._ShowRemoteJudgeNames != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowRemoteJudgeNamesPropertyName);
                    this._ShowRemoteJudgeNames = value;
                    this.RaisePropertyChanged(Prefs.ShowRemoteJudgeNamesPropertyName);
                }
            }
        }

        private bool _ShowRemoteJudgeInfo = true;
        public const string ShowRemoteJudgeInfoPropertyName = "ShowRemoteJudgeInfo";
        /// <summary>
        /// Starts true. Its setter does not read ShowRemoteJudgeNames, so any combination of the
        /// two can be stored.
        /// </summary>
        public bool ShowRemoteJudgeInfo
        {
            get
            {
                return this._ShowRemoteJudgeInfo;
            }
            set
            {
                if (this._ShowRemoteJudgeInfo != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowRemoteJudgeInfoPropertyName);
                    this._ShowRemoteJudgeInfo = value;
                    this.RaisePropertyChanged(Prefs.ShowRemoteJudgeInfoPropertyName);
                }
            }
        }

        private bool _showJudgesCommentsInReport = true;
        public const string showJudgesCommentsInReportPropertyName = "showJudgesCommentsInReport";
        /// <summary>
        /// It has a lower-case first letter, like the speak flags, so its reflection name is
        /// exactly "showJudgesCommentsInReport". It starts true.
        /// </summary>
        public bool showJudgesCommentsInReport
        {
            get
            {
                return this._showJudgesCommentsInReport;
            }
            set
            {
                if (this._showJudgesCommentsInReport != value)
                {
                    this.RaisePropertyChanging(Prefs.showJudgesCommentsInReportPropertyName);
                    this._showJudgesCommentsInReport = value;
                    this.RaisePropertyChanged(Prefs.showJudgesCommentsInReportPropertyName);
                }
            }
        }

        private bool _ShowCursorDuringScoring = false;
        public const string ShowCursorDuringScoringPropertyName = "ShowCursorDuringScoring";
        /// <summary>
        /// Starts false. There is no twin under another mode among these properties, so this is the
        /// only cursor setting stored here.
        /// </summary>
        public bool ShowCursorDuringScoring
        {
            get
            {
                return this._ShowCursorDuringScoring;
            }
            set
            {
                if (this._ShowCursorDuringScoring != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowCursorDuringScoringPropertyName);
                    this._ShowCursorDuringScoring = value;
                    this.RaisePropertyChanged(Prefs.ShowCursorDuringScoringPropertyName);
                }
            }
        }

        /// <summary>
        /// Free text with no list of allowed values in this class. The setter's comparison is
        /// ordinal, so a value that differs only in case or spacing counts as a change.
        /// </summary>
        private string _SortReviewMode = "Reverse Score Order";
        public const string SortReviewModePropertyName = "SortReviewMode";
        /// <summary>
        /// Worked example: a fresh Prefs holds "Reverse Score Order", so
        /// setDefault("SortReviewMode") writes that exact text back. A value stored earlier as
        /// "reverse score order" counts as different and is replaced, with both events raised.
        /// </summary>
        public string SortReviewMode
        {
            get
            {
                return this._SortReviewMode;
            }
            set
            {
                if (this._SortReviewMode != value)
                {
                    this.RaisePropertyChanging(Prefs.SortReviewModePropertyName);
                    this._SortReviewMode = value;
                    this.RaisePropertyChanged(Prefs.SortReviewModePropertyName);
                }
            }
        }

        /// <summary>
        /// Starts empty. The setter also accepts null, which is stored and treated as a different
        /// value from empty.
        /// </summary>
        private string _Judges = String.Empty;
        public const string JudgesPropertyName = "Judges";
        /// <summary>
        /// A single string, not a collection. This class never splits, trims or parses it, so any
        /// structure inside it is up to the code that reads it.
        /// </summary>
        public string Judges
        {
            get
            {
                return this._Judges;
            }
            set
            {
                if (this._Judges != value)
                {
                    this.RaisePropertyChanging(Prefs.JudgesPropertyName);
                    this._Judges = value;
                    this.RaisePropertyChanged(Prefs.JudgesPropertyName);
                }
            }
        }

        /// <summary>
        /// Min, Max and Recommended picture size all start at 0. Nothing here keeps Min ≤
        /// Recommended ≤ Max.
        /// </summary>
        private int _MinPictureSize = 0;
        public const string MinPictureSizePropertyName = "MinPictureSize";
        /// <summary>
        /// An int, so sizes are whole numbers, and negative values are stored as given.
        /// </summary>
        public int MinPictureSize
        {
            get
            {
                return this._MinPictureSize;
            }
            set
            {
                if (this._MinPictureSize != value)
                {
                    this.RaisePropertyChanging(Prefs.MinPictureSizePropertyName);
                    this._MinPictureSize = value;
                    this.RaisePropertyChanged(Prefs.MinPictureSizePropertyName);
                }
            }
        }

        private int _MaxPictureSize = 0;
        public const string MaxPictureSizePropertyName = "MaxPictureSize";
        /// <summary>
        /// Worked example of the unchecked range: setting MaxPictureSize to 500 while
        /// MinPictureSize is 800 stores 500 and raises both events as usual.
        /// </summary>
        public int MaxPictureSize
        {
            get
            {
                return this._MaxPictureSize;
            }
            set
            {
                if (this._MaxPictureSize != value)
                {
                    this.RaisePropertyChanging(Prefs.MaxPictureSizePropertyName);
                    this._MaxPictureSize = value;
                    this.RaisePropertyChanged(Prefs.MaxPictureSizePropertyName);
                }
            }
        }

        private int _RecommendedPictureSize = 0;
        public const string RecommendedPictureSizePropertyName = "RecommendedPictureSize";
        /// <summary>
        /// Starts at 0 along with the other two sizes. A reset by name sets only this one back to 0
        /// and leaves Min and Max untouched.
        /// </summary>
        public int RecommendedPictureSize
        {
            get
            {
                return this._RecommendedPictureSize;
            }
            set
            {
                if (this._RecommendedPictureSize != value)
                {
                    this.RaisePropertyChanging(Prefs.RecommendedPictureSizePropertyName);
                    this._RecommendedPictureSize = value;
                    this.RaisePropertyChanged(Prefs.RecommendedPictureSizePropertyName);
                }
            }
        }

        private int _MaxPicturesPerPhotographer = 0;
        public const string MaxPicturesPerPhotographerPropertyName = "MaxPicturesPerPhotographer";
        /// <summary>
        /// Starts at 0. This class gives 0 no special meaning and stores negatives as given, so any
        /// rule about what 0 means lives with the code that reads it.
        /// </summary>
        public int MaxPicturesPerPhotographer
        {
            get
            {
                return this._MaxPicturesPerPhotographer;
            }
            set
            {
                if (this._MaxPicturesPerPhotographer != value)
                {
                    this.RaisePropertyChanging(Prefs.MaxPicturesPerPhotographerPropertyName);
                    this._MaxPicturesPerPhotographer = value;
                    this.RaisePropertyChanged(Prefs.MaxPicturesPerPhotographerPropertyName);
                }
            }
        }

        private int _TotalPicturesPerPhotographerThisDate = 0;
        public const string TotalPicturesPerPhotographerThisDatePropertyName = "TotalPicturesPerPhotographerThisDate";
        /// <summary>
        /// Stored apart from MaxPicturesPerPhotographer, and both start at 0. Neither setter reads
        /// the other, so nothing here relates the two counts.
        /// </summary>
        public int TotalPicturesPerPhotographerThisDate
        {
            get
            {
                return this._TotalPicturesPerPhotographerThisDate;
            }
            set
            {
                if (this._TotalPicturesPerPhotographerThisDate != value)
                {
                    this.RaisePropertyChanging(Prefs.TotalPicturesPerPhotographerThisDatePropertyName);
                    this._TotalPicturesPerPhotographerThisDate = value;
                    this.RaisePropertyChanged(Prefs.TotalPicturesPerPhotographerThisDatePropertyName);
                }
            }
        }

        private int _MaxTitleLength = 0;
        public const string MaxTitleLengthPropertyName = "MaxTitleLength";
        /// <summary>
        /// Starts at 0 and is only a number. This class never measures or trims any title against
        /// it.
        /// </summary>
        public int MaxTitleLength
        {
            get
            {
                return this._MaxTitleLength;
            }
            set
            {
                if (this._MaxTitleLength != value)
                {
                    this.RaisePropertyChanging(Prefs.MaxTitleLengthPropertyName);
                    this._MaxTitleLength = value;
                    this.RaisePropertyChanged(Prefs.MaxTitleLengthPropertyName);
                }
            }
        }

        private bool _AutoShrinkOversizePicturesOnUpload = false;
        public const string AutoShrinkOversizePicturesOnUploadPropertyName = "AutoShrinkOversizePicturesOnUpload";
        /// <summary>
        /// Starts false. It is stored apart from the picture size settings above, and its setter
        /// does not read them.
        /// </summary>
        public bool AutoShrinkOversizePicturesOnUpload
        {
            get
            {
                return this._AutoShrinkOversizePicturesOnUpload;
            }
            set
            {
                if (this._AutoShrinkOversizePicturesOnUpload != value)
                {
                    this.RaisePropertyChanging(Prefs.AutoShrinkOversizePicturesOnUploadPropertyName);
                    this._AutoShrinkOversizePicturesOnUpload = value;
                    this.RaisePropertyChanged(Prefs.AutoShrinkOversizePicturesOnUploadPropertyName);
                }
            }
        }

        private Award aa = new Award { AwardName = "First Place", AwardValue = 1 };
        /// <summary>
        /// Each new Prefs builds its own four Award objects, with AwardValue 1 to 4 in list order.
        /// A reset therefore hands back fresh instances, not the ones a view may still hold.
        /// </summary>
        private ObservableCollection<Award> _Awards = new ObservableCollection<Award>( new []
            { new Award { AwardName = "First Place", AwardValue = 1 },
                new Award  { AwardName = "Second Place", AwardValue = 2 },
                new Award { AwardName = "Third Place", AwardValue = 3 },
                new Award{ AwardName = "Honorable Mention", AwardValue = 4}
            }
            );
        public const string AwardsPropertyName = "Awards";
        /// <summary>
        /// The getter returns the live list rather than a copy, so adding, removing or editing
        /// Awards through it changes this instance's settings directly. Nothing here renumbers
        /// AwardValue after such edits.
        /// </summary>
        public ObservableCollection<Award> Awards
        {
            get
            {
                return this._Awards;
            }
            set
            {
                // Reference comparison: replacing the collection notifies, while editing an Award
                // inside it does not raise Awards.
                if (this._Awards != value)
                {
                    this.RaisePropertyChanging(Prefs.AwardsPropertyName);
                    this._Awards = value;
                    this.RaisePropertyChanged(Prefs.AwardsPropertyName);
                }
            }
        }



        private bool _IsJudgingTimerEnabled = false;
        public const string IsJudgingTimerEnabledPropertyName = "IsJudgingTimerEnabled";
        /// <summary>
        /// Starts false. JudgingTimerTimeoutSec keeps its value while this flag is off, since
        /// neither setter touches the other.
        /// </summary>
        public bool IsJudgingTimerEnabled
        {
            get
            {
                return this._IsJudgingTimerEnabled;
            }
            set
            {
                if (this._IsJudgingTimerEnabled != value)
                {
                    this.RaisePropertyChanging(Prefs.IsJudgingTimerEnabledPropertyName);
                    this._IsJudgingTimerEnabled = value;
                    this.RaisePropertyChanged(Prefs.IsJudgingTimerEnabledPropertyName);
                }
            }
        }


        private double _JudgingTimerTimeoutSec = 30.0;
        public const string JudgingTimerTimeoutSecPropertyName = "JudgingTimerTimeoutSec";
        /// <summary>
        /// Worked example: the default is 30.0, so assigning 30 from a whole-number source converts
        /// to 30.0, compares equal and raises nothing. Zero and negative values are stored as
        /// given.
        /// </summary>
        public double JudgingTimerTimeoutSec
        {
            get
            {
                return this._JudgingTimerTimeoutSec;
            }
            set
            {
                if (this._JudgingTimerTimeoutSec != value)
                {
                    this.RaisePropertyChanging(Prefs.JudgingTimerTimeoutSecPropertyName);
                    this._JudgingTimerTimeoutSec = value;
                    this.RaisePropertyChanged(Prefs.JudgingTimerTimeoutSecPropertyName);
                }
            }
        }


        private bool _ShowScoreDistributionWhenReviewing = true;
        public const string ShowScoreDistributionWhenReviewingPropertyName = "ShowScoreDistributionWhenReviewing";
        /// <summary>
        /// Starts true. FirstPassInScoreDistributionChart and ShowAwardsInScoreDistributionChart
        /// are stored apart from it, so they keep their values while this flag is off.
        /// </summary>
        public bool ShowScoreDistributionWhenReviewing
        {
            get
            {
                return this._ShowScoreDistributionWhenReviewing;
            }
            set
            {
                if (this._ShowScoreDistributionWhenReviewing != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowScoreDistributionWhenReviewingPropertyName);
                    this._ShowScoreDistributionWhenReviewing = value;
                    this.RaisePropertyChanged(Prefs.ShowScoreDistributionWhenReviewingPropertyName);
                }
            }
        }


        private bool _FirstPassInScoreDistributionChart = true;
        public const string FirstPassInScoreDistributionChartPropertyName = "FirstPassInScoreDistributionChart";
        /// <summary>
        /// Starts true, while ShowAwardsInScoreDistributionChart below starts false. The three
        /// chart flags are separate fields with separate notification names.
        /// </summary>
        public bool FirstPassInScoreDistributionChart
        {
            get
            {
                return this._FirstPassInScoreDistributionChart;
            }
            set
            {
                if (this._FirstPassInScoreDistributionChart != value)
                {
                    this.RaisePropertyChanging(Prefs.FirstPassInScoreDistributionChartPropertyName);
                    this._FirstPassInScoreDistributionChart = value;
                    this.RaisePropertyChanged(Prefs.FirstPassInScoreDistributionChartPropertyName);
                }
            }
        }

        private bool _ShowAwardsInScoreDistributionChart = false;
        public const string ShowAwardsInScoreDistributionChartPropertyName = "ShowAwardsInScoreDistributionChart";
        /// <summary>
        /// Starts false. Turning it on does not change FirstPassInScoreDistributionChart or
        /// ShowScoreDistributionWhenReviewing.
        /// </summary>
        public bool ShowAwardsInScoreDistributionChart
        {
            get
            {
                return this._ShowAwardsInScoreDistributionChart;
            }
            set
            {
                if (this._ShowAwardsInScoreDistributionChart != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowAwardsInScoreDistributionChartPropertyName);
                    this._ShowAwardsInScoreDistributionChart = value;
                    this.RaisePropertyChanged(Prefs.ShowAwardsInScoreDistributionChartPropertyName);
                }
            }
        }

        private bool _UseSecondMonitorForScoring = false;
        public const string UseSecondMonitorForScoringPropertyName = "UseSecondMonitorForScoring";
        /// <summary>
        /// Starts false. It is a single flag with no counterpart for another mode among these
        /// properties.
        /// </summary>
        public bool UseSecondMonitorForScoring
        {
            get
            {
                return this._UseSecondMonitorForScoring;
            }
            set
            {
                if (this._UseSecondMonitorForScoring != value)
                {
                    this.RaisePropertyChanging(Prefs.UseSecondMonitorForScoringPropertyName);
                    this._UseSecondMonitorForScoring = value;
                    this.RaisePropertyChanged(Prefs.UseSecondMonitorForScoringPropertyName);
                }
            }
        }


        private bool _KeypadRequireEnter = false;
        public const string KeypadRequireEnterPropertyName = "KeypadRequireEnter";
        /// <summary>
        /// This name is spelled Keypad with a lower-case p, while the next properties use KeyPad.
        /// Reflection lookups such as setDefault need each name exactly as written.
        /// </summary>
        public bool KeypadRequireEnter
        {
            get
            {
                return this._KeypadRequireEnter;
            }
            set
            {
                if (this._KeypadRequireEnter != value)
                {
                    this.RaisePropertyChanging(Prefs.KeypadRequireEnterPropertyName);
                    this._KeypadRequireEnter = value;
                    this.RaisePropertyChanged(Prefs.KeypadRequireEnterPropertyName);
                }
            }
        }

        private bool _KeyPadIgnoreZeros = false;
        public const string KeyPadIgnoreZerosPropertyName = "KeyPadIgnoreZeros";
        /// <summary>
        /// Starts false and is independent of KeypadRequireEnter, so any mix of the two flags can
        /// be stored.
        /// </summary>
        public bool KeyPadIgnoreZeros
        {
            get
            {
                return this._KeyPadIgnoreZeros;
            }
            set
            {
                if (this._KeyPadIgnoreZeros != value)
                {
                    this.RaisePropertyChanging(Prefs.KeyPadIgnoreZerosPropertyName);
                    this._KeyPadIgnoreZeros = value;
                    this.RaisePropertyChanged(Prefs.KeyPadIgnoreZerosPropertyName);
                }
            }
        }


        /// <summary>
        /// The default "Average" is the first entry of KeyPadScoringValues. The setter accepts
        /// strings outside that list.
        /// </summary>
        private string _KeyPadScoringValue = "Average";
        public const string KeyPadScoringValuePropertyName = "KeyPadScoringValue";
        /// <summary>
        /// Worked example: a fresh Prefs holds "Average", so assigning "Total" raises both events,
        /// and setDefault("KeyPadScoringValue") writes "Average" back whatever KeyPadScoringValues
        /// currently holds.
        /// </summary>
        public string KeyPadScoringValue
        {
            get
            {
                return this._KeyPadScoringValue;
            }
            set
            {
                if (this._KeyPadScoringValue != value)
                {
                    this.RaisePropertyChanging(Prefs.KeyPadScoringValuePropertyName);
                    this._KeyPadScoringValue = value;
                    this.RaisePropertyChanged(Prefs.KeyPadScoringValuePropertyName);
                }
            }
        }


        /// <summary>
        /// Collection initializer syntax calls Add for each item, so this list starts with exactly
        /// two entries, in this order.
        /// </summary>
        private ObservableCollection<string> _KeyPadScoringValues = new ObservableCollection<string> { "Average", "Total" };
        public const string KeyPadScoringValuesPropertyName = "KeyPadScoringValues";
        /// <summary>
        /// A reset by name puts in the throwaway Prefs' list, which is a different reference, so
        /// the setter raises both events even when the contents already read "Average" and "Total".
        /// Anything that still holds the old list keeps a list this instance no longer uses.
        /// </summary>
        public ObservableCollection<string> KeyPadScoringValues
        {
            get
            {
                return this._KeyPadScoringValues;
            }
            set
            {
                if (this._KeyPadScoringValues != value)
                {
                    this.RaisePropertyChanging(Prefs.KeyPadScoringValuesPropertyName);
                    this._KeyPadScoringValues = value;
                    this.RaisePropertyChanged(Prefs.KeyPadScoringValuesPropertyName);
                }
            }
        }

        private bool _HideIndividualJudgesKeypadScores = false;
        public const string HideIndividualJudgesKeypadScoresPropertyName = "HideIndividualJudgesKeypadScores";
        /// <summary>
        /// Starts false. It is a separate field from KeyPadScoringValue, so changing the scoring
        /// value leaves this flag as it was.
        /// </summary>
        public bool HideIndividualJudgesKeypadScores
        {
            get
            {
                return this._HideIndividualJudgesKeypadScores;
            }
            set
            {
                if (this._HideIndividualJudgesKeypadScores != value)
                {
                    this.RaisePropertyChanging(Prefs.HideIndividualJudgesKeypadScoresPropertyName);
                    this._HideIndividualJudgesKeypadScores = value;
                    this.RaisePropertyChanged(Prefs.HideIndividualJudgesKeypadScoresPropertyName);
                }
            }
        }

        private double _StatusDisplayTime = 10.0;
        public const string StatusDisplayTimePropertyName = "StatusDisplayTime";
        /// <summary>
        /// Starts at 10.0. The name carries no unit and this class never converts the number, so
        /// the unit is decided by the code that reads it.
        /// </summary>
        public double StatusDisplayTime
        {
            get
            {
                return this._StatusDisplayTime;
            }
            set
            {
                if (this._StatusDisplayTime != value)
                {
                    this.RaisePropertyChanging(Prefs.StatusDisplayTimePropertyName);
                    this._StatusDisplayTime = value;
                    this.RaisePropertyChanged(Prefs.StatusDisplayTimePropertyName);
                }
            }
        }

        private bool _ShowIDsForDebugging = false;
        public const string ShowIDsForDebuggingPropertyName = "ShowIDsForDebugging";
        /// <summary>
        /// Starts false, so a fresh Prefs and setDefault("ShowIDsForDebugging") both turn it off.
        /// </summary>
        public bool ShowIDsForDebugging
        {
            get
            {
                return this._ShowIDsForDebugging;
            }
            set
            {
                if (this._ShowIDsForDebugging != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowIDsForDebuggingPropertyName);
                    this._ShowIDsForDebugging = value;
                    this.RaisePropertyChanged(Prefs.ShowIDsForDebuggingPropertyName);
                }
            }
        }

        private bool _ShowOrgOnSyncScreen = false;
        /// <summary>
        /// Notifications carry this string, so it has to keep matching the property's spelling. If
        /// either were renamed alone, listeners would receive a name that no property has.
        /// </summary>
        public const string ShowOrgOnSyncScreenPropertyName = "showOrgOnSyncScreen";
        /// <summary>
        /// setDefault looks properties up by this property's own spelling, "showOrgOnSyncScreen".
        /// The constant holds that same string, which is the one the notifications carry.
        /// </summary>
        public bool showOrgOnSyncScreen
        {
            get
            {
                return this._ShowOrgOnSyncScreen;
            }
            set
            {
                if (this._ShowOrgOnSyncScreen != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowOrgOnSyncScreenPropertyName);
                    this._ShowOrgOnSyncScreen = value;
                    this.RaisePropertyChanged(Prefs.ShowOrgOnSyncScreenPropertyName);
                }
            }
        }

        private double _CaptionFontSize = 24;
        public const string CaptionFontSizePropertyName = "CaptionFontSize";
        /// <summary>
        /// Worked example: setting 30 makes CaptionFontSizeTwoThirds return 30 × 0.666 = 19.98 on
        /// its next read, without any notification under that derived name.
        /// </summary>
        public double CaptionFontSize
        {
            get
            {
                return this._CaptionFontSize;
            }
            set
            {
                if (this._CaptionFontSize != value)
                {
                    this.RaisePropertyChanging(Prefs.CaptionFontSizePropertyName);
                    this._CaptionFontSize = value;
                    this.RaisePropertyChanged(Prefs.CaptionFontSizePropertyName);
                }
            }
        }

        /// <summary>
        /// Derived on every read, never stored. With the default size, 24 × 0.666 = 15.984. Only
        /// CaptionFontSize raises a notification, since this property has no setter and no
        /// notification of its own. Because it has no setter, setDefault cannot reset it by name.
        /// </summary>
        public double CaptionFontSizeTwoThirds { get { return this.CaptionFontSize * 0.666; } }

        private string _PicturesByPhotographerReportColumns = String.Empty;
        public const string PicturesByPhotographerReportColumnsPropertyName = "PicturesByPhotographerReportColumns";
        /// <summary>
        /// Starts empty and is held as one string. This class never splits it or checks it against
        /// the ContestReportColumn flags below, which are stored separately.
        /// </summary>
        public string PicturesByPhotographerReportColumns
        {
            get
            {
                return this._PicturesByPhotographerReportColumns;
            }
            set
            {
                if (this._PicturesByPhotographerReportColumns != value)
                {
                    this.RaisePropertyChanging(Prefs.PicturesByPhotographerReportColumnsPropertyName);
                    this._PicturesByPhotographerReportColumns = value;
                    this.RaisePropertyChanged(Prefs.PicturesByPhotographerReportColumnsPropertyName);
                }
            }
        }

        private string _ReportSortBy = "Photographer";
        public const string ReportSortByPropertyName = "ReportSortBy";
        /// <summary>
        /// ReportSortBy, ReportSingleDateSortBy and ReportSelectedContestsSortBy all start at
        /// "Photographer" but are three separate fields. Changing or resetting one of them by name
        /// leaves the other two as they were.
        /// </summary>
        public string ReportSortBy
        {
            get
            {
                return this._ReportSortBy;
            }
            set
            {
                // Worked example: changing "Photographer" to "photographer" passes this test,
                // because string inequality is case-sensitive, and it raises both events.
                if (this._ReportSortBy != value)
                {
                    this.RaisePropertyChanging(Prefs.ReportSortByPropertyName);
                    this._ReportSortBy = value;
                    this.RaisePropertyChanged(Prefs.ReportSortByPropertyName);
                }
            }
        }

        private string _ReportSingleDateSortBy = "Photographer";
        public const string ReportSingleDateSortByPropertyName = "ReportSingleDateSortBy";
        public string ReportSingleDateSortBy
        {
            get
            {
                return this._ReportSingleDateSortBy;
            }
            set
            {
                if (this._ReportSingleDateSortBy != value)
                {
                    this.RaisePropertyChanging(Prefs.ReportSingleDateSortByPropertyName);
                    this._ReportSingleDateSortBy = value;
                    this.RaisePropertyChanged(Prefs.ReportSingleDateSortByPropertyName);
                }
            }
        }

        private string _ReportSelectedContestsSortBy = "Photographer";
        public const string ReportSelectedContestsSortByPropertyName = "ReportSelectedContestsSortBy";
        /// <summary>
        /// Third of the sort strings. This class keeps no list of allowed values for any of them,
        /// so any text is stored.
        /// </summary>
        public string ReportSelectedContestsSortBy
        {
            get
            {
                return this._ReportSelectedContestsSortBy;
            }
            set
            {
                if (this._ReportSelectedContestsSortBy != value)
                {
                    this.RaisePropertyChanging(Prefs.ReportSelectedContestsSortByPropertyName);
                    this._ReportSelectedContestsSortBy = value;
                    this.RaisePropertyChanged(Prefs.ReportSelectedContestsSortByPropertyName);
                }
            }
        }

        /// <summary>
        /// By default the photographer, contest name, contest date and title columns are on; every
        /// other report column starts off.
        /// </summary>
        private bool _ContestReportColumnPhotographer = true;
        public const string ContestReportColumnPhotographerPropertyName = "ContestReportColumnPhotographer";
        public bool ContestReportColumnPhotographer
        {
            get
            {
                return this._ContestReportColumnPhotographer;
            }
            set
            {
                if (this._ContestReportColumnPhotographer != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnPhotographerPropertyName);
                    this._ContestReportColumnPhotographer = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnPhotographerPropertyName);
                }
            }
        }

        private bool _ContestReportColumnPhotographerFirstName = false;
        public const string ContestReportColumnPhotographerFirstNamePropertyName = "ContestReportColumnPhotographerFirstName";
        /// <summary>
        /// The first and last name flags are stored apart from ContestReportColumnPhotographer.
        /// Turning them on does not turn the full-name flag off, so all three can be on at once.
        /// </summary>
        public bool ContestReportColumnPhotographerFirstName
        {
            get
            {
                return this._ContestReportColumnPhotographerFirstName;
            }
            set
            {
                if (this._ContestReportColumnPhotographerFirstName != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnPhotographerFirstNamePropertyName);
                    this._ContestReportColumnPhotographerFirstName = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnPhotographerFirstNamePropertyName);
                }
            }
        }

        private bool _ContestReportColumnPhotographerLastName = false;
        public const string ContestReportColumnPhotographerLastNamePropertyName = "ContestReportColumnPhotographerLastName";
        public bool ContestReportColumnPhotographerLastName
        {
            get
            {
                return this._ContestReportColumnPhotographerLastName;
            }
            set
            {
                if (this._ContestReportColumnPhotographerLastName != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnPhotographerLastNamePropertyName);
                    this._ContestReportColumnPhotographerLastName = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnPhotographerLastNamePropertyName);
                }
            }
        }

        private bool _ContestReportColumnSubmitterFullName = false;
        public const string ContestReportColumnSubmitterFullNamePropertyName = "ContestReportColumnSubmitterFullName";
        /// <summary>
        /// The three submitter name flags and the email flag all start false and are independent,
        /// so any combination can be stored.
        /// </summary>
        public bool ContestReportColumnSubmitterFullName
        {
            get
            {
                return this._ContestReportColumnSubmitterFullName;
            }
            set
            {
                if (this._ContestReportColumnSubmitterFullName != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnSubmitterFullNamePropertyName);
                    this._ContestReportColumnSubmitterFullName = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnSubmitterFullNamePropertyName);
                }
            }
        }

        private bool _ContestReportColumnSubmitterFirstName = false;
        public const string ContestReportColumnSubmitterFirstNamePropertyName = "ContestReportColumnSubmitterFirstName";
        public bool ContestReportColumnSubmitterFirstName
        {
            get
            {
                return this._ContestReportColumnSubmitterFirstName;
            }
            set
            {
                if (this._ContestReportColumnSubmitterFirstName != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnSubmitterFirstNamePropertyName);
                    this._ContestReportColumnSubmitterFirstName = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnSubmitterFirstNamePropertyName);
                }
            }
        }

        private bool _ContestReportColumnSubmitterLastName = false;
        public const string ContestReportColumnSubmitterLastNamePropertyName = "ContestReportColumnSubmitterLastName";
        public bool ContestReportColumnSubmitterLastName
        {
            get
            {
                return this._ContestReportColumnSubmitterLastName;
            }
            set
            {
                if (this._ContestReportColumnSubmitterLastName != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnSubmitterLastNamePropertyName);
                    this._ContestReportColumnSubmitterLastName = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnSubmitterLastNamePropertyName);
                }
            }
        }

        private bool _ContestReportColumnSubmitterEmail = false;
        public const string ContestReportColumnSubmitterEmailPropertyName = "ContestReportColumnSubmitterEmail";
        public bool ContestReportColumnSubmitterEmail
        {
            get
            {
                return this._ContestReportColumnSubmitterEmail;
            }
            set
            {
                if (this._ContestReportColumnSubmitterEmail != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnSubmitterEmailPropertyName);
                    this._ContestReportColumnSubmitterEmail = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnSubmitterEmailPropertyName);
                }
            }
        }

        private bool _ContestReportColumnOrganization = false;
        public const string ContestReportColumnOrganizationPropertyName = "ContestReportColumnOrganization";
        /// <summary>
        /// Starts false. Nothing here counts how many report columns are on or requires at least
        /// one, so all of them can be set false together.
        /// </summary>
        public bool ContestReportColumnOrganization
        {
            get
            {
                return this._ContestReportColumnOrganization;
            }
            set
            {
                if (this._ContestReportColumnOrganization != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnOrganizationPropertyName);
                    this._ContestReportColumnOrganization = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnOrganizationPropertyName);
                }
            }
        }

        private bool _ContestReportColumnClassesString = false;
        public const string ContestReportColumnClassesStringPropertyName = "ContestReportColumnClassesString";
        /// <summary>
        /// Despite the word String in its name, this is a bool flag, and it starts false.
        /// </summary>
        public bool ContestReportColumnClassesString
        {
            get
            {
                return this._ContestReportColumnClassesString;
            }
            set
            {
                if (this._ContestReportColumnClassesString != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnClassesStringPropertyName);
                    this._ContestReportColumnClassesString = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnClassesStringPropertyName);
                }
            }
        }

        private bool _ContestReportColumnContestName = true;
        public const string ContestReportColumnContestNamePropertyName = "ContestReportColumnContestName";
        /// <summary>
        /// One of the four report column flags that start true, together with
        /// ContestReportColumnPhotographer, ContestReportColumnContestDate and
        /// ContestReportColumnTitle.
        /// </summary>
        public bool ContestReportColumnContestName
        {
            get
            {
                return this._ContestReportColumnContestName;
            }
            set
            {
                if (this._ContestReportColumnContestName != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnContestNamePropertyName);
                    this._ContestReportColumnContestName = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnContestNamePropertyName);
                }
            }
        }

        private bool _ContestReportColumnContestDate = true;
        public const string ContestReportColumnContestDatePropertyName = "ContestReportColumnContestDate";
        public bool ContestReportColumnContestDate
        {
            get
            {
                return this._ContestReportColumnContestDate;
            }
            set
            {
                if (this._ContestReportColumnContestDate != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnContestDatePropertyName);
                    this._ContestReportColumnContestDate = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnContestDatePropertyName);
                }
            }
        }

        private bool _ContestReportColumnTitle = true;
        public const string ContestReportColumnTitlePropertyName = "ContestReportColumnTitle";
        public bool ContestReportColumnTitle
        {
            get
            {
                return this._ContestReportColumnTitle;
            }
            set
            {
                if (this._ContestReportColumnTitle != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnTitlePropertyName);
                    this._ContestReportColumnTitle = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnTitlePropertyName);
                }
            }
        }

        private bool _ContestReportColumnScore = false;
        public const string ContestReportColumnScorePropertyName = "ContestReportColumnScore";
        /// <summary>
        /// Starts false, as ContestReportColumnAward and ContestReportColumnAwardOrScore do.
        /// </summary>
        public bool ContestReportColumnScore
        {
            get
            {
                return this._ContestReportColumnScore;
            }
            set
            {
                if (this._ContestReportColumnScore != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnScorePropertyName);
                    this._ContestReportColumnScore = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnScorePropertyName);
                }
            }
        }

        private bool _ContestReportColumnAward = false;
        public const string ContestReportColumnAwardPropertyName = "ContestReportColumnAward";
        public bool ContestReportColumnAward
        {
            get
            {
                return this._ContestReportColumnAward;
            }
            set
            {
                if (this._ContestReportColumnAward != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnAwardPropertyName);
                    this._ContestReportColumnAward = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnAwardPropertyName);
                }
            }
        }

        /// <summary>
        /// Stored independently of ContestReportColumnAward and ContestReportColumnScore. Nothing
        /// here keeps these three flags consistent with each other.
        /// </summary>
        private bool _ContestReportColumnAwardOrScore = false;
        public const string ContestReportColumnAwardOrScorePropertyName = "ContestReportColumnAwardOrScore";
        public bool ContestReportColumnAwardOrScore
        {
            get
            {
                return this._ContestReportColumnAwardOrScore;
            }
            set
            {
                if (this._ContestReportColumnAwardOrScore != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnAwardOrScorePropertyName);
                    this._ContestReportColumnAwardOrScore = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnAwardOrScorePropertyName);
                }
            }
        }

        private bool _ContestReportColumnContestID = false;
        public const string ContestReportColumnContestIDPropertyName = "ContestReportColumnContestID";
        /// <summary>
        /// The ID column flags start false. Each is a separate bool, so a reset by name restores
        /// only the one named.
        /// </summary>
        public bool ContestReportColumnContestID
        {
            get
            {
                return this._ContestReportColumnContestID;
            }
            set
            {
                if (this._ContestReportColumnContestID != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnContestIDPropertyName);
                    this._ContestReportColumnContestID = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnContestIDPropertyName);
                }
            }
        }

        private bool _ContestReportColumnPictureID = false;
        public const string ContestReportColumnPictureIDPropertyName = "ContestReportColumnPictureID";
        public bool ContestReportColumnPictureID
        {
            get
            {
                return this._ContestReportColumnPictureID;
            }
            set
            {
                if (this._ContestReportColumnPictureID != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnPictureIDPropertyName);
                    this._ContestReportColumnPictureID = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnPictureIDPropertyName);
                }
            }
        }

        private bool _ContestReportColumnClubAssignedID = false;
        public const string ContestReportColumnClubAssignedIDPropertyName = "ContestReportColumnClubAssignedID";
        public bool ContestReportColumnClubAssignedID
        {
            get
            {
                return this._ContestReportColumnClubAssignedID;
            }
            set
            {
                if (this._ContestReportColumnClubAssignedID != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnClubAssignedIDPropertyName);
                    this._ContestReportColumnClubAssignedID = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnClubAssignedIDPropertyName);
                }
            }
        }

        private bool _ContestReportColumnPictureSize = false;
        public const string ContestReportColumnPictureSizePropertyName = "ContestReportColumnPictureSize";
        /// <summary>
        /// Starts false, like ContestReportColumnDisplayOrder below.
        /// </summary>
        public bool ContestReportColumnPictureSize
        {
            get
            {
                return this._ContestReportColumnPictureSize;
            }
            set
            {
                if (this._ContestReportColumnPictureSize != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnPictureSizePropertyName);
                    this._ContestReportColumnPictureSize = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnPictureSizePropertyName);
                }
            }
        }

        private bool _ContestReportColumnDisplayOrder = false;
        public const string ContestReportColumnDisplayOrderPropertyName = "ContestReportColumnDisplayOrder";
        public bool ContestReportColumnDisplayOrder
        {
            get
            {
                return this._ContestReportColumnDisplayOrder;
            }
            set
            {
                if (this._ContestReportColumnDisplayOrder != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestReportColumnDisplayOrderPropertyName);
                    this._ContestReportColumnDisplayOrder = value;
                    this.RaisePropertyChanged(Prefs.ContestReportColumnDisplayOrderPropertyName);
                }
            }
        }

        private double _PictureViewThumbSize = 120;
        public const string PictureViewThumbSizePropertyName = "PictureViewThumbSize";
        /// <summary>
        /// Worked example: 120 and 120.0 are the same double, so assigning either one to a fresh
        /// Prefs raises nothing. A size of 0 or less is stored as given.
        /// </summary>
        public double PictureViewThumbSize
        {
            get
            {
                return this._PictureViewThumbSize;
            }
            set
            {
                if (this._PictureViewThumbSize != value)
                {
                    this.RaisePropertyChanging(Prefs.PictureViewThumbSizePropertyName);
                    this._PictureViewThumbSize = value;
                    this.RaisePropertyChanged(Prefs.PictureViewThumbSizePropertyName);
                }
            }
        }

        private bool _PictureViewShowCaptions = true;
        public const string PictureViewShowCaptionsPropertyName = "PictureViewShowCaptions";
        /// <summary>
        /// Starts true. It is stored apart from the caption settings used while scoring and
        /// reviewing, so changing those leaves this flag as it was.
        /// </summary>
        public bool PictureViewShowCaptions
        {
            get
            {
                return this._PictureViewShowCaptions;
            }
            set
            {
                if (this._PictureViewShowCaptions != value)
                {
                    this.RaisePropertyChanging(Prefs.PictureViewShowCaptionsPropertyName);
                    this._PictureViewShowCaptions = value;
                    this.RaisePropertyChanged(Prefs.PictureViewShowCaptionsPropertyName);
                }
            }
        }

        /// <summary>
        /// Film strip heights start at min 50, current 100 and max 200. No setter clamps, so
        /// keeping filmStripHeight between the bounds falls to callers.
        /// </summary>
        private double _minFilmStripHeight = 50;
        public const string minFilmStripHeightPropertyName = "minFilmStripHeight";
        public double minFilmStripHeight
        {
            get
            {
                return this._minFilmStripHeight;
            }
            set
            {
                if (this._minFilmStripHeight != value)
                {
                    this.RaisePropertyChanging(Prefs.minFilmStripHeightPropertyName);
                    this._minFilmStripHeight = value;
                    this.RaisePropertyChanged(Prefs.minFilmStripHeightPropertyName);
                }
            }
        }

        private double _maxFilmStripHeight = 200;
        public const string maxFilmStripHeightPropertyName = "maxFilmStripHeight";
        /// <summary>
        /// Starts at 200. Lowering it below filmStripHeight or minFilmStripHeight is stored as
        /// given, because no setter in this group reads the others.
        /// </summary>
        public double maxFilmStripHeight
        {
            get
            {
                return this._maxFilmStripHeight;
            }
            set
            {
                if (this._maxFilmStripHeight != value)
                {
                    this.RaisePropertyChanging(Prefs.maxFilmStripHeightPropertyName);
                    this._maxFilmStripHeight = value;
                    this.RaisePropertyChanged(Prefs.maxFilmStripHeightPropertyName);
                }
            }
        }


        private double _filmStripHeight = 100;
        public const string filmStripHeightPropertyName = "filmStripHeight";
        /// <summary>
        /// Worked example: setting 250 while maxFilmStripHeight is 200 stores 250 and raises both
        /// events as usual. setDefault("filmStripHeight") later writes 100 back.
        /// </summary>
        public double filmStripHeight
        {
            get
            {
                return this._filmStripHeight;
            }
            set
            {
                if (this._filmStripHeight != value)
                {
                    this.RaisePropertyChanging(Prefs.filmStripHeightPropertyName);
                    this._filmStripHeight = value;
                    this.RaisePropertyChanged(Prefs.filmStripHeightPropertyName);
                }
            }
        }

        /// <summary>
        /// Milliseconds, so the default 5000 is 5 seconds.
        /// </summary>
        private int _ChartToolTipDurationMS = 5000;
        public const string ChartToolTipDurationMSPropertyName = "ChartToolTipDurationMS";
        /// <summary>
        /// An int, so only whole milliseconds fit, and 0 or a negative number is stored as given.
        /// </summary>
        public int ChartToolTipDurationMS
        {
            get
            {
                return this._ChartToolTipDurationMS;
            }
            set
            {
                if (this._ChartToolTipDurationMS != value)
                {
                    this.RaisePropertyChanging(Prefs.ChartToolTipDurationMSPropertyName);
                    this._ChartToolTipDurationMS = value;
                    this.RaisePropertyChanged(Prefs.ChartToolTipDurationMSPropertyName);
                }
            }
        }

        private string _CertificateOutputFolder = String.Empty;
        public const string CertificateOutputFolderPropertyName = "CertificateOutputFolder";
        /// <summary>
        /// Starts empty. The setter keeps the text exactly as given, with no check that the folder
        /// exists and no path clean-up.
        /// </summary>
        public string CertificateOutputFolder
        {
            get
            {
                return this._CertificateOutputFolder;
            }
            set
            {
                if (this._CertificateOutputFolder != value)
                {
                    this.RaisePropertyChanging(Prefs.CertificateOutputFolderPropertyName);
                    this._CertificateOutputFolder = value;
                    this.RaisePropertyChanged(Prefs.CertificateOutputFolderPropertyName);
                }
            }
        }

        private bool _certificateIncludePhotographerName = true;
        public const string certificateIncludePhotographerNamePropertyName = "certificateIncludePhotographerName";
        /// <summary>
        /// All eight certificateInclude flags start true and are independent, so setting one false
        /// leaves the others on.
        /// </summary>
        public bool certificateIncludePhotographerName
        {
            get
            {
                return this._certificateIncludePhotographerName;
            }
            set
            {
                if (this._certificateIncludePhotographerName != value)
                {
                    this.RaisePropertyChanging(Prefs.certificateIncludePhotographerNamePropertyName);
                    this._certificateIncludePhotographerName = value;
                    this.RaisePropertyChanged(Prefs.certificateIncludePhotographerNamePropertyName);
                }
            }
        }

        private bool _certificateIncludeOrgName = true;
        public const string certificateIncludeOrgNamePropertyName = "certificateIncludeOrgName";
        public bool certificateIncludeOrgName
        {
            get
            {
                return this._certificateIncludeOrgName;
            }
            set
            {
                if (this._certificateIncludeOrgName != value)
                {
                    this.RaisePropertyChanging(Prefs.certificateIncludeOrgNamePropertyName);
                    this._certificateIncludeOrgName = value;
                    this.RaisePropertyChanged(Prefs.certificateIncludeOrgNamePropertyName);
                }
            }
        }

        private bool _certificateIncludeContestName = true;
        public const string certificateIncludeContestNamePropertyName = "certificateIncludeContestName";
        public bool certificateIncludeContestName
        {
            get
            {
                return this._certificateIncludeContestName;
            }
            set
            {
                if (this._certificateIncludeContestName != value)
                {
                    this.RaisePropertyChanging(Prefs.certificateIncludeContestNamePropertyName);
                    this._certificateIncludeContestName = value;
                    this.RaisePropertyChanged(Prefs.certificateIncludeContestNamePropertyName);
                }
            }
        }

        private bool _certificateIncludeContestDate = true;
        public const string certificateIncludeContestDatePropertyName = "certificateIncludeContestDate";
        public bool certificateIncludeContestDate
        {
            get
            {
                return this._certificateIncludeContestDate;
            }
            set
            {
                if (this._certificateIncludeContestDate != value)
                {
                    this.RaisePropertyChanging(Prefs.certificateIncludeContestDatePropertyName);
                    this._certificateIncludeContestDate = value;
                    this.RaisePropertyChanged(Prefs.certificateIncludeContestDatePropertyName);
                }
            }
        }

        private bool _certificateIncludeTitle = true;
        public const string certificateIncludeTitlePropertyName = "certificateIncludeTitle";
        public bool certificateIncludeTitle
        {
            get
            {
                return this._certificateIncludeTitle;
            }
            set
            {
                if (this._certificateIncludeTitle != value)
                {
                    this.RaisePropertyChanging(Prefs.certificateIncludeTitlePropertyName);
                    this._certificateIncludeTitle = value;
                    this.RaisePropertyChanged(Prefs.certificateIncludeTitlePropertyName);
                }
            }
        }

        private bool _certificateIncludeAwardScore = true;
        public const string certificateIncludeAwardScorePropertyName = "certificateIncludeAwardScore";
        public bool certificateIncludeAwardScore
        {
            get
            {
                return this._certificateIncludeAwardScore;
            }
            set
            {
                if (this._certificateIncludeAwardScore != value)
                {
                    this.RaisePropertyChanging(Prefs.certificateIncludeAwardScorePropertyName);
                    this._certificateIncludeAwardScore = value;
                    this.RaisePropertyChanged(Prefs.certificateIncludeAwardScorePropertyName);
                }
            }
        }

        private bool _certificateIncludePicture = true;
        public const string certificateIncludePicturePropertyName = "certificateIncludePicture";
        public bool certificateIncludePicture
        {
            get
            {
                return this._certificateIncludePicture;
            }
            set
            {
                if (this._certificateIncludePicture != value)
                {
                    this.RaisePropertyChanging(Prefs.certificateIncludePicturePropertyName);
                    this._certificateIncludePicture = value;
                    this.RaisePropertyChanged(Prefs.certificateIncludePicturePropertyName);
                }
            }
        }

        private bool _certificateIncludePresenter = true;
        public const string certificateIncludePresenterPropertyName = "certificateIncludePresenter";
        /// <summary>
        /// Starts true. certificatePresenterText below keeps its text while this flag is false,
        /// since neither setter reads the other.
        /// </summary>
        public bool certificateIncludePresenter
        {
            get
            {
                return this._certificateIncludePresenter;
            }
            set
            {
                if (this._certificateIncludePresenter != value)
                {
                    this.RaisePropertyChanging(Prefs.certificateIncludePresenterPropertyName);
                    this._certificateIncludePresenter = value;
                    this.RaisePropertyChanged(Prefs.certificateIncludePresenterPropertyName);
                }
            }
        }

        private string _certificatePresenterText = "Presented by";
        public const string certificatePresenterTextPropertyName = "certificatePresenterText";
        /// <summary>
        /// Worked example: a fresh Prefs holds "Presented by", so
        /// setDefault("certificatePresenterText") writes that text back. Assigning null or an empty
        /// string is stored and raises both events like any other change.
        /// </summary>
        public string certificatePresenterText
        {
            get
            {
                return this._certificatePresenterText;
            }
            set
            {
                if (this._certificatePresenterText != value)
                {
                    this.RaisePropertyChanging(Prefs.certificatePresenterTextPropertyName);
                    this._certificatePresenterText = value;
                    this.RaisePropertyChanged(Prefs.certificatePresenterTextPropertyName);
                }
            }
        }

        private bool _ShowOrgInContestList = false;
        public const string ShowOrgInContestListPropertyName = "ShowOrgInContestList";
        /// <summary>
        /// Starts false, as showOrgOnSyncScreen does. The two organization flags are separate
        /// fields.
        /// </summary>
        public bool ShowOrgInContestList
        {
            get
            {
                return this._ShowOrgInContestList;
            }
            set
            {
                if (this._ShowOrgInContestList != value)
                {
                    this.RaisePropertyChanging(Prefs.ShowOrgInContestListPropertyName);
                    this._ShowOrgInContestList = value;
                    this.RaisePropertyChanged(Prefs.ShowOrgInContestListPropertyName);
                }
            }
        }

        private int _FinalEntryDateOffset = 4;
        public const string FinalEntryDateOffsetPropertyName = "FinalEntryDateOffset";
        /// <summary>
        /// Starts at 4. The name gives no unit, and the int setter stores zero and negative values
        /// as given.
        /// </summary>
        public int FinalEntryDateOffset
        {
            get
            {
                return this._FinalEntryDateOffset;
            }
            set
            {
                if (this._FinalEntryDateOffset != value)
                {
                    this.RaisePropertyChanging(Prefs.FinalEntryDateOffsetPropertyName);
                    this._FinalEntryDateOffset = value;
                    this.RaisePropertyChanged(Prefs.FinalEntryDateOffsetPropertyName);
                }
            }
        }

        private double _ContestWithThumbsThumbHeight = 1.0;
        public const string ContestWithThumbsThumbHeightPropertyName = "ContestWithThumbsThumbHeight";
        /// <summary>
        /// Starts at 1.0 and is unrelated to PictureViewThumbSize, since neither setter reads the
        /// other.
        /// </summary>
        public double ContestWithThumbsThumbHeight
        {
            get
            {
                return this._ContestWithThumbsThumbHeight;
            }
            set
            {
                if (this._ContestWithThumbsThumbHeight != value)
                {
                    this.RaisePropertyChanging(Prefs.ContestWithThumbsThumbHeightPropertyName);
                    this._ContestWithThumbsThumbHeight = value;
                    this.RaisePropertyChanged(Prefs.ContestWithThumbsThumbHeightPropertyName);
                }
            }
        }

        /// <summary>
        /// Resets one setting on the instance returned by DataService.ds.GetPrefs() to the value a
        /// brand-new Prefs holds. An unknown name throws ArgumentException before anything is read
        /// or changed. The value goes in through the public setter, so the usual change
        /// notifications fire when it differs from the current value.
        /// </summary>
        public static void setDefault(string propertyName)
        {
            var propertyInfoArr = typeof(Prefs).GetProperties();
            // GetProperty(string) finds a public property by exact, case-sensitive name. Pass the
            // CLR property name itself, which is not always the string in its ...PropertyName
            // constant.
            var propertyInfo = typeof(Prefs).GetProperty(propertyName);
            // A null propertyName never reaches this check, because GetProperty throws
            // ArgumentNullException for it first.
            if (propertyInfo == null) throw new ArgumentException("Unknown property name in Prefs.setDefault: " + propertyName);
            // A whole new Prefs is built just to read one initializer. For collection properties
            // that new instance's collection becomes the live value, replacing the old collection
            // outright.
            object defaultValue = propertyInfo.GetValue(new Prefs(), null);

            // The default was read from a separate instance before the target is fetched, so the
            // target's current value never affects what gets written. Worked example: if
            // ShowJudgesReviewing is true on the target, setDefault("ShowJudgesReviewing") reads
            // false and the setter raises both events. If it is already false, nothing fires.
            Prefs p = DataService.ds.GetPrefs();
            // A name that resolves to a get-only property, such as CaptionFontSizeTwoThirds, makes
            // SetValue throw ArgumentException here.
            propertyInfo.SetValue(p, defaultValue, null);
        }

        /// <summary>
        /// Takes its values from a fresh Prefs, as setDefault does, so both resets follow the field
        /// initializers. It writes into the existing instance rather than replacing it, so
        /// references to that instance stay valid.
        /// </summary>
        public static void setAllDefaults()
        {
            // copy the prefs of the brand new blank Prefs object into the user's current Pref Object
            DataUtils.DeepCopyObject(new Prefs(), DataService.ds.GetPrefs());
        }
    }
}
