/*
 * Runs one background polling loop that fetches keystrokes from a SOAP service every few seconds
 * and rebroadcasts them, oldest first, through the MVVM Light messenger as NetworkKeystrokeMessage
 * objects. start and stop toggle a shared isRunning flag. currentWorker records the live
 * BackgroundWorker so that the handlers of an older, cancelled worker do not clear the flag for a
 * newer one. The interval comes from the networkKeystrokeRefreshInterval startup constant and
 * defaults to 5 seconds.
 */
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using DalbeLia.NetworkKeystrokeServiceWS;
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace DalbeLia {
    public class NetworkKeystrokeUtils {
        static private bool isRunning = false;
        static private BackgroundWorker currentWorker = null;

        public static NetworkKeystrokeUser[] NetworkKeystrokeUsers { get; set; }

        /// <summary>
        /// Does nothing while a loop is marked running, so repeated calls do not start a second
        /// poller.
        /// </summary>
        public static void start() {
            if ( !isRunning ) {
                isRunning = true;
                listenForAllKeystrokes();
            }
        }

        /// <summary>
        /// Only asks the loop to end. The loop checks for that between polls, so stopping can take
        /// up to the current call plus one refresh interval.
        /// </summary>
        public static void stop() {
            if ( isRunning ) {
                isRunning = false;
                if ( currentWorker != null )
                    currentWorker.CancelAsync();
            }
        }

        private static void listenForAllKeystrokes() {

            int refreshIntervalSeconds = 5;
            IDataService ds = DataService.ds;
            // A missing or empty constant keeps the 5-second default, and a non-numeric value
            // makes int.Parse throw before any worker starts.
            string refreshIntervalSecondsString = (from a in ds.GetStartupConstants() where a.StartupConstantName == "networkKeystrokeRefreshInterval" select a.StartupConstantValue).FirstOrDefault();
            if ( !string.IsNullOrEmpty(refreshIntervalSecondsString) )
                refreshIntervalSeconds = int.Parse(refreshIntervalSecondsString);

            var worker = new BackgroundWorker() {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            // start background thread
            worker.DoWork += new DoWorkEventHandler(
                    (s, e) => {
                        // The interval arrives as the worker argument rather than being captured
                        // from the enclosing method.
                        int refreshIntervalSeconds2 = (int)e.Argument;

                        while ( !((BackgroundWorker)s).CancellationPending ) {
                            try {
                                using ( var client = new NetworkKeystrokeServiceSoapClient() ) {
                                    NetworkKeystroke[] serverKeystrokes = client.getKeystrokes(new ArrayOfString());

                                    // Null or empty responses are not reported, so listeners see
                                    // only batches with at least one keystroke.
                                    if ( serverKeystrokes != null && serverKeystrokes.Length > 0 )
                                        ((BackgroundWorker)s).ReportProgress(0, serverKeystrokes);
                                    Thread.Sleep(refreshIntervalSeconds2 * 1000);
                                }
                            } catch ( CommunicationException ) {
                                // Communication and timeout failures are retried after the same
                                // interval; any other exception ends DoWork and reaches
                                // RunWorkerCompleted.
                                Thread.Sleep(refreshIntervalSeconds2 * 1000);
                            } catch ( TimeoutException ) {
                                Thread.Sleep(refreshIntervalSeconds2 * 1000);
                            }
                        }
                        // Clears isRunning only if this worker is still current, so after stop
                        // followed by start the old loop cannot mark the new one as stopped.
                        if ( s == currentWorker )
                            isRunning = false;
                    });

            // cross thread call
            worker.ProgressChanged += new ProgressChangedEventHandler(
                    (s, e) => {
                        // When start was called on the UI thread, BackgroundWorker raises this
                        // handler there, so message recipients can touch UI objects.
                        if ( e.UserState is NetworkKeystroke[] ) {
                            NetworkKeystroke[] keystrokes = (NetworkKeystroke[])e.UserState;

                            foreach ( NetworkKeystroke keystroke in keystrokes.OrderBy(kk => kk.TimeStampUtcTics) ) {
                                // update main window
                                Messenger.Default.Send<NetworkKeystrokeMessage>(new NetworkKeystrokeMessage(keystroke));
                            }
                        }
                    });

            // end background thread
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    (s, e) => {
                        // Also runs after an unhandled error in DoWork, which clears the flag so
                        // start can launch a new loop.
                        if ( s == currentWorker ) {
                            isRunning = false;
                        }
                    });

            // Recorded before RunWorkerAsync so the identity checks in the handlers see this
            // worker.
            currentWorker = worker;
            worker.RunWorkerAsync(refreshIntervalSeconds);
        }
    }

    /// <summary>
    /// The payload sent through the messenger; recipients register for this type to receive each
    /// polled keystroke.
    /// </summary>
    public class NetworkKeystrokeMessage {
        public NetworkKeystroke keystroke { get; set; } = null;

        private NetworkKeystrokeMessage() {
        }

        public NetworkKeystrokeMessage(NetworkKeystroke keystroke) {
            this.keystroke = keystroke;
        }
    }
}
