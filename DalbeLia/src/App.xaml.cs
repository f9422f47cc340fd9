/*
 * Sets up application-wide startup and error handling. The static constructor empties the shared
 * WindowNameCombined string and initializes the MVVM Light dispatcher helper before any App
 * instance runs. OnStartup calls WakeUp.Wake and then installs a last-chance handler for
 * exceptions thrown on the UI dispatcher.
 */
using GalaSoft.MvvmLight.Threading;
using System;
using System.Windows;
using System.Windows.Threading;

namespace DalbeLia
{
    public partial class App : Application
    {

        static App()
        {
            WindowNameCombined = String.Empty;
            DispatcherHelper.Initialize();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            WakeUp.Wake();

            // Each step is in its own try block, so a failure in broadcasting, clearing the busy
            // state or logging does not skip the later steps.
            Current.DispatcherUnhandledException += (s, ee) =>
            {
                try { GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<Exception>(ee.Exception); }
                catch { }
                try { GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.ClearBusy)); }
                catch { }
                try { Log.LogException("Unhandled Exception", ee.Exception); }
                catch { }
                // Marking the exception handled keeps the dispatcher from ending the application,
                // so the popup can still be shown.
                ee.Handled = true;
                try { WinPopupMessage.Show(ee.Exception.ToExpandedString(), WinPopupButtons.Close, "Exception Report  (automatically sent to the administrator)"); }
                catch { }
            };
            base.OnStartup(e);
        }
        public static string WindowNameCombined;
    }
}
