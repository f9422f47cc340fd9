/*
 * Builds a bar chart of each photographer's winning percentage for the current organization. For
 * every user profile it counts the pictures entered in scored contests dated within the startDate
 * to endDate range, and how many of those won an award. It then draws one labelled bar for each
 * user with at least one entry. The constructor seeds the date range from the scored contests and
 * fills the class lists from disk, but createChart does nothing until ChartLoadedCommand hands
 * over the chart control. After that, changing either date rebuilds the chart at once, while a
 * change to selectedClasses only takes effect when CreateChartCommand runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using DalbeLia.Model;
using peltefen;

namespace DalbeLia.ViewModel
{
    public class SucessByPhotographerChartViewModel : ViewModelBase
    {
    #region Instance Fields
        /// <summary>
        /// Stays null until ChartLoadedCommand runs; createChart checks it and returns early, so
        /// date changes made before then draw nothing.
        /// </summary>
        private jmChart chart = null;
        readonly IDataService dataService;
    #endregion
    #region Properties
        DateTime _startDate = DateTime.Today;
        public const string startDatePropertyName = "startDate";
        public DateTime startDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                if (_startDate == value)
                    return;
                RaisePropertyChanging(startDatePropertyName);
                _startDate = value;
                RaisePropertyChanged(startDatePropertyName);
                // Rebuilds on every real change; an equal value returns above without redrawing.
                createChart();
            }
        }
        DateTime _endDate = DateTime.Today;
        public const string endDatePropertyName = "endDate";
        public DateTime endDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                if (_endDate == value)
                    return;
                RaisePropertyChanging(endDatePropertyName);
                _endDate = value;
                RaisePropertyChanged(endDatePropertyName);
                createChart();
            }
        }
        ObservableCollection<string> _allClasses = null;
        public const string allClassesPropertyName = "allClasses";
        public ObservableCollection<string> allClasses
        {
            get
            {
                return _allClasses;
            }
            set
            {
                if (_allClasses == value)
                    return;
                RaisePropertyChanging(allClassesPropertyName);
                _allClasses = value;
                RaisePropertyChanged(allClassesPropertyName);
            }
        }
        ObservableCollection<string> _selectedClasses = null;
        public const string selectedClassesPropertyName = "selectedClasses";
        public ObservableCollection<string> selectedClasses
        {
            get
            {
                return _selectedClasses;
            }
            set
            {
                if (_selectedClasses == value)
                    return;
                RaisePropertyChanging(selectedClassesPropertyName);
                _selectedClasses = value;
                RaisePropertyChanged(selectedClassesPropertyName);
            }
        }
    #endregion

        public SucessByPhotographerChartViewModel()
        {
            // Must be set before loadDates and loadClasses, which both query it.
            dataService = DataService.ds;
            // Dates load first; their setters call createChart, which returns at once because
            // chart is still null here.
            loadDates();
            loadClasses();
        }

    #region Commands
        RelayCommand<jmChart> _ChartLoadedCommand;
        public RelayCommand<jmChart> ChartLoadedCommand
        {
            get
            {
                return _ChartLoadedCommand
                    ?? (_ChartLoadedCommand = new RelayCommand<jmChart>
                    (
                        (jmChart p) =>
                            {
                                chart = p;
                                // The tooltip duration is read from preferences once, when the
                                // control is handed over, not on each rebuild.
                                chart.ToolTipDurationMS = dataService.GetPrefs().ChartToolTipDurationMS;
                                createChart();
                            }
                    ));
            }
        }
        RelayCommand _CreateChartCommand;
        public RelayCommand CreateChartCommand
        {
            get
            {
                return _CreateChartCommand
                    ?? (_CreateChartCommand = new RelayCommand(
                                                  () => { createChart(); }
                                          ));
            }
        }
    #endregion

        private void loadDates()
        {
            // Collects the distinct date numbers of scored contests in this organization so the
            // smallest and largest can span the default range.
            List<int> nDates = dataService.GetContestsFromCache()
                .Where(cc => cc.IsScored == true && cc.OrgName == dataService.CurrentOrg.OrgName)
                .Select(cc => cc.ContestDateNumber).Distinct().ToList();
            // only if there are contests at all, otherwise, just let the defaults stand and chart will be empty
            if (nDates.Count > 0)
            {
                // Assigned through the properties, so change notifications are raised.
                startDate = Utils.DateNumberToDate(nDates.Min());
                endDate = Utils.DateNumberToDate(nDates.Max());
            }
        }
        private void loadClasses()
        {
            ObservableCollection<string> allclz = new ObservableCollection<string>();
            dataService.GetPhotographerClassesFromDisk()
                .Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName)
                .Select(cc => cc.ClassName).ToList()
                .ForEach(cc => allclz.Add(cc));
            // The single entry "All" is what createChart reads as no class filter, so every user
            // is considered by default.
            selectedClasses = new ObservableCollection<string> { "All" };
            allClasses = allclz;
        }
        private void createChart()
        {
            if (chart == null)
                return;

            // users maps full name to profile; pictures and userSuccess are keyed by that profile
            // object.
            Dictionary<string, UserProfile> users = new Dictionary<string, UserProfile>();
            Dictionary<UserProfile, List<Picture>> pictures = new Dictionary<UserProfile, List<Picture>>();
            Dictionary<UserProfile, UserSuccess> userSuccess = new Dictionary<UserProfile, UserSuccess>();
            // When two profiles share a full name, only the first one read is kept.
            dataService.GetUserProfilesFromDisk()
                .Where(p => p.OrgName == dataService.CurrentOrg.OrgName)
                .ToList().ForEach(p =>
                    { if (!users.ContainsKey(p.FullName)) users.Add(p.FullName, p); });
            // Both bounds are inclusive; if startDate is after endDate no contest passes and the
            // chart ends up empty.
            int nStartDate = Utils.DateToDateNumber(startDate);
            int nEndDate = Utils.DateToDateNumber(endDate);
            foreach (Contest c in dataService.GetContestsFromCache()
                .Where(c => c.IsScored == true
                    && c.ContestDateNumber >= nStartDate && c.ContestDateNumber <= nEndDate
                    && c.OrgName == dataService.CurrentOrg.OrgName))
            {
                foreach (Picture pic in Picture.GetPicturesFromDisk(c.ContestID))
                {
                    // Pictures are matched to users only by photographer full name; those with no
                    // matching profile are dropped.
                    if (users.ContainsKey(pic.PhotographerFullName))
                    {
                        if (!pictures.ContainsKey(users[pic.PhotographerFullName]))
                            pictures.Add(users[pic.PhotographerFullName], new List<Picture>());
                        pictures[users[pic.PhotographerFullName]].Add(pic);
                    };
                }
            }
            foreach (UserProfile u in users.Values.OrderBy(p => p.LastName))
            {
                // ignore users with no matching class
                if (selectedClasses.Contains("All") 
                    || selectedClasses.Intersect(Utils.createListOfClassNames(u.ClassesString)).Count() > 0)
                {
                    UserSuccess us = new UserSuccess(u.FirstName, u.LastName);
                    userSuccess.Add(u, us);
                    if (pictures.ContainsKey(u))
                        foreach (Picture pic in pictures[u])
                        {
                            us.numEntries++;
                            // A picture counts as a winner when its award has a non-empty name.
                            if (pic.Score.Award.AwardName.Length > 0)
                                us.numWinners++;
                        }
                }
            }
            // Old bars are cleared so each call redraws from scratch rather than appending.
            chart.Bars.Clear();
            // Users with no entries get no bar, which also keeps numEntries nonzero for the
            // division below.
            foreach (UserSuccess us in userSuccess.Values
                .Where(u => u.numEntries > 0)
                .OrderBy(s => s.LastName)
                .ThenBy(s => s.FirstName)
                )
            {
                peltefen.Bar bar = new peltefen.Bar { BarLabel = us.FullName };
                chart.Bars.Add(bar);
                // Percentage of entries that won; for example, 1 winner of 3 entries gives 33.33,
                // shown as 33 by the n0 format.
                double dblPct = (double)us.numWinners * 100 / us.numEntries;
                // Looks up the profile again by the rebuilt first-plus-last name to show its
                // classes in the tooltip.
                string strClass = " (" + Utils.ClassesStringToFriendlyString(users[us.FullName].ClassesString) + ")";
                // The tooltip shows name, classes and percentage on one line, then the winner and
                // entry counts on the next.
                string str = us.FullName + strClass + " " +
                    dblPct.ToString("n0") + "%\n"
                + (us.numWinners).ToString()
                + " Winners, " + (us.numEntries).ToString()
                + " Entries";
                peltefen.DataPoint data = new peltefen.DataPoint { YValue = dblPct, ToolTip = str };
                bar.DataPoints.Add(data);
            }
            // Redraws the control once after all bars are in place.
            chart.Refresh();
        }

        /// <summary>
        /// Per-user tally filled in createChart: numEntries counts pictures in range and numWinners
        /// the awarded ones.
        /// </summary>
        private class UserSuccess
        {
            private string _FirstName = string.Empty;
            public string FirstName { get { return _FirstName; } set { _FirstName = value; } }
            private string _LastName = string.Empty;
            public string LastName { get { return _LastName; } set { _LastName = value; } }
            public string FullName { get { return FirstName + " " + LastName; } }

            private int _numEntries = 0;
            public int numEntries { get { return _numEntries; } set { _numEntries = value; } }
            private int _numWinners = 0;
            public int numWinners { get { return _numWinners; } set { _numWinners = value; } }

            public UserSuccess(String FirstName, String LastName)
            {
                this.FirstName = FirstName;
                this.LastName = LastName;
            }
            public override string ToString()
            {
                return FullName + " (" + numWinners.ToString() + "/" + numEntries.ToString() + ")";
            }
        }
    }
}
