/*
 * Runs a full-window slideshow over a list of pictures and title screens, exposing every displayed
 * value as a bindable property with change notification. The constructor reads preferences and
 * builds timers, and the Loaded handler sizes the window, hooks keyboard or keypad input and shows
 * the first entry. Navigation keys move a shared index through the list, and showPicture renders
 * whichever entry it points at. A caption timer hides captions after a delay, and an optional
 * auto-advance timer steps forward on its own. Key presses are ignored once isClosing is set, so
 * no further navigation follows a close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Media;
using System.ComponentModel;
using System.Speech.Synthesis;
using DalbeLia.Model;

namespace DalbeLia {
	/// <summary>
	/// Interaction logic for WinReviewMode.xaml
	/// </summary>
	public partial class WinReviewMode : Window, INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Each property setter below calls this only when the value actually differs, so bound
		/// controls refresh once per real change.
		/// </summary>
		protected void OnPropertyChanged(String PropertyName) {
			if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
		}

		private Prefs _prefs = null;
		private bool _captionsVisible = true;
		private bool _pictureNumberVisible = true;
		private string _ExifInfo = "EXIF Info";
		private bool _exifVisible = false;
		/// <summary>
		/// Counts only entries that are real pictures, so title screens do not inflate the
		/// "n/total" counter.
		/// </summary>
		private int _numPictures = 0;
		private BitmapImage _imgSource = null;
		private double _bottomGridWidth = 0d;
		private string _captionLeft = "Left";
		private string _captionRight = "Right";
		private string _Title1 = "Title1";
		private string _Title2 = "Title2";
		private string _judges = string.Empty;

		public Prefs prefs {
			get { return _prefs; }
			set {
				if (value != _prefs) {
					_prefs = value;
					OnPropertyChanged("prefs");
				}
			}
		}
		public bool captionsVisible {
			get { return _captionsVisible; }
			set {
				if (value != _captionsVisible) {
					_captionsVisible = value;
					OnPropertyChanged("captionsVisible");
				}
			}
		}
		public bool pictureNumberVisible {
			get { return _pictureNumberVisible; }
			set {
				if (value != _pictureNumberVisible) {
					_pictureNumberVisible = value;
					OnPropertyChanged("pictureNumberVisible");
				}
			}
		}
		public string ExifInfo {
			get { return _ExifInfo; }
			set {
				if (value != ExifInfo) {
					_ExifInfo = value;
					OnPropertyChanged("ExifInfo");
				}
			}
		}
		public bool exifVisible {
			get { return _exifVisible; }
			set {
				if (value != _exifVisible) {
					_exifVisible = value;
					OnPropertyChanged("exifVisible");
				}
			}
		}
		public int numPictures {
			get { return _numPictures; }
			set {
				if (value != _numPictures) {
					_numPictures = value;
					OnPropertyChanged("numPictures");
				}
			}
		}
		public BitmapImage imgSource {
			get { return _imgSource; }
			set {
				if (value != _imgSource) {
					_imgSource = value;
					OnPropertyChanged("imgSource");
				}
			}
		}
		public double bottomGridWidth {
			get { return _bottomGridWidth; }
			set {
				if (value != _bottomGridWidth) {
					_bottomGridWidth = value;
					OnPropertyChanged("bottomGridWidth");
				}
			}
		}


		public string captionLeft {
			get { return _captionLeft; }
			set {
				if (value != _captionLeft) {
					_captionLeft = value;
					OnPropertyChanged("captionLeft");
				}
			}
		}
		public string captionRight {
			get { return _captionRight; }
			set {
				if (value != _captionRight) {
					_captionRight = value;
					OnPropertyChanged("captionRight");
				}
			}
		}
		public string Title1 {
			get { return _Title1; }
			set {
				if (value != _Title1) {
					_Title1 = value;
					OnPropertyChanged("Title1");
				}
			}
		}
		public string Title2 {
			get { return _Title2; }
			set {
				if (value != _Title2) {
					_Title2 = value;
					OnPropertyChanged("Title2");
				}
			}
		}
		public string judges {
			get { return _judges; }
			set {
				if (value != _judges) {
					_judges = value;
					OnPropertyChanged("judges");
				}
			}
		}

		private readonly IDataService dataService;
		/// <summary>
		/// Read from the main window when the field is initialized, so the application's main
		/// window must already be a WinMainView before this window is constructed.
		/// </summary>
		private KeyPadController kpController = ((WinMainView)(Application.Current.MainWindow)).kpController;
		/// <summary>
		/// Set before every Close call so that queued key presses or timer ticks arriving during
		/// shutdown do nothing.
		/// </summary>
		private bool isClosing = false;

		DispatcherTimer tmrCaption = null;
		DispatcherTimer tmrAutoAdvance = null;

		public WinReviewMode() {
			InitializeComponent();
		}

		List<PictureForDisplay> picsForDisplay = null;
		int currentPictureIndex = -1;

		/// <summary>
		/// The service and prefs are assigned before setUpTimers because the timer intervals and
		/// the auto-advance choice are read from prefs; index 0 is set before Loaded fires
		/// showPicture.
		/// </summary>
		public WinReviewMode(Contest contest, List<PictureForDisplay> picsForDisplay) {
			this.dataService = DalbeLia.Model.DataService.ds;
			prefs = dataService.GetPrefs();
			setUpTimers();
			
			this.picsForDisplay = picsForDisplay;
			this.currentPictureIndex = 0;

			InitializeComponent();
			((FrameworkElement)this.Content).DataContext = this;

			numPictures = picsForDisplay.Where(pp => pp.isPicture).Count();

			this.Loaded += doLoaded;
			this.Unloaded += doUnloaded;
		}

		/// <summary>
		/// The caption timer always exists, while tmrAutoAdvance stays null unless auto-advance is
		/// enabled, which is why later code null-checks it. Each tick stops its own timer, and
		/// showPicture restarts it for the next entry.
		/// </summary>
		private void setUpTimers() {
			#region Caption display timer.
			tmrCaption = new DispatcherTimer();
			tmrCaption.Interval = TimeSpan.FromSeconds(prefs.CaptionDisplayTimeSecReviewing);		// Seconds.
			tmrCaption.Tick += (s, e) => { tmrCaption.Stop(); captionsVisible = false; pictureNumberVisible = false; };
			#endregion
			#region Timer to auto-advance.
			if (prefs.AutoAdvanceReview) {
				tmrAutoAdvance = new DispatcherTimer();
				tmrAutoAdvance.Interval = TimeSpan.FromSeconds(prefs.AutoAdvanceTimeSecReview);
				tmrAutoAdvance.Tick += (s, e) => { tmrAutoAdvance.Stop(); nextPicture(); };
			}
			#endregion
		}

		/// <summary>
		/// With square constraint on a 1920x1080 window, the image is capped at 1080x1080; the
		/// caption strip then matches that width or spans the whole window.
		/// </summary>
		private void doLoaded(object sender, RoutedEventArgs e) {
			WindowUtils.setWindowSizeAndPosition(this, prefs.UseSecondMonitorForScoring);
			if (prefs.ConstrainPicturesToSquareReviewing)
				img.MaxHeight = img.MaxWidth = Math.Min(ActualHeight, ActualWidth);
			bottomGridWidth = prefs.CaptionsWithinImageArea ? img.MaxWidth : ActualWidth;

			// Input comes either from the keypad controller or from window KeyUp events, never
			// both; doUnloaded detaches whichever one was attached here.
			if (kpController.IsSetUp)
				kpController.KeypadKeyPressed += doKeyPadKeyPressed;
			else
				this.KeyUp += doKeyboardKeyPressed;

			// An empty list closes the window at once, because showPicture would index past the
			// end.
			if (picsForDisplay.Count == 0) {
				isClosing = true;
				this.Close();
			}
			else
				showPicture();
		}
		private void doUnloaded(object sender, RoutedEventArgs e) {
			if (kpController.IsSetUp)
				kpController.KeypadKeyPressed -= doKeyPadKeyPressed;
			else
				this.KeyUp -= doKeyboardKeyPressed;

			if (tmrCaption != null) tmrCaption.Stop();
			if (tmrAutoAdvance != null) tmrAutoAdvance.Stop();
		}

		/// <summary>
		/// Both timers are stopped first so a tick left over from the previous entry cannot hide
		/// captions or advance early on this one.
		/// </summary>
		private void showPicture() {
			tmrCaption.Stop();
			if (tmrAutoAdvance != null) tmrAutoAdvance.Stop();

			PictureForDisplay pp = picsForDisplay[currentPictureIndex];
			exifVisible = false;

			if (pp.isPicture) {
				#region Show the picture and the caption.
				try {
					imgSource = PictureUtils.getBitMapImage(pp.picturePath);

					var sb = new StringBuilder();
					if (prefs.ShowTitleReviewing)										sb.AppendLine(pp.picture.Title);
					if (prefs.ShowPhotographerReviewing && prefs.ShowPhotographerReviewing)	sb.AppendLine(pp.picture.PhotographerFullName);
					if (prefs.ShowOrganizationReviewing && prefs.ShowOrganizationReviewing)	sb.AppendLine(pp.picture.OrgName);
					if (prefs.ShowScoreReviewing && prefs.ShowScoreReviewing) {
						var scoreString = pp.picture.Score.ToLongString();
						sb.AppendLine(scoreString);
					}
					captionLeft = sb.ToString().Trim();
					// For example, the third picture of twelve shows "3/12".
					captionRight = pp.isPicture ? pp.pictureNumber.ToString() + "/" + numPictures.ToString() : string.Empty;
					Title1 = Title2 = judges = string.Empty;

					var fadeIn = new System.Windows.Media.Animation.DoubleAnimation(0, 1, TimeSpan.FromSeconds(.3));
					captionsVisible = prefs.ShowTitleReviewing;
					pictureNumberVisible = prefs.ShowPictureNumberReviewing;

					// The timers are started only after the image loaded, so if loading throws
					// they stay stopped and this entry does not auto-advance.
					tmrCaption.Start();
					if (tmrAutoAdvance != null) tmrAutoAdvance.Start();
					this.img.BeginAnimation(Image.OpacityProperty, fadeIn);

					if (prefs.speakPictureTitlesReviewing && captionsVisible)
						speakPictureTitle(pp.picture.Title, pp.picture.PhotographerFullName, pp.picture.Score.ToLongString());
				}
				catch {
					// Any failure while loading or building captions leaves a blank entry with a
					// beep rather than ending the slideshow.
					imgSource = null;
					captionRight = captionLeft = string.Empty;
					SystemSounds.Beep.Play();
				}
				#endregion
			}
			else {
				#region Show the title screen.
				// Title screens have no captions to hide, but auto-advance still runs so an
				// unattended show moves past them.
				tmrCaption.Stop();
				imgSource = null;
				captionRight = captionLeft = string.Empty;
				Title1 = pp.title1;
				Title2 = pp.title2;
				judges =( prefs.ShowJudgesReviewing && !string.IsNullOrEmpty(dataService.CurrentContest.Judges) ) 
					? "Judges: " + dataService.CurrentContest.Judges : string.Empty;
				if (tmrAutoAdvance != null) tmrAutoAdvance.Start();
				#endregion
			}
		}

		/// <summary>
		/// With 5 entries, stepping from index 4 gives 5, which wraps to 0 under auto-repeat;
		/// otherwise the window closes.
		/// </summary>
		private void nextPicture() {
			if (isClosing) return;

			if (++currentPictureIndex >= picsForDisplay.Count) {
				if (prefs.AutoRepeatReview)	// Go back to the first picture.
					currentPictureIndex = 0;
				else {
					isClosing = true;
					this.Close();
					return;
				}
			}

			if (currentPictureIndex >= 0 && currentPictureIndex < picsForDisplay.Count) showPicture();
		}
		/// <summary>
		/// At the first entry it beeps instead of wrapping, even when auto-repeat is on.
		/// </summary>
		private void previousPicture() {
			if (currentPictureIndex <= 0) {
				SystemSounds.Beep.Play();
			} else if (picsForDisplay.Count == 0) { }
			else if (--currentPictureIndex < picsForDisplay.Count) showPicture();
		}

		/// <summary>
		/// Stopping the caption timer makes a manual toggle stick instead of being hidden again by
		/// the pending tick. Each flag flips only if its preference allows it to be shown.
		/// </summary>
		private void toggleCaptionVisibility() {
			tmrCaption.Stop();
			if (prefs.ShowTitleReviewing)
				captionsVisible = !captionsVisible;
			if (prefs.ShowPictureNumberReviewing)
				pictureNumberVisible = !pictureNumberVisible;
		}

		private void doKeyPadKeyPressed(KeyPadController.KeypadKeyPressedEventArgs e) {
			keyPressed(e.key, e.handle);
		}
		private void doKeyboardKeyPressed(object sender, KeyEventArgs e) {
			keyPressed(e.Key, IntPtr.Zero);
		}


		/// <summary>
		/// A keyboard KeyUp passes IntPtr.Zero as the handle; the keyPads lookup happens only when
		/// the keypad controller is set up.
		/// </summary>
		private void keyPressed(Key key, IntPtr handle) {
			if (isClosing) return;

			// When keypads are in use, only the device marked as the main keyboard may navigate;
			// any other pad just beeps.
			if (kpController.IsSetUp && !kpController.keyPads[handle].IsMainKeyboard) {
				SystemSounds.Beep.Play();
				return;
			}

			switch (key) {
				case Key.Escape:
					isClosing = true;
					this.Close(); break;
				case Key.Return:
				case Key.Space:
				case Key.Next:
				case Key.Right:
				case Key.Down:
					nextPicture(); break;
				case Key.Prior:
				case Key.Left:
				case Key.Up:
					previousPicture(); break;
				case Key.T:
					toggleCaptionVisibility(); break;
				case Key.I:
					exifVisible = !exifVisible;
					// Metadata is read from disk each time the panel is turned on, not cached per
					// picture.
					if (exifVisible) {
						var pp = picsForDisplay[currentPictureIndex];
						if (pp.isPicture) {
							var m = Metadata.ExtractMetaData(pp.picturePath);
							var sb = new StringBuilder();
							if (m != null) {
								// The block is written only if at least one of the four fields is
								// non-empty, so a file with no exposure data shows the fallback
								// message.
								if (m.Aperture.Length > 0 || m.ExposureTime.Length > 0 || m.ISO.Length > 0 || m.FocalLength.Length > 0) {
									sb.AppendLine("Aperture: " + m.Aperture);
									sb.AppendLine("Shutter Speed: " + m.ExposureTime);
									sb.AppendLine("Offset: " + m.ExposureBias);
									sb.AppendLine("Focal Length: " + m.FocalLength);
									sb.AppendLine("ISO: " + m.ISO);
								}
							}
							ExifInfo = sb.Length == 0 ? "Exposure info not available" : sb.ToString().Trim();
						}
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Speech runs on a BackgroundWorker because each Speak call blocks until it finishes
		/// talking. A fresh synthesizer is disposed at the end, and a score of "None" is not
		/// spoken.
		/// </summary>
		private void speakPictureTitle(string captionTitle, string photographerName, string scoreString) {
			var bw = new System.ComponentModel.BackgroundWorker();
			bw.DoWork += new DoWorkEventHandler((s, e) => {
				using (SpeechSynthesizer speaker = new SpeechSynthesizer()) {
					if (!string.IsNullOrEmpty(captionTitle))
						speaker.Speak(captionTitle);
					if (!string.IsNullOrEmpty(photographerName))
						speaker.Speak(photographerName);
					if (!string.IsNullOrEmpty(scoreString) && scoreString != "None")
						speaker.Speak(scoreString);
				}
			});
			bw.RunWorkerAsync(captionTitle);
		}
	}
}
