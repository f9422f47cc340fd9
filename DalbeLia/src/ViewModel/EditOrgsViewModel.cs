/*
 * Runs an admin screen for organizations: it loads the organization list from the server and user
 * profiles from disk, lets the user edit a deep-cloned working copy, and saves or deletes
 * organizations through the shared data service. The constructor starts the load on a background
 * task. Choosing SelectedOrg clones it into TempOrg, which drives the admin list, the name-edit
 * flag and the gallery picture count. Commands act only on TempOrg. Save, delete and gallery
 * operations run on BackgroundWorker instances and update Orgs in their completion handlers.
 * Longer operations are bracketed by Busy and NotBusy messages on the default Messenger.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DalbeLia.Model;
using DalbeLia.WcfJson;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace DalbeLia.ViewModel
{
    /// <summary>
    /// Each public property has a matching PropertyName constant, and its setter raises
    /// PropertyChanging and PropertyChanged only when the new value differs from the old one.
    /// </summary>
    public class EditOrgsViewModel : ViewModelBase
    {
        /// <summary>
        /// Taken from DataService.ds in the constructor and used for every server and disk
        /// operation below.
        /// </summary>
        private readonly IDataService dataService;

        #region private members
        /// <summary>
        /// Stays null until the background load finishes, and setOrgAdmins does nothing while it is
        /// null.
        /// </summary>
        private List<UserProfile> UserProfiles = null;
        private ObservableCollection<Organization> _Orgs = null;
        private Organization _SelectedOrg = null;
        private ObservableCollection<UserProfile> _OrgAdmins = null;
        /// <summary>
        /// The working copy that the UI edits. Changes reach the matching entry in Orgs only when
        /// SaveOrg copies them back.
        /// </summary>
        private Organization _TempOrg = null;
        private ObservableCollection<string> _OrgGroupNames = null;
        private bool _CanEditOrgName = false;
        private int _nOrgsTotal = 0;
        /// <summary>
        /// Counts non-demo organizations whose expiration is after today. It is computed only
        /// during the initial load.
        /// </summary>
        private int _nOrgsActive = 0;
        private int _nGalleryPicsOnServer = 0;
        #endregion

        #region public members
        public const string OrgsPropertyName = "Orgs";
        public const string SelectedOrgPropertyName = "SelectedOrg";
        public const string OrgAdminsPropertyName = "OrgAdmins";
        public const string TempOrgPropertyName = "TempOrg";
        public const string OrgGroupNamesPropertyName = "OrgGroupNames";
        public const string CanEditOrgNamePropertyName = "CanEditOrgName";
        public const string nOrgsTotalPropertyName = "nOrgsTotal";
        public const string nOrgsActivePropertyName = "nOrgsActive";
        public const string nGalleryPicsOnServerPropertyName = "nGalleryPicsOnServer";

        public ObservableCollection<Organization> Orgs
        {
            get { return _Orgs; }
            set
            {
                // This is a reference comparison, so replacing the collection notifies the UI but
                // adding to or removing from it does not go through here.
                if (_Orgs != value)
                {
                    RaisePropertyChanging(OrgsPropertyName);
                    _Orgs = value;
                    RaisePropertyChanged(OrgsPropertyName);
                }
            }
        }

        public Organization SelectedOrg
        {
            get { return _SelectedOrg; }
            set
            {
                if (_SelectedOrg != value)
                {
                    RaisePropertyChanging(SelectedOrgPropertyName);
                    _SelectedOrg = value;
                    RaisePropertyChanged(SelectedOrgPropertyName);

                    // TempOrg is assigned twice here, and each assignment goes through the TempOrg
                    // setter, which raises notifications and recomputes OrgAdmins.
                    TempOrg = new Organization();
                    // The org is deep-cloned so that edits to TempOrg leave the listed instance
                    // untouched until a save copies them back.
                    TempOrg = value == null ? null : DataUtils.DeepClone<Organization>(value);

                    // The name is editable only for an org with an empty name. For example,
                    // selecting an existing org named "X" gives false, and a null selection also
                    // gives false.
                    CanEditOrgName = TempOrg == null ? false : (TempOrg.OrgName.Length == 0);

                    setOrgAdmins(value);
                    // Resets the picture count to 0 and then fetches the real count
                    // asynchronously.
                    getNumberOfGalleryPicsOnServer(value);
                }
            }
        }

        public ObservableCollection<UserProfile> OrgAdmins
        {
            get { return _OrgAdmins; }
            set
            {
                if (_OrgAdmins != value)
                {
                    RaisePropertyChanging(OrgAdminsPropertyName);
                    _OrgAdmins = value;
                    RaisePropertyChanged(OrgAdminsPropertyName);
                }
            }
        }

        public Organization TempOrg
        {
            get { return _TempOrg; }
            set
            {
                if (_TempOrg != value)
                {
                    RaisePropertyChanging(TempOrgPropertyName);
                    _TempOrg = value;
                    RaisePropertyChanged(TempOrgPropertyName);

                    // Keeps the admin list in step with the working copy. Assigning a new
                    // Organization filters admins by that new object's name.
                    setOrgAdmins(_TempOrg);
                }
            }
        }

        public ObservableCollection<string> OrgGroupNames
        {
            get { return _OrgGroupNames; }
            set
            {
                if (_OrgGroupNames != value)
                {
                    RaisePropertyChanging(OrgGroupNamesPropertyName);
                    _OrgGroupNames = value;
                    RaisePropertyChanged(OrgGroupNamesPropertyName);
                }
            }
        }

        public bool CanEditOrgName
        {
            get { return _CanEditOrgName; }
            set
            {
                if (_CanEditOrgName != value)
                {
                    RaisePropertyChanging(CanEditOrgNamePropertyName);
                    _CanEditOrgName = value;
                    RaisePropertyChanged(CanEditOrgNamePropertyName);
                }
            }
        }

        public int nOrgsTotal
        {
            get { return _nOrgsTotal; }
            set
            {
                if (_nOrgsTotal != value)
                {
                    RaisePropertyChanging(nOrgsTotalPropertyName);
                    _nOrgsTotal = value;
                    RaisePropertyChanged(nOrgsTotalPropertyName);
                }
            }
        }

        public int nOrgsActive
        {
            get { return _nOrgsActive; }
            set
            {
                if (_nOrgsActive != value)
                {
                    RaisePropertyChanging(nOrgsActivePropertyName);
                    _nOrgsActive = value;
                    RaisePropertyChanged(nOrgsActivePropertyName);
                }
            }
        }

        public int nGalleryPicsOnServer
        {
            get { return _nGalleryPicsOnServer; }
            set
            {
                if (_nGalleryPicsOnServer != value)
                {
                    RaisePropertyChanging(nGalleryPicsOnServerPropertyName);
                    _nGalleryPicsOnServer = value;
                    RaisePropertyChanged(nGalleryPicsOnServerPropertyName);
                }
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Starts a blank working copy without changing SelectedOrg, so Orgs is untouched until a
        /// save.
        /// </summary>
        public RelayCommand NewOrgCommand => _NewOrgCommand ?? (_NewOrgCommand = new RelayCommand(() =>
        {
            TempOrg = new Organization();
            CanEditOrgName = true;
        }));
        private RelayCommand _NewOrgCommand;
        public RelayCommand NewDemoOrgCommand => _NewDemoOrgCommand ?? (_NewDemoOrgCommand = new RelayCommand(() =>
        {
            // A demo org expires one month from today unless the date is edited before saving.
            TempOrg = new Organization { RegistrationExpirationDate = DateTime.Today.AddMonths(1), IsDemo = true };
            CanEditOrgName = true;
        }));
        private RelayCommand _NewDemoOrgCommand;
        /// <summary>
        /// The enable check accepts a whitespace-only name, but SaveOrg trims it and then returns
        /// without saving.
        /// </summary>
        public RelayCommand SaveOrgCommand => _SaveOrgCommand ?? (_SaveOrgCommand = new RelayCommand(() =>
        {
            SaveOrg(TempOrg);
        },
        () => { return TempOrg != null && !string.IsNullOrEmpty(TempOrg.OrgName); }));
        private RelayCommand _SaveOrgCommand;
        public RelayCommand DeleteOrgCommand => _DeleteOrgCommand ?? (_DeleteOrgCommand = new RelayCommand(() =>
        {
            // Deletion happens only after the user answers Yes in the confirmation popup.
            if (TempOrg != null)
                if (WinPopupMessage.Show("Are you sure you want to delete \"" + TempOrg.OrgName +
                    "\"?\nThis will also delete all users from that organization.", WinPopupButtons.YesNo) == WinPopupResult.Yes)
                    DeleteOrg(TempOrg.OrgName);
        },
        () =>
        {
            // Delete is enabled only when TempOrg's name matches an org already in Orgs, so a new,
            // unsaved working copy cannot be deleted.
            int n = TempOrg == null ? 0 : Orgs.Where(o => o.OrgName == TempOrg.OrgName).Count();
            return n > 0;
        }));
        private RelayCommand _DeleteOrgCommand;
        public RelayCommand DeleteClubGalleryPicsOnServer => _DeleteClubGalleryPicsOnServer ?? (_DeleteClubGalleryPicsOnServer = new RelayCommand(() =>
        {
            // Uses the working copy's name, which is the same key the server and the Orgs lookups
            // use.
            if (TempOrg != null && !string.IsNullOrEmpty(TempOrg.OrgName))
                DeleteClubGalleryPicsOnSvr(TempOrg.OrgName);
        }));
        private RelayCommand _DeleteClubGalleryPicsOnServer;
        public RelayCommand CreateApiKeyCommand => _CreateApiKeyCommand ?? (_CreateApiKeyCommand = new RelayCommand(() =>
        {
            // Generates a new GUID string as the API key on the working copy only. It is persisted
            // when SaveOrg runs.
            if (TempOrg != null) TempOrg.OrgApiKey = Guid.NewGuid().ToString();
        }));
        private RelayCommand _CreateApiKeyCommand;
        public RelayCommand ClearApiKeyCommand => _ClearApiKeyCommand ?? (_ClearApiKeyCommand = new RelayCommand(() =>
        {
            if (TempOrg != null) TempOrg.OrgApiKey = string.Empty;
        }));
        private RelayCommand _ClearApiKeyCommand;
        public RelayCommand AddOneYearCommand => _AddOneYearCommand ?? (_AddOneYearCommand = new RelayCommand(() =>
        {
            // AddYears adds calendar years, so an expiration on 29 February moves to 28 February
            // in a non-leap year.
            TempOrg.RegistrationExpirationDate =
                TempOrg.RegistrationExpirationDate.AddYears(1);
        },
        () => { return TempOrg != null && !string.IsNullOrEmpty(TempOrg.OrgName); }));
        private RelayCommand _AddOneYearCommand;
        #endregion


        #region Constructor
        public EditOrgsViewModel()
        {
            // All instances share this one data service object.
            dataService = DataService.ds;
            // The load starts without being awaited, so the constructor returns before Orgs and
            // UserProfiles are filled.
            GetOrgsAndUserProfiles();
        }
        #endregion

        #region Functions
        /// <summary>
        /// An async void method, so no caller awaits it. A failure is rethrown wrapped with the
        /// method name as its message, and the finally block sends NotBusy in either case.
        /// </summary>
        async void GetOrgsAndUserProfiles()
        {
            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            // The work runs on a thread-pool thread, so the property setters below raise their
            // change notifications from that thread.
            await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    UserProfiles = new List<UserProfile>(dataService.GetUserProfilesFromDisk());

                    Orgs = new ObservableCollection<Organization>(dataService.GetOrgsFromServer());

                    // Group names are sorted by OrderBy before Distinct removes repeats.
                    OrgGroupNames = new ObservableCollection<string>(Orgs.OrderBy(
                        o => o.OrgGroupName).Select(o => o.OrgGroupName).Distinct());

                    // The first org is cloned as the initial working copy without setting
                    // SelectedOrg, so the gallery count is not fetched for it. An empty list gives
                    // null.
                    TempOrg = Orgs == null || Orgs.Count <= 0 ? null : DataUtils.DeepClone<Organization>(Orgs[0]);

                    // Today is read once so that every org is compared against the same date.
                    DateTime dt = DateTime.Today;
                    nOrgsTotal = Orgs.Count;
                    // The comparison is strict: a non-demo org expiring tomorrow counts as active,
                    // and one expiring today does not.
                    nOrgsActive = Orgs.Where(o => (!o.IsDemo && o.RegistrationExpirationDate > dt)).Count();
                }
                catch (Exception ex)
                {
                    throw new Exception("GetOrgsAndUserProfiles", ex);
                }
                finally { Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy)); }
            });
        }

        /// <summary>
        /// Selects the profiles whose OrgName matches and whose OrgAdmin flag is set, ordered by
        /// last name and then first name. A null org or unloaded profiles leave the previous list
        /// in place.
        /// </summary>
        void setOrgAdmins(Organization org)
        {
            if (org == null) return;

            // *** set the org admins
            if (UserProfiles != null)
                OrgAdmins = new ObservableCollection<UserProfile>(UserProfiles.Where(pp =>
                    pp.OrgName == org.OrgName && pp.OrgAdmin).OrderBy(pp => pp.LastName).ThenBy(pp => pp.FirstName));
        }

        void SaveOrg(Organization org)
        {
            if (org == null) return;
            // Trims the name on the passed object itself, which is TempOrg when called from the
            // command.
            org.OrgName = org.OrgName.Trim();
            if (org.OrgName.Length == 0) return;

            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            // *** save on service and on client; set selected org
            BackgroundWorker bw = new BackgroundWorker();
            // Runs on a background thread: sends the org to the server, returns the same object as
            // the result, and logs the activity.
            bw.DoWork += (s, e) =>
            {
                Organization o = e.Argument as Organization;
                dataService.SaveOrgToServer(o);
                e.Result = o;

                // temp log activity
                Log.LogActivity("Save Org", string.Empty, 0, 0, o.OrgName);

            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                // If the server call threw, e.Error is set and nothing in Orgs or on disk changes.
                // Only NotBusy is sent.
                Organization orgAdded = e.Error == null ? e.Result as Organization : null;
                if (orgAdded != null)
                {
                    // Organizations are matched by name, so the name acts as the key for insert
                    // versus update.
                    Organization foundOrg = Orgs.Where(o => o.OrgName == orgAdded.OrgName).FirstOrDefault<Organization>();
                    if (foundOrg == null)
                    {
                        // add new org to current instance of organizations
                        Orgs.Add(orgAdded);
                        // A new org is added both to the in-memory Orgs and to the disk-backed
                        // list that SaveOrgsToDisk writes below.
                        dataService.GetOrgsFromDisk().Add(orgAdded);
                    }
                    else DataUtils.CopyObject(orgAdded, foundOrg);

                    // When this differs from the current selection, assigning it re-clones the org
                    // into TempOrg and refreshes the admins and the picture count.
                    SelectedOrg = foundOrg;
                    // Writes the disk list after Orgs has been updated, so a new org is included
                    // in the saved file.
                    dataService.SaveOrgsToDisk();
                }
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
            };
            bw.RunWorkerAsync(org);

        }

        void DeleteOrg(string orgName)
        {
            if (string.IsNullOrEmpty(orgName)) return;
            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                // Reads the same name that RunWorkerAsync passed in, and the server delete runs on
                // the background thread.
                orgName = e.Argument as string;
                dataService.DeleteOrgFromServer(orgName);
                e.Result = orgName;

                // temp log activity
                Log.LogActivity("Delete Org", string.Empty, 0, 0, orgName);

            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                // The name comes back only on success. On error, Orgs is left as it was.
                string oName = e.Error == null ? e.Result as string : null;
                if (!string.IsNullOrEmpty(oName))
                {
                    Organization foundOrg = Orgs.Where(o => o.OrgName == oName).FirstOrDefault<Organization>();
                    // Removes the org from Orgs, and the Delete command's enable check then fails
                    // for a working copy with that name.
                    if (foundOrg != null) Orgs.Remove(foundOrg);
                }
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
            };
            bw.RunWorkerAsync(orgName);

        }

        void getNumberOfGalleryPicsOnServer(Organization org)
        {
            // Reset before the fetch so the previous org's count is not shown while loading, and
            // it stays 0 for a null org.
            nGalleryPicsOnServer = 0;
            if (org != null)
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += (s, e) =>
                {
                    string OrgName = (string)e.Argument;
                    try
                    {
                        // The using block disposes the client once the count has been read.
                        using (WcfJsonClient wcfClient = ServiceClient.client)
                        {
                            e.Result = wcfClient.GetClubPictureCount(XferKey.GenKey(), OrgName);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is stored as the result instead of being thrown, so the
                        // completion handler can test for it with an is check.
                        e.Result = ex;
                    }
                };
                bw.RunWorkerCompleted += (s, e) =>
                {
                    // A failed fetch shows 0, so a count of 0 does not tell the user whether the
                    // call failed.
                    if (!(e.Result is Exception)) nGalleryPicsOnServer = (int)e.Result;
                    else nGalleryPicsOnServer = 0;
                };
                bw.RunWorkerAsync(org.OrgName);
            }
        }

        /// <summary>
        /// Shows busy and a status message, deletes the pictures on a background thread, then
        /// reports success or the error message through StatusMessage.
        /// </summary>
        void DeleteClubGalleryPicsOnSvr(string orgName)
        {
            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send<StatusMessage>(new StatusMessage("Deleting Gallery Pictures"));
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                string OrgName = (string)e.Argument;
                try
                {
                    // Uses the captured orgName parameter, which holds the same value as the
                    // worker argument.
                    dataService.DeleteClubGalleryPicsOnSvr(orgName);
                }
                catch (Exception ex)
                {
                    // A failure is stored as the result so the completion handler can log it and
                    // show its message.
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
                // Busy is cleared first, and then either the completion status or the logged
                // exception's message is sent.
                if (!(e.Result is Exception))
                    Messenger.Default.Send<StatusMessage>(new StatusMessage("Deleting Gallery Pictures Completed"));
                else
                {
                    Log.LogException("DeleteClubGalleryPicsOnSvr", (Exception)e.Result);
                    Messenger.Default.Send<StatusMessage>(new StatusMessage(((Exception)e.Result).Message));
                }
            };
            bw.RunWorkerAsync(orgName);
        }
        #endregion
    }
}
