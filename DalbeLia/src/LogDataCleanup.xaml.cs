/*
 * Shows per-table log data information from the server and deletes log entries older than a chosen
 * date from the tables the user selects. On load, getData fetches the list on a background worker
 * and replaces logDataInfos. It then sets the cut-off date to the earliest logged date and
 * restores the previous selection by table name. deleteData sends the cut-off date and the
 * selected table names to the data service on another worker, then calls getData again to refresh
 * the list. Both paths bracket the work with Busy/NotBusy messages, publish failures through the
 * messenger and re-query command state when done.
 */
#define ICollectionView_WithoutBackcasts
#define ICollectionView_LiveShaping
#define IEditableCollectionView_WithoutNewItemPlaceholderPosition
#define should_com_exportdosearchresults_work
using System;
using System.Linq;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for LogDataCleanup.xaml
    /// </summary>
    public partial class LogDataCleanup : System.Windows.Controls.UserControl, IDoNotCache
    {
    #region dependency properties

        #region logDataInfos

        /// <summary>
        /// Table list bound to the view. Each fetch replaces the whole collection, and each item
        /// carries its own isSelected flag.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<WcfJson.LogDataInfo> logDataInfos
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<WcfJson.LogDataInfo>)GetValue(logDataInfosProperty); }
            set { SetValue(logDataInfosProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty logDataInfosProperty =
            System.Windows.DependencyProperty.Register("logDataInfos", typeof(System.Collections.ObjectModel.ObservableCollection<WcfJson.LogDataInfo>), typeof(LogDataCleanup),
            new System.Windows.FrameworkPropertyMetadata(new System.Collections.ObjectModel.ObservableCollection<WcfJson.LogDataInfo>()));

        #endregion // logDataInfos

        #region deleteBeforeDate

        public DateTime deleteBeforeDate
        {
            get { return (DateTime)GetValue(deleteBeforeDateProperty); }
            set { SetValue(deleteBeforeDateProperty, value); }
        }

        /// <summary>
        /// The default is computed once, when the class initializes: today's UTC date minus five
        /// years, with the time part dropped. It is overwritten after each successful fetch that
        /// returns rows.
        /// </summary>
        public static readonly System.Windows.DependencyProperty deleteBeforeDateProperty =
            System.Windows.DependencyProperty.Register("deleteBeforeDate", typeof(DateTime), typeof(LogDataCleanup),
            new System.Windows.FrameworkPropertyMetadata(DateTime.UtcNow.AddYears(-5).Date));

        #endregion // deleteBeforeDate

    #endregion // dependency properties

        private readonly Model.IDataService dataService; 

        public LogDataCleanup()
        {
            InitializeComponent();

            ((System.Windows.FrameworkElement)this.Content).DataContext = this;

            this.dataService = Model.DataService.ds;

            // Data is fetched each time the control raises Loaded, not in the constructor.
            this.Loaded += (s, e) => {
                getData();
            };
        }

        /// <summary>
        /// Holds the table names that were selected before the latest fetch; they are used to
        /// re-select matching rows in the new collection.
        /// </summary>
        private string[] selectedTableNames = new string[] { };

        private void getData()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));

            // The selection is captured before the fetch because the collection is about to be
            // replaced by new objects.
            this.selectedTableNames = (from a in this.logDataInfos where a.isSelected select a.tableName).ToArray();

            var bgw = new System.ComponentModel.BackgroundWorker();

            bgw.DoWork += (s, e) => {
                try {
                    // Exceptions are returned as e.Result rather than thrown, and
                    // RunWorkerCompleted tells them apart by type.
                    e.Result = dataService.GetLogDataInfosFromServer();
                } catch (System.Exception exc) {
                    e.Result = exc;
                }
            };

            bgw.RunWorkerCompleted += (s, e) => {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));

                // On failure, the exception and a status line are sent through the messenger, and
                // the previous list stays in place.
                if (e.Result is System.Exception) {
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send((System.Exception)e.Result);
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage("Can't connect to server"));

                } else {
                    this.logDataInfos = (System.Collections.ObjectModel.ObservableCollection<WcfJson.LogDataInfo>) e.Result;

                    // Default the cut-off date to the earliest logged date so nothing gets deleted until a later date is picked.

                    if (this.logDataInfos.Count > 0)
                        this.deleteBeforeDate = (from aa in this.logDataInfos select aa.earliestDateUTC).Min();

                    // Rows are matched by table name: if "A" was selected and the new list holds A
                    // and B, only A is checked again.
                    foreach (var e2l in this.logDataInfos)
                        e2l.isSelected = this.selectedTableNames.Contains(e2l.tableName);
                }

                // Command availability depends on isSelected flags and the list, which
                // CommandManager does not watch, so it is re-queried explicitly.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            };

            bgw.RunWorkerAsync();
        }
        #region menu item click handlers

        private void canCheckAll(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Check All is enabled only when at least one row is unselected, while Clear All and
            // Delete need at least one selected row.
            e.CanExecute = this.logDataInfos != null && this.logDataInfos.Count > 0 && (from a in this.logDataInfos where !a.isSelected select a).Count() > 0;
        }

        private void canClearAll(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.logDataInfos != null && this.logDataInfos.Count > 0 && (from a in this.logDataInfos where a.isSelected select a).Count() > 0;
        }

        private void doCheckAll(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            foreach (var c in this.logDataInfos)
                c.isSelected = true;
        }

        private void doClearAll(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            foreach (var c in this.logDataInfos)
                c.isSelected = false;
        }

        private void canDelete(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.logDataInfos != null && this.logDataInfos.Count > 0 && (from a in this.logDataInfos where a.isSelected select a).Count() > 0;
        }
        private void doDelete(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            deleteData();
        }

        private void deleteData()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));

            var bgw = new System.ComponentModel.BackgroundWorker();

            bgw.DoWork += (s, e) => {
                var arg = (object[])e.Argument;
                // The argument order matches the array built at RunWorkerAsync: the cut-off date,
                // then the selected table names.
                DateTime maxDateUTC = (DateTime)arg[0];
                string[] dataTableNames = (string[])arg[1];

                try {
                    e.Result = dataService.deleteLogDataInfo(XferKey.GenKey(), maxDateUTC, dataTableNames);
                } catch (Exception exc) {
                    e.Result = exc;
                }
            };

            bgw.RunWorkerCompleted += (s, e) => {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));

                if (e.Result is System.Exception) {
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send((System.Exception)e.Result);
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                } else {
                    // After a successful delete, the list is fetched again, and getData keeps the
                    // current selection.
                    getData();
                }

                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            };

            // The date and the selection are read here on the UI thread, because the worker cannot
            // touch dependency properties.
            bgw.RunWorkerAsync(new object[] {
                this.deleteBeforeDate,
                (from a in this.logDataInfos where a.isSelected select a.tableName).ToArray()
            });
        }
        #endregion
    }
}
