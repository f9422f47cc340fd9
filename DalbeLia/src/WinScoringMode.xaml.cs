using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Media;
using System.Speech.Synthesis;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using DalbeLia.WcfJson;

namespace DalbeLia {
	/// <summary>
	/// The scoring slideshow. It shows the pictures of one score group (title slides are the items
	/// with isPicture false) and scores them for pass passNumber: each judge's keypad (or the
	/// keyboard, or a network keypad) gives a number, ScoringRule combines them as the prefs say,
	/// and every change is written into the picture's Score and saved at once, so closing the
	/// window (Esc) keeps what was scored. The keys are those WinScoringHelp lists.
	/// </summary>
	public partial class WinScoringMode : Window, INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(String PropertyName) {
			if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
		}
		void set<T>(ref T field, T value, string name) {
			if (EqualityComparer<T>.Default.Equals(field, value)) return;
			field = value;
			OnPropertyChanged(name);
		}

		/// <summary>
		/// One thumbnail of the V strip.
		/// </summary>
		public class ScoringThumb : INotifyPropertyChanged {
			public event PropertyChangedEventHandler PropertyChanged;
			private BitmapSource _image = null;
			private string _label = string.Empty;
			public BitmapSource image { get { return _image; } set { _image = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("image")); } }
			public string label { get { return _label; } set { _label = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("label")); } }
			public PictureForDisplay pictureForDisplay { get; set; }
		}

		#region Bound properties
		private Prefs _prefs = null;
		private bool _captionsVisible = true;
		private bool _pictureNumberVisible = true;
		private string _ExifInfo = string.Empty;
		private bool _exifVisible = false;
		private int _numPictures = 0;
		private BitmapImage _imgSource = null;
		private string _captionLeft = string.Empty;
		private string _captionRight = string.Empty;
		private string _Title1 = string.Empty;
		private string _Title2 = string.Empty;
		private bool _scoreVisible = false;
		private string _scoreText = string.Empty;
		private string _judgesText = string.Empty;
		private string _timerText = string.Empty;
		private bool _thumbsVisible = false;
		private ObservableCollection<ScoringThumb> _thumbs = null;
		private ScoringThumb _currentThumb = null;

		public Prefs prefs { get { return _prefs; } set { set(ref _prefs, value, "prefs"); } }
		public bool captionsVisible { get { return _captionsVisible; } set { set(ref _captionsVisible, value, "captionsVisible"); } }
		public bool pictureNumberVisible { get { return _pictureNumberVisible; } set { set(ref _pictureNumberVisible, value, "pictureNumberVisible"); } }
		public string ExifInfo { get { return _ExifInfo; } set { set(ref _ExifInfo, value, "ExifInfo"); } }
		public bool exifVisible { get { return _exifVisible; } set { set(ref _exifVisible, value, "exifVisible"); } }
		public int numPictures { get { return _numPictures; } set { set(ref _numPictures, value, "numPictures"); } }
		public BitmapImage imgSource { get { return _imgSource; } set { set(ref _imgSource, value, "imgSource"); } }
		public string captionLeft { get { return _captionLeft; } set { set(ref _captionLeft, value, "captionLeft"); } }
		public string captionRight { get { return _captionRight; } set { set(ref _captionRight, value, "captionRight"); } }
		public string Title1 { get { return _Title1; } set { set(ref _Title1, value, "Title1"); } }
		public string Title2 { get { return _Title2; } set { set(ref _Title2, value, "Title2"); } }
		/// <summary>
		/// The score panel: this pass's score, the award, each judge's number and the judging timer.
		/// </summary>
		public bool scoreVisible { get { return _scoreVisible; } set { set(ref _scoreVisible, value, "scoreVisible"); } }
		public string scoreText { get { return _scoreText; } set { set(ref _scoreText, value, "scoreText"); } }
		public string judgesText { get { return _judgesText; } set { set(ref _judgesText, value, "judgesText"); } }
		public string timerText { get { return _timerText; } set { set(ref _timerText, value, "timerText"); } }
		public bool thumbsVisible { get { return _thumbsVisible; } set { set(ref _thumbsVisible, value, "thumbsVisible"); } }
		public ObservableCollection<ScoringThumb> thumbs { get { return _thumbs; } set { set(ref _thumbs, value, "thumbs"); } }
		public ScoringThumb currentThumb { get { return _currentThumb; } set { set(ref _currentThumb, value, "currentThumb"); } }
		#endregion

		const string keyboardJudge = "keyboard";

		private readonly IDataService dataService;
		private readonly KeyPadController kpController;
		private readonly List<PictureForDisplay> picsForDisplay;
		private readonly int passNumber;
		/// <summary>
		/// One rule per picture slide, kept while the window is open, so going back to a picture
		/// shows the judges' numbers given there.
		/// </summary>
		private readonly Dictionary<PictureForDisplay, ScoringRule> rules = new Dictionary<PictureForDisplay, ScoringRule>();
		private int currentPictureIndex = 0;
		private bool isClosing = false;
		/// <summary>
		/// While the help or the award dialog is open, keypad and network keys are not acted on
		/// here (Raw Input reaches this window whichever window has the focus).
		/// </summary>
		private bool dialogOpen = false;
		private bool usingKeyPads = false;
		/// <summary>
		/// The judges' keypads: every assigned pad but the main keyboard. With none, the main
		/// keyboard is the judge's as well as the operator's.
		/// </summary>
		private List<KeyPad> judgePads = new List<KeyPad>();
		/// <summary>
		/// Judge id to display name, in the order the judges are listed.
		/// </summary>
		private readonly List<KeyValuePair<string, string>> judgeNames = new List<KeyValuePair<string, string>>();
		private readonly HashSet<string> seenNetworkKeystrokes = new HashSet<string>();
		private bool networkUsageLogged = false;

		DispatcherTimer tmrCaption = null;
		DispatcherTimer tmrJudging = null;
		DateTime judgingStartedUtc = DateTime.MinValue;

		public WinScoringMode(List<PictureForDisplay> pictures, int passNumber) {
			this.dataService = DataService.ds;
			prefs = dataService.GetPrefs();
			kpController = ((WinMainView)Application.Current.MainWindow).kpController;
			this.picsForDisplay = pictures ?? new List<PictureForDisplay>();
			this.passNumber = passNumber;
			setUpTimers();

			InitializeComponent();
			((FrameworkElement)this.Content).DataContext = this;

			numPictures = picsForDisplay.Where(pp => pp.isPicture).Count();
			foreach (var pp in picsForDisplay.Where(pp => pp.isPicture))
				rules[pp] = ScoringRule.ForPrefs(pp.picture.Score, passNumber, prefs);

			if (!prefs.ShowCursorDuringScoring) Cursor = Cursors.None;

			this.Loaded += doLoaded;
			this.SizeChanged += doSizeChanged;
			this.Closed += doClosed;
		}

		private void setUpTimers() {
			// One-shot: after CaptionDisplayTimeSecScoring seconds the caption and the picture
			// number are hidden.
			tmrCaption = new DispatcherTimer();
			tmrCaption.Interval = TimeSpan.FromSeconds(prefs.CaptionDisplayTimeSecScoring);
			tmrCaption.Tick += (s, e) => { tmrCaption.Stop(); captionsVisible = false; pictureNumberVisible = false; };

			// The judging timer counts JudgingTimerTimeoutSec down on each picture and sounds when
			// the time is up; it does not advance, so no score is lost.
			if (prefs.IsJudgingTimerEnabled) {
				tmrJudging = new DispatcherTimer();
				tmrJudging.Interval = TimeSpan.FromSeconds(1);
				tmrJudging.Tick += (s, e) => showJudgingTime();
			}
		}

		private void doLoaded(object sender, RoutedEventArgs e) {
			WindowUtils.setWindowSizeAndPosition(this, prefs.UseSecondMonitorForScoring);
			if (prefs.CaptionsWithinImageArea) {
				bottomGrid.HorizontalAlignment = HorizontalAlignment.Center;
				bottomGrid.SetBinding(FrameworkElement.WidthProperty, new Binding("ActualWidth") { Source = img });
			}

			// Input from the keypads when they are set up, otherwise from the keyboard; doClosed
			// takes the same branch to unsubscribe.
			usingKeyPads = kpController != null && kpController.IsSetUp;
			if (usingKeyPads) {
				judgePads = kpController.keyPads.Where(k => k.IsEnabled && !k.IsIgnored && !k.IsMainKeyboard).ToList();
				foreach (var k in judgePads) addJudge(padJudge(k), k.DeviceName);
				kpController.KeypadKeyPressed += doKeyPadKeyPressed;
			}
			else {
				this.KeyDown += doKeyboardKeyDown;
				Keyboard.Focus(this);
			}
			if (judgePads.Count == 0) addJudge(keyboardJudge, "Keyboard");

			Messenger.Default.Register<NetworkKeystrokeMessage>(this, doNetworkKeystroke);
			// Started after the first slide is up: start() asks the server for its refresh interval.
			Dispatcher.BeginInvoke(new Action(startNetworkKeystrokes), DispatcherPriority.Background);

			if (picsForDisplay.Count == 0) {
				isClosing = true;
				this.Close();
			}
			else
				showPicture();
		}

		private void doSizeChanged(object sender, SizeChangedEventArgs e) {
			if (prefs.ConstrainPicturesToSquareScoring)
				img.MaxHeight = img.MaxWidth = Math.Min(ActualHeight, ActualWidth);
		}

		private void doClosed(object sender, EventArgs e) {
			isClosing = true;
			if (usingKeyPads)
				kpController.KeypadKeyPressed -= doKeyPadKeyPressed;
			else
				this.KeyDown -= doKeyboardKeyDown;
			Messenger.Default.Unregister<NetworkKeystrokeMessage>(this);
			NetworkKeystrokeUtils.stop();

			if (tmrCaption != null) tmrCaption.Stop();
			if (tmrJudging != null) tmrJudging.Stop();
		}

		private void startNetworkKeystrokes() {
			if (isClosing) return;
			try {
				NetworkKeystrokeUtils.start();
			}
			catch {
				// No server: scoring goes on without network keypads. stop() clears the running
				// flag start() had set.
				NetworkKeystrokeUtils.stop();
			}
		}

		#region Slides
		private PictureForDisplay current { get { return picsForDisplay[currentPictureIndex]; } }

		private void showPicture() {
			tmrCaption.Stop();
			if (tmrJudging != null) tmrJudging.Stop();

			PictureForDisplay pp = current;
			exifVisible = false;

			if (pp.isPicture) {
				try {
					imgSource = PictureUtils.getBitMapImage(pp.picturePath);
					var fadeIn = new System.Windows.Media.Animation.DoubleAnimation(0, 1, TimeSpan.FromSeconds(.3));
					this.img.BeginAnimation(Image.OpacityProperty, fadeIn);
				}
				catch {
					imgSource = null;
					SystemSounds.Beep.Play();
				}
				// Only the title and the number are shown while scoring: judges do not see who
				// took the picture.
				captionLeft = prefs.ShowTitleScoring ? pp.picture.Title : string.Empty;
				captionRight = pp.pictureNumber.ToString() + "/" + numPictures.ToString();
				Title1 = Title2 = string.Empty;
				captionsVisible = prefs.ShowTitleScoring;
				pictureNumberVisible = prefs.ShowPictureNumberScoring;
				tmrCaption.Start();

				scoreVisible = true;
				showScore();
				if (tmrJudging != null) {
					judgingStartedUtc = DateTime.UtcNow;
					showJudgingTime();
					tmrJudging.Start();
				}
				else
					timerText = string.Empty;

				// Speech follows caption visibility, so turning titles off also silences it.
				if (prefs.speakPictureTitlesScoring && captionsVisible)
					speakPictureTitle(pp.picture.Title);
			}
			else {
				imgSource = null;
				captionRight = captionLeft = string.Empty;
				Title1 = pp.title1;
				Title2 = pp.title2;
				scoreVisible = false;
				timerText = string.Empty;
			}

			if (thumbs != null) {
				currentThumb = thumbs.FirstOrDefault(t => t.pictureForDisplay == pp);
				if (currentThumb != null) lbThumbs.ScrollIntoView(currentThumb);
			}
		}

		/// <summary>
		/// What is typed but not entered on the picture being left is dropped.
		/// </summary>
		private void leavePicture() {
			ScoringRule rule;
			if (rules.TryGetValue(current, out rule)) rule.EndVisit();
		}

		private void nextPicture() {
			if (isClosing) return;
			leavePicture();
			// Past the last slide the pass is over and the window closes.
			if (currentPictureIndex + 1 >= picsForDisplay.Count) {
				isClosing = true;
				this.Close();
				return;
			}
			currentPictureIndex++;
			showPicture();
		}

		private void previousPicture() {
			if (currentPictureIndex <= 0) {
				SystemSounds.Beep.Play();
				return;
			}
			leavePicture();
			currentPictureIndex--;
			showPicture();
		}

		private void toggleCaptionVisibility() {
			// Stopping the timer keeps the toggled state until the next slide.
			tmrCaption.Stop();
			if (prefs.ShowTitleScoring)
				captionsVisible = !captionsVisible;
			if (prefs.ShowPictureNumberScoring)
				pictureNumberVisible = !pictureNumberVisible;
		}

		private void toggleExif() {
			exifVisible = !exifVisible;
			if (!exifVisible) return;
			var pp = current;
			if (!pp.isPicture) {
				ExifInfo = "Exposure info not available";
				return;
			}
			var sb = new StringBuilder();
			try {
				var m = Metadata.ExtractMetaData(pp.picturePath);
				if (m != null && (m.Aperture.Length > 0 || m.ExposureTime.Length > 0 || m.ISO.Length > 0 || m.FocalLength.Length > 0)) {
					sb.AppendLine("Aperture: " + m.Aperture);
					sb.AppendLine("Shutter Speed: " + m.ExposureTime);
					sb.AppendLine("Offset: " + m.ExposureBias);
					sb.AppendLine("Focal Length: " + m.FocalLength);
					sb.AppendLine("ISO: " + m.ISO);
				}
			}
			catch { }
			ExifInfo = sb.Length == 0 ? "Exposure info not available" : sb.ToString().Trim();
		}

		/// <summary>
		/// The strip is made on first use; the thumbnails are decoded small in the background.
		/// </summary>
		private void toggleThumbs() {
			thumbsVisible = !thumbsVisible;
			if (thumbsVisible && thumbs == null) {
				thumbs = new ObservableCollection<ScoringThumb>(picsForDisplay.Where(pp => pp.isPicture).Select(pp => new ScoringThumb { pictureForDisplay = pp, label = thumbLabel(pp) }));
				foreach (var t in thumbs.ToList()) {
					var thumb = t;
					string path = thumb.pictureForDisplay.picturePath;
					Task.Run(() => {
						try {
							var bi = new BitmapImage();
							using (var fs = File.OpenRead(path)) {
								bi.BeginInit();
								bi.CacheOption = BitmapCacheOption.OnLoad;
								bi.DecodePixelHeight = 120;
								bi.StreamSource = fs;
								bi.EndInit();
							}
							bi.Freeze();
							Dispatcher.BeginInvoke(new Action(() => thumb.image = bi));
						}
						catch { }
					});
				}
			}
			if (thumbsVisible && thumbs != null) {
				currentThumb = thumbs.FirstOrDefault(t => t.pictureForDisplay == current);
				if (currentThumb != null) lbThumbs.ScrollIntoView(currentThumb);
			}
		}

		private string thumbLabel(PictureForDisplay pp) {
			return pp.pictureNumber.ToString() + ": " + pp.picture.Score.ToShortString();
		}

		private void showJudgingTime() {
			double left = prefs.JudgingTimerTimeoutSec - (DateTime.UtcNow - judgingStartedUtc).TotalSeconds;
			if (left <= 0) {
				tmrJudging.Stop();
				timerText = "Time";
				SystemSounds.Exclamation.Play();
			}
			else
				timerText = TimeSpan.FromSeconds(Math.Ceiling(left)).ToString(@"m\:ss");
		}
		#endregion

		#region Scores
		private static string padJudge(KeyPad k) {
			return "pad:" + k.handle.ToString();
		}

		private void addJudge(string id, string name) {
			if (!judgeNames.Any(j => j.Key == id)) judgeNames.Add(new KeyValuePair<string, string>(id, name));
		}

		/// <summary>
		/// The pass's score (or Disqualified), the award, and each judge's number, which
		/// HideIndividualJudgesKeypadScores reduces to whether the judge has scored.
		/// </summary>
		private void showScore() {
			var pp = current;
			ScoringRule rule;
			if (!pp.isPicture || !rules.TryGetValue(pp, out rule)) return;

			var sb = new StringBuilder();
			sb.Append("Pass " + (rule.Pass + 1).ToString() + ": ");
			if (rule.IsDisqualified)
				sb.Append("Disqualified");
			else {
				double? c = rule.Combined;
				sb.Append(c.HasValue ? c.Value.ToString("0.##") : "-");
			}
			if (rule.AwardName.Length > 0) sb.Append("\n" + rule.AwardName);
			scoreText = sb.ToString();

			// A lone keyboard judge needs no list.
			if (judgeNames.Count == 1 && judgeNames[0].Key == keyboardJudge) {
				judgesText = string.Empty;
				return;
			}
			var jb = new StringBuilder();
			foreach (var j in judgeNames) {
				var entry = rule.Entry(j.Key);
				string value;
				if (prefs.HideIndividualJudgesKeypadScores)
					value = entry.Score.HasValue ? "scored" : "-";
				else {
					value = entry.Score.HasValue ? entry.Score.Value.ToString() : "-";
					if (prefs.KeypadRequireEnter && entry.Typed.Length > 0 && j.Key != keyboardJudge) value += "  (" + entry.Typed + ")";
				}
				jb.AppendLine(j.Value + ": " + value);
			}
			judgesText = jb.ToString().Trim();
		}

		/// <summary>
		/// Writes the rule's result into the picture and saves it.
		/// </summary>
		private void saveCurrent(ScoringRule rule) {
			var pp = current;
			rule.ApplyTo(pp.picture.Score);
			try {
				string contestID = !string.IsNullOrEmpty(pp.contestID) ? pp.contestID : dataService.CurrentContest.ContestID;
				Picture.SavePictureToDisk(pp.picture, contestID);
			}
			catch (Exception ex) {
				SystemSounds.Hand.Play();
				Messenger.Default.Send<Exception>(ex);
			}
			if (thumbs != null) {
				var t = thumbs.FirstOrDefault(tt => tt.pictureForDisplay == pp);
				if (t != null) t.label = thumbLabel(pp);
			}
		}

		/// <summary>
		/// A judge's key: a digit, Backspace or Enter (ScoringRule's chars).
		/// </summary>
		private void judgeKey(string judge, char key, bool requireEnter) {
			ScoringRule rule;
			if (!current.isPicture || !rules.TryGetValue(current, out rule)) {
				SystemSounds.Beep.Play();
				return;
			}
			if (rule.Key(judge, key, requireEnter)) saveCurrent(rule);
			showScore();
		}

		private void disqualify() {
			ScoringRule rule;
			if (!current.isPicture || !rules.TryGetValue(current, out rule)) {
				SystemSounds.Beep.Play();
				return;
			}
			// D again takes the disqualification back.
			rule.ToggleDisqualified();
			saveCurrent(rule);
			showScore();
		}

		private void assignAward() {
			ScoringRule rule;
			Contest contest = dataService.CurrentContest;
			if (!current.isPicture || !rules.TryGetValue(current, out rule) || contest == null || contest.Awards == null || contest.Awards.Count == 0) {
				SystemSounds.Beep.Play();
				return;
			}
			var awardNames = new ObservableCollection<string>(contest.Awards.OrderBy(aa => aa.AwardValue).Select(aa => aa.AwardName));
			var dlg = new WinAssignAward(awardNames, current.picture.Score.ToNumericString());
			dlg.Owner = this;
			dlg.Cursor = Cursors.Arrow;
			bool? ok;
			dialogOpen = true;
			try { ok = dlg.ShowDialog(); }
			finally { dialogOpen = false; }

			if (ok == true && !string.IsNullOrEmpty(dlg.selectedAwardName)) {
				var award = contest.Awards.Where(aa => aa.AwardName == dlg.selectedAwardName).FirstOrDefault();
				if (award != null) {
					rule.SetAward(award.AwardName, award.AwardValue);
					saveCurrent(rule);
					showScore();
				}
			}
		}

		private void showHelp() {
			var w = new WinScoringHelp();
			w.Owner = this;
			w.Cursor = Cursors.Arrow;
			dialogOpen = true;
			try { w.ShowDialog(); }
			finally { dialogOpen = false; }
		}
		#endregion

		#region Keys
		/// <summary>
		/// Digits of both the number row and the keypad, Backspace, and (for judges who must
		/// confirm) Enter, as ScoringRule's chars; null for any other key.
		/// </summary>
		private static char? judgeChar(Key key, bool withEnter) {
			if (key >= Key.D0 && key <= Key.D9) return (char)('0' + (key - Key.D0));
			if (key >= Key.NumPad0 && key <= Key.NumPad9) return (char)('0' + (key - Key.NumPad0));
			if (key == Key.Back) return ScoringRule.BackspaceKey;
			if (withEnter && key == Key.Return) return ScoringRule.EnterKey;
			return null;
		}

		private static bool isDigit(Key key) {
			return (key >= Key.D0 && key <= Key.D9) || (key >= Key.NumPad0 && key <= Key.NumPad9);
		}

		/// <summary>
		/// Without keypads the keyboard is both the judge's (digits, Backspace) and the operator's.
		/// </summary>
		private void doKeyboardKeyDown(object sender, KeyEventArgs e) {
			// Alt combinations (Alt+F4) are left to the system.
			if (isClosing || dialogOpen || e.Key == Key.System) return;
			e.Handled = true;
			char? c = judgeChar(e.Key, false);
			if (c.HasValue)
				judgeKey(keyboardJudge, c.Value, false);
			else
				operatorKey(e.Key);
		}

		/// <summary>
		/// Raw Input arrives inside the main window's message hook, so the key is handled after it
		/// returns; keys that come while a dialog is open are dropped.
		/// </summary>
		private void doKeyPadKeyPressed(KeyPadController.KeypadKeyPressedEventArgs e) {
			if (isClosing || dialogOpen) return;
			Key key = e.key;
			IntPtr handle = e.handle;
			Dispatcher.BeginInvoke(new Action(() => keyPadKey(key, handle)));
		}

		private void keyPadKey(Key key, IntPtr handle) {
			if (isClosing || dialogOpen) return;
			// Injected input (NumLock.SetNumLock) has no device.
			if (handle == IntPtr.Zero) return;
			// Looked up by handle only: an ignored pad is no longer in keyPads and must not fall
			// back to the main keyboard as the collection's indexer does.
			KeyPad pad = kpController.keyPads.Where(k => k.handle == handle).FirstOrDefault();
			if (pad == null || pad.IsIgnored || !pad.IsEnabled) return;

			if (pad.IsMainKeyboard) {
				if (judgePads.Count == 0) {
					char? kc = judgeChar(key, false);
					if (kc.HasValue) {
						judgeKey(keyboardJudge, kc.Value, false);
						return;
					}
				}
				else if (isDigit(key)) {
					// The judges score on their keypads.
					SystemSounds.Beep.Play();
					return;
				}
				operatorKey(key);
				return;
			}

			// A judge's keypad only scores.
			char? c = judgeChar(key, true);
			if (c.HasValue) judgeKey(padJudge(pad), c.Value, prefs.KeypadRequireEnter);
		}

		/// <summary>
		/// Keystrokes polled from the network keystroke service, each session one judge. When
		/// NetworkKeystrokeUtils.NetworkKeystrokeUsers is set, only its accepted users count.
		/// </summary>
		private void doNetworkKeystroke(NetworkKeystrokeMessage msg) {
			if (isClosing || msg == null || msg.keystroke == null) return;
			var ks = msg.keystroke;
			string session = ks.SessionID ?? string.Empty;
			// The same keystroke may come in two polls.
			if (!seenNetworkKeystrokes.Add(session + "|" + ks.TimeStampUtcTics.ToString())) return;

			string name = null;
			var users = NetworkKeystrokeUtils.NetworkKeystrokeUsers;
			if (users != null && users.Length > 0) {
				var user = users.Where(u => u.SessionID == session && u.isAccepted).FirstOrDefault();
				if (user == null) return;
				name = !string.IsNullOrEmpty(user.JudgeName) ? user.JudgeName : "Judge " + user.JudgeNumber.ToString();
			}
			string id = "net:" + session;
			if (name == null) name = "Network keypad " + (judgeNames.Count(j => j.Key.StartsWith("net:")) + 1).ToString();
			addJudge(id, name);
			logNetworkKeypadUsage();

			if (dialogOpen) return;
			foreach (char c in ScoringRule.KeysFromText(ks.Keystroke))
				judgeKey(id, c, prefs.KeypadRequireEnter);
		}

		/// <summary>
		/// Once per window, when the first network keystroke comes; a failure is dropped.
		/// </summary>
		private void logNetworkKeypadUsage() {
			if (networkUsageLogged) return;
			networkUsageLogged = true;
			string orgName = dataService.CurrentOrg != null ? dataService.CurrentOrg.OrgName
				: dataService.CurrentUserProfile != null ? dataService.CurrentUserProfile.OrgName : string.Empty;
			var log = new NetworkKeypadUsageLog { NetworkKeypadUsageLogID = Guid.NewGuid().ToString(), OrgName = orgName };
			var ds = dataService;
			Task.Run(() => {
				try { ds.logNetworkKeypadUsage(log); }
				catch { }
			});
		}

		private void operatorKey(Key key) {
			if (isClosing) return;
			switch (key) {
				case Key.Escape:
					isClosing = true;
					this.Close(); break;
				case Key.H:
					showHelp(); break;
				case Key.A:
					assignAward(); break;
				case Key.D:
					disqualify(); break;
				case Key.T:
					toggleCaptionVisibility(); break;
				case Key.I:
					toggleExif(); break;
				case Key.V:
					toggleThumbs(); break;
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
				default:
					break;
			}
		}
		#endregion

		private void speakPictureTitle(string title) {
			if (string.IsNullOrEmpty(title)) return;
			// Speak blocks until it finishes, so it runs off the UI thread.
			var bw = new BackgroundWorker();
			bw.DoWork += (s, e) => {
				try {
					using (SpeechSynthesizer speaker = new SpeechSynthesizer())
						speaker.Speak(title);
				}
				catch { }
			};
			bw.RunWorkerAsync();
		}
	}
}
