/*
 * The main window keeps its size between sessions through the app data. On load it restores the
 * saved size, falls back when that size is missing or too large for the primary display, and
 * centres itself. On closing it saves its size and the preferences. It refuses to stay maximized.
 * It mirrors progress messages on its taskbar item, and it creates the keypad controller once its
 * window handle exists.
 */
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using DalbeLia.ViewModel;
using System.Printing;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;

namespace DalbeLia
{
    public partial class WinMainView : Window
    {
        private readonly IDataService dataService;
        public KeyPadController kpController = null;

        public WinMainView()
        {
            dataService = DataService.ds;
            InitializeComponent();
            Messenger.Default.Register<TaskbarItemInfoMessage>(this, (msg) =>
            {
                // The progress is value divided by maxValue, and a zero maxValue shows no progress
                // instead of dividing by zero.
                if (tBar != null) tBar.ProgressValue = msg.maxValue != 0 ? msg.value / msg.maxValue : 0;
            });
            // Any maximize is reverted at once, so the window only ever takes normal or minimized
            // states.
            StateChanged += (s, e) => { if (WindowState == WindowState.Maximized) WindowState = WindowState.Normal; };
            // The keypads are read through this window's handle, which exists from SourceInitialized on.
            SourceInitialized += (s, e) => kpController = new KeyPadController(this);
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // This assumes that DataContext holds a WinMainViewModel; any other value makes the
            // cast throw and stops the save.
            WinMainViewModel vm = (WinMainViewModel)DataContext;
            AppData appData = vm.dataService.GetAppData();
            appData.MainWindowWidth = Width;
            appData.MainWindowHeight = Height;
            vm.dataService.SaveAppData();
            vm.dataService.SavePrefs();
            base.OnClosing(e);
        }

        private void doLoaded(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized) WindowState = WindowState.Normal;
            AppData appData = dataService.GetAppData();
            double width = appData.MainWindowWidth;
            double height = appData.MainWindowHeight;
            Display display = Display.getPrimaryDisplay();

            // Display bounds are divided by the DPI factor to compare them with the window's
            // device-independent size; a zero saved dimension means no size has been saved yet.
            if (width == 0 || height == 0 || width > display.bounds.Width / display.dpiWidthFactor || height > display.bounds.Height / display.dpiWidthFactor)
            {
                // For a 1920×1080 display at factor 1, the fallback size is 1728×864.
                width = display.bounds.Width / display.dpiWidthFactor * 0.9;
                height = display.bounds.Height / display.dpiWidthFactor * 0.8;
            }

            Width = width;
            Height = height;

            // Center it

            Left = (display.bounds.Width / display.dpiWidthFactor    - width) / 2;
            // Continuing that example, the window gets Left (1920−1728)/2 = 96 and Top
            // (1080−864)/2 = 108.
            Top  = (display.bounds.Height / display.dpiHeightFactor  - height) / 2;
        }
    }
}
