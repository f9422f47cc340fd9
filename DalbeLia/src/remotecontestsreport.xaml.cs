/*
 * An administrative view of remote judging storage that shows contests known to the server, their
 * picture files, and folders on the server with no matching contest. On Loaded, getRemoteData
 * makes three SOAP calls on a BackgroundWorker and packs the results into one object array. The
 * completed handler unpacks that array on the UI thread into the bound collections. Choosing a
 * contest rebuilds the picture list for that contest from the already downloaded files, without
 * another server call. A delete button per orphan folder asks the server to remove that contest's
 * remote data, then rebuilds the orphan list from the server's current folder names. Every server
 * call is bracketed by Busy and NotBusy messages sent through the MVVM Light messenger.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalbeLia.Model;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.WsJudging;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for RemoteContestsReport.xaml
    /// </summary>
    public partial class RemoteContestsReport : UserControl
    {
        /// <summary>
        /// Contests reported by the server, newest first once loaded; its ContestIDs are compared
        /// with folder names to find folders with no contest.
        /// </summary>
        public ObservableCollection<ContestRemoteInfo> contestRemoteInfos
        {
            get { return (ObservableCollection<ContestRemoteInfo>)GetValue(contestRemoteInfosProperty); }
            set { SetValue(contestRemoteInfosProperty, value); }
        }

        public static readonly DependencyProperty contestRemoteInfosProperty =
            DependencyProperty.Register("contestRemoteInfos", typeof(ObservableCollection<ContestRemoteInfo>), typeof(RemoteContestsReport), new FrameworkPropertyMetadata(null));

        public ContestRemoteInfo selectedContestRemoteInfo
        {
            get { return (ContestRemoteInfo)GetValue(selectedContestRemoteInfoProperty); }
            set { SetValue(selectedContestRemoteInfoProperty, value); }
        }

        /// <summary>
        /// Two-way bound to the contest selection in the XAML; each new selection rebuilds
        /// remotePicturesForContest.
        /// </summary>
        public static readonly DependencyProperty selectedContestRemoteInfoProperty =
            DependencyProperty.Register("selectedContestRemoteInfo", typeof(ContestRemoteInfo), typeof(RemoteContestsReport)
                , new FrameworkPropertyMetadata(null
                    , FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
                    , new PropertyChangedCallback(OnselectedContestRemoteInfoChanged)));

        private static void OnselectedContestRemoteInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RemoteContestsReport)d).OnselectedContestRemoteInfoChanged(e);
        }

        protected virtual void OnselectedContestRemoteInfoChanged(DependencyPropertyChangedEventArgs e)
        {
            // Nothing happens before the picture files are loaded or when the selection is
            // cleared, so the last contest's pictures stay listed in that case.
            if(remotePictureFiles != null && e.NewValue != null)
            {
                string cid = (e.NewValue as ContestRemoteInfo).ContestID;
                // Picks the files whose ContestID equals the selected contest's ID, ordered by
                // title, into a new collection so the bound list refreshes.
                remotePicturesForContest = new ObservableCollection<RemotePictureFile>(remotePictureFiles.Where(pp => pp.ContestID == cid).OrderBy(pp => pp.Title));
            }
        }


        public ObservableCollection<RemotePictureFile> remotePictureFiles
        {
            get { return (ObservableCollection<RemotePictureFile>)GetValue(remotePictureFilesProperty); }
            set { SetValue(remotePictureFilesProperty, value); }
        }

        public static readonly DependencyProperty remotePictureFilesProperty =
            DependencyProperty.Register("remotePictureFiles", typeof(ObservableCollection<RemotePictureFile>), typeof(RemoteContestsReport), new FrameworkPropertyMetadata(null));



        public ObservableCollection<RemotePictureFile> remotePicturesForContest
        {
            get { return (ObservableCollection<RemotePictureFile>)GetValue(remotePicturesForContestProperty); }
            set { SetValue(remotePicturesForContestProperty, value); }
        }

        public static readonly DependencyProperty remotePicturesForContestProperty =
            DependencyProperty.Register("remotePicturesForContest", typeof(ObservableCollection<RemotePictureFile>), typeof(RemoteContestsReport), new FrameworkPropertyMetadata(null));


        /// <summary>
        /// Folder names on the server that match no ContestID in contestRemoteInfos; these are the
        /// entries offered for deletion.
        /// </summary>
        public ObservableCollection<string> remoteContestFoldersNoContest
        {
            get { return (ObservableCollection<string>)GetValue(remoteContestFoldersNoContestProperty); }
            set { SetValue(remoteContestFoldersNoContestProperty, value); }
        }

        public static readonly DependencyProperty remoteContestFoldersNoContestProperty =
            DependencyProperty.Register("remoteContestFoldersNoContest", typeof(ObservableCollection<string>), typeof(RemoteContestsReport), new FrameworkPropertyMetadata(null));



        public RemoteContestsReport()
        {
            InitializeComponent();
            ((FrameworkElement)this.Content).DataContext = this;//This set the view's DataContext which is used in xaml for binding. This makes the view's DataContext the same as this DependencyProperty. So both are the same.

            this.Loaded += (s, e) =>
            {
                getRemoteData();
            };
        }

        private void getRemoteData()
        {
            // Busy is sent before the worker starts and NotBusy is always sent first in the
            // completed handler, so the pair matches on success and on failure.
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                try
                {
                    // The client is disposed when the block ends; the three calls each pass a
                    // freshly generated key.
                    using (WsJudgingSoapClient client = ServiceClient.judgingClient)
                    {
                        ContestRemoteInfo[] cris = client.GetAllContestRemoteInfos(XferKey.GenKey());
                        string[] folderNames = client.getAllContestRemoteFolders(XferKey.GenKey()).ToArray();
                        RemotePictureFile[] picFiles = client.getAllRemotePictureFiles(XferKey.GenKey());
                        // The positions in this array are a contract with the completed handler: 0
                        // holds contests, 1 folder names, 2 picture files.
                        e.Result = new object[] { cris, folderNames, picFiles };
                    }
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                if (e.Result is Exception)
                {
                    Messenger.Default.Send(e.Result as Exception);
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                }
                else
                {
                    // Contests are sorted by ContestDateUtcTicks descending, so the most recent
                    // appears first.
                    contestRemoteInfos = new ObservableCollection<ContestRemoteInfo>(((ContestRemoteInfo[])((object[])e.Result)[0]).OrderByDescending(a => a.ContestDateUtcTicks));
                    string[] folderNames =  ((string[])((object[])e.Result)[1]);
                    remotePictureFiles = new ObservableCollection<RemotePictureFile>(((RemotePictureFile[])((object[])e.Result)[2]));
                    // Except is a distinct set difference: folders A, B, B and C with contests A
                    // and C leave only B.
                    remoteContestFoldersNoContest = new ObservableCollection<string>(folderNames.Except(contestRemoteInfos.Select(a => a.ContestID)));
                    // Asks WPF to re-evaluate command CanExecute states now that the data has
                    // changed.
                    CommandManager.InvalidateRequerySuggested();
                }
            };

            bw.RunWorkerAsync();
        }

        private void doDeleteContestFolder(object sender, RoutedEventArgs e)
        {
            // Each delete button carries its folder's contest ID in Tag.
            string contestID = (string)((Button)sender).Tag;
            deleteRemoteJudgingContest(contestID);
        }


        private void deleteRemoteJudgingContest(string contestID)
        {
            Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                // The ID is passed in through RunWorkerAsync's argument and read back here on the
                // worker thread.
                string cid = (string)e.Argument;
                try
                {
                    using (WsJudgingSoapClient client = ServiceClient.judgingClient)
                    {
                        client.deleteRemoteJudgingContest(XferKey.GenKey(), cid);
                        // After the delete, only the folder names are fetched again; contests and
                        // picture files are not reloaded.
                        e.Result = client.getAllContestRemoteFolders(XferKey.GenKey()).ToArray();
                    }
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
                if (e.Result is Exception)
                {
                    Messenger.Default.Send(e.Result as Exception);
                    Messenger.Default.Send(new StatusMessage("Can't connect to server"));
                }
                else
                {
                    string[] folderNames = ((string[])e.Result);
                    // Recomputes orphan folders against the contest list already held in memory,
                    // so a deleted folder drops out of the bound list.
                    remoteContestFoldersNoContest = new ObservableCollection<string>(folderNames.Except(contestRemoteInfos.Select(a => a.ContestID)));
                    CommandManager.InvalidateRequerySuggested();
                }
            };

            bw.RunWorkerAsync(contestID);
        }
    }
}
