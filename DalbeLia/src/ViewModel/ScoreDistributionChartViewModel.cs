/*
 * Builds a bar chart of how often each score value occurs among the current organization's scored
 * contests within a date range, optionally limited to photographer classes. Setting startDate,
 * endDate or ScoringPass redraws at once. createChart does nothing until ChartLoadedCommand hands
 * over the chart control, so the constructor's loadDates can set both dates without drawing.
 * ScoringPass picks which pass value of each picture is counted, and each distinct value becomes
 * one bar whose height is the number of pictures with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Printing;
using System.Windows;
using System.Drawing.Imaging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using peltefen;
using DalbeLia.Model;


namespace DalbeLia.ViewModel
{
    public class ScoreDistributionChartViewModel : ViewModelBase
    {
        #region Class Members
        IDataService dataService;

        /// <summary>
        /// Null until ChartLoadedCommand supplies the control; createChart checks it first.
        /// </summary>
        peltefen.jmChart chart = null;

        /// <summary>
        /// The <see cref="startDate" /> property's name.
        /// </summary>
        public const string startDatePropertyName = "startDate";

        /// <summary>
        /// Defaults to today; loadDates moves it to the earliest scored contest date when there is
        /// one.
        /// </summary>
        private DateTime _startDate = DateTime.Today;

        /// <summary>
        /// Sets and gets the startDate property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime startDate
        {
            get
            {
                return _startDate;
            }

            set
            {
                if (_startDate == value)
                {
                    return;
                }

                RaisePropertyChanging(startDatePropertyName);
                _startDate = value;
                RaisePropertyChanged(startDatePropertyName);
                createChart();
            }
        }



        /// <summary>
        /// The <see cref="endDate" /> property's name.
        /// </summary>
        public const string endDatePropertyName = "endDate";

        private DateTime _endDate = DateTime.Today;

        /// <summary>
        /// Sets and gets the endDate property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime endDate
        {
            get
            {
                return _endDate;
            }

            set
            {
                if (_endDate == value)
                {
                    return;
                }

                RaisePropertyChanging(endDatePropertyName);
                _endDate = value;
                RaisePropertyChanged(endDatePropertyName);
                createChart();
            }
        }


        /// <summary>
        /// The <see cref="allClasses" /> property's name.
        /// </summary>
        public const string allClassesPropertyName = "allClasses";

        /// <summary>
        /// Class names of the current organization read from disk, filled in by loadClasses.
        /// </summary>
        private ObservableCollection<string> _allClasses = null;

        /// <summary>
        /// Sets and gets the allClasses property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<string> allClasses
        {
            get
            {
                return _allClasses;
            }

            set
            {
                if (_allClasses == value)
                {
                    return;
                }

                RaisePropertyChanging(allClassesPropertyName);
                _allClasses = value;
                RaisePropertyChanged(allClassesPropertyName);
            }
        }


        /// <summary>
        /// The <see cref="selectedClasses" /> property's name.
        /// </summary>
        public const string selectedClassesPropertyName = "selectedClasses";

        /// <summary>
        /// Starts as just "All", which turns off class filtering in createChart. Changing it does
        /// not redraw by itself, so CreateChartCommand is needed to apply a new selection.
        /// </summary>
        private ObservableCollection<string> _selectedClasses = null;

        /// <summary>
        /// Sets and gets the selectedClasses property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<string> selectedClasses
        {
            get
            {
                return _selectedClasses;
            }

            set
            {
                if (_selectedClasses == value)
                {
                    return;
                }

                RaisePropertyChanging(selectedClassesPropertyName);
                _selectedClasses = value;
                RaisePropertyChanged(selectedClassesPropertyName);
            }
        }

        /// <summary>
        /// Each value maps to one case of the switch in createChart; FirstPass is the default.
        /// </summary>
        public enum ScoringPassEnum : int { FirstPass, LastPass, MaxValue }
        /// <summary>
        /// The <see cref="ScoringPass" /> property's name.
        /// </summary>
        public const string ScoringPassPropertyName = "ScoringPass";

        private ScoringPassEnum _ScoringPass = ScoringPassEnum.FirstPass;

        /// <summary>
        /// Sets and gets the ScoringPass property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ScoringPassEnum ScoringPass
        {
            get
            {
                return _ScoringPass;
            }

            set
            {
                if (_ScoringPass == value)
                {
                    return;
                }

                RaisePropertyChanging(ScoringPassPropertyName);
                _ScoringPass = value;
                RaisePropertyChanged(ScoringPassPropertyName);
                createChart();
            }
        }
        #endregion Class Members


        #region Commands

        private RelayCommand<peltefen.jmChart> _ChartLoadedCommand;

        public RelayCommand<peltefen.jmChart> ChartLoadedCommand
        {
            get
            {
                return _ChartLoadedCommand
                    ?? (_ChartLoadedCommand = new RelayCommand<peltefen.jmChart>(
                                          p =>
                                          {
                                              chart = p;
                                              // The tooltip duration preference is applied before
                                              // the first draw.
                                              chart.ToolTipDurationMS = dataService.GetPrefs().ChartToolTipDurationMS;
                                              createChart();
                                          }));
            }
        }




        private RelayCommand _CreateChartCommand;

        public RelayCommand CreateChartCommand
        {
            get
            {
                return _CreateChartCommand
                    ?? (_CreateChartCommand = new RelayCommand(
                                          () => { createChart(); }));
            }
        }
        #endregion Commands


        #region Constructor

        public ScoreDistributionChartViewModel()
        {
            dataService = DataService.ds;

            loadDates();
            loadClasses();
        }

        void loadDates()
        {
            // Only scored contests of the current organization contribute; Distinct leaves each
            // date number once before the minimum and maximum are taken.
            var dateNumbers = dataService.GetContestsFromCache()
                .Where(cc => cc.IsScored && cc.OrgName == dataService.CurrentOrg.OrgName)
                .Select(cc => cc.ContestDateNumber)
                .Distinct()
                .ToList();

            // With no scored contests, both dates stay at today.
            if (dateNumbers.Count != 0)
            {
                // The start is set before the end; each setter calls createChart, which returns at
                // once here because the chart is not loaded yet.
                startDate = Utils.DateNumberToDate(dateNumbers.Min());
                endDate = Utils.DateNumberToDate(dateNumbers.Max());
            }
        }

        void loadClasses()
        {
            var list = new ObservableCollection<string>();

            foreach (var s in dataService.GetPhotographerClassesFromDisk().Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName).Select(cc => cc.ClassName))
                list.Add(s);

            // "All" is selected by default even though it is not one of allClasses.
            selectedClasses = new ObservableCollection<string> { "All" };
            allClasses = list;
        }

        #endregion Constructor


        #region Private Methods WPFChartControl
        void createChart()
        {
            if (chart == null) return;  // nothing to do

            // Dates are turned into date numbers, and the range filter includes both ends, so a
            // contest dated exactly on endDate counts.
            int nStartDate = Utils.DateToDateNumber(startDate);
            int nEndDate = Utils.DateToDateNumber(endDate);
            Dictionary<double, int> count = new Dictionary<double, int>();

            // Bars are cleared first, so each call rebuilds the chart from scratch.
            chart.Bars.Clear();

            foreach (var c in dataService.GetContestsFromCache().Where(c =>
                 c.IsScored
                 && c.ContestDateNumber >= nStartDate
                 && c.ContestDateNumber <= nEndDate
                 && c.OrgName == dataService.CurrentOrg.OrgName))
            {
                // Pictures are read from disk for each contest on every redraw. Pictures with no
                // pass scores are skipped, which also keeps Scores[0] and Max off an empty list.
                foreach (var p in Picture.GetPicturesFromDisk(c.ContestID))
                {
                    if (p.Score.Scores.Count == 0) continue;

                    // A picture counts when "All" is selected, or when at least one class name
                    // from its ClassesString is among the selected classes.
                    if (selectedClasses.Contains("All") || selectedClasses.Intersect(Utils.createListOfClassNames(p.ClassesString)).Count() != 0)
                    {
                        double score = 0;
                        // Example: pass scores 10, 12 and 11 count as 10 for FirstPass, 11 for
                        // LastPass and 12 for MaxValue.
                        switch (ScoringPass)
                        {
                            case ScoringPassEnum.FirstPass:
                                score = p.Score.Scores[0];
                                break;
                            case ScoringPassEnum.LastPass:
                                score = p.Score.Scores[p.Score.Scores.Count - 1];
                                break;
                            case ScoringPassEnum.MaxValue:
                                score = p.Score.Scores.Max();
                                break;
                        }
                        // count maps each score value to the number of pictures that had it.
                        if (!count.ContainsKey(score)) count.Add(score, 0);
                        count[score]++;
                    }
                }
            }

            // Bars are added in ascending score order, each labelled with the value's default
            // string form and holding one data point with the count. For example, three pictures
            // at 11 give a bar "11" of height 3.
            foreach (var s in count.Keys.OrderBy(k => k))
            {
                var bar = new Bar { BarLabel = "" + s };
                chart.Bars.Add(bar);
                DataPoint dp = new DataPoint { YValue = count[s] };
                bar.DataPoints.Add(dp);
            }

            // Refresh runs only after all bars are in place.
            chart.Refresh();
        }

        #endregion Private Methods
    }
}
