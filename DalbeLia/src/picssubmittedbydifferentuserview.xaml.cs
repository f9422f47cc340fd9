/*
 * A view listing PicDiff records from the server, with a combo of organisation names and a search
 * box that narrow the list. When the control loads, a BackgroundWorker fetches the records off the
 * UI thread and hands them back to the PicDiffs property, or passes an exception on through the
 * messenger. Global admins see every organisation plus an "All" entry; other users are limited to
 * their own organisation, both in the combo and in the downloaded data. Changes to SelectedOrgName
 * or srch go through their property-changed callbacks into setFilter, which sets a predicate on
 * the default collection view of PicDiffs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using DalbeLia.Model;
using DalbeLia.WcfJson;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for PicsSubmittedByDifferentUserView.xaml
    /// </summary>
    public partial class PicsSubmittedByDifferentUserView : UserControl, IDoNotCache
    {
        /// <summary>
        /// Taken from the shared DataService.ds instance in the constructor; it supplies the user
        /// profile, organisation list and server data.
        /// </summary>
        readonly IDataService dataService = null;

        public ObservableCollection<string> OrgNames
        {
            get { return (ObservableCollection<string>)GetValue(OrgNamesProperty); }
            set { SetValue(OrgNamesProperty, value); }
        }

        public static readonly DependencyProperty OrgNamesProperty =
            DependencyProperty.Register("OrgNames", typeof(ObservableCollection<string>), typeof(PicsSubmittedByDifferentUserView), new FrameworkPropertyMetadata(null));





        public string SelectedOrgName
        {
            get { return (string)GetValue(SelectedOrgNameProperty); }
            set { SetValue(SelectedOrgNameProperty, value); }
        }

        /// <summary>
        /// Defaults to "All" and binds two-way, so a combo selection in the XAML runs
        /// OnSelectedOrgNameChanged and refilters.
        /// </summary>
        public static readonly DependencyProperty SelectedOrgNameProperty =
            DependencyProperty.Register("SelectedOrgName", typeof(string), typeof(PicsSubmittedByDifferentUserView)
                , new FrameworkPropertyMetadata("All"
                    , FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
                    , new PropertyChangedCallback(OnSelectedOrgNameChanged)));

        private static void OnSelectedOrgNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PicsSubmittedByDifferentUserView)d).OnSelectedOrgNameChanged(e);
        }

        protected virtual void OnSelectedOrgNameChanged(DependencyPropertyChangedEventArgs e)
        {
            setFilter();
        }



        public string srch
        {
            get { return (string)GetValue(srchProperty); }
            set { SetValue(srchProperty, value); }
        }

        /// <summary>
        /// Search text, empty by default; two-way binding means each edit from the view triggers
        /// OnsrchChanged and a refilter.
        /// </summary>
        public static readonly DependencyProperty srchProperty =
            DependencyProperty.Register("srch", typeof(string), typeof(PicsSubmittedByDifferentUserView)
                , new FrameworkPropertyMetadata(string.Empty
                    , FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
                    , new PropertyChangedCallback(OnsrchChanged)));

        private static void OnsrchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PicsSubmittedByDifferentUserView)d).OnsrchChanged(e);
        }

        protected virtual void OnsrchChanged(DependencyPropertyChangedEventArgs e)
        {
            setFilter();
        }


        public ObservableCollection<PicDiff> PicDiffs
        {
            get { return (ObservableCollection<PicDiff>)GetValue(PicDiffsProperty); }
            set { SetValue(PicDiffsProperty, value); }
        }

        public static readonly DependencyProperty PicDiffsProperty =
            DependencyProperty.Register("PicDiffs", typeof(ObservableCollection<PicDiff>), typeof(PicsSubmittedByDifferentUserView), new FrameworkPropertyMetadata(null));


        public PicsSubmittedByDifferentUserView()
        {
            dataService = DataService.ds;

            InitializeComponent();
            ((FrameworkElement)this.Content).DataContext = this;//set view's DataContext - used in xaml for binding.

            if (dataService.CurrentUserProfile.GlobalAdmin)
            {
                // Admin list: organisation names read from disk, sorted alphabetically, then "All"
                // inserted at index 0 so it is the first choice.
                OrgNames = new ObservableCollection<string>(dataService.GetOrgsFromDisk().OrderBy(oo=>oo.OrgName).Select(oo => oo.OrgName));
                OrgNames.Insert(0, "All");
            }
            else
                OrgNames = new ObservableCollection<string>() { dataService.CurrentUserProfile.OrgName };

            // Selects "All" for admins and the user's own organisation otherwise; PicDiffs is
            // still null here, so any refilter this triggers does nothing.
            SelectedOrgName = OrgNames[0];



            // The download starts on Loaded rather than in the constructor, so it runs again each
            // time the control is loaded.
            this.Loaded += (s, e) =>
            {
                loadData();
            };
        }

        private void loadData()
        {
            Messenger.Default.Send(new StatusMessage("Downloading data..."));
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                try
                {
                    // Runs on a worker thread, so the result is returned through e.Result instead
                    // of being set on the dependency property, which must be set on the UI thread.
                    ObservableCollection<PicDiff> diffs = dataService.GetPicDiffsFromServer();
                    if(!dataService.CurrentUserProfile.GlobalAdmin)
                    {
                        string orgName = dataService.CurrentUserProfile.OrgName;
                        // Non-admins keep only records whose OrgName equals their own, matching
                        // the single entry in their organisation list.
                        diffs = new ObservableCollection<PicDiff>(diffs.Where(aa => aa.OrgName == orgName));
                    }
                    e.Result = diffs;
                }
                catch (Exception ex)
                {
                    // Catching here and returning the exception as the result lets the completed
                    // handler, which runs on the UI thread, report it.
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                // The result is either an Exception or the collection; the type test picks which
                // branch runs.
                if (e.Result is Exception)
                {
                    Messenger.Default.Send((e.Result as Exception));
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                }
                else
                {
                    Messenger.Default.Send(new StatusMessage(string.Empty));
                    if (e.Result is ObservableCollection<PicDiff>)
                        PicDiffs = (ObservableCollection<PicDiff>)e.Result;
                }
            };

            bw.RunWorkerAsync();
        }

        private void setFilter()
        {
            // Does nothing until the data has arrived, since there is no view to filter before
            // then.
            if (PicDiffs != null)
            {
                ListCollectionView imgs = (ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(PicDiffs);
                imgs.Filter = imgs.Filter + delegate(object obj)
                {
                    PicDiff picDiff = (PicDiff)obj;

                    //handle the OrgNames filter
                    bool b = SelectedOrgName == "All" || picDiff.OrgName == SelectedOrgName;

                    //handle the search filter
                    if (b && srch.Trim().Length > 0)
                    {
                        string srch_lower = srch.Trim().ToLower();
                        b = picDiff.PhotographerFullName.ToLower().Contains(srch_lower)
                            || picDiff.PhotographerLastName.ToLower().Contains(srch_lower)
                            || picDiff.SubmitterFirstName.ToLower().Contains(srch_lower)
                            || picDiff.SubmitterLastName.ToLower().Contains(srch_lower);
                    }
                    return b;
                };
            }
        }
    }
}
