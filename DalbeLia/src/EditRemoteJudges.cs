/*
 * Lets a user list, look up, create, save and delete judges held by a remote judging service, one
 * organisation at a time. Changing SelectedOrgName calls loadJudges, which fetches that
 * organisation's judges on a BackgroundWorker and replaces allJudgesThisOrg. Picking a judge
 * copies it into tmpJudge, which the form edits and which the lookup, save and delete commands
 * read. A successful save or delete reloads the list for SelectedOrgName. Each remote call is
 * wrapped in Busy and NotBusy messages, and a failed load, save or delete is reported as a
 * StatusMessage.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalbeLia.Model;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.WsJudging;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for EditRemoteJudges.xaml
	/// </summary>
	public partial class EditRemoteJudges : UserControl, IDoNotCache
	{
		/// <summary>
		/// Taken from Model.DataService.ds; it supplies the current user profile, the current org
		/// and the orgs stored on disk.
		/// </summary>
		readonly IDataService dataService;

		public ObservableCollection<string> OrgNames { get => (ObservableCollection<string>)GetValue (OrgNamesProperty); set => SetValue (OrgNamesProperty, value); }
		public static readonly DependencyProperty OrgNamesProperty = DependencyProperty.Register ("OrgNames", typeof (ObservableCollection<string>), typeof (EditRemoteJudges), new FrameworkPropertyMetadata (null));

		public string SelectedOrgName { get => (string)GetValue (SelectedOrgNameProperty); set => SetValue (SelectedOrgNameProperty, value); }
		/// <summary>
		/// Binds two-way by default, and each change runs loadJudges with the new name.
		/// </summary>
		public static readonly DependencyProperty SelectedOrgNameProperty = DependencyProperty.Register ("SelectedOrgName", typeof(string), typeof (EditRemoteJudges), new FrameworkPropertyMetadata (null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedOrgNameChanged));

		static void OnSelectedOrgNameChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((EditRemoteJudges)d).OnSelectedOrgNameChanged (e);
		}
		protected virtual void OnSelectedOrgNameChanged (DependencyPropertyChangedEventArgs e)
		{
			var newOrgName = e.NewValue as string;
			loadJudges (newOrgName);
		}

		/// <summary>
		/// A successful load replaces this collection rather than editing it; doSaveJudge also uses
		/// it for its duplicate e-mail check.
		/// </summary>
		public ObservableCollection<Judge> allJudgesThisOrg { get => (ObservableCollection<Judge>)GetValue (allJudgesThisOrgProperty); set => SetValue (allJudgesThisOrgProperty, value); }
		public static readonly DependencyProperty allJudgesThisOrgProperty = DependencyProperty.Register ("allJudgesThisOrg", typeof (ObservableCollection<Judge>), typeof (EditRemoteJudges), new FrameworkPropertyMetadata (null));

		public Judge selectedJudge { get => (Judge)GetValue (selectedJudgeProperty); set => SetValue (selectedJudgeProperty, value); }
		public static readonly DependencyProperty selectedJudgeProperty = DependencyProperty.Register ("selectedJudge", typeof (Judge), typeof (EditRemoteJudges), new FrameworkPropertyMetadata (null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnselectedJudgeChanged));
		static void OnselectedJudgeChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((EditRemoteJudges)d).OnselectedJudgeChanged (e);
		}
		/// <summary>
		/// The form edits tmpJudge, a new Judge that DataUtils.CopyObject fills from the selection,
		/// not the selected list item itself; clearing the selection clears the form.
		/// </summary>
		protected virtual void OnselectedJudgeChanged (DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue != null) {
				tmpJudge = new Judge ();
				DataUtils.CopyObject ((Judge)e.NewValue, tmpJudge);
			} else
				tmpJudge = null;
		}

		/// <summary>
		/// A null value means no judge is being edited, which disables the lookup, save and delete
		/// commands.
		/// </summary>
		public Judge tmpJudge { get => (Judge)GetValue (tmpJudgeProperty); set => SetValue (tmpJudgeProperty, value); }
		public static readonly DependencyProperty tmpJudgeProperty = DependencyProperty.Register ("tmpJudge", typeof (Judge), typeof (EditRemoteJudges), new FrameworkPropertyMetadata (null));

		public string errorText { get => (string)GetValue (errorTextProperty); set => SetValue (errorTextProperty, value); }
		public static readonly DependencyProperty errorTextProperty = DependencyProperty.Register ("errorText", typeof (string), typeof (EditRemoteJudges), new FrameworkPropertyMetadata (string.Empty));

		public EditRemoteJudges ()
		{
			dataService = Model.DataService.ds;
			InitializeComponent ();
			((FrameworkElement)this.Content).DataContext = this;

			if (dataService.CurrentUserProfile.GlobalAdmin) {
				OrgNames = new ObservableCollection<string> (dataService.GetOrgsFromDisk ().OrderBy (oo => oo.OrgName).Select (oo => oo.OrgName));
				// "All" is added after sorting so it stays first; loadJudges sends an empty string
				// to the service in its place.
				OrgNames.Insert (0, "All");
			} else
				OrgNames = new ObservableCollection<string> (new string[] { dataService.CurrentUserProfile.OrgName });

			// Unless the name is null, this fires OnSelectedOrgNameChanged and starts the first
			// load.
			SelectedOrgName = dataService.CurrentOrg.OrgName;
		}

		void loadJudges (string orgName)
		{
			// The form is cleared first; a null or empty name then returns and leaves the current
			// list as it is.
			tmpJudge = null;

			if (string.IsNullOrEmpty (orgName))
				return;

			Messenger.Default.Send (new BusyMessage (BusyMessageEnum.Busy));
			var bw = new BackgroundWorker ();
			bw.DoWork += (s, e) => {
				var orgToFind = (string)e.Argument;
				try {
					using (var client = ServiceClient.judgingClient) {
						// The worker puts either the Judge[] or the caught exception into
						// e.Result, and the completed handler tells the two apart by type.
						e.Result = client.GetJudgesByOrgName (XferKey.GenKey (), orgToFind == "All" ? string.Empty : orgToFind);
					}
				} catch (Exception e1) {
					e.Result = e1;
				}
			};
			bw.RunWorkerCompleted += (s, e) => {
				Messenger.Default.Send (new BusyMessage (BusyMessageEnum.NotBusy));

				if (e.Result is Exception)
					Messenger.Default.Send (new StatusMessage ("Can't connect to server " + ((Exception)e.Result).Message));
				else {
					allJudgesThisOrg = new ObservableCollection<Judge>((Judge[])e.Result);
					// Makes WPF re-run the CanExecute handlers once the new list is in place.
					CommandManager.InvalidateRequerySuggested ();
				}
			};
			bw.RunWorkerAsync (orgName);
		}

		private void canLookupEmail (object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = tmpJudge != null && !string.IsNullOrEmpty (tmpJudge.Email) && tmpJudge.Email.IsValidEmail ();

		private void doLookupEmail (object sender, ExecutedRoutedEventArgs eee)
		{
			Messenger.Default.Send (new BusyMessage (BusyMessageEnum.Busy));
			var bw = new BackgroundWorker ();
			bw.DoWork += (s, e) => {
				var emailToFind = (string)e.Argument;
				try {
					using (var client = ServiceClient.judgingClient) {
						// The user-profile lookup runs first, and GetJudge is tried only if it
						// returns null; if the call throws, Result stays null and the completed
						// handler only clears the busy state.
						var judge = client.GetJudgeFromUserProfilesByEmail (XferKey.GenKey (), emailToFind);
						if (judge == null) 
							judge = client.GetJudge (XferKey.GenKey (), emailToFind);
						e.Result = judge;
					}
				} catch { }
			};
			bw.RunWorkerCompleted += (s, e) => {
				Messenger.Default.Send (new BusyMessage (BusyMessageEnum.NotBusy));

				if (e.Result is Judge) {
					var judge = (Judge)e.Result;
					// Only empty fields are filled, so typed values win: a typed FirstName "Ann"
					// stays even if the lookup returns "Anna", while an empty LastName takes the
					// looked-up value, or "" if that is null.
					if (string.IsNullOrEmpty (tmpJudge.FirstName))
						tmpJudge.FirstName = judge.FirstName ?? string.Empty;

					if (string.IsNullOrEmpty (tmpJudge.LastName))
						tmpJudge.LastName = judge.LastName ?? string.Empty;

					if (string.IsNullOrEmpty (tmpJudge.Phone))
						tmpJudge.Phone = judge.Phone ?? string.Empty;

					if (string.IsNullOrEmpty (tmpJudge.CellPhone))
						tmpJudge.CellPhone = judge.CellPhone ?? string.Empty;

					if (string.IsNullOrEmpty (tmpJudge.Password))
						tmpJudge.Password = judge.Password ?? string.Empty;

					// The current org is added to the found judge's org list if it is missing, and
					// that list then replaces tmpJudge.OrgNames as a whole.
					var jorgs = judge.OrgNames.StringToArray ().ToList();
					if (!jorgs.Contains (dataService.CurrentOrg.OrgName)) {
						jorgs.Add (dataService.CurrentOrg.OrgName);
						judge.OrgNames = jorgs.ArrayToString ();
					}

					tmpJudge.OrgNames = judge.OrgNames;
				}
				CommandManager.InvalidateRequerySuggested ();
			};
			// The e-mail is passed in when the lookup starts, so the lookup searches for the value
			// present at that moment.
			bw.RunWorkerAsync (tmpJudge.Email);
		}

		private void doNew (object sender, ExecutedRoutedEventArgs e)
		{
			// A new judge is no longer the selected one, which the duplicate e-mail check leaves out.
			selectedJudge = null;
			// Every string starts empty rather than null, so the Trim calls in canSave can run,
			// and OrgNames starts as the current org alone.
			tmpJudge = new Judge () {
				Email = string.Empty, FirstName = string.Empty, LastName = string.Empty, Phone = string.Empty, CellPhone = string.Empty, OrgNames = dataService.CurrentOrg.OrgName, Password = string.Empty, LastLoginUtcTicks = 0
			};
		}

		private void canSave (object sender, CanExecuteRoutedEventArgs e)
		{
			// Names must be non-blank after trimming; the e-mail must be non-blank and pass
			// IsValidEmail.
			e.CanExecute = tmpJudge != null && tmpJudge.FirstName.Trim ().Length > 0 && tmpJudge.LastName.Trim ().Length > 0 && tmpJudge.Email.Trim ().Length > 0 && tmpJudge.Email.IsValidEmail ();
		}

		private void doSaveJudge (object sender, ExecutedRoutedEventArgs eee)
		{
			tmpJudge.Email = tmpJudge.Email.Trim ();
			tmpJudge.FirstName = tmpJudge.FirstName.Trim ();
			tmpJudge.LastName = tmpJudge.LastName.Trim ();

			// The comparison ignores case and skips the selectedJudge object itself; after doNew,
			// selectedJudge is null, so every matching entry counts.
			var similarEmail = allJudgesThisOrg?.Where (j => j != selectedJudge && j.Email.ToLower () == tmpJudge.Email.ToLower ()).FirstOrDefault ();

			if (similarEmail != null) {
				errorText = "You already have a judge with this email";
				return;
			}

			// We globally have one record for each judge, however OrgNames is a '|' separated string containing all the orgs that this judge may belong to
			var arr = tmpJudge.OrgNames.Split ('|').ToList();

			// For example, "OrgA|OrgB" saved while in OrgC becomes OrgA, OrgB and OrgC, joined
			// again by ArrayToString.
			if (!arr.Contains (dataService.CurrentOrg.OrgName))
				arr.Add (dataService.CurrentOrg.OrgName);

			tmpJudge.OrgNames = arr.ArrayToString ();

			Messenger.Default.Send (new BusyMessage (BusyMessageEnum.Busy));
			var bw = new BackgroundWorker ();
			bw.DoWork += (s, e) => {
				var judge = (Judge)e.Argument;
				try {
					using (var client = ServiceClient.judgingClient) {
						// On success e.Result stays null, so the completed handler only needs to
						// test for an exception.
						client.SaveJudge (XferKey.GenKey (), judge);
					}
				} catch (Exception e1) {
					e.Result = e1;
				}
			};
			bw.RunWorkerCompleted += (s, e) => {
				Messenger.Default.Send (new BusyMessage (BusyMessageEnum.NotBusy));
				if (e.Result is Exception)
					Messenger.Default.Send (new StatusMessage ("Can't connect to server " + ((Exception)e.Result).Message));
				else
					loadJudges (SelectedOrgName);
			};
			bw.RunWorkerAsync (tmpJudge);
		}

		/// <summary>
		/// Delete needs only an e-mail, because the service call identifies the judge by e-mail and
		/// org.
		/// </summary>
		void canDeleteJudge (object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = tmpJudge != null && tmpJudge.Email.Length > 0;

		void doDeleteJudge (object sender, ExecutedRoutedEventArgs eee)
		{
			Messenger.Default.Send (new BusyMessage (BusyMessageEnum.Busy));
			var bw = new BackgroundWorker ();
			bw.DoWork += (s, e) => {
				var judge = (Judge)e.Argument;
				try {
					using (var client = ServiceClient.judgingClient) {
						// The org sent is CurrentOrg, not SelectedOrgName, so with "All" selected
						// the judge is still removed under the current org.
						client.DeleteJudge (XferKey.GenKey (), judge.Email, dataService.CurrentOrg.OrgName);
					}
				} catch (Exception e1) {
					e.Result = e1;
				}
			};

			bw.RunWorkerCompleted += (s, e) => {
				Messenger.Default.Send (new BusyMessage (BusyMessageEnum.NotBusy));
				if (e.Result is Exception)
					Messenger.Default.Send (new StatusMessage ("Can't connect to server " + ((Exception)e.Result).Message));
				else
					loadJudges (SelectedOrgName);
			};

			// On success the list reloads for SelectedOrgName, as it does after a save.
			bw.RunWorkerAsync (tmpJudge);
		}
	}
}
