/*
 * A preview window whose behaviour is driven by messenger broadcasts. It acts only on messages
 * whose view name is "WinFullScreenPreviewView": a close message closes it, and an animation
 * message fades its image in. When loaded, it sizes and positions itself from the preferences,
 * using a windowed layout first when debugging. It can also limit the image to a square.
 */
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for WinFullScreenPreviewView.xaml
    /// </summary>
    public partial class WinFullScreenPreviewView : Window
    {
        private readonly IDataService dataService;

        public WinFullScreenPreviewView()
        {
            dataService = DataService.ds;
            InitializeComponent();
            // The window itself is the recipient, and messages naming any other view are ignored.
            Messenger.Default.Register<CloseWindowMessage>(this, (msg) => { if (msg.WindowViewName == "WinFullScreenPreviewView") Close(); });
            Messenger.Default.Register<AnimationMessage>(this, (msg) =>
            {
                if (msg.viewName == "WinFullScreenPreviewView")
                {
                    // The fade runs the image opacity from fully transparent to opaque over 0.3
                    // seconds.
                    DoubleAnimation anim = new DoubleAnimation() { From = 0, To = 1, Duration = TimeSpan.FromSeconds(0.3) };
                    img.BeginAnimation(OpacityProperty, anim);
                }
            });
            Loaded += doLoaded;
        }

        private void  doLoaded(object sender, RoutedEventArgs e)
        {
            // While debugging, the window starts 20 pixels inside each edge of the primary screen
            // and is not kept on top.
            if (Utils.IsDebugging)
            {
                WindowState = WindowState.Normal;
                Width = SystemParameters.PrimaryScreenWidth - 40;
                Height = SystemParameters.PrimaryScreenHeight - 40;
                Left = 20;
                Top = 20;
                Topmost = false;                
            }
            WindowUtils.setWindowSizeAndPosition(this, dataService.GetPrefs().UseSecondMonitorForScoring);

            // The limit comes from the window's size after positioning; a 1920×1080 window caps
            // the image at 1080×1080.
            if(DataService.ds.GetPrefs().ConstrainPicturesToSquareReviewing)
                img.MaxHeight = img.MaxWidth = Math.Min(Width, Height);
        }
    }
}
