/*
 * Edits one contest at a time through a working copy, TempContest, which is made with
 * DataUtils.DeepClone from the data service's current contest. Lists bound to the view are built
 * from that copy: class names, organization check boxes, and a count of photographers grouped by
 * how many pictures each submitted. The Loaded command registers for CurrentContestChangedMessage
 * and then calls selectContest, which rebuilds the copy and every derived list. Commands create,
 * clone, delete, clear scores or delete pictures. saveContest writes the copy and its org and
 * class selections to disk, updates the cached contest list and broadcasts ContestsChangedMessage.
 * Both the data service instance and prefs are read once, in the constructor.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DalbeLia.Model;

namespace DalbeLia.ViewModel
{
	/// <summary>
	/// This class contains properties that the main View can data bind to.
	/// </summary>
	public class ContestInfoViewModel : ViewModelBase
	{
		/// <summary>
		/// Initializes a new instance of the ContestInfoViewModel class.
		/// </summary>
		public ContestInfoViewModel()
		{
			// In design mode a sample contest is built so the designer has values to show; at run
			// time TempContest stays null until the Loaded command selects a contest.
			Model.Contest tempContest;
			if (IsInDesignModeStatic)
			{
				tempContest = new Model.Contest();
				tempContest.ContestID = Guid.NewGuid().ToString();
				tempContest.ContestName = "Design-Time Contest";
				tempContest.ContestDateNumber = Utils.DateToDateNumber(DateTime.Today.AddDays(10));
				tempContest.FinalEntryDateNumber = Utils.DateToDateNumber(DateTime.Today.AddDays(8));
				tempContest.OrgName = "Photo Clickers Photo Club";
				tempContest.Judges = "Good Judge";
				tempContest.ClassesString = "A|B|Salon";
			}
			else
			{
				tempContest = null;
			}
			_TempContest = tempContest;

			_AllClasses = null;
			_SelectedClasses = null;
			// prefs is cleared here and then filled through its property setter below, so the load
			// also raises PropertyChanged.
			_prefs = null;
			_PictureCountsPerPhotographer = null;
			_showDatesDisabledMessage = false;
			_OrgsWhoseMembersCanUploadPictures = null;
			_OrgsWhoseAdminsCanTransferContests = null;
			// Fixed text exposed through the read-only NoteReminderString property; no code here
			// changes it.
			_NoteReminderString = "Enter notes here.\nThese notes will show up on the Submit Pictures screen\non the web.";
			_validateError = string.Empty;

			// The service must be assigned before GetPrefs is called, and every command and method
			// below reads contests, orgs and classes through it.
			dataService = Model.DataService.ds;
			prefs = dataService.GetPrefs();
		}

        private readonly Model.IDataService dataService;

		#region Observable Props

		/// <summary>
		/// The <see cref="TempContest" /> property's name.
		/// </summary>
		public const string TempContestPropertyName = "TempContest";

		/// <summary>
		/// Working copy being edited; it is a separate object from the cached contest until
		/// saveContest copies it back.
		/// </summary>
		private Model.Contest _TempContest;

		/// <summary>
		/// Sets and gets the TempContest property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public Model.Contest TempContest
		{
			get { return _TempContest; }
			set
			{
				if (_TempContest != value)
				{
					RaisePropertyChanging(TempContestPropertyName);
					_TempContest = value;
					RaisePropertyChanged(TempContestPropertyName);
					// showDatesDisabledMessage is computed from TempContest.IsTimeZoneLocal, so it
					// is raised here as well; otherwise the bound message would keep its old value
					// after a contest swap.
					RaisePropertyChanged(showDatesDisabledMessagePropertyName);
				}
			}
		}

		/// <summary>
		/// The <see cref="AllClasses" /> property's name.
		/// </summary>
		public const string AllClassesPropertyName = "AllClasses";

		/// <summary>
		/// Replaced as a whole collection by loadPhotographerClassesForContest rather than changed
		/// item by item.
		/// </summary>
		private ObservableCollection<string> _AllClasses;

		/// <summary>
		/// Sets and gets the AllClasses property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public ObservableCollection<string> AllClasses
		{
			get { return _AllClasses; }
			set
			{
				if (_AllClasses != value)
				{
					RaisePropertyChanging(AllClassesPropertyName);
					_AllClasses = value;
					RaisePropertyChanged(AllClassesPropertyName);
				}
			}
		}

		/// <summary>
		/// The <see cref="SelectedClasses" /> property's name.
		/// </summary>
		public const string SelectedClassesPropertyName = "SelectedClasses";

		private ObservableCollection<string> _SelectedClasses;

		/// <summary>
		/// Sets and gets the SelectedClasses property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public ObservableCollection<string> SelectedClasses
		{
			get { return _SelectedClasses; }
			set
			{
				if (_SelectedClasses != value)
				{
					RaisePropertyChanging(SelectedClassesPropertyName);
					_SelectedClasses = value;
					RaisePropertyChanged(SelectedClassesPropertyName);
				}
			}
		}

		/// <summary>
		/// The <see cref="prefs" /> property's name.
		/// </summary>
		public const string prefsPropertyName = "prefs";

		private Model.Prefs _prefs;

		/// <summary>
		/// Sets and gets the prefs property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public Model.Prefs prefs
		{
			get { return _prefs; }
			set
			{
				if (_prefs != value)
				{
					RaisePropertyChanging(prefsPropertyName);
					_prefs = value;
					RaisePropertyChanged(prefsPropertyName);
				}
			}
		}

		/// <summary>
		/// The <see cref="PictureCountsPerPhotographer" /> property's name.
		/// </summary>
		public const string PictureCountsPerPhotographerPropertyName = "PictureCountsPerPhotographer";

		/// <summary>
		/// Each item is a pair: a picture count, and the number of photographers who submitted
		/// exactly that many pictures. It is null when no contest is selected or when counting
		/// failed.
		/// </summary>
		private ObservableCollection<intPair> _PictureCountsPerPhotographer;

		/// <summary>
		/// Sets and gets the PictureCountsPerPhotographer property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public ObservableCollection<intPair> PictureCountsPerPhotographer
		{
			get { return _PictureCountsPerPhotographer; }
			set
			{
				if (_PictureCountsPerPhotographer != value)
				{
					RaisePropertyChanging(PictureCountsPerPhotographerPropertyName);
					_PictureCountsPerPhotographer = value;
					RaisePropertyChanged(PictureCountsPerPhotographerPropertyName);
				}
			}
		}

		/// <summary>
		/// The <see cref="showDatesDisabledMessage" /> property's name.
		/// </summary>
		public const string showDatesDisabledMessagePropertyName = "showDatesDisabledMessage";

		private bool _showDatesDisabledMessage;

		/// <summary>
		/// Sets and gets the showDatesDisabledMessage property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public bool showDatesDisabledMessage
		{
			// The value read is always derived from TempContest; the backing field that the setter
			// writes does not affect what the getter returns.
			get { return (TempContest != null && !TempContest.IsTimeZoneLocal); }
			set
			{
				if (_showDatesDisabledMessage != value)
				{
					RaisePropertyChanging(showDatesDisabledMessagePropertyName);
					_showDatesDisabledMessage = value;
					RaisePropertyChanged(showDatesDisabledMessagePropertyName);
				}
			}
		}

		/// <summary>
		/// The <see cref="OrgsWhoseMembersCanUploadPictures" /> property's name.
		/// </summary>
		public const string OrgsWhoseMembersCanUploadPicturesPropertyName = "OrgsWhoseMembersCanUploadPictures";

		private ObservableCollection<SelectableOrg> _OrgsWhoseMembersCanUploadPictures;

		/// <summary>
		/// Sets and gets the OrgsWhoseMembersCanUploadPictures property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public ObservableCollection<SelectableOrg> OrgsWhoseMembersCanUploadPictures
		{
			get { return _OrgsWhoseMembersCanUploadPictures; }
			set
			{
				if (_OrgsWhoseMembersCanUploadPictures != value)
				{
					RaisePropertyChanging(OrgsWhoseMembersCanUploadPicturesPropertyName);
					_OrgsWhoseMembersCanUploadPictures = value;
					RaisePropertyChanged(OrgsWhoseMembersCanUploadPicturesPropertyName);
				}
			}
		}

		/// <summary>
		/// The <see cref="OrgsWhoseAdminsCanTransferContests" /> property's name.
		/// </summary>
		public const string OrgsWhoseAdminsCanTransferContestsPropertyName = "OrgsWhoseAdminsCanTransferContests";

		private ObservableCollection<SelectableOrg> _OrgsWhoseAdminsCanTransferContests;

		/// <summary>
		/// Sets and gets the OrgsWhoseAdminsCanTransferContests property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public ObservableCollection<SelectableOrg> OrgsWhoseAdminsCanTransferContests
		{
			get { return _OrgsWhoseAdminsCanTransferContests; }
			set
			{
				if (_OrgsWhoseAdminsCanTransferContests != value)
				{
					RaisePropertyChanging(OrgsWhoseAdminsCanTransferContestsPropertyName);
					_OrgsWhoseAdminsCanTransferContests = value;
					RaisePropertyChanged(OrgsWhoseAdminsCanTransferContestsPropertyName);
				}
			}
		}

		/// <summary>
		/// Gets the NoteReminderString property.
		/// </summary>
		public string NoteReminderString
		{
			get { return _NoteReminderString; }
		}
		private string _NoteReminderString;

		#endregion


		#region Observable Commands

		private RelayCommand _autoSetFinalEntryDate;

		/// <summary>
		/// Gets the autoSetFinalEntryDate command.
		/// </summary>
		public RelayCommand autoSetFinalEntryDate
		{
			get
			{
				// Created on first access and kept in the field, so every binding gets the same
				// command instance.
				return _autoSetFinalEntryDate
					?? (_autoSetFinalEntryDate = new RelayCommand(
					() =>
					{
						setFinalEntryDateAuto();
					}));
			}
		}

		#endregion


		#region Observable Props

		/// <summary>
		/// The <see cref="validateError" /> property's name.
		/// </summary>
		public const string validateErrorPropertyName = "validateError";

		private string _validateError;

		/// <summary>
		/// Sets and gets the validateError property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public string validateError
		{
			get
			{
				return _validateError;
			}

			set
			{
				if (_validateError != value)
				{
					RaisePropertyChanging(validateErrorPropertyName);
					_validateError = value;
					RaisePropertyChanged(validateErrorPropertyName);
				}
			}
		}

        /// <summary>
        /// Gets the Loaded command.
        /// </summary>
        public RelayCommand Loaded
        {
            get
            {
                return _Loaded
                    ?? (_Loaded = new RelayCommand(
                    () =>
                    {
						// The message content is ignored: on each message the contest is
						// reselected from dataService.CurrentContest. The direct call after it
						// fills the view for the contest already current at load time.
						Messenger.Default.Register<CurrentContestChangedMessage>(this, (msg) => selectContest(dataService.CurrentContest));
						selectContest(dataService.CurrentContest);
                    }));
            }
        }
        private RelayCommand _Loaded;

        /// <summary>
        /// Gets the Unloaded command.
        /// </summary>
        public RelayCommand Unloaded
        {
            get
            {
                return _Unloaded
                    ?? (_Unloaded = new RelayCommand(
                    () =>
                    {
						// Removes this instance's registrations for messages of type string.
						Messenger.Default.Unregister<string>(this);
                    }));
            }
        }
        private RelayCommand _Unloaded;

		#endregion


		#region Observable Commands

        /// <summary>
        /// Gets the SaveContestCommand.
        /// </summary>
        public RelayCommand SaveContestCommand
        {
            get
            {
                return _SaveContestCommand
                    ?? (_SaveContestCommand = new RelayCommand(
                    () =>
                    {
                        saveContest();
                    },
					() =>
					{
						// The check has a side effect: each time WPF requeries it, the result of
						// validateContest is stored in validateError, so the bound error text
						// refreshes. When TempContest is null or already scored, the &&
						// short-circuits, validateError is not touched and keeps its last value.
						return (TempContest != null && !TempContest.IsScored && (validateError = Contest.validateContest(TempContest)).Length == 0);
					}));
            }
        }
        private RelayCommand _SaveContestCommand;

        /// <summary>
        /// Gets the SaveAwardsCommand.
        /// </summary>
        public RelayCommand SaveAwardsCommand
        {
            get
            {
                return _SaveAwardsCommand
                    ?? (_SaveAwardsCommand = new RelayCommand(
                    () =>
                    {
                        // Same save routine with no CanExecute check, so it also runs on scored
                        // contests; saveContest still refuses to write when validation fails.
                        saveContest();
                    }));
            }
        }
        private RelayCommand _SaveAwardsCommand;

        /// <summary>
        /// Gets the CheckAllMembersWhoCanSubmitPictures.
        /// </summary>
        public RelayCommand CheckAllMembersWhoCanSubmitPictures
        {
            get
            {
                return _CheckAllMembersWhoCanSubmitPictures
                    ?? (_CheckAllMembersWhoCanSubmitPictures = new RelayCommand(
                    () =>
                    {
						// Only the IsSelected flags change here; TempContest's delimited org
						// string is updated later by MultiOrgInfoChangedCommand or by
						// getMultiOrgStuff during save.
						foreach (var oo in OrgsWhoseMembersCanUploadPictures)
						{
							oo.IsSelected = true;
						}
                    }));
            }
        }
        private RelayCommand _CheckAllMembersWhoCanSubmitPictures;


        /// <summary>
        /// Gets the ClearAllMembersWhoCanSubmitPictures.
        /// </summary>
        public RelayCommand ClearAllMembersWhoCanSubmitPictures
        {
            get
            {
                return _ClearAllMembersWhoCanSubmitPictures
                    ?? (_ClearAllMembersWhoCanSubmitPictures = new RelayCommand(
                    () =>
                    {
						foreach (var oo in OrgsWhoseMembersCanUploadPictures)
						{
							oo.IsSelected = false;
						}
                    }));
            }
        }
        private RelayCommand _ClearAllMembersWhoCanSubmitPictures;

        /// <summary>
        /// Gets the CheckAllOrgsWhoCanTransferPictures.
        /// </summary>
        public RelayCommand CheckAllOrgsWhoCanTransferPictures
        {
            get
            {
                return _CheckAllOrgsWhoCanTransferPictures
                    ?? (_CheckAllOrgsWhoCanTransferPictures = new RelayCommand(
                    () =>
                    {
                        foreach (var oo in OrgsWhoseAdminsCanTransferContests)
						{
							oo.IsSelected = true;
						}
                    }));
            }
        }
        private RelayCommand _CheckAllOrgsWhoCanTransferPictures;


        /// <summary>
        /// Gets the ClearAllOrgsWhoCanTransferPictures.
        /// </summary>
        public RelayCommand ClearAllOrgsWhoCanTransferPictures
        {
            get
            {
                return _ClearAllOrgsWhoCanTransferPictures
                    ?? (_ClearAllOrgsWhoCanTransferPictures = new RelayCommand(
                    () =>
                    {
                        foreach (var oo in OrgsWhoseAdminsCanTransferContests)
						{
							oo.IsSelected = false;
						}
                    }));
            }
        }
        private RelayCommand _ClearAllOrgsWhoCanTransferPictures;


		/// <summary>
		/// Gets the NewContestCommand.
		/// </summary>
		public RelayCommand NewContestCommand
		{
			get
			{
				return _NewContestCommand
					?? (_NewContestCommand = new RelayCommand(
					() =>
					{
						// Listeners are told the current contest is cleared before the new unsaved
						// contest replaces the working copy.
						Messenger.Default.Send<string>("CurrentContest Cleared");

						// Size limits, picture limits and award list start from prefs; Awards is
						// passed through DeepClone so that edits to the new contest's awards are
						// not made on prefs.Awards.
						TempContest = new Contest()
						{
							OrgName = dataService.CurrentOrg.OrgName,
							TimeZoneString = TimeZoneInfo.Local.ToSerializedString(),
							ClassesString = string.Empty,
							MinPictureSize = prefs.MinPictureSize,
							MaxPictureSize = prefs.MaxPictureSize,
							RecommendedPictureSize = prefs.RecommendedPictureSize,
							MaxPicturesPerPhotographer = prefs.MaxPicturesPerPhotographer,
							TotalPicturesPerPhotographerThisDate = prefs.TotalPicturesPerPhotographerThisDate,
							MaxTitleLength = prefs.MaxTitleLength,
							OrgNamesWhoseMembersCanUpload = dataService.CurrentOrg.OrgName,
							OrgNamesWhoseAdminsCanTransfer = string.Empty,
							AutoShrinkOversizePicturesOnUpload = prefs.AutoShrinkOversizePicturesOnUpload,
							Awards = DataUtils.DeepClone<ObservableCollection<Award>>(prefs.Awards)
						};

						// With ClassesString empty, SelectedClasses starts empty; the org lists
						// are filled from the current org's group.
						loadPhotographerClassesForContest(TempContest);
						setMultiOrgStuff(TempContest);
					},
					() =>
					{
						return true;
					}));
			}
		}
		private RelayCommand _NewContestCommand;

		/// <summary>
		/// Gets the CloneContestCommand.
		/// </summary>
		public RelayCommand CloneContestCommand
		{
			get
			{
				return _CloneContestCommand
					?? (_CloneContestCommand = new RelayCommand(
					() =>
					{
						// The new name is requested first; closing the dialog with an empty name
						// leaves the working copy unchanged.
						var winGetName = new WinCloneContestGetName(dataService.CurrentContest.ContestName);
						winGetName.Owner = Application.Current.MainWindow;
						winGetName.ShowDialog();
						if (!string.IsNullOrEmpty(winGetName.ContestName))
						{
							// When the name is all in one letter case, the user may accept a
							// corrected version from WinAllCapsDialog; a false or null dialog
							// result keeps the typed name.
							if (Utils.IsSingleCase(winGetName.ContestName))
							{
								var win = new WinAllCapsDialog(winGetName.ContestName);
								win.Owner = Application.Current.MainWindow;
								var stat = win.ShowDialog() ?? false;
								if (stat)
								{
									winGetName.ContestName = win.Text;
								}
							}

							// The copy includes any unsaved edits. ContestID is cleared so the
							// first save assigns a new GUID, and PictureIDs is cleared so the
							// clone has no pictures. Nothing is written to disk until the contest
							// is saved.
							var newContest = DataUtils.DeepClone<Contest>(TempContest);

							newContest.ContestID = string.Empty;
							newContest.PictureIDs = string.Empty;
							newContest.ContestName = winGetName.ContestName;
							newContest.IsScored = false;
							TempContest = newContest;
						}
					},
					() =>
					{
						// Enabled only while the working copy has the same ID as the current
						// contest; after New or Clone the IDs differ and the command is disabled.
						return (dataService.CurrentContest != null && TempContest != null && dataService.CurrentContest.ContestID == TempContest.ContestID);
					}));
			}
		}
		private RelayCommand _CloneContestCommand;

		/// <summary>
		/// Gets the DeleteContestCommand.
		/// </summary>
		public RelayCommand DeleteContestCommand
		{
			get
			{
				return _DeleteContestCommand
					?? (_DeleteContestCommand = new RelayCommand(
					() =>
					{
						// The contest is looked up in the cache by ID; when none matches, the
						// command does nothing.
						var ctst = dataService.GetContestsFromCache().Where(cc => cc.ContestID == TempContest.ContestID).FirstOrDefault();
						if (ctst != null)
						{
							if (WinPopupMessage.Show("Are you sure you want to delete contest\n" + ctst.ContestName, WinPopupButtons.YesNo, false)
								== WinPopupResult.Yes)
							{
								// After confirmation the contest is deleted from disk and removed
								// from the cache, then the working copy is cleared and listeners
								// are told the current contest is gone.
								Contest.DeleteContestOnDisk(ctst.ContestID);
								dataService.GetContestsFromCache().Remove(ctst);
								TempContest = null;
								Messenger.Default.Send<string>("CurrentContest Cleared");
							}
						}
					},
					() =>
					{
						return (dataService.CurrentContest != null && TempContest != null && dataService.CurrentContest.ContestID == TempContest.ContestID);
					}));
			}
		}
		private RelayCommand _DeleteContestCommand;

		/// <summary>
		/// Gets the ClearAllScoresCommand.
		/// </summary>
		public RelayCommand ClearAllScoresCommand
		{
			get
			{
				return _ClearAllScoresCommand
						?? (_ClearAllScoresCommand = new RelayCommand(
							() =>
							{
								if (WinPopupMessage.Show("Are you sure you want to clear all the scores\n", WinPopupButtons.YesNo, false)
									== WinPopupResult.Yes)
								{
									// PictureIDs is a '|'-separated list; empty segments are
									// skipped, so "a||b" gives a and b, and an empty string gives
									// no pictures.
									foreach (string pID in TempContest.PictureIDs.Split('|').Where(pp => pp.Length > 0))
									{
										var pic = Picture.ReadPictureFromDisk(TempContest.ContestID, pID);
										if (pic != null)
										{
											// Each picture that can be read has its Score
											// overwritten with the values of a fresh Score and is
											// saved again; pictures that fail to load are skipped.
											DataUtils.DeepCopyObject<Score, Score>(new Score(), pic.Score);
											Picture.SavePictureToDisk(pic, TempContest.ContestID);
										}
									}
									// IsScored is reset on both the working copy and the cached
									// contest, but only the cached contest is written to disk.
									TempContest.IsScored = false;

									var ctst = dataService.GetContestsFromCache().Where(cc => cc.ContestID == TempContest.ContestID).FirstOrDefault();
									ctst.IsScored = false;
									Contest.SaveContestToDisk(ctst);
								}
							},
							() => { return (dataService.CurrentContest != null && TempContest != null && dataService.CurrentContest.ContestID == TempContest.ContestID); }));
			}
		}
		private RelayCommand _ClearAllScoresCommand;


		/// <summary>
		/// Gets the DeleteAllPicturesCommand.
		/// </summary>
		public RelayCommand DeleteAllPicturesCommand
		{
			get
			{
				return _DeleteAllPicturesCommand
						?? (_DeleteAllPicturesCommand = new RelayCommand(
							() =>
							{
								if (WinPopupMessage.Show("Are you sure you want to delete all the pictures\n", WinPopupButtons.YesNo, false)
									== WinPopupResult.Yes)
								{
									foreach (string pID in TempContest.PictureIDs.Split('|').Where(pp => pp.Length > 0))
									{
										// Deletes each listed picture from disk; afterwards
										// PictureIDs is emptied on both the working copy and the
										// cached contest, and only the cached contest is saved.
										Picture.DeletePictureOnDisk(TempContest.ContestID, pID);
									}
									TempContest.IsScored = false;
									TempContest.PictureIDs = string.Empty;

									var ctst = dataService.GetContestsFromCache().Where(cc => cc.ContestID == TempContest.ContestID).FirstOrDefault();
									ctst.IsScored = false;
									ctst.PictureIDs = string.Empty;
									Contest.SaveContestToDisk(ctst);
								}
							},
							() => { return (dataService.CurrentContest != null && TempContest != null && dataService.CurrentContest.ContestID == TempContest.ContestID); }));
			}
		}
		private RelayCommand _DeleteAllPicturesCommand;

		/// <summary>
		/// Gets the MultiOrgInfoChangedCommand.
		/// </summary>
		public RelayCommand MultiOrgInfoChangedCommand
		{
			get
			{
				return _MultiOrgInfoChangedCommand
						?? (_MultiOrgInfoChangedCommand = new RelayCommand(
							() =>
							{
								if (TempContest != null)
								{
									// Flattens the checked org names back into TempContest's
									// delimited strings; this does the same work as
									// getMultiOrgStuff.
									TempContest.OrgNamesWhoseMembersCanUpload = Utils.StringCollectionToString(OrgsWhoseMembersCanUploadPictures.Where(oo => oo.IsSelected).Select(oo => oo.OrgName));
									TempContest.OrgNamesWhoseAdminsCanTransfer = Utils.StringCollectionToString(OrgsWhoseAdminsCanTransferContests.Where(oo => oo.IsSelected).Select(oo => oo.OrgName));
								}
							}));
			}
		}
		private RelayCommand _MultiOrgInfoChangedCommand;
		#endregion


		#region Methods

        /// <summary>
        /// Writes only when validation passes; a failing contest is left as it is, and its error
        /// text is already in validateError from the Save command's check.
        /// </summary>
        private void saveContest()
        {
            if (TempContest == null) return;

			// A null name becomes empty so the trim and the later checks do not fail.
			TempContest.ContestName = (TempContest.ContestName ?? string.Empty).Trim();
			if (Contest.validateContest(TempContest).Length == 0)
			{
				// Compares only the text before the first ';' of each serialized time zone. When
				// the contest uses the local zone, the entry cutoff is set to the start of the day
				// after FinalEntryDateNumber, converted to UTC: a final entry of day N gives day
				// N+1 at 00:00 local time as UTC.
				if (TempContest.TimeZoneString.Split(';')[0] == TimeZoneInfo.Local.ToSerializedString().Split(';')[0])
				{
					TempContest.FinalEntryDateTimeUtcString = Utils.DateToDateTimeString(Utils.DateNumberToDate(TempContest.FinalEntryDateNumber).AddDays(1).ToUniversalTime());
				}

				if (Utils.IsSingleCase(TempContest.ContestName))
				{
					var win = new WinAllCapsDialog(TempContest.ContestName);
					win.Owner = Application.Current.MainWindow;
					var stat = win.ShowDialog() ?? false;
					if (stat)
					{
						TempContest.ContestName = win.Text;
					}
				}

				// A contest with an empty ID (new or cloned) gets a GUID at its first save.
				if (TempContest.ContestID.Length == 0) TempContest.ContestID = Guid.NewGuid().ToString();
				TempContest.ClassesString = Utils.StringCollectionToString(SelectedClasses);
				TempContest.ContestNotes = TempContest.ContestNotes.Trim();

				// Award names found on the contest's saved pictures but missing from its award
				// list are appended. Values continue from the count of distinct existing names:
				// with Gold and Silver listed and pictures using Gold and HM, HM is added with
				// value 3.
				var oldAwards = TempContest.Awards.Select(s => s.AwardName).Distinct().ToList();
				var usedAwards = DalbeLia.Model.Picture.GetPicturesFromDisk(TempContest.ContestID).Select(s => s.Score.Award.AwardName).Distinct().ToList();
				var newAwards = usedAwards.Except(oldAwards).ToList();
				var maxAwardValue = oldAwards.Count;
				foreach (var an in newAwards)
					TempContest.Awards.Add(new Award()
					{
						AwardName = an,
						AwardValue = ++maxAwardValue
					});
				// The award list is replaced with a new collection holding the same items.
				TempContest.Awards = new ObservableCollection<Award>(TempContest.Awards);

				// Auto-shrink needs a maximum size. When it is 0, the user is warned and nothing
				// is written, though the ID, classes and awards set above stay on the working
				// copy.
				if (TempContest.AutoShrinkOversizePicturesOnUpload && TempContest.MaxPictureSize == 0)
				{
					WinPopupMessage.Show("You have \"Shrink Oversize Pictures on Upload\" checked\nbut you haven't specified the Max Picture Size to resize to.", WinPopupButtons.OK, true);
				}
				else
				{
					// Per-date limits are copied to every cached contest with the same date,
					// classes string and org, including this contest if it is cached, and each of
					// those is saved before the main save.
					foreach (var cc in dataService.GetContestsFromCache().Where(cc => cc.ContestDateNumber == TempContest.ContestDateNumber && cc.ClassesString == TempContest.ClassesString && cc.OrgName == TempContest.OrgName))
					{
						cc.TotalPicturesPerPhotographerThisDate = TempContest.TotalPicturesPerPhotographerThisDate;
						cc.MaxTitleLength = TempContest.MaxTitleLength;
						Contest.SaveContestToDisk(cc);
					}
					// The org check boxes are copied into the contest before it is written.
					getMultiOrgStuff(TempContest);
					Contest.SaveContestToDisk(TempContest);
					// A contest saved for the first time is added to the cache as a clone, so the
					// cache and the working copy stay separate objects. An existing cached contest
					// has the working copy's values copied into it in place.
					var ctst = dataService.GetContestsFromCache().Where(cc => cc.ContestID == TempContest.ContestID).FirstOrDefault();
					if (ctst == null)
						dataService.GetContestsFromCache().Add(DataUtils.DeepClone<Contest>(TempContest));
					else
						DataUtils.DeepCopyObject<Contest, Contest>(TempContest, ctst);

					// Only an existing contest that is not scored gets a random display order, and
					// it is set on the cached copy and saved again. A contest saved for the first
					// time skips this step.
					if (ctst != null && !ctst.IsScored)
					{
						Contest.SetRandomDisplayOrder(ctst);
						Contest.SaveContestToDisk(ctst);
					}

					Messenger.Default.Send<ContestsChangedMessage>(new ContestsChangedMessage(false));
				}
			}
        }

		/// <summary>
		/// Editing works on a clone, so the cached contest is changed only by saveContest. The org
		/// lists are replaced with empty collections because setMultiOrgStuff appends to them. When
		/// the contest is null, the org lists stay empty, picture counts become null, and
		/// AllClasses and SelectedClasses keep their previous values.
		/// </summary>
		private void selectContest(Contest ctst)
		{
			TempContest = ctst == null ? null : DataUtils.DeepClone<Contest>(ctst);
			loadPhotographerClassesForContest(TempContest);
			OrgsWhoseMembersCanUploadPictures = new ObservableCollection<SelectableOrg>();
			OrgsWhoseAdminsCanTransferContests = new ObservableCollection<SelectableOrg>();
			loadPictureCountsByPhotographer(TempContest);
			if (TempContest == null) return;

			setMultiOrgStuff(TempContest);
		}

		/// <summary>
		/// Lists every org whose non-empty OrgGroupName matches the group of the contest's org,
		/// sorted by name, and checks each one whose name is in the contest's stored strings. When
		/// the contest's org is not found or has no group, nothing matches: the upload list then
		/// gets only the contest's own org, and the transfer list stays empty. Items are appended,
		/// so callers pass empty collections.
		/// </summary>
		private void setMultiOrgStuff(Contest ctst)
		{
			var orgs = dataService.GetOrgsFromDisk();
			var orgGroupName = (orgs.Where(gg => gg.OrgName == ctst.OrgName).FirstOrDefault())?.OrgGroupName ?? string.Empty;
			var myOrgsWhoCanUpload = Utils.StringToCollection(ctst.OrgNamesWhoseMembersCanUpload ?? string.Empty);
			var myOrgsWhoCanTransfer = Utils.StringToCollection(ctst.OrgNamesWhoseAdminsCanTransfer ?? string.Empty);
			foreach (var cn in (orgs.Where(oo => oo.OrgGroupName.Length != 0 && oo.OrgGroupName == orgGroupName)
									.Select(oo => oo.OrgName))
									.OrderBy(oo => oo))
			{
				OrgsWhoseMembersCanUploadPictures.Add(new SelectableOrg() { OrgName = cn, IsSelected = myOrgsWhoCanUpload.Contains(cn) });
				OrgsWhoseAdminsCanTransferContests.Add(new SelectableOrg() { OrgName = cn, IsSelected = myOrgsWhoCanTransfer.Contains(cn) });
			}
			if (OrgsWhoseMembersCanUploadPictures.Count == 0)
				OrgsWhoseMembersCanUploadPictures.Add(new SelectableOrg() { OrgName = ctst.OrgName, IsSelected = myOrgsWhoCanUpload.Contains(ctst.OrgName) });
		}

		/// <summary>
		/// Inverse of setMultiOrgStuff: the checked names from each list are joined back into the
		/// contest's strings by Utils.StringCollectionToString.
		/// </summary>
		private void getMultiOrgStuff(Contest ctst)
		{
			ctst.OrgNamesWhoseMembersCanUpload = Utils.StringCollectionToString(OrgsWhoseMembersCanUploadPictures.Where(oName => oName.IsSelected).Select(oName => oName.OrgName));
			ctst.OrgNamesWhoseAdminsCanTransfer = Utils.StringCollectionToString(OrgsWhoseAdminsCanTransferContests.Where(oName => oName.IsSelected).Select(oName => oName.OrgName));
		}

		/// <summary>
		/// The parameter is used only for the null check; the selected classes are read from
		/// TempContest, which both callers pass. The available classes come from
		/// dataService.CurrentOrg, not from the contest's OrgName.
		/// </summary>
		private void loadPhotographerClassesForContest(Contest ctst)
		{
			if (ctst == null) return;

			var allClasses = new ObservableCollection<string>();
			var selClasses = new ObservableCollection<string>();
			foreach (var cn in dataService.GetPhotographerClassesFromDisk().Where(cc => cc.OrgName == dataService.CurrentOrg.OrgName).Select(cc => cc.ClassName)) allClasses.Add(cn);
			// Selected names are not checked against AllClasses, so a stored class missing from
			// the org's current classes still appears as selected.
			var ss = Utils.StringToCollection(TempContest.ClassesString);
			foreach (var cn in ss) selClasses.Add(cn);
			AllClasses = allClasses;
			SelectedClasses = selClasses;
		}

		/// <summary>
		/// Builds a histogram in two passes: first pictures per photographer name, then
		/// photographers per picture count. With Ann 3, Bob 3 and Cy 1, the first pass gives
		/// {Ann:3, Bob:3, Cy:1}, the second gives {3:2, 1:1}, and the output sorted by count is
		/// (1,1), (3,2).
		/// </summary>
		private void loadPictureCountsByPhotographer(Contest tempContest)
		{
			PictureCountsPerPhotographer = null;
			if (tempContest != null)
			{
				// Any exception is swallowed. When it happens before the collection is created the
				// property stays null; when it happens during the final loop the list is partial.
				try
				{
					var pcDict = new Dictionary<string, int>();
					foreach (var pp in Picture.GetPicturesFromDisk(tempContest.ContestID))
					{
						if (!pcDict.ContainsKey(pp.PhotographerFullName)) pcDict.Add(pp.PhotographerFullName, 0);
						pcDict[pp.PhotographerFullName]++;
					}
					var pcDict2 = new Dictionary<int, int>();
					foreach (var phg in pcDict.Keys)
					{
						var cnt = pcDict[phg];
						if (!pcDict2.ContainsKey(cnt)) pcDict2.Add(cnt, 0);
						pcDict2[cnt]++;
					}

					PictureCountsPerPhotographer = new ObservableCollection<intPair>();
					foreach (var kk in pcDict2.Keys.OrderBy(k => k)) PictureCountsPerPhotographer.Add(new intPair(kk, pcDict2[kk]));
				}
				catch {}
			}
		}

		/// <summary>
		/// Sets the final entry date to the contest date minus prefs.FinalEntryDateOffset days;
		/// with an offset of 2, it is two days before the contest. Does nothing when there is no
		/// contest.
		/// </summary>
		private void setFinalEntryDateAuto()
		{
			if (TempContest != null)
			{
				TempContest.FinalEntryDateNumber = Utils.DateToDateNumber(Utils.DateNumberToDate(TempContest.ContestDateNumber).AddDays(-prefs.FinalEntryDateOffset));
			}
		}

		#endregion

		/// <summary>
		/// One check box row in the org lists; a change to IsSelected raises PropertyChanged so the
		/// bound view updates.
		/// </summary>
		public class SelectableOrg : ObservableObject
		{
			public const string OrgNamePropertyName = "OrgName";
			public const string IsSelectedPropertyName = "IsSelected";
			private string _OrgName = string.Empty;
			private bool _IsSelected = false;

			public string OrgName
			{
				get { return _OrgName; }
				set
				{
					if (_OrgName != value)
					{
						RaisePropertyChanging(OrgNamePropertyName);
						_OrgName = value;
						RaisePropertyChanged(OrgNamePropertyName);
					}
				}
			}

			public bool IsSelected
			{
				get { return _IsSelected; }
				set
				{
					if (_IsSelected != value)
					{
						RaisePropertyChanging(IsSelectedPropertyName);
						_IsSelected = value;
						RaisePropertyChanged(IsSelectedPropertyName);
					}
				}
			}

			/// <summary>
			/// Gives text such as "Club (True)", showing the name and the selected flag.
			/// </summary>
			public override string ToString()
			{
				return OrgName + " (" + IsSelected.ToString() + ")";
			}
		}

		/// <summary>
		/// Pair of ints used by PictureCountsPerPhotographer: val1 is a picture count and val2 is
		/// the number of photographers with that count.
		/// </summary>
		public class intPair : ObservableObject
		{
			public const string val1PropertyName = "val1";
			public const string val2PropertyName = "val2";
			private int _val1 = 0;
			private int _val2 = 0;

			public intPair() { }
			/// <summary>
			/// The constructor goes through the property setters, so the values get the same change
			/// checks as later assignments.
			/// </summary>
			public intPair(int val1, int val2) { this.val1 = val1; this.val2 = val2; }

			public int val1
			{
				get { return _val1; }
				set
				{
					if (_val1 != value)
					{
						RaisePropertyChanging(val1PropertyName);
						_val1 = value;
						RaisePropertyChanged(val1PropertyName);
					}
				}
			}
			public int val2
			{
				get { return _val2; }
				set
				{
					if (_val2 != value)
					{
						RaisePropertyChanging(val2PropertyName);
						_val2 = value;
						RaisePropertyChanged(val2PropertyName);
					}
				}
			}
		}
	}
}
