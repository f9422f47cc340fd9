/*
 * Admin panel for remote judging of the current contest, where judges score pictures through a
 * SOAP judging service. Three background jobs talk to the service: one downloads judges, contest
 * settings and all judge scores, one uploads settings and pictures, and one deletes the remote
 * contest. The download job writes the merged scores into the local picture and contest files and
 * then fills the bound properties that the XAML shows. The upload and delete jobs each end by
 * running the download again, so the screen always reflects what the server holds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using DalbeLia.Model;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Controls;
using System.Windows.Input;
using DalbeLia.WsJudging;

namespace DalbeLia {
	public partial class RemoteJudgingAdmin : UserControl, IDoNotCache {
		/// <summary>
		/// Shared data service used for the current contest, the current org and preferences; prefs
		/// is read once here and later supplies the keypad scoring options used when merging
		/// scores.
		/// </summary>
		private readonly IDataService dataService;
		private Prefs prefs = null;
		/// <summary>
		/// Contest being administered; every command's CanExecute depends on it not being null.
		/// </summary>
		public Contest currentContest {
			get => (Contest)GetValue(currentContestProperty);
			set => SetValue(currentContestProperty, value);
		}
		public static readonly DependencyProperty currentContestProperty =
			DependencyProperty.Register("currentContest", typeof(Contest), typeof(RemoteJudgingAdmin), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Server-side settings for the contest; stays null until the first download completes, and
		/// the upload and checkbox handlers edit this object in place.
		/// </summary>
		public ContestRemoteInfo currentContestRemoteInfo {
			get => (ContestRemoteInfo)GetValue(currentContestRemoteInfoProperty);
			set => SetValue(currentContestRemoteInfoProperty, value);
		}
		public static readonly DependencyProperty currentContestRemoteInfoProperty =
			DependencyProperty.Register("currentContestRemoteInfo", typeof(ContestRemoteInfo), typeof(RemoteJudgingAdmin), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Judges of the current org; each judge's assignedToContest flag is set during download
		/// and read back during upload to rebuild the assigned email list.
		/// </summary>
		public ObservableCollection<Judge> allJudgesThisOrg {
			get => (ObservableCollection<Judge>)GetValue(allJudgesThisOrgProperty);
			set => SetValue(allJudgesThisOrgProperty, value);
		}
		public static readonly DependencyProperty allJudgesThisOrgProperty =
			DependencyProperty.Register("allJudgesThisOrg", typeof(ObservableCollection<Judge>), typeof(RemoteJudgingAdmin), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Start of the judging window; the default is today until a download loads the stored
		/// ticks.
		/// </summary>
		public DateTime startDate {
			get => (DateTime)GetValue(startDateProperty);
			set => SetValue(startDateProperty, value);
		}
		public static readonly DependencyProperty startDateProperty =
			DependencyProperty.Register("startDate", typeof(DateTime), typeof(RemoteJudgingAdmin), new FrameworkPropertyMetadata(DateTime.Today));

		/// <summary>
		/// End of the judging window, stored on the server as ticks like the start date.
		/// </summary>
		public DateTime endDate {
			get => (DateTime)GetValue(endDateProperty);
			set => SetValue(endDateProperty, value);
		}
		public static readonly DependencyProperty endDateProperty =
			DependencyProperty.Register("endDate", typeof(DateTime), typeof(RemoteJudgingAdmin), new FrameworkPropertyMetadata(DateTime.Today));

		/// <summary>
		/// Shortest comment a judge may write; also used when counting which of a judge's scores
		/// count as scored.
		/// </summary>
		public int commentMinLength {
			get => (int)GetValue(commentMinLengthProperty);
			set => SetValue(commentMinLengthProperty, value);
		}
		public static readonly DependencyProperty commentMinLengthProperty =
			DependencyProperty.Register("commentMinLength", typeof(int), typeof(RemoteJudgingAdmin), new FrameworkPropertyMetadata(0));
		/// <summary>
		/// Longest comment allowed, 200 by default; a comment longer than this counts as unscored.
		/// </summary>
		public int commentMaxLength {
			get => (int)GetValue(commentMaxLengthProperty);
			set => SetValue(commentMaxLengthProperty, value);
		}
		public static readonly DependencyProperty commentMaxLengthProperty =
			DependencyProperty.Register("commentMaxLength", typeof(int), typeof(RemoteJudgingAdmin), new FrameworkPropertyMetadata(200));
		 
		/// <summary>
		/// One summary row per assigned judge with total, scored and unscored picture counts,
		/// rebuilt on each download.
		/// </summary>
		public ObservableCollection<ScoreInfo> scoresByJudge {
			get => (ObservableCollection<ScoreInfo>)GetValue(scoresByJudgeProperty);
			set => SetValue(scoresByJudgeProperty, value);
		}
		public static readonly DependencyProperty scoresByJudgeProperty =
			DependencyProperty.Register("scoresByJudge", typeof(ObservableCollection<ScoreInfo>), typeof(RemoteJudgingAdmin), new FrameworkPropertyMetadata(null));
		/// <summary>
		/// Sent to the server on upload; award names are attached only when this is set and exactly
		/// one judge is assigned.
		/// </summary>
		public bool allowJudgeToAssignAward {
			get => (bool)GetValue(allowJudgeToAssignAwardProperty);
			set => SetValue(allowJudgeToAssignAwardProperty, value);
		}
		public static readonly DependencyProperty allowJudgeToAssignAwardProperty =
			DependencyProperty.Register("allowJudgeToAssignAward", typeof(bool), typeof(RemoteJudgingAdmin), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Sent to the server on upload; defaults to true.
		/// </summary>
		public bool AllowJudgeToSeeTitles {
			get => (bool)GetValue(AllowJudgeToSeeTitlesProperty);
			set => SetValue(AllowJudgeToSeeTitlesProperty, value);
		}
		public static readonly DependencyProperty AllowJudgeToSeeTitlesProperty =
			DependencyProperty.Register("AllowJudgeToSeeTitles", typeof(bool), typeof(RemoteJudgingAdmin), new FrameworkPropertyMetadata(true));

		/// <summary>
		/// The content's DataContext is this control, so XAML bindings resolve against the
		/// dependency properties above.
		/// </summary>
		public RemoteJudgingAdmin() {
			dataService = DataService.ds;
			prefs = dataService.GetPrefs();
			InitializeComponent();
			((FrameworkElement)Content).DataContext = this;
			currentContest = dataService.CurrentContest;
			// When another part of the app switches contests, the new contest is picked up and its
			// remote data reloaded.
			Messenger.Default.Register<CurrentContestChangedMessage>(this, (msg) => {
				currentContest = dataService.CurrentContest;
				downloadFromJudges();
			});
			// The first download waits until the control is loaded; it is skipped when no contest
			// is selected yet.
			Loaded += delegate (object s, RoutedEventArgs e) {
				if (currentContest != null)
					downloadFromJudges();
			};
		}

		/// <summary>
		/// Runs on a BackgroundWorker so the UI stays responsive: DoWork fetches and merges data
		/// and writes files, and RunWorkerCompleted copies the results into the dependency
		/// properties on the UI thread.
		/// </summary>
		private void downloadFromJudges() {
			if (currentContest == null)
				return;
			Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
			BackgroundWorker w = new BackgroundWorker();
			w.WorkerReportsProgress = true;
			w.DoWork += delegate (object s, DoWorkEventArgs e) {
				// Inputs come from e.Argument because dependency properties may only be read on
				// the UI thread; this local contest is the same object that is passed in at the
				// bottom of the method.
				string orgName = ((object[])e.Argument)[0] as string;
				Contest currentContest = ((object[])e.Argument)[1] as Contest;
				string cid = currentContest.ContestID;
				try {
					using (WsJudgingSoapClient proxy = ServiceClient.judgingClient) {
						Judge[] judges = proxy.GetJudgesByOrgName(XferKey.GenKey(), orgName);
						ContestRemoteInfo contestRemoteInfo = proxy.GetContestRemoteInfo(XferKey.GenKey(), cid);
						RemotePictureScore[] rpsList = proxy.getAllScores(XferKey.GenKey(), cid);
						// All three maps are keyed by PictureID: raw scores with -2 meaning
						// disqualified, per-judge detail rows, and the first non-empty award any
						// judge gave.
						Dictionary<string, List<int>> dictScores = new Dictionary<string, List<int>>();
						Dictionary<string, RemotePictureScoreCombined> dictRPSC = new Dictionary<string, RemotePictureScoreCombined>();
						Dictionary<string, string> dictAwards = new Dictionary<string, string>();
						foreach (RemotePictureScore rps in rpsList) {
							if (!dictScores.ContainsKey(rps.PictureID))
								dictScores.Add(rps.PictureID, new List<int>());
							dictScores[rps.PictureID].Add(rps.IsDisqualified ? -2 : rps.NumericScore);

							if (!dictRPSC.ContainsKey(rps.PictureID))
								dictRPSC.Add(rps.PictureID, new RemotePictureScoreCombined() {
									ContestID = currentContest.ContestID,
									PictureID = rps.PictureID,
									Scores = new ObservableCollection<PictureScoreForJudge>()
								});
							// A judge whose email is not among the org's judges gets an empty full
							// name rather than causing an error.
							Judge judge = judges.Where(a => a.Email == rps.JudgeEmail).FirstOrDefault();
							dictRPSC[rps.PictureID].Scores.Add(new PictureScoreForJudge() {
								JudgeEmail = rps.JudgeEmail,
								JudgeFullName = judge != null ? judge.FullName : string.Empty,
								NumericScore = rps.NumericScore,
								IsDisqualified = rps.IsDisqualified,
								Comments = rps.Comments
							});

							if (rps.AwardName.Length > 0) {
								if (!dictAwards.ContainsKey(rps.PictureID))
									dictAwards.Add(rps.PictureID, rps.AwardName);
							}
						}
						// Each picture that received at least one remote score is rewritten on
						// disk, and its old local score and disqualification are cleared first so
						// a repeated download replaces values instead of adding to them.
						double[] scores = new double[0];
						foreach (string pid in dictScores.Keys) {
							Picture pict = Picture.ReadPictureFromDisk(currentContest.ContestID, pid);
							if (pict != null) {
								pict.Score.IsDisqualified = false;
								pict.Score.Scores.Clear();
								// One disqualification from any judge disqualifies the picture;
								// for example, judge scores 7 and -2 mark it disqualified and add
								// no number.
								bool anyDQ = dictScores[pid].Where(pScore => pScore == -2).Count() > 0;
								if (anyDQ) {
									pict.Score.IsDisqualified = true;
								}
								else {		// finally, insert score
									// Otherwise the combined rows are reduced to a single score
									// string according to the keypad preferences, and that string
									// is parsed and stored as the picture's only score.
									string scoreStr = dictRPSC[pid].calculateScoreString(prefs.KeyPadIgnoreZeros, prefs.KeyPadScoringValue == "Average");
									pict.Score.Scores.Add(double.Parse(scoreStr));
								}
								if (dictAwards.ContainsKey(pict.PictureID)) {
									// The award value comes from the contest's own award with the
									// same name, or 0 when the judge's name matches none.
									Award award = currentContest.Awards.Where(a => a.AwardName == dictAwards[pict.PictureID]).FirstOrDefault();            // find the judge's chosen awardname in the AwardName list
									pict.Score.Award = new Award() {
										AwardName = dictAwards[pict.PictureID],
										AwardValue = (award != null) ? award.AwardValue : 0
									};
								}
								Picture.SavePictureToDisk(pict, currentContest.ContestID);
							}
						}
						// The contest is saved here only when some picture received scores.
						if (dictScores.Count() > 0) {
							currentContest.IsScored = (scores.Length > 0 || dictAwards.Keys.Count > 0);
							Contest.SaveContestToDisk(currentContest);
						}

						// A JSON file per picture keeps every judge's score and comments; the
						// folder is created on first use.
						foreach (string pid in dictRPSC.Keys) {
							RemotePictureScoreCombined rpsc = dictRPSC[pid];
							if (!Directory.Exists(Utils.RemotePictureScoreFolderPath(rpsc.ContestID)))
								Directory.CreateDirectory(Utils.RemotePictureScoreFolderPath(rpsc.ContestID));
							string path = Utils.RemotePictureScorePathJson(rpsc.ContestID, rpsc.PictureID);
							Utils.SerializeToFile<RemotePictureScoreCombined>(rpsc, path, false);
						}

						// IsScored is then recomputed from all of the contest's pictures on disk:
						// it becomes true at the first picture whose short score string is not
						// "None".
						currentContest.IsScored = false;
						foreach (string pid in currentContest.PictureIDs.StringToArray()) {
							Picture p = Picture.ReadPictureFromDisk(currentContest.ContestID, pid);
							if (p != null) {
								if (p.Score.ToShortString() != "None") {
									currentContest.IsScored = true;
									break;
								}
							}
						}
						Contest.SaveContestToDisk(currentContest);

						Log.LogActivity("DownloadRemoteJudgingContest", currentContest.ContestName, currentContest.ContestDateNumber, currentContest.FinalEntryDateNumber, string.Empty);
						// The completed handler reads this array by position: 0 judges, 1 remote
						// info, 2 scores.
						e.Result = new object[] { judges, contestRemoteInfo, rpsList };
					}
				}
				catch (Exception ee) {
					// Any failure, including a failed connection, is passed to the completed
					// handler instead of escaping the worker.
					e.Result = ee;
				}
			};
			w.ProgressChanged += delegate (object s, ProgressChangedEventArgs e) {
				if (e.UserState is ProgressBarMessage progressFrac)
					Messenger.Default.Send(progressFrac);
			};
			// Busy state and the progress bar are cleared in both cases; on error the exception
			// and a status text are broadcast, and the properties keep their previous values.
			w.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e) {
				if (e.Result is Exception) {
					Log.LogException("downloadFromJudges error", (Exception)e.Result);
				}
				Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
				Messenger.Default.Send(new ProgressBarMessage());
				if (e.Result is Exception) {
					Messenger.Default.Send(e.Result as Exception);
					Messenger.Default.Send(new StatusMessage("Can't connect to server"));
				}
				else {
					if (e.Result is object[]) {
						allJudgesThisOrg = new ObservableCollection<Judge>((Judge[])((object[])e.Result)[0]);
						currentContestRemoteInfo = ((object[])e.Result)[1] as ContestRemoteInfo;
						RemotePictureScore[] rpsList = ((object[])e.Result)[2] as RemotePictureScore[];

						// With no server record yet, a default is built from the current contest
						// and the dates and comment limits now shown, so the lines below always
						// have an object to read.
						if (currentContestRemoteInfo == null) {   // not found, create default
							currentContestRemoteInfo = new ContestRemoteInfo() {
								ContestID = dataService.CurrentContest.ContestID,
								ContestName = dataService.CurrentContest.ContestName,
								OrgName = dataService.CurrentContest.OrgName,
								ContestDateUtcTicks = Utils.DateNumberToDate(dataService.CurrentContest.ContestDateNumber).Ticks,
								JudgingStartDateUtcTicks = startDate.Ticks,
								JudgingEndDateUtcTicks = endDate.Ticks,
								JudgeEmails = string.Empty,
								CommentMinLength = commentMinLength,
								CommentMaxLength = commentMaxLength,
								AwardNamesString = string.Empty,
								AllowJudgeToAssignAward = false,
								NumPictures = 0
							};
						}
						startDate = new DateTime(currentContestRemoteInfo.JudgingStartDateUtcTicks);
						endDate = new DateTime(currentContestRemoteInfo.JudgingEndDateUtcTicks);
						allowJudgeToAssignAward = currentContestRemoteInfo.AllowJudgeToAssignAward;
						AllowJudgeToSeeTitles = currentContestRemoteInfo.AllowJudgeToSeeTitles;
						if (currentContestRemoteInfo != null) {
							// all judges
							string[] emails = currentContestRemoteInfo.JudgeEmails.Split('|');
							foreach (Judge j in allJudgesThisOrg) {          // for each judge this Org...
								j.assignedToContest = emails.Contains(j.Email);         // assignme as necessary
							}
							commentMinLength = currentContestRemoteInfo.CommentMinLength;
							commentMaxLength = currentContestRemoteInfo.CommentMaxLength;
						}

						if (rpsList != null) {
							// scores by judge
							Dictionary<string, ScoreInfo> dict = new Dictionary<string, ScoreInfo>();
							// Summary rows are created only for assigned emails that match an org
							// judge; scores from any other email are ignored below.
							foreach (string email in currentContestRemoteInfo.JudgeEmails.Split('|')) {
								Judge j = allJudgesThisOrg.Where(a => a.Email == email).FirstOrDefault();
								if (j != null) {
									ScoreInfo x = new ScoreInfo() {
										ContestID = currentContest.ContestID,
										JudgeEmail = email,
										TotalPictureCount = 0,
										ScoredPictureCount = 0,
										UnscoredPictureCount = 0,
										JudgeFullName = j.FullName,
										LastLoginUtcTicks = j.LastLoginUtcTicks
									};
									dict.Add(email, x);
								}
							}
							foreach (ScoreInfo x in dict.Values) {
								x.TotalPictureCount = 0;
							}
							foreach (RemotePictureScore r in rpsList) {
								// A score counts as scored only if it is not disqualified, its
								// number is not -1, and its comment length lies within the limits;
								// for example, with limits 10 and 200, a 5-character comment makes
								// it unscored.
								bool scored = !r.IsDisqualified && r.NumericScore != -1 && (r.Comments.Length >= currentContestRemoteInfo.CommentMinLength && r.Comments.Length <= currentContestRemoteInfo.CommentMaxLength);
								if (dict.ContainsKey(r.JudgeEmail)) {
									ScoreInfo si = dict[r.JudgeEmail];
									si.TotalPictureCount++;
									if (scored)
										si.ScoredPictureCount++;
									else
										si.UnscoredPictureCount++;
								}
							}
							scoresByJudge = new ObservableCollection<ScoreInfo>(dict.Values);
						}
					}
					// Asks WPF to requery CanExecute so command buttons reflect the newly loaded
					// state.
					CommandManager.InvalidateRequerySuggested();
				}
			};
			w.RunWorkerAsync(new object[] { dataService.CurrentOrg.OrgName, currentContest });
		}
		/// <summary>
		/// Checkbox handler that edits the assigned email list directly; with no current contest
		/// the box is unchecked and nothing changes.
		/// </summary>
		private void doAssignToContestChanged(object sender, RoutedEventArgs eee) {
			CheckBox cb = (CheckBox)sender;
			if (dataService.CurrentContest == null)  {
				cb.IsChecked = false;
				return;
			}
			Judge j = (Judge)cb.Tag;
			// Checking adds the judge's email only when it is missing and unchecking removes it,
			// so duplicates never build up; an indeterminate box leaves the list as it was.
			List<string> listEmails = currentContestRemoteInfo.JudgeEmails.StringToArray().ToList();
			if (cb.IsChecked == true) {
				if (!listEmails.Contains(j.Email))
					listEmails.Add(j.Email);
			}
			else if (cb.IsChecked == false) {
				if (listEmails.Contains(j.Email))
					listEmails.Remove(j.Email);
			}
			currentContestRemoteInfo.JudgeEmails = ExtensionMethods.ArrayToString(listEmails);
		}

		private void canDownloadFromJudges(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = currentContest != null;
		}
		private void doDownloadFromJudges(object sender, ExecutedRoutedEventArgs e) {
			downloadFromJudges();
		}
		private void doUpdateToJudges(object sender, ExecutedRoutedEventArgs e) {
			updateToJudges();
		}
		private void canUpdateToJudges(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = currentContest != null;
		}
		/// <summary>
		/// The settings are copied from the UI into currentContestRemoteInfo on the UI thread
		/// before the worker starts, because the assignments at the end of this method run before
		/// RunWorkerAsync.
		/// </summary>
		private void updateToJudges() {
			Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
			BackgroundWorker w = new BackgroundWorker();
			w.WorkerReportsProgress = true;
			w.DoWork += delegate (object s, DoWorkEventArgs e) {
				ContestRemoteInfo info = (ContestRemoteInfo)((object[])e.Argument)[0];
				Contest currentContest = (Contest)((object[])e.Argument)[1];
				try {
					using (WsJudgingSoapClient proxy = ServiceClient.judgingClient) {
						// The settings are saved first, then only pictures that the server does
						// not list yet are uploaded.
						proxy.SaveContestRemoteInfo(XferKey.GenKey(), info);

						List<string> listPictureIDs = proxy.getRemoteJudgingPictureIDs(XferKey.GenKey(), currentContest.ContestID).ToList();
						string[] pidsToUpdate = currentContest.PictureIDs.StringToArray().Except(listPictureIDs).ToArray();
						for (int pix = 0; pix < pidsToUpdate.Count(); pix++) {
							// Progress counts from 1; for 3 pictures it reports 1 of 3, 2 of 3 and
							// 3 of 3.
							ProgressBarMessage progressFrac = new ProgressBarMessage(0, pidsToUpdate.Length, pix + 1);
							((BackgroundWorker)s).ReportProgress(0, progressFrac);
							// A failure reading or posting one picture is caught here, so the loop
							// continues with the next picture.
							try {
								Picture p = Picture.ReadPictureFromDisk(currentContest.ContestID, pidsToUpdate[pix]);

								byte[] bytes = File.ReadAllBytes(Utils.PicturePathJpg(currentContest.ContestID, p.PictureID));
								proxy.postRemoteJudgingPictureBytes(XferKey.GenKey(), currentContest.ContestID, p.PictureID, p.Title, bytes);
								listPictureIDs.Add(pidsToUpdate[pix]);
							}
							catch (Exception ee) {
								string tst = ee.Message;
							}
						}
					}
					Log.LogActivity("UploadRemoteJudgingContest", currentContest.ContestName, currentContest.ContestDateNumber, currentContest.FinalEntryDateNumber, string.Empty);
				}
				catch (Exception ee) {
					e.Result = ee;
				}
			};
			w.ProgressChanged += delegate (object s, ProgressChangedEventArgs e) {
				if (e.UserState is ProgressBarMessage progressFrac)
					Messenger.Default.Send(progressFrac);
			};
			w.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e) {
				if (e.Result is Exception) {
					Log.LogException("updateToJudges error", (Exception)e.Result);
				}
				Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
				Messenger.Default.Send(new ProgressBarMessage());
				CommandManager.InvalidateRequerySuggested();
				// The job always ends with a fresh download so counts and settings match the
				// server, even after an error.
				downloadFromJudges();
			};
			currentContestRemoteInfo.JudgingStartDateUtcTicks = startDate.Ticks;
			currentContestRemoteInfo.JudgingEndDateUtcTicks = endDate.Ticks;
			// The assigned list is rebuilt from the checkbox flags rather than from the text that
			// the checkbox handler edited.
			currentContestRemoteInfo.JudgeEmails = allJudgesThisOrg.Where(jj => jj.assignedToContest).Select(jj => jj.Email).ToArray().ArrayToString();
			currentContestRemoteInfo.CommentMinLength = commentMinLength;
			currentContestRemoteInfo.CommentMaxLength = commentMaxLength;
			currentContestRemoteInfo.AwardNamesString = string.Empty;
			// Award names are sent only for a single assigned judge with awards allowed and a
			// contest that has awards, skipping empty names; otherwise the string stays empty.
			if (currentContestRemoteInfo.JudgeEmails.StringToArray().Length == 1 && allowJudgeToAssignAward && currentContest.Awards.Count() > 0) {
				string awardNamesString = currentContest.Awards.Where(aa => aa.AwardName.Length > 0).Select(aa => aa.AwardName).ToArray().ArrayToString();
				currentContestRemoteInfo.AwardNamesString = awardNamesString;
			}
			currentContestRemoteInfo.AllowJudgeToAssignAward = allowJudgeToAssignAward;
			currentContestRemoteInfo.AllowJudgeToSeeTitles = AllowJudgeToSeeTitles;
			w.RunWorkerAsync(new object[] { currentContestRemoteInfo, currentContest });
		}

		private void doDeleteContestForJudges(object sender, ExecutedRoutedEventArgs e) {
			deleteContestForJudges();
		}
		/// <summary>
		/// Deletes the contest on the server by its ID; the data is reloaded only when the deletion
		/// succeeded.
		/// </summary>
		private void deleteContestForJudges() {
			Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
			BackgroundWorker w = new BackgroundWorker();
			w.DoWork += delegate (object s, DoWorkEventArgs e) {
				string currentContestID = (string)e.Argument;
				try {
					using (WsJudgingSoapClient proxy = ServiceClient.judgingClient) {
						proxy.deleteRemoteJudgingContest(XferKey.GenKey(), currentContestID);
					}
					Log.LogActivity("DeleteRemoteJudgingContest", dataService.CurrentContest.ContestName, dataService.CurrentContest.ContestDateNumber, dataService.CurrentContest.FinalEntryDateNumber, string.Empty);
				}
				catch (Exception ee) {
					e.Result = ee;
				}
			};
			w.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e) {
				Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));
				CommandManager.InvalidateRequerySuggested();
				if (!(e.Result is Exception)) {
					downloadFromJudges();
				}
			};
			w.RunWorkerAsync(currentContest.ContestID);
		}
	}
}
