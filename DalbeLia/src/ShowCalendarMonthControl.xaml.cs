/*
 * Shows one month of contests as a list of contest days, each with its number of contests, under a
 * header naming the month. When the control loads, loadMonthContestDates reads yrmon and contests,
 * which must both be set by then. It keeps the contests that fall in that month, groups them by
 * day and fills contestDates and hdr. Setting selectedDate sends a ShowContestsOnDateMessage with
 * that day through the MVVM Light default messenger. DateToShortStringConverter formats a date as
 * weekday, month name and day in the current culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using peltefen;
using DalbeLia.Model;
using GalaSoft.MvvmLight.Messaging;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for showCalendarMonthControl.xaml
	/// </summary>
	public partial class ShowCalendarMonthControl : UserControl
	{
        #region hdr dependency properties

        public string hdr
        {
            get { return (string)GetValue(hdrProperty); }
            set { SetValue(hdrProperty, value); }
        }

        // Using a DependencyProperty as the backing store for hdr.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty hdrProperty =
            DependencyProperty.Register("hdr", typeof(string), typeof(ShowCalendarMonthControl), new FrameworkPropertyMetadata(string.Empty));

        #endregion

        /// <summary>
        /// The year and month as one number: the first four digits are read as the year and the
        /// next two as the month, so 201903 is March 2019. Any value shorter than six digits,
        /// including the default 0, makes the parsing in loadMonthContestDates throw.
        /// </summary>
        public int yrmon
        {
            get { return (int)GetValue(yrmonProperty); }
            set { SetValue(yrmonProperty, value); }
        }

        // Using a DependencyProperty as the backing store for yrmon.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty yrmonProperty =
            DependencyProperty.Register("yrmon", typeof(int), typeof(ShowCalendarMonthControl), new FrameworkPropertyMetadata(0));


        #region contests dependentcy properties

        public ObservableCollection<Contest> contests
        {
            get { return (ObservableCollection<Contest>)GetValue(contestsProperty); }
            set { SetValue(contestsProperty, value); }
        }

        /// <summary>
        /// There is no change callback and the month list is built only on Loaded, so replacing or
        /// changing this collection afterwards does not refresh the calendar.
        /// </summary>
        public static readonly DependencyProperty contestsProperty =
            DependencyProperty.Register("contests", typeof(ObservableCollection<Contest>), typeof(ShowCalendarMonthControl), new FrameworkPropertyMetadata(null));

        #endregion

        #region contestDates dependency properties
        /// <summary>
        /// The contest dates to be shown in the monthly calendar
        /// </summary>
        public ObservableCollection<ContestDateWithCount> contestDates
        {
            get { return (ObservableCollection<ContestDateWithCount>)GetValue(contestDatesProperty); }
            set { SetValue(contestDatesProperty, value); }
        }

        /// <summary>
        /// loadMonthContestDates replaces this with a new collection each time it runs rather than
        /// clearing the old one.
        /// </summary>
        public static readonly DependencyProperty contestDatesProperty =
            DependencyProperty.Register("contestDates", typeof(ObservableCollection<ContestDateWithCount>), typeof(ShowCalendarMonthControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OncontestDatesChanged));


        private static void OncontestDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ShowCalendarMonthControl)d).OncontestDatesChanged(e);
        }

        protected virtual void OncontestDatesChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        #region selectedDate

        /// <summary>
        /// The date selected on the calendar
        /// </summary>
        public ContestDateWithCount selectedDate
        {
            get { return (ContestDateWithCount)GetValue(selectedDateProperty); }
            set { SetValue(selectedDateProperty, value); }
        }

        public static readonly DependencyProperty selectedDateProperty =
            DependencyProperty.Register("selectedDate", typeof(ContestDateWithCount), typeof(ShowCalendarMonthControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnselectedDateChanged));


        private static void OnselectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ShowCalendarMonthControl)d).OnselectedDateChanged(e);
        }

        /// <summary>
        /// Sends the newly selected day's date. Setting the same object again does not change the
        /// property, so no second message is sent.
        /// </summary>
        protected virtual void OnselectedDateChanged(DependencyPropertyChangedEventArgs e)
        {
            var dt = ((ContestDateWithCount)e.NewValue).contestDate;
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<ShowContestsOnDateMessage>(new ShowContestsOnDateMessage(dt));

        }
        #endregion

        public ShowCalendarMonthControl()
        {
			InitializeComponent ();

            ((FrameworkElement)Content).DataContext = this;

            // The list is built on Loaded rather than in the constructor, so values set on the
            // control from XAML or bindings can be in place first. It is rebuilt if the control
            // loads again.
            Loaded += (s, e) =>
            {
                loadMonthContestDates();
            };
		}

        private void loadMonthContestDates()
        {
           string strYrmon = yrmon.ToString();
           // For example, yrmon 201903 gives the string "201903", the year 2019 and the month 3.
           int yr = int.Parse(strYrmon.Substring(0, 4));
           int mon = int.Parse(strYrmon.Substring(4, 2));
            //contest list for user clicking on a specific date
            Dictionary<DateTime, List<Contest>> DateToContestList = new Dictionary<DateTime, List<Contest>>();

            //select the contests for each date in this month
            foreach (var ctst in contests)
            {
                DateTime dt = Utils.DateNumberToDate(ctst.ContestDateNumber);
                // Only contests dated within the given year and month are kept. Contests on the
                // same day are collected in one list.
                if (dt.Month == mon && dt.Year == yr)
                {
                    //make sure there is a list for this date so the count is accurate
                    if(!DateToContestList.ContainsKey(dt))
                        DateToContestList.Add(dt, new List<Contest>());
                    DateToContestList[dt].Add(ctst);
                }
            }

            //get the number of contests per date for the calendar summary list (don't include dates without contests!)
            Dictionary<DateTime, int> dateToCountOfContest = new Dictionary<DateTime, int>();

            // This dictionary ends up with one key for each day in DateToContestList and serves as
            // the ordered set of days to list. The count shown for each day comes from
            // DateToContestList.
            foreach (var dt in DateToContestList.Keys.OrderBy(a => a))
            {
                if (!dateToCountOfContest.ContainsKey(dt))
                    dateToCountOfContest.Add(dt, 0);
                dateToCountOfContest[dt]++;
            }

            //build the reusult list
            contestDates = new ObservableCollection<ContestDateWithCount>();

            // Entries are added in date order. The header set after this loop gives the culture's
            // month name, the year and the number of days listed, for example "March 2019 (4)" for
            // four contest days.
            foreach (var dt in dateToCountOfContest.Keys.OrderBy(a => a))
            {
                // For example, two contests on 5 March give a single entry for that date with a
                // count of 2.
                var c = new ContestDateWithCount { contestDate = dt, contestCount = DateToContestList[dt].Count };
                contestDates.Add(c);
            }

            //set the display header
            hdr = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(int.Parse(strYrmon.Substring(4))) + " " + strYrmon.Substring(0, 4) + " (" + contestDates.Count + ")";
        }
    }

    public class DateToShortStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed DateTime, and the cast throws for anything else, including
            // null. The culture argument is ignored in favour of CurrentCulture. For example, 5
            // March 2019 becomes "Tuesday March 5" in an English culture.
            DateTime dt = (DateTime)value;
            string s = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dt.DayOfWeek) + " " +
               CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dt.Month) + " " + 
               dt.Day.ToString();
            return s;
        }
        public object ConvertBack(object value, Type targetType, 
          object parameter, System.Globalization.CultureInfo culture)
        {
            // Formatting is one-way only, so a binding that tries to write a value back through
            // this converter throws.
            throw new NotSupportedException();
        }
    }
}
