/*
 * Runs a full-screen slideshow for reviewing remote judging results, stepping through a list that
 * mixes pictures and title slides. The constructor loads preferences, builds the timers and binds
 * the window to itself. On Loaded the window sizes itself, wires keypad or keyboard input, and
 * shows the first entry or closes if the list is empty. showPicture fills the bound caption, score
 * and title properties for the entry at currentPictureIndex. Keys go through keyPressed to
 * nextPicture and previousPicture, which move that index. isClosing is set before every Close so
 * that later keys and timer ticks are ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Printing;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Xps;
using DalbeLia.Model;

namespace DalbeLia {
    public partial class WinReviewRemoteJudging : Window, INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged so the XAML bindings refresh; every property setter below calls
        /// it only when the stored value actually changes.
        /// </summary>
        protected void OnPropertyChanged(string PropertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>
        /// Read from the main window when the field is initialized, so
        /// Application.Current.MainWindow must already be a WinMainView when this window is
        /// created, or the cast throws.
        /// </summary>
        KeyPadController kpController = ((WinMainView)Application.Current.MainWindow).kpController;

        readonly IDataService dataService;
        /// <summary>
        /// Set just before each Close() so that key presses and auto-advance ticks still queued
        /// during shutdown do nothing.
        /// </summary>
        bool isClosing = false;
        /// <summary>
        /// tmrAutoAdvance stays null unless AutoAdvanceReview is on, which is why every use of it
        /// checks for null.
        /// </summary>
        DispatcherTimer tmrCaption = null, tmrAutoAdvance = null;
        List<PictureForDisplay> picsForDisplay = null;
        int currentPictureIndex = -1;
        Prefs _prefs = null;
        public Prefs prefs { get { return _prefs; } set { if (value != _prefs) { _prefs = value; OnPropertyChanged("prefs"); } } }
        bool _captionsVisible = true;
        public bool captionsVisible { get { return _captionsVisible; } set { if (value != _captionsVisible) { _captionsVisible = value; OnPropertyChanged("captionsVisible"); } } }
        bool _pictureNumberVisible = true;
        public bool pictureNumberVisible { get { return _pictureNumberVisible; } set { if (value != _pictureNumberVisible) { _pictureNumberVisible = value; OnPropertyChanged("pictureNumberVisible"); } } }
        string _ExifInfo = "EXIF Info";
        public string ExifInfo { get { return _ExifInfo; } set { if (value != _ExifInfo) { _ExifInfo = value; OnPropertyChanged("ExifInfo"); } } }
        bool _exifVisible = false;
        public bool exifVisible { get { return _exifVisible; } set { if (value != _exifVisible) { _exifVisible = value; OnPropertyChanged("exifVisible"); } } }
        int _numPictures = 0;
        /// <summary>
        /// Counts only entries whose isPicture is true, so title slides do not add to the total in
        /// the "number/total" caption.
        /// </summary>
        public int numPictures { get { return _numPictures; } set { if (value != _numPictures) { _numPictures = value; OnPropertyChanged("numPictures"); } } }
        BitmapImage _imgSource = null;
        public BitmapImage imgSource { get { return _imgSource; } set { if (value != _imgSource) { _imgSource = value; OnPropertyChanged("imgSource"); } } }
        double _bottomGridWidth = 0;
        public double bottomGridWidth { get { return _bottomGridWidth; } set { if (value != _bottomGridWidth) { _bottomGridWidth = value; OnPropertyChanged("bottomGridWidth"); } } }
        string _captionLeft = "Left";
        public string captionLeft { get { return _captionLeft; } set { if (value != _captionLeft) { _captionLeft = value; OnPropertyChanged("captionLeft"); } } }
        string _captionRight = "Right";
        public string captionRight { get { return _captionRight; } set { if (value != _captionRight) { _captionRight = value; OnPropertyChanged("captionRight"); } } }
        string _Title1 = "Title1";
        public string Title1 { get { return _Title1; } set { if (value != _Title1) { _Title1 = value; OnPropertyChanged("Title1"); } } }
        string _Title2 = "Title2";
        public string Title2 { get { return _Title2; } set { if (value != _Title2) { _Title2 = value; OnPropertyChanged("Title2"); } } }
        string _judges = string.Empty;
        public string judges { get { return _judges; } set { if (value != _judges) { _judges = value; OnPropertyChanged("judges"); } } }
        bool _isPicture = false;
        public bool isPicture { get { return _isPicture; } set { if (value != _isPicture) { _isPicture = value; OnPropertyChanged("isPicture"); } } }

        ObservableCollection<PictureScoreForJudge> _scores = null;
        public ObservableCollection<PictureScoreForJudge> scores { get { return _scores; } set { if (_scores != value) { _scores = value; OnPropertyChanged("scores"); } } }

        /// <summary>
        /// Unlike the other bound values, this is a dependency property with a default of false;
        /// showPicture sets it to true when any judge score carries comment text.
        /// </summary>
        public bool commentsAllowed { get { return (bool)GetValue(commentsAllowedProperty); } set { SetValue(commentsAllowedProperty, value); } }
        public static readonly DependencyProperty commentsAllowedProperty = DependencyProperty.Register("commentsAllowed", typeof(bool), typeof(WinReviewRemoteJudging), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Only initializes the XAML; the data service, prefs and picture list stay unset, and no
        /// Loaded or Unloaded handlers are attached.
        /// </summary>
        public WinReviewRemoteJudging() {
            InitializeComponent();
        }

        /// <summary>
        /// prefs must be read before setUpTimers, because the timer intervals come from it. The
        /// DataContext is set after InitializeComponent so the bindings resolve against this
        /// window.
        /// </summary>
        public WinReviewRemoteJudging(Contest contest, List<PictureForDisplay> picsForDisplay) {
            dataService = DataService.ds;
            prefs = dataService.GetPrefs();

            setUpTimers();

            this.picsForDisplay = picsForDisplay;
            currentPictureIndex = 0;

            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            numPictures = picsForDisplay.Where(pp => pp.isPicture).Count();

            this.Loaded += doLoaded;
            this.Unloaded += doUnloaded;
        }

        /// <summary>
        /// Both timers fire once: each Tick stops its own timer, and showPicture restarts them. For
        /// example, with CaptionDisplayTimeSecReviewing = 5, captions and the picture number hide 5
        /// s after a picture appears.
        /// </summary>
        void setUpTimers() {
            tmrCaption = new DispatcherTimer();
            tmrCaption.Interval = TimeSpan.FromSeconds(prefs.CaptionDisplayTimeSecReviewing);
            tmrCaption.Tick += (s, e) => {
                tmrCaption.Stop();
                captionsVisible = false;
                pictureNumberVisible = false;
            };

            if (prefs.AutoAdvanceReview) {
                tmrAutoAdvance = new DispatcherTimer();
                tmrAutoAdvance.Interval = TimeSpan.FromSeconds(prefs.AutoAdvanceTimeSecReview);
                // On expiry it moves to the next entry, which may close the window at the end of
                // the list when repeating is off.
                tmrAutoAdvance.Tick += (s, e) => {
                    tmrAutoAdvance.Stop();
                    nextPicture();
                };
            }
        }

        void doLoaded(object sender, RoutedEventArgs e) {
            // The image area is made square at the smaller window dimension; on a 1920x1080
            // window, img gets MaxWidth and MaxHeight of 1080, and the caption strip is also 1080
            // wide to match.
            WindowUtils.setWindowSizeAndPosition(this, prefs.UseSecondMonitorForScoring);
            gridImage.Width = Height;
            img.MaxHeight = img.MaxWidth = Math.Min(ActualWidth, ActualHeight);
            bottomGridWidth = img.MaxWidth;

            // Exactly one input source is chosen here. doUnloaded repeats the same IsSetUp test so
            // that it detaches the handler that was attached.
            if (kpController.IsSetUp)
                kpController.KeypadKeyPressed += doKeyPadKeyPressed;
            else
                this.KeyUp += doKeyboardKeyPressed;                                                         // events from 2nd monitor and control windows can end up here

            // An empty list closes the window at once; otherwise showPicture would index element 0
            // of an empty list.
            if (picsForDisplay.Count == 0) {
                isClosing = true;
                Close();
            } else
                showPicture();
        }

        void doUnloaded(object sender, RoutedEventArgs e) {
            if (kpController.IsSetUp)
                kpController.KeypadKeyPressed -= doKeyPadKeyPressed;
            else
                this.KeyUp -= doKeyboardKeyPressed;
            if (tmrCaption != null) tmrCaption.Stop();         // turn off timer if user calls up another window, like settings
            if (tmrAutoAdvance != null) tmrAutoAdvance.Stop();
        }

        void showPicture() {
            // Both timers are stopped first so that a pending tick from the previous entry cannot
            // hide the new captions or skip past it.
            tmrCaption.Stop();
            if (tmrAutoAdvance != null) tmrAutoAdvance.Stop();

            var picForDisplay = picsForDisplay[currentPictureIndex];
            exifVisible = false;

            isPicture = picForDisplay.isPicture;

            if (picForDisplay.isPicture) {
                try {
                    // If reading the score data or loading the image throws, the catch block
                    // clears the image and captions, beeps, and still starts auto-advance so the
                    // slideshow keeps moving; the caption timer is not restarted there.
                    var rpsc = Utils.DeserializeFile<RemotePictureScoreCombined>(Utils.RemotePictureScorePathJson(picForDisplay.contestID, picForDisplay.picture.PictureID));
                    imgSource = PictureUtils.getBitMapImage(picForDisplay.picturePath);

                    // Build captions
                    StringBuilder sb = new StringBuilder();
                    if (prefs.ShowTitleReviewing) sb.AppendLine(picForDisplay.picture.Title);
                    if (prefs.ShowPhotographerReviewing && prefs.ShowPhotographerReviewing) sb.AppendLine(picForDisplay.picture.PhotographerFullName);
                    if (prefs.ShowOrganizationReviewing && prefs.ShowOrganizationReviewing) sb.AppendLine(picForDisplay.picture.OrgName);
                    if (prefs.ShowScoreReviewing) {
                        // The second argument is true only when KeyPadScoringValue is exactly
                        // "Average".
                        var scoreString = rpsc.calculateScoreString(prefs.KeyPadIgnoreZeros, prefs.KeyPadScoringValue == "Average");
                        sb.AppendLine(scoreString);
                    }
                    // Trim drops the newline left by the last AppendLine; the caption is empty
                    // when all Show flags are off.
                    captionLeft = sb.ToString().Trim();
                    captionRight = (picForDisplay.isPicture) ? picForDisplay.pictureNumber.ToString() + "/" + numPictures.ToString() : string.Empty;
                    Title1 = Title2 = judges = string.Empty;

                    DoubleAnimation da = new DoubleAnimation { From = 0, To = 1, Duration = TimeSpan.FromSeconds(0.3) };

                    // Caption visibility follows ShowTitleReviewing alone, even when photographer,
                    // organization or score lines were added.
                    captionsVisible = prefs.ShowTitleReviewing;
                    pictureNumberVisible = prefs.ShowPictureNumberReviewing;
                    tmrCaption.Start();
                    if (tmrAutoAdvance != null) tmrAutoAdvance.Start();
                    // Fades the image in from opacity 0 to 1 over 0.3 s.
                    img.BeginAnimation(OpacityProperty, da);

                    scores = new ObservableCollection<PictureScoreForJudge>(rpsc.Scores);
                    // True when at least one judge's Comments string is non-empty.
                    commentsAllowed = scores.Where(ss => ss.Comments.Length > 0).Count() > 0 ? true : false;
                } catch {
                    imgSource = null;
                    if (tmrAutoAdvance != null) tmrAutoAdvance.Start();
                    captionRight = captionLeft = string.Empty;

                    SystemSounds.Beep.Play();
                }
            } else {
                // For a title slide there is no image or caption. The judges line appears only
                // when the preference is on and the current contest has judges, giving "Judges: "
                // followed by that text.
                tmrCaption.Stop();
                imgSource = null;
                captionRight = captionLeft = string.Empty;

                Title1 = picForDisplay.title1;
                Title2 = picForDisplay.title2;
                judges = (prefs.ShowJudgesReviewing && !string.IsNullOrEmpty(dataService.CurrentContest.Judges)) ? "Judges: " + dataService.CurrentContest.Judges : string.Empty;
                if (tmrAutoAdvance != null) tmrAutoAdvance.Start();
            }
        }

        void nextPicture() {
            if (isClosing) return;

            // With 3 entries and index 2, the increment gives 3, which is >= 3. The window then
            // closes, or the index wraps to 0 when AutoRepeatReview is on.
            if (++currentPictureIndex >= picsForDisplay.Count) {
                if (!prefs.AutoRepeatReview) {
                    isClosing = true;
                    Close();
                    return;
                }
                currentPictureIndex = 0;
            }

            // just a check here
            if (currentPictureIndex >= 0 && currentPictureIndex < picsForDisplay.Count)
                showPicture();
        }

        void previousPicture() {
            // Going back does not wrap: at the first entry it only beeps.
            if (currentPictureIndex <= 0) {
                SystemSounds.Beep.Play();
            } else {
                if (picsForDisplay.Count > 0) {
                    if (--currentPictureIndex < picsForDisplay.Count)
                        showPicture();
                }
            }
        }

        void toggleCaptionVisibility() {
            // Stopping the caption timer keeps a manual toggle in place until the next toggle or
            // the next picture; only the parts enabled in prefs are flipped.
            tmrCaption.Stop();
            if (prefs.ShowTitleReviewing) captionsVisible = !captionsVisible;
            if (prefs.ShowPictureNumberReviewing) pictureNumberVisible = !pictureNumberVisible;
        }

        void doKeyPadKeyPressed(KeyPadController.KeypadKeyPressedEventArgs e) {
            keyPressed(e.key, e.handle);
        }

        void doKeyboardKeyPressed(object sender, KeyEventArgs e) {
            // Keyboard input passes IntPtr.Zero as its handle. That handle is only looked up when
            // the keypad controller is set up, and in that case this handler is never attached.
            keyPressed(e.Key, IntPtr.Zero);
        }

        void keyPressed(Key key, IntPtr handle) {
            if (isClosing) return;

            // When keypads are in use, only keys from the pad marked as the main keyboard act;
            // every other pad just beeps.
            if (kpController.IsSetUp && !kpController.keyPads[handle].IsMainKeyboard) {
                SystemSounds.Beep.Play();
                return;
            }

            switch (key) {
                case Key.Escape:
                    isClosing = true;
                    Close();
                    break;

                case Key.Return:
                case Key.Space:
                case Key.PageDown:   // long pole is up  - in keyboard mapping letter E
                case Key.Right: // Scorpion key 6 -|-
                case Key.Down:
                    nextPicture();
                    break;

                case Key.PageUp:   // long pole is down - keyboard mapping letter Q
                case Key.Left: // Scorpion key 4 -|-
                case Key.Up:
                    previousPicture();
                    break;

                case Key.T: // Scorpion 3
                    toggleCaptionVisibility();
                    break;

                case Key.I:
                    exifVisible = !exifVisible;
                    if (exifVisible) {
                        var ppd = picsForDisplay[currentPictureIndex];
                        if (ppd.isPicture) {
                            var metadata = Metadata.ExtractMetaData(ppd.picturePath);
                            StringBuilder sb = new StringBuilder();
                            if (metadata != null) {
                                // The block is written only if aperture, exposure time, ISO or
                                // focal length has text; ExposureBias is printed but not part of
                                // this test. With nothing written, the fallback message is shown.
                                if (metadata.Aperture.Length > 0 || metadata.ExposureTime.Length > 0 || metadata.ISO.Length > 0 || metadata.FocalLength.Length > 0) {
                                    sb.AppendLine("Aperture: " + metadata.Aperture);
                                    sb.AppendLine("Shutter Speed: " + metadata.ExposureTime);
                                    sb.AppendLine("Offset: " + metadata.ExposureBias);
                                    sb.AppendLine("Focal Length: " + metadata.FocalLength);
                                    sb.AppendLine("ISO: " + metadata.ISO);
                                }
                            }
                            ExifInfo = (sb.Length > 0) ? sb.ToString().Trim() : "Exposure info not available";
                        }
                    }
                    break;
            }
        }
    }
}
