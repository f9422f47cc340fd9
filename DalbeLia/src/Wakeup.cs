using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows;

namespace DalbeLia {
    public class WakeUp {
        /// <summary>
        /// If this instance is the only one running, it listens
        /// for wakeups from instances started later.
        /// If there's already another instance running, this new one will
        /// wakeup the old one, and then close itself.
        /// </summary>
        private static WakeUp ww;

        public static void Wake() {
            ww = new WakeUp();
        }
        /// <summary>
        /// Acquiring the named mutex means this is the first instance; the mutex is named
        /// by executable name only.
        /// </summary>
        private static Mutex instanceMutex;

        private WakeUp() {
            instanceMutex = new Mutex(false, Process.GetCurrentProcess().ProcessName);
            bool first;
            try { first = instanceMutex.WaitOne(0); }
            catch (AbandonedMutexException) { first = true; }
            if (first) listenForWakeups();
            else wakeUpProcess();
        }

        private void wakeUpProcess() {
            // The pipe is named after the process name, matching the server opened in
            // listenForWakeups. Connect with no timeout blocks until the first instance is
            // listening.
            using (var pipeClient = new NamedPipeClientStream(Process.GetCurrentProcess().ProcessName)) {
                pipeClient.Connect();
                StreamWriter sw = new StreamWriter(pipeClient);
                sw.WriteLine("Wake Up");
                sw.Flush();
                // Gives the listener time to read the line before this instance shuts down.
                Thread.Sleep(2000);
                App.Current.Shutdown();
            }
        }

        private void listenForWakeups() {
            BackgroundWorker bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.DoWork += (s, e) => {
                while (true) {
                    // A new server stream is created for every connection because each instance
                    // serves one client and is then disposed.
                    using (NamedPipeServerStream pipeServer = new NamedPipeServerStream(Process.GetCurrentProcess().ProcessName)) {
                        pipeServer.WaitForConnection();
                        using (StreamReader sr = new StreamReader(pipeServer)) {
                            string customMessage = sr.ReadLine();
                            // ReportProgress marshals the message to the UI thread, where the
                            // window can be touched safely.
                            if (customMessage != null) (s as BackgroundWorker).ReportProgress(0, customMessage);
                            else {
                                (s as BackgroundWorker).ReportProgress(0, "received null");
                                // A null line means the client disconnected without writing; the
                                // pause keeps the loop from spinning.
                                Thread.Sleep(1000);
                            }
                        }
                    }
                }
            };
            bw.ProgressChanged += (s, e) => {
                if (e.UserState is string) {
                    Window w = App.Current.MainWindow;
                    w.Show();
                    // Topmost is switched on and then off to bring the window to the front without
                    // leaving it always on top.
                    w.Topmost = true;
                    Thread.Sleep(200); // without this sleep(), the popped up window will have its close button greyed out.
                    w.Topmost = false;
                    w.WindowState = WindowState.Normal;
                }
            };

            bw.RunWorkerAsync();
        }
    }
}
