/*
 * Shows a bar chart of how many user profiles belong to each organization. The dated constructor
 * hooks Loaded so that it clears the chart and calls loadData. loadData reads the profiles on a
 * BackgroundWorker while announcing busy and status through the MvvmLight messenger, then stores
 * them in members and calls createChart. createChart tallies profiles per OrgName and adds one bar
 * per organization in the order chosen by sortBy, and changing sortBy runs the same fetch again.
 */
using GalaSoft.MvvmLight.Messaging;
using peltefen;
using DalbeLia.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalbeLia
{

    public partial class MembersByOrg : UserControl
    {
        public static readonly DependencyProperty orgNameProperty = DependencyProperty.Register("orgName", typeof(string), typeof(MembersByOrg), new FrameworkPropertyMetadata(string.Empty));
        public string orgName { get { return (string)GetValue(orgNameProperty); } set { SetValue(orgNameProperty, value); } }

        public static readonly DependencyProperty membersProperty = DependencyProperty.Register("members", typeof(ObservableCollection<UserProfile>), typeof(MembersByOrg), new FrameworkPropertyMetadata(null));
        public ObservableCollection<UserProfile> members { get { return (ObservableCollection<UserProfile>)GetValue(membersProperty); } set { SetValue(membersProperty, value); } }

        /// <summary>
        /// These two entries are the only values createChart's switch handles; any other sortBy
        /// value leaves the chart with no bars.
        /// </summary>
        public static readonly DependencyProperty sortBysProperty = DependencyProperty.Register("sortBys", typeof(ObservableCollection<string>), typeof(MembersByOrg), new FrameworkPropertyMetadata(new ObservableCollection<string>() { "Organization Name", "Member Count" }));
        public ObservableCollection<string> sortBys { get { return (ObservableCollection<string>)GetValue(sortBysProperty); } set { SetValue(sortBysProperty, value); } }
        
        /// <summary>
        /// Binds two-way by default, so a selector bound to it writes the user's choice straight
        /// back here and triggers the callback.
        /// </summary>
        public static readonly DependencyProperty sortByProperty = DependencyProperty.Register("sortBy", typeof(string), typeof(MembersByOrg), new FrameworkPropertyMetadata("Organization Name", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnsortByChanged)));
        public string sortBy { get { return (string)GetValue(sortByProperty); } set { SetValue(sortByProperty, value); } }
        private static void OnsortByChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((MembersByOrg)d).OnsortByChanged(e); }
        /// <summary>
        /// Each change fetches the profiles again before rebuilding the chart, rather than
        /// re-sorting the members already held.
        /// </summary>
        protected virtual void OnsortByChanged(DependencyPropertyChangedEventArgs e) {
            loadData();
        }


        private readonly IDataService dataService;
        public MembersByOrg()
        {
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
        }
        public MembersByOrg(DateTime startDate, DateTime endDate, string orgName)
        {
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            dataService = DataService.ds;
            this.orgName = orgName;
            // Loaded can fire again whenever the control re-enters the visual tree, and each time
            // it clears the bars and fetches again.
            Loaded += (s, e) =>
            {
                chart.Bars.Clear();
                loadData();
            };
        }

        private void loadData()
        {
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send(new StatusMessage("Fetching data from server"));
            var worker = new BackgroundWorker();
            // The exception is stored as the result instead of rethrown, so the completed handler
            // can tell failure from data by type.
            worker.DoWork += (s, e) =>
            {
                try
                {
                    e.Result = dataService.GetUserProfilesFromDisk();
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                // Busy and status are cleared before the result is checked, so both the failure
                // and success paths leave the indicator off.
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                Messenger.Default.Send(new StatusMessage(string.Empty));
                if (e.Result is Exception)
                {
                    // The exception object itself is broadcast, for whichever recipient is
                    // registered for that type.
                    Messenger.Default.Send((e.Result as Exception));
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                    return;
                }
                else if(e.Result is ObservableCollection<UserProfile>)
                {
                    members = (ObservableCollection<UserProfile>)e.Result;
                    createChart();
                }
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Per-organization tally that createChart builds from the profiles and turns into one bar
        /// each.
        /// </summary>
        public class MemberCount
        {
            public string OrgName { get; set; }
            public int NumMembers { get; set; } = 0;

        }
        private void createChart()
        {
            Dictionary<string, MemberCount> counts = new Dictionary<string, MemberCount>();
            chart.Bars.Clear();
            // For profiles in orgs A, B, A the tally becomes A=2 and B=1.
            foreach(var m in members)
            {
                if (!counts.ContainsKey(m.OrgName)) counts.Add(m.OrgName, new MemberCount() { OrgName = m.OrgName, NumMembers = 0 });
                counts[m.OrgName].NumMembers++;
            }
            // With that tally, "Organization Name" gives A then B by name, and "Member Count"
            // gives A (2) then B (1), largest first.
            switch (sortBy)
            {
                case "Organization Name":
                    foreach (var mc in counts.Values.OrderBy(a => a.OrgName))
                    {
                        var b = new Bar()
                        {
                            BarLabel = mc.OrgName,
                            DataPoints = new ObservableCollection<DataPoint>() { new DataPoint() { YValue = mc.NumMembers } }
                        };
                        chart.Bars.Add(b);
                    }
                    break;
                case "Member Count":
                    foreach (var mc in counts.Values.OrderByDescending(a => a.NumMembers))
                    {
                        var b = new Bar()
                        {
                            BarLabel = mc.OrgName,
                            DataPoints = new ObservableCollection<DataPoint>() { new DataPoint() { YValue = mc.NumMembers } }
                        };
                        chart.Bars.Add(b);
                    }
                    break;
            }
            
            // Refresh runs once, after all bars have been added.
            chart.Refresh();
        }
    }
}
