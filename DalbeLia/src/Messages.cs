/*
 * Plain data classes that carry values such as page names and depths, titles, a window name,
 * progress, taskbar values and a flag. Each sets its properties from its constructor arguments.
 * The argument-less classes hold no data, so their type alone is the signal. Private parameterless
 * constructors stop other code building the rest without values.
 */
namespace DalbeLia {
    public class BusyMessage {
        public BusyMessageEnum IsBusy { get; set; }

        public BusyMessage(BusyMessageEnum IsBusy) {
            this.IsBusy = IsBusy;
        }

        private BusyMessage() { }
    }
    public class StatusMessage {
        public string Message { get; set; }

        public StatusMessage(string Message) {
            this.Message = Message;
        }

        private StatusMessage() { }
    }
    /// <summary>
    /// With the parameterless constructor all three values end at 0, because its body overrides the
    /// initializer that sets Maximum to 1.
    /// </summary>
    public class ProgressBarMessage {
        public double Minimum { get; set; } = 0;
        public double Maximum { get; set; } = 1;
        public double Value { get; set; } = 0;

        public ProgressBarMessage() {
            Minimum = 0;
            Maximum = 0;
            Value = 0;
        }

        public ProgressBarMessage(double Minimum, double Maximum, double Value) {
            this.Minimum = Minimum;
            this.Maximum = Maximum;
            this.Value = Value;
        }
    }
    public class ContestsChangedMessage {
        /// <summary>
        /// True unless a caller passes false, since both the initializer and the parameterless
        /// constructor set it.
        /// </summary>
        public bool updateDateRange { get; set; } = true;
        public ContestsChangedMessage() {
            updateDateRange = true;
        }
        public ContestsChangedMessage(bool updateDateRange) {
            this.updateDateRange = updateDateRange;
        }
    }
    public class ContestViewLeftGridColumnWidthMessage {
        /// <summary>
        /// Starts at 250 on construction; no constructor takes another width, so callers assign the
        /// property.
        /// </summary>
        public double Width { get; set; } = 250;

        public ContestViewLeftGridColumnWidthMessage() {
        }
    }
    public class AppTitleMessage {
        public Model.UserProfile profile { get; set; }
        public AppTitleMessage(Model.UserProfile profile) {
            this.profile = profile;
        }
    }
    /// <summary>
    /// PageNameMessage, ContestsGoToPageMessage and ContestGoToPageMessage hold the same pair, a
    /// page name and a PageDepthEnum; only their types differ.
    /// </summary>
    public class PageNameMessage {
        public string PageName { get; set; }
        public PageDepthEnum PageDepth { get; set; }
        private PageNameMessage() { }
        public PageNameMessage(string PageName, PageDepthEnum PageDepth) {
            this.PageName = PageName;
            this.PageDepth = PageDepth;
        }
    }
    // Contests tab
    public class ContestsGoToPageMessage {
        public string PageName { get; set; }
        public PageDepthEnum PageDepth { get; set; }
        private ContestsGoToPageMessage() { }
        public ContestsGoToPageMessage(string PageName, PageDepthEnum PageDepth) {
            this.PageName = PageName;
            this.PageDepth = PageDepth;
        }
    }
    // Contest View page
    public class ContestGoToPageMessage {
        public string PageName { get; set; }
        public PageDepthEnum PageDepth { get; set; }
        private ContestGoToPageMessage() { }
        public ContestGoToPageMessage(string PageName, PageDepthEnum PageDepth) {
            this.PageName = PageName;
            this.PageDepth = PageDepth;
        }
    }
    public class PageTitleMessage {
        public string PageTitle { get; set; }
        public string PageSubTitle { get; set; }
        private PageTitleMessage() { }
        public PageTitleMessage(string PageTitle) {
            this.PageTitle = PageTitle;
            // With no subtitle given, PageSubTitle becomes an empty string rather than null.
            this.PageSubTitle = string.Empty;
        }
        public PageTitleMessage(string PageTitle, string PageSubTitle) {
            this.PageTitle = PageTitle;
            this.PageSubTitle = PageSubTitle;
        }
    }
    public class CloseWindowMessage {
        public string WindowViewName { get; set; }
        private CloseWindowMessage() { }
        public CloseWindowMessage(string WindowViewName) {
            this.WindowViewName = WindowViewName;
        }
    }
    public class GoToTopLevelPageMessage {
        public string PageName { get; set; }
        public PageDepthEnum PageDepth { get; set; }
        private GoToTopLevelPageMessage() { }
        public GoToTopLevelPageMessage(string PageName) {
            this.PageName = PageName;
            // The depth is fixed to TopLevel here, since the constructor takes only the name.
            PageDepth = PageDepthEnum.TopLevel;
        }

    }
    public class AnimationMessage {
        // animated start/stop
        public string viewName { get; set; }
        private AnimationMessage() { }
        public AnimationMessage(string viewName) {
            this.viewName = viewName;
        }
    }

    // Someone changed the current contest
    public class CurrentContestChangedMessage {
        public CurrentContestChangedMessage() { }
    }
    public class CurrentUserProfileChangedMessage {
        public CurrentUserProfileChangedMessage() { }
    }
    public class CurrentOrgChangedMessage {
        public CurrentOrgChangedMessage() { }
    }
    public class ScoreInfoChangedMessage {
        public ScoreInfoChangedMessage() { }
    }

    /// <summary>
    /// Both values start at 0 and are always set together by the only constructor.
    /// </summary>
    public class TaskbarItemInfoMessage {
        public double value { get; set; } = 0;
        public double maxValue { get; set; } = 0;
        public TaskbarItemInfoMessage(double value, double maxValue) {
            this.value = value;
            this.maxValue = maxValue;
        }
    }

}
