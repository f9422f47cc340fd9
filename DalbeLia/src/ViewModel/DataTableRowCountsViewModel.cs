/*
 * Fetches per-table row counts from the data service on a BackgroundWorker as soon as the view
 * model is constructed, and exposes them as RowCounts. The busy flag and status text are set
 * before the work starts and cleared on completion. A returned Exception is forwarded through the
 * messenger with a connection status, while a StringInt array becomes the bound collection.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DalbeLia.Model;
using GalaSoft.MvvmLight.Messaging;

namespace DalbeLia.ViewModel
{
    public class DataTableRowCountsViewModel : ViewModelBase
    {
        private readonly IDataService dataService;

        public const string RowCountsPropertyName = "RowCounts";
        private ObservableCollection<StringInt> _RowCounts = null;
        public ObservableCollection<StringInt> RowCounts
        {
            get
            {
                return _RowCounts;
            }

            set
            {
                if (_RowCounts == value)
                    return;
                RaisePropertyChanging(RowCountsPropertyName);
                _RowCounts = value;
                RaisePropertyChanged(RowCountsPropertyName);
            }
        }

        public DataTableRowCountsViewModel()
        {
            this.dataService = Model.DataService.ds;

            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));

            Messenger.Default.Send<StatusMessage>(new StatusMessage("Fetching Data from Server"));
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                // Runs off the UI thread; only the result is passed back, and RowCounts is
                // assigned in the completion handler.
                e.Result = dataService.GetDataTableRowCounts();
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
                Messenger.Default.Send<StatusMessage>(new StatusMessage(string.Empty));

                // A failure is recognised only when an Exception comes back as the result; any
                // other result type leaves RowCounts null.
                if (e.Result is Exception)
                {
                    Messenger.Default.Send<Exception>((Exception)e.Result);
                    Messenger.Default.Send<StatusMessage>(new StatusMessage("Can't connect to server"));
                }
                else if (e.Result is StringInt[])
                    RowCounts = new ObservableCollection<StringInt>((StringInt[])e.Result);

            };
            bw.RunWorkerAsync();

        }
    }
}
