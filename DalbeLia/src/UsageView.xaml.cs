/*
 * Collects a date range, an organisation and one of seven report names, then builds the chosen
 * usage view and places it in host. The control is its own binding source: the constructor points
 * the XAML root at this instance and fills the organisation list from the current user profile, so
 * the choices exist before the first show. Nothing loads until doShow runs, and every run passes
 * the same three values to whichever view is picked.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalbeLia.Model;

namespace DalbeLia
{
    /// <summary>
    /// Hosts the usage views, which only load through their (start date, end date, org name)
    /// constructor: the date range, the organisation ("All" for a global admin) and the view.
    /// </summary>
    public partial class UsageView : UserControl, IDoNotCache
    {
        public DateTime startDate
        {
            get { return (DateTime)GetValue(startDateProperty); }
            set { SetValue(startDateProperty, value); }
        }
        /// <summary>
        /// The default comes from DateTime.Today when the type is first used, not when each
        /// instance is made, so every UsageView opened in one run of the program starts from the
        /// same month-earlier date.
        /// </summary>
        public static readonly DependencyProperty startDateProperty =
            DependencyProperty.Register("startDate", typeof(DateTime), typeof(UsageView), new FrameworkPropertyMetadata(DateTime.Today.AddMonths(-1)));

        public DateTime endDate
        {
            get { return (DateTime)GetValue(endDateProperty); }
            set { SetValue(endDateProperty, value); }
        }
        /// <summary>
        /// Like startDate, this default is fixed once per run of the program, when the type is
        /// first used.
        /// </summary>
        public static readonly DependencyProperty endDateProperty =
            DependencyProperty.Register("endDate", typeof(DateTime), typeof(UsageView), new FrameworkPropertyMetadata(DateTime.Today));

        public ObservableCollection<string> orgNames
        {
            get { return (ObservableCollection<string>)GetValue(orgNamesProperty); }
            set { SetValue(orgNamesProperty, value); }
        }
        /// <summary>
        /// Null only until the constructor runs; after that it always holds a collection, which is
        /// empty when there is no user profile.
        /// </summary>
        public static readonly DependencyProperty orgNamesProperty =
            DependencyProperty.Register("orgNames", typeof(ObservableCollection<string>), typeof(UsageView), new FrameworkPropertyMetadata(null));

        public string selectedOrgName
        {
            get { return (string)GetValue(selectedOrgNameProperty); }
            set { SetValue(selectedOrgNameProperty, value); }
        }
        /// <summary>
        /// The value doShow passes as the organisation filter; "All" is only put here for a global
        /// admin.
        /// </summary>
        public static readonly DependencyProperty selectedOrgNameProperty =
            DependencyProperty.Register("selectedOrgName", typeof(string), typeof(UsageView), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Each text must match a case label in doShow exactly; a name with no case there leaves
        /// the host showing what it had.
        /// </summary>
        public string[] viewNames { get; } = { "Page Usage", "Members by Organization", "Picture Submission", "Picture Submission: Awards", "Picture Submission: Current", "Remote Judging", "Network Keypads" };

        public string selectedViewName
        {
            get { return (string)GetValue(selectedViewNameProperty); }
            set { SetValue(selectedViewNameProperty, value); }
        }
        /// <summary>
        /// The default is the first entry of viewNames, so the first show needs no choice from the
        /// user.
        /// </summary>
        public static readonly DependencyProperty selectedViewNameProperty =
            DependencyProperty.Register("selectedViewName", typeof(string), typeof(UsageView), new FrameworkPropertyMetadata("Page Usage"));

        public UsageView()
        {
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            IDataService dataService = DataService.ds;
            UserProfile user = dataService.CurrentUserProfile;
            // With no user profile the else branch runs, leaving an empty list and an empty
            // selection.
            if (user != null && user.GlobalAdmin)
            {
                // "All" is put first and the organisations read from disk follow it, sorted by
                // name.
                orgNames = new ObservableCollection<string>(new[] { "All" }.Concat(dataService.GetOrgsFromDisk().Select(o => o.OrgName).OrderBy(n => n)));
                selectedOrgName = "All";
            }
            else
            {
                orgNames = new ObservableCollection<string>(user != null ? new[] { user.OrgName } : new string[0]);
                selectedOrgName = user != null ? user.OrgName : string.Empty;
            }
        }

        private void doShow(object sender, RoutedEventArgs e)
        {
            // .Date drops any time of day, so both ends reach the view as midnight of the chosen
            // day.
            DateTime start = startDate.Date;
            DateTime end = endDate.Date;
            string org = selectedOrgName ?? string.Empty;
            // Each press builds a new view, so a report loads afresh even when nothing changed
            // since the last show.
            switch (selectedViewName)
            {
                case "Page Usage": host.Content = new PageUsageLogView(start, end, org); break;
                case "Members by Organization": host.Content = new MembersByOrg(start, end, org); break;
                case "Picture Submission": host.Content = new UsagePCPSubmit(start, end, org); break;
                case "Picture Submission: Awards": host.Content = new UsagePCPSubmitViewAwards(start, end, org); break;
                case "Picture Submission: Current": host.Content = new UsagePCPSubmitViewCurrent(start, end, org); break;
                case "Remote Judging": host.Content = new UsageRemoteJudging(start, end, org); break;
                case "Network Keypads": host.Content = new UsageNetworkKeypads(start, end, org); break;
            }
        }
    }
}
