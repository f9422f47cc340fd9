/*
 * Builds a bar chart that counts, for each photographer, how many of their pictures in scored
 * contests of the current organization fall into each award or score bucket. The constructor seeds
 * the date range from the cached contests. Once the view hands over its chart through
 * ChartLoadedCommand, the class list is loaded and the chart is drawn. After that, any change to
 * the dates, WinnersOnly or ScoringPass redraws it. createChart filters contests and pictures,
 * groups the pictures by photographer and by scoreString, and turns each photographer into one bar
 * with one data point per bucket.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using peltefen;
using DalbeLia.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalbeLia.ViewModel {
  public class AwardsByPhotographerChartViewModel : ViewModelBase {
    /// Member Variables
    jmChart chart = null;

    /// <summary>
    /// Set once in the constructor from the shared DataService.ds instance.
    /// </summary>
    private readonly IDataService dataService;

    #region Public Properties
    public const string StartDatePropertyName = "StartDate";
    DateTime _StartDate = DateTime.Today;
    public DateTime StartDate {
      get {
        return _StartDate;
      }

      set {
        if (_StartDate == value) {
          return;
        }
        RaisePropertyChanging(StartDatePropertyName);
        _StartDate = value;
        RaisePropertyChanged(StartDatePropertyName);
        // Each of the date, WinnersOnly and ScoringPass setters redraws the chart straight after
        // raising the change notification.
        createChart();
      }
    }

    public const string EndDatePropertyName = "EndDate";
    DateTime _EndDate = DateTime.Today.AddMonths(-6);
    public DateTime EndDate {
      get {
        return _EndDate;
      }

      set {
        if (_EndDate == value) {
          return;
        }
        RaisePropertyChanging(EndDatePropertyName);
        _EndDate = value;
        RaisePropertyChanged(EndDatePropertyName);
        createChart();
      }
    }

    public const string WinnersOnlyPropertyName = "WinnersOnly";
    bool _WinnersOnly = true;
    public bool WinnersOnly {
      get {
        return _WinnersOnly;
      }

      set {
        if (_WinnersOnly == value) {
          return;
        }
        RaisePropertyChanging(WinnersOnlyPropertyName);
        _WinnersOnly = value;
        RaisePropertyChanged(WinnersOnlyPropertyName);
        createChart();
      }
    }

    public const string ScoringPassPropertyName = "ScoringPass";
    ScoringPassEnum _ScoringPass = ScoringPassEnum.FirstPass;
    public ScoringPassEnum ScoringPass {
      get {
        return _ScoringPass;
      }

      set {
        if (_ScoringPass == value) {
          return;
        }
        RaisePropertyChanging(ScoringPassPropertyName);
        _ScoringPass = value;
        RaisePropertyChanged(ScoringPassPropertyName);
        createChart();
      }
    }

    /// <summary>
    /// Picks which entry of a score's pass list scoreString uses when the picture has no award and
    /// is not disqualified.
    /// </summary>
    public enum ScoringPassEnum {
      FirstPass,
      LastPass,
      MaxScore,
    };

    public const string AllClassesPropertyName = "AllClasses";
    ObservableCollection<string> _AllClasses = null;
    /// <summary>
    /// Filled by loadPhotographerClasses with the current organization's class names; its setter
    /// does not redraw the chart.
    /// </summary>
    public ObservableCollection<string> AllClasses {
      get {
        return _AllClasses;
      }

      set {
        if (_AllClasses == value) {
          return;
        }
        RaisePropertyChanging(AllClassesPropertyName);
        _AllClasses = value;
        RaisePropertyChanged(AllClassesPropertyName);
      }
    }

    public const string SelectedClassesPropertyName = "SelectedClasses";
    ObservableCollection<string> _SelectedClasses = null;
    /// <summary>
    /// The string "All" acts as a wildcard that turns off class filtering in createChart. Neither
    /// replacing this collection nor editing it redraws the chart, so CreateChartCommand has to be
    /// run afterwards.
    /// </summary>
    public ObservableCollection<string> SelectedClasses {
      get {
        return _SelectedClasses;
      }

      set {
        if (_SelectedClasses == value) {
          return;
        }

        RaisePropertyChanging(SelectedClassesPropertyName);
        _SelectedClasses = value;
        RaisePropertyChanged(SelectedClassesPropertyName);
      }
    }


    #endregion Public Properties

    #region Commands
    private RelayCommand<jmChart> _ChartLoadedCommand;
    /// <summary>
    /// The chart must be stored before createChart runs, and the classes loaded first, because
    /// createChart returns early on a null chart or empty class lists.
    /// </summary>
    public RelayCommand<jmChart> ChartLoadedCommand {
      get {
        return _ChartLoadedCommand
            ?? (_ChartLoadedCommand = new RelayCommand<jmChart>(
                              p => {
                                chart = p;
                                chart.ToolTipDurationMS = dataService.GetPrefs().ChartToolTipDurationMS;
                                loadPhotographerClasses();
                                createChart();
                              }));
      }
    }

    private RelayCommand _CreateChartCommand;
    /// <summary>
    /// Redraws on demand, which is the only way to apply a changed class selection.
    /// </summary>
    public RelayCommand CreateChartCommand {
      get {
        return _CreateChartCommand
            ?? (_CreateChartCommand = new RelayCommand(
                              () => {
                                createChart();
                              }));
      }
    }

    #endregion  // Commands

    /// <summary>
    /// Per-photographer accumulator built in createChart. FullName is the identity key, and
    /// AwardCountsDict maps each scoreString bucket to that photographer's picture count.
    /// </summary>
    class UserScoreInfo {
      private string _FirstName = string.Empty;
      public string FirstName {
        get {
          return _FirstName;
        }
        set {
          _FirstName = value;
        }
      }
      private string _LastName = string.Empty;
      public string LastName {
        get {
          return _LastName;
        }
        set {
          _LastName = value;
        }
      }
      public string FullName {
        get {
          return FirstName + " " + LastName;
        }
      }
      private string _ClassesString = string.Empty;
      public string ClassesString {
        get {
          return _ClassesString;
        }
        set {
          _ClassesString = value;
        }
      }
      private Dictionary<string, int> _AwardCountsDict = new Dictionary<string, int>();
      public Dictionary<string, int> AwardCountsDict {
        get {
          return _AwardCountsDict;
        }
        set {
          _AwardCountsDict = value;
        }
      }
      public UserScoreInfo(string FirstName, string LastName, string ClassesString) {
        this.FirstName = FirstName;
        this.LastName = LastName;
        this.ClassesString = ClassesString;
      }

      public override string ToString() {
        return FullName;
      }
    }

    /// <summary>
    /// Holds a first and last name; FullName joins them with a single space.
    /// </summary>
    class Photographer {
      private string _FirstName = string.Empty;
      public string FirstName {
        get {
          return _FirstName;
        }
        set {
          _FirstName = value;
        }
      }
      private string _LastName = string.Empty;
      public string LastName {
        get {
          return _LastName;
        }
        set {
          _LastName = value;
        }
      }
      public string FullName {
        get {
          return FirstName + " " + LastName;
        }
      }

      public Photographer(string FirstName, string LastName) {
        this.FirstName = FirstName;
        this.LastName = LastName;
      }
    }

    public AwardsByPhotographerChartViewModel() {
      dataService = DataService.ds;
      // Set the start and end date
      setDates();
    }

    /// <summary>
    /// Sets the range to the earliest and latest date numbers among the current organization's
    /// scored contests. If there are no such contests, Min throws on the empty sequence, the empty
    /// catch swallows it, and the defaults remain. The setters call createChart, but it returns at
    /// once because no chart exists yet.
    /// </summary>
    private void setDates() {
      // Set the start and end contest dates
      try {
        StartDate = Utils.DateNumberToDate(
                      DataService.ds.GetContestsFromCache()
                        .Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName && cc.IsScored)
                        .Select(cc => cc.ContestDateNumber)
                        .Min());
        EndDate = Utils.DateNumberToDate(
                      DataService.ds.GetContestsFromCache()
                        .Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName && cc.IsScored)
                        .Select(cc => cc.ContestDateNumber)
                        .Max());
      } catch {

      }
    }

    /// <summary>
    /// SelectedClasses is reset to just "All", so every reload starts unfiltered.
    /// </summary>
    private void loadPhotographerClasses() {
      // Get all of the photographer classes to populate the list box
      var classes = new ObservableCollection<string>();
      foreach (var c in dataService.GetPhotographerClassesFromDisk()
                                       .Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName)
                                       .Select(cc => cc.ClassName)) {
        classes.Add(c);
      }
      SelectedClasses = new ObservableCollection<string>() { "All" };
      AllClasses = classes;
    }

    private void createChart() {
      // Ignore the chart if it's not set, there are no classes or no class has been selected
      if (chart == null || AllClasses == null || AllClasses.Count == 0 || SelectedClasses == null || SelectedClasses.Count == 0) {
        return;
      }
      // Get the date number start and end
      int dtStartNum = Utils.DateToDateNumber(StartDate);
      int dtEndNum = Utils.DateToDateNumber(EndDate);
      // Get a list of the contests within the dates provided
      IEnumerable<Contest> contests = DataService.ds.GetContestsFromCache()
        .Where(ctst => ctst.OrgName == dataService.CurrentOrg.OrgName && ctst.ContestDateNumber >= dtStartNum && ctst.ContestDateNumber <= dtEndNum && ctst.IsScored);
      // If "All" isn't in the list of selected classes then only include contests in the selected classes
      if (!SelectedClasses.Contains("All")) {
        // A contest is kept when at least one of its listed classes is among the selected ones.
        contests = contests.Where(ctst => Utils.StringToCollection(ctst.ClassesString).Intersect(SelectedClasses).Count() != 0);
      }

      List<Picture> inclPictures = new List<Picture>();
      List<Score> inclScores = new List<Score>();
      // Read in all of the user profiles that are in this organization and one of our selected classes
      Dictionary<string, string> usrProfilesDict = new Dictionary<string, string>();
      // Keyed by full name, the only link between pictures and profiles. When two profiles share a
      // name, the first one's classes win.
      var usrProfileCollWClass = from pp in dataService.GetUserProfilesFromDisk()
                                 where pp.OrgName == dataService.CurrentOrg.OrgName
                                   && Utils.StringToCollection(pp.ClassesString).Intersect(SelectedClasses).Count() != 0
                                 select new { pp.FullName, pp.ClassesString };
      // Add them to the Dictionary
      foreach (var usr in usrProfileCollWClass) if (!usrProfilesDict.ContainsKey(usr.FullName)) usrProfilesDict.Add(usr.FullName, usr.ClassesString);

      // Go through the contests and loop through the pictures in each and
      //   add them to our collection of pictures
      foreach (Contest contest in contests) {
        foreach (Picture picture in Picture.GetPicturesFromDisk(contest.ContestID)) {
          // Check if they're winners only and if so if this is a winning picture
          if (!WinnersOnly || picture.Score.Award.AwardName.Length > 0) {
            // If there's no class restriction or one of the user's classes is one of the selected classes,
            //   then add the picture to our collection
            if (SelectedClasses.Contains("All") || Utils.createListOfClassNames(
                  usrProfilesDict.ContainsKey(picture.PhotographerFullName) ? usrProfilesDict[picture.PhotographerFullName] : string.Empty)
                .Intersect(SelectedClasses).Count() > 0) {
              inclPictures.Add(picture);
            }
          }
        }
      }

      // Create the UserScoreInfo object
      var pictUserScoreInfos = new List<UserScoreInfo>();
      foreach (Picture pict in inclPictures) {
        // If we don't have an info for this user, add it
        if (pictUserScoreInfos.Where(u => u.FullName == pict.PhotographerFullName).Count() == 0) {
          string usrClass = usrProfilesDict.ContainsKey(pict.PhotographerFullName) ? usrProfilesDict[pict.PhotographerFullName] : string.Empty;
          pictUserScoreInfos.Add(new UserScoreInfo(pict.PhotographerFirstName, pict.PhotographerLastName, usrClass));
        }
        // If we don't have the score for this pass yet, add it
        if (inclScores.Where(a => scoreString(a, ScoringPass) == scoreString(pict.Score, ScoringPass)).Count() == 0) {
          inclScores.Add(pict.Score);
        }
      }

      // Loop through the rest of the inclusive pictures and create our user/score counts
      foreach (Picture pict in inclPictures) {
        // Example: pictures by one photographer with first-pass scores 8, 8 and 6 give
        // AwardCountsDict {"8": 2, "6": 1}.
        string scoreSummary = scoreString(pict.Score, ScoringPass);
        // First cannot fail here, because every included picture's photographer was added in the
        // loop above.
        UserScoreInfo usrInfo = pictUserScoreInfos.Where(u => u.FullName == pict.PhotographerFullName).First();
        if (!usrInfo.AwardCountsDict.ContainsKey(scoreSummary)) {
          usrInfo.AwardCountsDict.Add(scoreSummary, 0);
        }
        usrInfo.AwardCountsDict[scoreSummary]++;
      }

      // Create a list of the scores that matter to order our legend
      var scoreList = inclScores.OrderByDescending(s => s).Select(s => scoreString(s, ScoringPass)).ToList();

      // Create the chart bars and date points
      // First clear any existing data points
      chart.Bars.Clear();

      // Photographers are ordered by last name only, so ties keep their order of first appearance.
      foreach (UserScoreInfo usInfo in pictUserScoreInfos.OrderBy(u => u.LastName)) {

        // Create the bar and add it to the chart
        Bar bar = new Bar { BarLabel = usInfo.FullName };
        chart.Bars.Add(bar);
        foreach (string scoreKey in scoreList) {
          // Buckets the photographer has no pictures in get no data point, not a zero one.
          if (usInfo.AwardCountsDict.ContainsKey(scoreKey)) {
            string clsStrToAdd = !string.IsNullOrEmpty(usInfo.ClassesString) ? " (" + Utils.ClassesStringToFriendlyString(usInfo.ClassesString) + ")" : string.Empty;
            // Example tooltip text: the full name plus friendly classes in parentheses, then the
            // bucket, then a line such as "Count: 2". The class part is omitted when the classes
            // string is empty.
            string toolTip = usInfo.FullName + clsStrToAdd + "\n" + scoreKey + "\nCount: " + usInfo.AwardCountsDict[scoreKey];
            DataPoint dp = new DataPoint {
              YValue = usInfo.AwardCountsDict[scoreKey],
              Legend = scoreKey,
              ToolTip = toolTip,
            };
            bar.DataPoints.Add(dp);
          }
        }
      }
      // Refresh the chart with what we've created
      chart.Refresh();
    }

    /// <summary>
    /// Maps a score to its bucket label by precedence. Disqualification comes first, then a
    /// non-empty award name, then one pass value, and finally "None". Awarded pictures therefore
    /// group by award whatever the pass setting.
    /// </summary>
    private string scoreString(Score score, ScoringPassEnum scoringPass) {
      if (score.IsDisqualified) {
        return "Disqualified";
      }
      if (!string.IsNullOrEmpty(score.Award.AwardName)) {
        return score.Award.AwardName;
      }
      // Example with Scores [6, 8, 7]: FirstPass gives "6", LastPass "7", MaxScore "8". An empty
      // list falls through to "None".
      if (score.Scores.Count != 0) {
        switch (scoringPass) {
          case ScoringPassEnum.FirstPass:
            return score.Scores[0].ToString();
          case ScoringPassEnum.LastPass:
            return score.Scores[score.Scores.Count - 1].ToString();
          case ScoringPassEnum.MaxScore:
            return score.Scores.Max().ToString();
          default:
            break;
        }
      }
      return "None";
    }
  }
}
