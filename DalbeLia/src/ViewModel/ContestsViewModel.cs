/*
 * Drives the contests list page: a filtered, sorted default view over the contest cache, a
 * selection mirrored into DataService.CurrentContest, and the page shown beside the list. The
 * constructor picks the starting organisation and date range, then registers Messenger handlers so
 * other pages can ask for a refresh, clear or change the selection, or switch the shown page. Each
 * filter property refreshes the view, orgNames and the selection when its value changes. The
 * collection view is created on first read of Contests and is shared with other pages, so its
 * filter is set again each time this page is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DalbeLia.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// The contests page: the contests on this computer, newest first, filtered by organisation,
    /// date range and name; the one selected is DataService.CurrentContest, and its pages are
    /// shown in PageContent.
    /// </summary>
    public class ContestsViewModel : ViewModelBase
    {
        private readonly IDataService dataService;
        public const string AllOrgs = "All";

        public ContestsViewModel()
        {
            // The data service is stored before setDateRange runs, because setDateRange reads the
            // contest cache through it.
            dataService = DataService.ds;
            Organization org = dataService.CurrentOrg;
            _selectedOrgName = org != null ? org.OrgName : AllOrgs;
            // The date setters call refresh. At this point _Contests is still null, so those calls
            // only raise orgNames and check the selection.
            setDateRange();

            // A contest list change can also ask for the date range to be widened again before the
            // view is refreshed.
            Messenger.Default.Register<ContestsChangedMessage>(this, msg =>
            {
                if (msg.updateDateRange) setDateRange();
                refresh();
            });
            Messenger.Default.Register<string>(this, msg =>
            {
                // Going through the SelectedContest setter also sets dataService.CurrentContest to
                // null, unless the selection was already null.
                if (msg == "CurrentContest Cleared") SelectedContest = null;
            });
            // GoToContestPageCommand sends this same message, so page changes from this page and
            // from other senders both end up in showPage.
            Messenger.Default.Register<ContestGoToPageMessage>(this, msg => showPage(msg.PageName, msg.PageDepth));
            // No loop arises here: the setter writes CurrentContest back only when Set reports a
            // change, and the value is already equal to CurrentContest.
            Messenger.Default.Register<CurrentContestChangedMessage>(this, msg => SelectedContest = dataService.CurrentContest);
            // The packages page filters the same default view with its search, so the list's own
            // filter is set again whenever the contests page is shown.
            Messenger.Default.Register<PageNameMessage>(this, msg =>
            {
                if (msg.PageName == "ContestsView" && _Contests != null) _Contests.Filter = o => isVisible(o as Contest);
            });
        }

        #region Observables

        private ICollectionView _Contests = null;
        /// <summary>
        /// The default view of the contest cache, which other pages read as the visible contests.
        /// </summary>
        public ICollectionView Contests
        {
            get
            {
                if (_Contests == null)
                {
                    _Contests = CollectionViewSource.GetDefaultView(dataService.GetContestsFromCache());
                    // Sorts newest first by date number, then by name A to Z among contests with
                    // the same date.
                    _Contests.SortDescriptions.Add(new SortDescription("ContestDateNumber", ListSortDirection.Descending));
                    _Contests.SortDescriptions.Add(new SortDescription("ContestName", ListSortDirection.Ascending));
                    _Contests.Filter = o => isVisible(o as Contest);
                }
                return _Contests;
            }
        }

        public const string SelectedContestPropertyName = "SelectedContest";
        private Contest _SelectedContest = null;
        public Contest SelectedContest
        {
            get { return _SelectedContest; }
            set
            {
                // Set returns false when the value is unchanged, so selecting the same contest
                // again does not write CurrentContest a second time.
                if (Set(SelectedContestPropertyName, ref _SelectedContest, value)) dataService.CurrentContest = value;
            }
        }

        /// <summary>
        /// The organisations the contests belong to, and "All".
        /// </summary>
        public ObservableCollection<string> orgNames
        {
            get
            {
                // Built fresh on each read, with "All" first, then the distinct non-empty names in
                // order. For example, cache orgs B, A, empty, A give All, A, B.
                return new ObservableCollection<string>(new[] { AllOrgs }.Concat(dataService.GetContestsFromCache().Select(c => c.OrgName).Where(n => n.Length != 0).Distinct().OrderBy(n => n)));
            }
        }

        public const string selectedOrgNamePropertyName = "selectedOrgName";
        private string _selectedOrgName;
        /// <summary>
        /// Each of the four filter setters refreshes only when the value actually changes.
        /// </summary>
        public string selectedOrgName { get { return _selectedOrgName; } set { if (Set(selectedOrgNamePropertyName, ref _selectedOrgName, value)) refresh(); } }

        public const string searchTextPropertyName = "searchText";
        private string _searchText = string.Empty;
        public string searchText { get { return _searchText; } set { if (Set(searchTextPropertyName, ref _searchText, value)) refresh(); } }

        public const string startDatePropertyName = "startDate";
        private DateTime _startDate;
        public DateTime startDate { get { return _startDate; } set { if (Set(startDatePropertyName, ref _startDate, value)) refresh(); } }

        public const string endDatePropertyName = "endDate";
        private DateTime _endDate;
        public DateTime endDate { get { return _endDate; } set { if (Set(endDatePropertyName, ref _endDate, value)) refresh(); } }

        public const string PageContentPropertyName = "PageContent";
        private object _PageContent = null;
        /// <summary>
        /// The contest page shown beside the list.
        /// </summary>
        public FrameworkElement PageContent { get { return (FrameworkElement)_PageContent; } set { Set(PageContentPropertyName, ref _PageContent, value); } }

        #endregion

        #region Commands
        // Typed ICommand: MvvmLight's RelayCommand needs WPF as soon as a field of its type is
        // loaded, and the list's rules are tested without WPF.

        private ICommand _GoToContestPageCommand;
        /// <summary>
        /// Shows a contest page by its class name.
        /// </summary>
        public ICommand GoToContestPageCommand
        {
            // The page name is the command parameter, and the page is always opened at SecondLevel
            // depth.
            get { return _GoToContestPageCommand ?? (_GoToContestPageCommand = new RelayCommand<string>(p => Messenger.Default.Send(new ContestGoToPageMessage(p, PageDepthEnum.SecondLevel)))); }
        }

        private ICommand _FindContestByDateCommand;
        public ICommand FindContestByDateCommand
        {
            get
            {
                return _FindContestByDateCommand ?? (_FindContestByDateCommand = new RelayCommand(() =>
                {
                    var win = new WinContestsCalendarView(dataService.GetContestsFromCache());
                    win.Owner = Application.Current.MainWindow;
                    if (win.ShowDialog() == true && win.CurrentContest != null)
                    {
                        // The search, the organisation and the date range are reset so that the
                        // contest picked in the calendar is sure to pass the filter. Only then is
                        // it selected.
                        searchText = string.Empty;
                        selectedOrgName = AllOrgs;
                        setDateRange();
                        refresh();
                        SelectedContest = win.CurrentContest;
                    }
                }));
            }
        }

        private ICommand _SaveContestAsPackageCommand;
        public ICommand SaveContestAsPackageCommand
        {
            get { return _SaveContestAsPackageCommand ?? (_SaveContestAsPackageCommand = new RelayCommand(Package.SaveCurrentContestAsPackage, () => SelectedContest != null)); }
        }

        private ICommand _LoadPackagesCommand;
        public ICommand LoadPackagesCommand
        {
            get { return _LoadPackagesCommand ?? (_LoadPackagesCommand = new RelayCommand(Package.LoadPackageCombined)); }
        }

        private ICommand _LoadPicturesFromPackageCommand;
        public ICommand LoadPicturesFromPackageCommand
        {
            // Pictures can be loaded only into a selected contest that is not yet scored.
            get { return _LoadPicturesFromPackageCommand ?? (_LoadPicturesFromPackageCommand = new RelayCommand(Package.LoadPicturesIntoCurrentContest, () => SelectedContest != null && !SelectedContest.IsScored)); }
        }

        #endregion

        /// <summary>
        /// The list's filter: the organisation chosen (or all), the date range and the name
        /// searched for.
        /// </summary>
        public bool isVisible(Contest contest)
        {
            // A non-Contest item arrives here as null through the "as" cast and is hidden.
            if (contest == null) return false;
            if (selectedOrgName != AllOrgs && contest.OrgName != selectedOrgName) return false;
            // Both ends of the range are inclusive, compared as date numbers.
            if (contest.ContestDateNumber < Utils.DateToDateNumber(startDate) || contest.ContestDateNumber > Utils.DateToDateNumber(endDate)) return false;
            // The name test is a case-insensitive substring match. The search text is trimmed and
            // treated as empty when null, so an empty search matches every name. For example, "
            // open " matches "Spring Open".
            return contest.ContestName.ToLower().Contains((searchText ?? string.Empty).Trim().ToLower());
        }

        /// <summary>
        /// Widens the date range to the contests' dates, today when there are none.
        /// </summary>
        void setDateRange()
        {
            // The range runs from the earliest to the latest cached contest date, so every contest
            // passes the date test after a reset.
            var dates = dataService.GetContestsFromCache().Select(c => c.ContestDateNumber).ToList();
            startDate = dates.Count == 0 ? DateTime.Today : Utils.DateNumberToDate(dates.Min());
            endDate = dates.Count == 0 ? DateTime.Today : Utils.DateNumberToDate(dates.Max());
        }

        void refresh()
        {
            // The null check skips the view refresh until Contests has been read once and the view
            // exists.
            if (_Contests != null) _Contests.Refresh();
            RaisePropertyChanged(() => orgNames);
            // If the selected contest is no longer in the cache, the selection is cleared, which
            // also clears dataService.CurrentContest.
            if (SelectedContest != null && !dataService.GetContestsFromCache().Contains(SelectedContest)) SelectedContest = null;
        }

        void showPage(string pageName, PageDepthEnum depth)
        {
            // Whatever element Nav.goToPage returns for the name and depth becomes PageContent.
            PageContent = Nav.goToPage(pageName, depth);
        }
    }
}
