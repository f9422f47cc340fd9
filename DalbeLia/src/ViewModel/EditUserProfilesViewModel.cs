using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalbeLia.Model;
using GalaSoft.MvvmLight.Messaging;


namespace DalbeLia.ViewModel
{
    /// <summary>
    /// View model for listing, filtering, editing, bulk-updating and deleting user profiles, with a
    /// second view of last logins. It also builds two permission lists: users who hold, and users
    /// who lack, the permissions checked in the show flags. Edits go to a clone in TempUserProfile
    /// and reach the shared profile collection only after a save succeeds.
    /// </summary>
    public class EditUserProfilesViewModel : ViewModelBase
    {
        #region private members
        private bool isStarted = false;
        private IDataService _dataService = null;
        private bool _ShowOrgName = true;
        private ListCollectionView _UserProfilesListView = null;
        private UserProfile _SelectedUserProfile = null;
        private ListCollectionView _LastLoginsView = null;
        private string _TempShowPassword = string.Empty;
        private UserProfile _TempUserProfile = null;
        private ObservableCollection<string> _OrgNames = null;
        private string _SelectedOrgName = string.Empty;
        private string _TempPassword = string.Empty;
        private ObservableCollection<string> _SortStrings = new ObservableCollection<string>() { "Last Name", "First Name", "Email" };
        private string _SortString = "Last Name";
        private ObservableCollection<string> _ShowWhats = new ObservableCollection<string>() { "All", "Admin Only", "Can Sync Only", "Can Submit Pics", "Cannot Submit Pics", "Admin or Can Sync" };
        private string _ShowWhat = "All";
        private string _SearchValue = string.Empty;
        private string _ErrorString = string.Empty;
        private int _TotalUserCount = 0;
        private int _UserCount = 0;
        private ObservableCollection<string> _AllClasses = null;
        private ObservableCollection<string> _SelectedClasses = null;
        private ObservableCollection<string> _MemberOf = null;
        private string _SelectedOrgToGoTo = string.Empty;

        private ObservableCollection<UserProfile> _usersWithPermissions = null;
        private ObservableCollection<UserProfile> _usersWithoutPermissions = null;

        private bool _showCanSubmit = true;
        private bool _showCanSync = true;
        private bool _showCanSyncDownloadOnly = true;
        private bool _showCanViewRenewalLog = true;
        private bool _showOrgAdmin = true;
        private bool _showGlobalAdmin = false;

        private bool _CanEditPassword = false;

        #endregion

        /// <summary>
        /// The <see cref="dataService" /> property's name.
        /// </summary>
        public const string dataServicePropertyName = "dataService";
        /// <summary>
        /// The <see cref="ShowOrgName" /> property's name.
        /// </summary>
        public const string ShowOrgNamePropertyName = "ShowOrgName";
        /// <summary>
        /// The <see cref="UserProfilesListView" /> property's name.
        /// </summary>
        public const string UserProfilesListViewPropertyName = "UserProfilesListView";
        /// <summary>
        /// The <see cref="SelectedUserProfile" /> property's name.
        /// </summary>
        public const string SelectedUserProfilePropertyName = "SelectedUserProfile";
        /// <summary>
        /// The <see cref="LastLoginsView" /> property's name.
        /// </summary>
        public const string LastLoginsViewPropertyName = "LastLoginsView";
        /// <summary>
        /// The <see cref="TempShowPassword" /> property's name.
        /// </summary>
        public const string TempShowPasswordPropertyName = "TempShowPassword";
        /// <summary>
        /// The <see cref="TempUserProfile" /> property's name.
        /// </summary>
        public const string TempUserProfilePropertyName = "TempUserProfile";
        /// <summary>
        /// The <see cref="OrgNames" /> property's name.
        /// </summary>
        public const string OrgNamesPropertyName = "OrgNames";
        /// <summary>
        /// The <see cref="SelectedOrgName" /> property's name.
        /// </summary>
        public const string SelectedOrgNamePropertyName = "SelectedOrgName";
        /// <summary>
        /// The <see cref="TempPassword" /> property's name.
        /// </summary>
        public const string TempPasswordPropertyName = "TempPassword";
        /// <summary>
        /// The <see cref="SortStrings" /> property's name.
        /// </summary>
        public const string SortStringsPropertyName = "SortStrings";
        /// <summary>
        /// The <see cref="SortString" /> property's name.
        /// </summary>
        public const string SortStringPropertyName = "SortString";
        /// <summary>
        /// The <see cref="ShowWhats" /> property's name.
        /// </summary>
        public const string ShowWhatsPropertyName = "ShowWhats";
        /// <summary>
        /// The <see cref="ShowWhat" /> property's name.
        /// </summary>
        public const string ShowWhatPropertyName = "ShowWhat";
        /// <summary>
        /// The <see cref="SearchValue" /> property's name.
        /// </summary>
        public const string SearchValuePropertyName = "SearchValue";
        /// <summary>
        /// The <see cref="ErrorString" /> property's name.
        /// </summary>
        public const string ErrorStringPropertyName = "ErrorString";
        /// <summary>
        /// The <see cref="TotalUserCount" /> property's name.
        /// </summary>
        public const string TotalUserCountPropertyName = "TotalUserCount";
        /// <summary>
        /// The <see cref="UserCount" /> property's name.
        /// </summary>
        public const string UserCountPropertyName = "UserCount";
        /// <summary>
        /// The <see cref="AllClasses" /> property's name.
        /// </summary>
        public const string AllClassesPropertyName = "AllClasses";
        /// <summary>
        /// The <see cref="SelectedClasses" /> property's name.
        /// </summary>
        public const string SelectedClassesPropertyName = "SelectedClasses";
        /// <summary>
        /// The <see cref="MemberOf" /> property's name.
        /// </summary>
        public const string MemberOfPropertyName = "MemberOf";
        /// <summary>
        /// The <see cref="SelectedOrgToGoTo" /> property's name.
        /// </summary>
        public const string SelectedOrgToGoToPropertyName = "SelectedOrgToGoTo";
        /// <summary>
        /// The <see cref="usersWithPermissions" /> property's name.
        /// </summary>
        public const string usersWithPermissionsPropertyName = "usersWithPermissions";
        /// <summary>
        /// The <see cref="usersWithoutPermissions" /> property's name.
        /// </summary>
        public const string usersWithoutPermissionsPropertyName = "usersWithoutPermissions";
        /// <summary>
        /// The <see cref="showCanSubmit" /> property's name.
        /// </summary>
        public const string showCanSubmitPropertyName = "showCanSubmit";
        /// <summary>
        /// The <see cref="showCanSync" /> property's name.
        /// </summary>
        public const string showCanSyncPropertyName = "showCanSync";
        /// <summary>
        /// The <see cref="showCanSyncDownloadOnly" /> property's name.
        /// </summary>
        public const string showCanSyncDownloadOnlyPropertyName = "showCanSyncDownloadOnly";
        /// <summary>
        /// The <see cref="showCanViewRenewalLog" /> property's name.
        /// </summary>
        public const string showCanViewRenewalLogPropertyName = "showCanViewRenewalLog";
        /// <summary>
        /// The <see cref="showOrgAdmin" /> property's name.
        /// </summary>
        public const string showOrgAdminPropertyName = "showOrgAdmin";
        /// <summary>
        /// The <see cref="showGlobalAdmin" /> property's name.
        /// </summary>
        public const string showGlobalAdminPropertyName = "showGlobalAdmin";
        /// <summary>
        /// The <see cref="CanEditPassword" /> property's name.
        /// </summary>
        public const string CanEditPasswordPropertyName = "CanEditPassword";


        /// <summary>
        /// Sets and gets the dataService property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public IDataService dataService
        {
            get
            {
                return _dataService;
            }
            set
            {
                if (_dataService == value)
                {
                    return;
                }

                RaisePropertyChanging(dataServicePropertyName);
                _dataService = value;
                RaisePropertyChanged(dataServicePropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the ShowOrgName property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool ShowOrgName
        {
            get
            {
                return _ShowOrgName;
            }
            set
            {
                if (_ShowOrgName == value)
                {
                    return;
                }

                RaisePropertyChanging(ShowOrgNamePropertyName);
                _ShowOrgName = value;
                RaisePropertyChanged(ShowOrgNamePropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the UserProfilesListView property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ListCollectionView UserProfilesListView
        {
            get
            {
                return _UserProfilesListView;
            }
            set
            {
                if (_UserProfilesListView == value)
                {
                    return;
                }

                RaisePropertyChanging(UserProfilesListViewPropertyName);
                _UserProfilesListView = value;
                RaisePropertyChanged(UserProfilesListViewPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the SelectedUserProfile property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public UserProfile SelectedUserProfile
        {
            get
            {
                return _SelectedUserProfile;
            }
            set
            {
                if (_SelectedUserProfile == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedUserProfilePropertyName);
                _SelectedUserProfile = value;
                RaisePropertyChanged(SelectedUserProfilePropertyName);
                // The editor works on a deep clone, so the listed profile is not touched until a
                // save copies the saved values back into it. Changing the selection also drops any
                // typed or revealed password and reloads the class and org lists for the new user.
                if (value != null)
                    TempUserProfile = DataUtils.DeepClone(value);
                else
                    TempUserProfile = null;
                TempPassword = string.Empty;
                TempShowPassword = string.Empty;
                loadPhotographerClassesForUser(value);
                loadMemberOf(value?.Email);
                // Password editing is worked out only here, when the selection changes. It needs a
                // selected profile, an org admin as the current user, and canShowPassword to pass.
                CanEditPassword = TempUserProfile != null && (dataService.CurrentUserProfile.OrgAdmin && canShowPassword(TempUserProfile));
                ErrorString = string.Empty;
            }
        }


        /// <summary>
        /// Sets and gets the LastLoginsView property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ListCollectionView LastLoginsView
        {
            get
            {
                return _LastLoginsView;
            }
            set
            {
                if (_LastLoginsView == value)
                {
                    return;
                }

                RaisePropertyChanging(LastLoginsViewPropertyName);
                _LastLoginsView = value;
                RaisePropertyChanged(LastLoginsViewPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the TempShowPassword property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string TempShowPassword
        {
            get
            {
                return _TempShowPassword;
            }
            set
            {
                if (_TempShowPassword == value)
                {
                    return;
                }

                RaisePropertyChanging(TempShowPasswordPropertyName);
                _TempShowPassword = value;
                RaisePropertyChanged(TempShowPasswordPropertyName);
                // Revealing or clearing the shown password also clears any earlier error message.
                ErrorString = string.Empty;
            }
        }


        /// <summary>
        /// Sets and gets the TempUserProfile property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public UserProfile TempUserProfile
        {
            get
            {
                return _TempUserProfile;
            }
            set
            {
                if (_TempUserProfile == value)
                {
                    return;
                }

                RaisePropertyChanging(TempUserProfilePropertyName);
                _TempUserProfile = value;
                RaisePropertyChanged(TempUserProfilePropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the OrgNames property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<string> OrgNames
        {
            get
            {
                return _OrgNames;
            }
            set
            {
                if (_OrgNames == value)
                {
                    return;
                }

                RaisePropertyChanging(OrgNamesPropertyName);
                _OrgNames = value;
                RaisePropertyChanged(OrgNamesPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the SelectedOrgName property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string SelectedOrgName
        {
            get
            {
                return _SelectedOrgName;
            }
            set
            {
                if (_SelectedOrgName == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedOrgNamePropertyName);
                _SelectedOrgName = value;
                RaisePropertyChanged(SelectedOrgNamePropertyName);
                // ShowOrgName turns on whenever the list may hold users from an org other than the
                // current user's own, which includes "All".
                ShowOrgName = value != dataService.CurrentUserProfile.OrgName;
                // A new org changes which users pass every filter, so the main list, the
                // last-login list and both permission lists are rebuilt together.
                refreshView();
                refreshLastLoginView();
                createUsersWithPermissions();
                createUsersWithoutPermissions();
                ErrorString = string.Empty;
            }
        }


        /// <summary>
        /// Sets and gets the TempPassword property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string TempPassword
        {
            get
            {
                return _TempPassword;
            }
            set
            {
                if (_TempPassword == value)
                {
                    return;
                }

                RaisePropertyChanging(TempPasswordPropertyName);
                _TempPassword = value;
                RaisePropertyChanged(TempPasswordPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the SortStrings property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<string> SortStrings
        {
            get
            {
                return _SortStrings;
            }
            set
            {
                if (_SortStrings == value)
                {
                    return;
                }

                RaisePropertyChanging(SortStringsPropertyName);
                _SortStrings = value;
                RaisePropertyChanged(SortStringsPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the SortString property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string SortString
        {
            get
            {
                return _SortString;
            }
            set
            {
                if (_SortString == value)
                {
                    return;
                }

                RaisePropertyChanging(SortStringPropertyName);
                _SortString = value;
                RaisePropertyChanged(SortStringPropertyName);
                refreshSort();
            }
        }


        /// <summary>
        /// Sets and gets the ShowWhats property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<string> ShowWhats
        {
            get
            {
                return _ShowWhats;
            }
            set
            {
                if (_ShowWhats == value)
                {
                    return;
                }

                RaisePropertyChanging(ShowWhatsPropertyName);
                _ShowWhats = value;
                RaisePropertyChanged(ShowWhatsPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the ShowWhat property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string ShowWhat
        {
            get
            {
                return _ShowWhat;
            }
            set
            {
                if (_ShowWhat == value)
                {
                    return;
                }

                RaisePropertyChanging(ShowWhatPropertyName);
                _ShowWhat = value;
                RaisePropertyChanged(ShowWhatPropertyName);
                refreshView();
            }
        }


        /// <summary>
        /// Sets and gets the SearchValue property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string SearchValue
        {
            get
            {
                return _SearchValue;
            }
            set
            {
                if (_SearchValue == value)
                {
                    return;
                }

                RaisePropertyChanging(SearchValuePropertyName);
                _SearchValue = value;
                RaisePropertyChanged(SearchValuePropertyName);
                refreshView();
            }
        }


        /// <summary>
        /// Sets and gets the ErrorString property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string ErrorString
        {
            get
            {
                return _ErrorString;
            }
            set
            {
                if (_ErrorString == value)
                {
                    return;
                }

                RaisePropertyChanging(ErrorStringPropertyName);
                _ErrorString = value;
                RaisePropertyChanged(ErrorStringPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the TotalUserCount property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int TotalUserCount
        {
            get
            {
                return _TotalUserCount;
            }
            set
            {
                if (_TotalUserCount == value)
                {
                    return;
                }

                RaisePropertyChanging(TotalUserCountPropertyName);
                _TotalUserCount = value;
                RaisePropertyChanged(TotalUserCountPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the UserCount property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int UserCount
        {
            get
            {
                return _UserCount;
            }
            set
            {
                if (_UserCount == value)
                {
                    return;
                }

                RaisePropertyChanging(UserCountPropertyName);
                _UserCount = value;
                RaisePropertyChanged(UserCountPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the AllClasses property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<string> AllClasses
        {
            get
            {
                return _AllClasses;
            }
            set
            {
                if (_AllClasses == value)
                {
                    return;
                }

                RaisePropertyChanging(AllClassesPropertyName);
                _AllClasses = value;
                RaisePropertyChanged(AllClassesPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the SelectedClasses property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<string> SelectedClasses
        {
            get
            {
                return _SelectedClasses;
            }
            set
            {
                if (_SelectedClasses == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedClassesPropertyName);
                _SelectedClasses = value;
                RaisePropertyChanged(SelectedClassesPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the MemberOf property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<string> MemberOf
        {
            get
            {
                return _MemberOf;
            }
            set
            {
                if (_MemberOf == value)
                {
                    return;
                }

                RaisePropertyChanging(MemberOfPropertyName);
                _MemberOf = value;
                RaisePropertyChanged(MemberOfPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the SelectedOrgToGoTo property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string SelectedOrgToGoTo
        {
            get
            {
                return _SelectedOrgToGoTo;
            }
            set
            {
                // Only a global admin may jump orgs; for anyone else every assignment is ignored
                // and the value stays as it was.
                if (dataService.CurrentUserProfile.GlobalAdmin)
                {
                    if (_SelectedOrgToGoTo == value)
                    {
                        return;
                    }

                    RaisePropertyChanging(SelectedOrgToGoToPropertyName);
                    _SelectedOrgToGoTo = value;
                    RaisePropertyChanged(SelectedOrgToGoToPropertyName);
                    if (!string.IsNullOrEmpty(value) && value != SelectedOrgName)
                    {
                        // The email is taken before the org changes. It is then used to reselect
                        // the same person's profile in the new org, matched without regard to
                        // case. If that person has no profile there, the selection becomes null.
                        var email = SelectedUserProfile?.Email;
                        SelectedOrgName = value;
                        if (email != null)
                            SelectedUserProfile = UserProfilesListView.Cast<UserProfile>().Where(up => up.Email.ToLower() == email.ToLower()).FirstOrDefault();
                    }
                    // Resetting to null makes this property a one-shot trigger, so the bound
                    // picker clears after each choice and picking the same org again still fires.
                    // The nested call with null changes only the field and raises the events, then
                    // returns on the equality check.
                    SelectedOrgToGoTo = null;
                }
            }
        }


        /// <summary>
        /// Sets and gets the usersWithPermissions property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<UserProfile> usersWithPermissions
        {
            get
            {
                return _usersWithPermissions;
            }
            set
            {
                if (_usersWithPermissions == value)
                {
                    return;
                }

                RaisePropertyChanging(usersWithPermissionsPropertyName);
                _usersWithPermissions = value;
                RaisePropertyChanged(usersWithPermissionsPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the usersWithoutPermissions property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<UserProfile> usersWithoutPermissions
        {
            get
            {
                return _usersWithoutPermissions;
            }
            set
            {
                if (_usersWithoutPermissions == value)
                {
                    return;
                }

                RaisePropertyChanging(usersWithoutPermissionsPropertyName);
                _usersWithoutPermissions = value;
                RaisePropertyChanged(usersWithoutPermissionsPropertyName);
            }
        }


        /// <summary>
        /// Sets and gets the showCanSubmit property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool showCanSubmit
        {
            get
            {
                return _showCanSubmit;
            }
            set
            {
                if (_showCanSubmit == value)
                {
                    return;
                }

                RaisePropertyChanging(showCanSubmitPropertyName);
                _showCanSubmit = value;
                RaisePropertyChanged(showCanSubmitPropertyName);
                createUsersWithPermissions();
                createUsersWithoutPermissions();
            }
        }


        /// <summary>
        /// Sets and gets the showCanSync property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool showCanSync
        {
            get
            {
                return _showCanSync;
            }
            set
            {
                if (_showCanSync == value)
                {
                    return;
                }

                RaisePropertyChanging(showCanSyncPropertyName);
                _showCanSync = value;
                RaisePropertyChanged(showCanSyncPropertyName);
                createUsersWithPermissions();
                createUsersWithoutPermissions();
            }
        }


        /// <summary>
        /// Sets and gets the showCanSyncDownloadOnly property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool showCanSyncDownloadOnly
        {
            get
            {
                return _showCanSyncDownloadOnly;
            }
            set
            {
                if (_showCanSyncDownloadOnly == value)
                {
                    return;
                }

                RaisePropertyChanging(showCanSyncDownloadOnlyPropertyName);
                _showCanSyncDownloadOnly = value;
                RaisePropertyChanged(showCanSyncDownloadOnlyPropertyName);
                createUsersWithPermissions();
                createUsersWithoutPermissions();
            }
        }


        /// <summary>
        /// Sets and gets the showCanViewRenewalLog property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool showCanViewRenewalLog
        {
            get
            {
                return _showCanViewRenewalLog;
            }
            set
            {
                if (_showCanViewRenewalLog == value)
                {
                    return;
                }

                RaisePropertyChanging(showCanViewRenewalLogPropertyName);
                _showCanViewRenewalLog = value;
                RaisePropertyChanged(showCanViewRenewalLogPropertyName);
                createUsersWithPermissions();
                createUsersWithoutPermissions();
            }
        }


        /// <summary>
        /// Sets and gets the showOrgAdmin property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool showOrgAdmin
        {
            get
            {
                return _showOrgAdmin;
            }
            set
            {
                if (_showOrgAdmin == value)
                {
                    return;
                }

                RaisePropertyChanging(showOrgAdminPropertyName);
                _showOrgAdmin = value;
                RaisePropertyChanged(showOrgAdminPropertyName);
                createUsersWithPermissions();
                createUsersWithoutPermissions();
            }
        }


        /// <summary>
        /// Sets and gets the showGlobalAdmin property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool showGlobalAdmin
        {
            get
            {
                return _showGlobalAdmin;
            }
            set
            {
                if (_showGlobalAdmin == value)
                {
                    return;
                }

                RaisePropertyChanging(showGlobalAdminPropertyName);
                _showGlobalAdmin = value;
                RaisePropertyChanged(showGlobalAdminPropertyName);
                createUsersWithPermissions();
                createUsersWithoutPermissions();
            }
        }


        /// <summary>
        /// Sets and gets the CanEditPassword property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool CanEditPassword
        {
            get
            {
                return _CanEditPassword;
            }
            set
            {
                if (_CanEditPassword == value)
                {
                    return;
                }

                RaisePropertyChanging(CanEditPasswordPropertyName);
                _CanEditPassword = value;
                RaisePropertyChanged(CanEditPasswordPropertyName);
            }
        }

        #region constructor
        /// <summary>
        /// Initializes a new instance of the EditUserProfilesViewModel class.
        /// </summary>
        public EditUserProfilesViewModel()
        {
            dataService = DataService.ds;
            if (dataService.CurrentUserProfile.GlobalAdmin)
            {
                // A global admin can pick any org known on disk, sorted by name, with "All" placed
                // first. Other users only ever see their own org.
                OrgNames = new ObservableCollection<string>(dataService.GetOrgsFromDisk().OrderBy(oo => oo.OrgName).Select(oo => oo.OrgName));
                OrgNames.Insert(0, "All");
            }
            else
                OrgNames = new ObservableCollection<string>() { dataService.CurrentUserProfile.OrgName };
            // The selected org is set before UserProfilesListView exists. Its setter still runs
            // safely: refreshView does nothing while isStarted is false, and refreshLastLoginView
            // skips a null LastLoginsView. The two permission lists are built straight from the
            // disk profiles.
            SelectedOrgName = dataService.CurrentUserProfile.OrgName;
            UserProfilesListView = new ListCollectionView(dataService.GetUserProfilesFromDisk());
            // The filter rejects everything until isStarted is set at the end of the constructor.
            // The view therefore stays empty while the org and other properties are first
            // assigned, and it fills on the first refreshSort.
            UserProfilesListView.Filter = obj =>
            {
                if (!isStarted)
                    return false;
                var up = obj as UserProfile;
                string search = SearchValue.Trim().ToLower();
                bool include = true;
                if (up == null)
                    include = false;
                // "All" matches every org; otherwise only profiles of exactly the selected org are
                // kept.
                if (include && SelectedOrgName != "All" && SelectedOrgName != up.OrgName)
                    include = false;
                // The search is a lower-case substring match on last name, first name or email. A
                // blank or all-space search keeps everyone.
                if (include && search.Length != 0)
                {
                    if (!up.LastName.ToLower().Contains(search) && !up.FirstName.ToLower().Contains(search) && !up.Email.ToLower().Contains(search))
                        include = false;
                }
                if (include)
                {
                    // Each ShowWhat option keeps a user who meets any of the listed conditions.
                    // Example: "Can Sync Only" also keeps download-only sync users.
                    if (ShowWhat != "All")
                    {
                        if (ShowWhat == "Admin Only" && !up.OrgAdmin && !up.GlobalAdmin)
                            include = false;
                        if (ShowWhat == "Can Sync Only" && !up.CanSync && !up.CanSyncDownloadOnly)
                            include = false;
                        if (ShowWhat == "Can Submit Pics" && !up.CanUpload)
                            include = false;
                        if (ShowWhat == "Cannot Submit Pics" && up.CanUpload)
                            include = false;
                        if (ShowWhat == "Admin or Can Sync" && !up.OrgAdmin && !up.GlobalAdmin && !up.CanSync && !up.CanSyncDownloadOnly)
                            include = false;
                    }
                }

                return include;
            };
            LastLoginsView = new ListCollectionView(dataService.GetUserProfilesFromDisk());
            LastLoginsView.Filter = null;
            LastLoginsView.Filter = obj =>
            {
                var up = obj as UserProfile;
                bool include = true;
                if (up == null)
                    include = false;
                // This view filters by org only; search and ShowWhat do not apply to last logins.
                if (include && SelectedOrgName != "All" && SelectedOrgName != up.OrgName)
                    include = false;

                return include;
            };
            if (usersWithPermissions == null)
                usersWithPermissions = new ObservableCollection<UserProfile>(dataService.GetUserProfilesFromDisk());
            // isStarted must be set before refreshSort, because both refreshSort and refreshView
            // return early while it is false. The single refresh here applies the default "Last
            // Name" sort and fills UserCount and TotalUserCount.
            isStarted = true;
            refreshSort();
            ErrorString = string.Empty;
        }
        #endregion

        #region relaycommands
        RelayCommand _ShowPasswordCommand = null;
        /// <summary>
        /// Gets the show password command.
        /// </summary>
        /// <value>
        /// The show password command.
        /// </value>
        public RelayCommand ShowPasswordCommand
        {
            get
            {
                return _ShowPasswordCommand
                    ?? (_ShowPasswordCommand = new RelayCommand(
                    () =>
                    {
                        ErrorString = string.Empty;
                        // The check uses SelectedUserProfile, but the password shown comes from
                        // the TempUserProfile clone made when that profile was selected.
                        if (SelectedUserProfile != null && canShowPassword(SelectedUserProfile))
                            showPassword();
                    },
                    () => true));
            }
        }

        RelayCommand _SetAllCanUploadCommand = null;
        /// <summary>
        /// Gets the set all can upload command.
        /// </summary>
        /// <value>
        /// The set all can upload command.
        /// </value>
        public RelayCommand SetAllCanUploadCommand
        {
            get
            {
                return _SetAllCanUploadCommand
                    ?? (_SetAllCanUploadCommand = new RelayCommand(
                    () =>
                    {
                        ErrorString = string.Empty;
                        setCanUpload(true);
                    },
                    () => { return !string.IsNullOrEmpty(SelectedOrgName) && SelectedOrgName != "All"; }));
            }
        }


        RelayCommand _SetAllCannotUploadCommand = null;
        /// <summary>
        /// Gets the set all cannot upload command.
        /// </summary>
        /// <value>
        /// The set all cannot upload command.
        /// </value>
        public RelayCommand SetAllCannotUploadCommand
        {
            get
            {
                return _SetAllCannotUploadCommand
                    ?? (_SetAllCannotUploadCommand = new RelayCommand(
                    () =>
                    {
                        ErrorString = string.Empty;
                        setCanUpload(false);
                    },
                    () => { return !string.IsNullOrEmpty(SelectedOrgName) && SelectedOrgName != "All"; }));
            }
        }


        RelayCommand _SaveCommand = null;
        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>
        /// The save command.
        /// </value>
        public RelayCommand SaveCommand
        {
            get
            {
                return _SaveCommand
                    ?? (_SaveCommand = new RelayCommand(
                    () =>
                    {
                        ErrorString = string.Empty;
                        saveUserProfile();
                    },
                    () => { return (TempUserProfile != null && TempUserProfile.LastName.Trim().Length != 0 && TempUserProfile.FirstName.Trim().Length != 0); }));
            }
        }


        RelayCommand<string> _NewCommand = null;
        /// <summary>
        /// Gets the new command.
        /// </summary>
        /// <value>
        /// The new command.
        /// </value>
        public RelayCommand<string> NewCommand
        {
            get
            {
                return _NewCommand
                    ?? (_NewCommand = new RelayCommand<string>(
                    (p) =>
                    {
                        ErrorString = string.Empty;
                        // This must come before TempUserProfile is assigned, because clearing the
                        // selection sets TempUserProfile to null and resets the class and org
                        // lists. The new profile belongs to the org on screen.
                        SelectedUserProfile = null;
                        TempUserProfile = new UserProfile() { OrgName = SelectedOrgName };
                        loadPhotographerClassesForUser(TempUserProfile);
                    },
                    (p) => { return p != "All"; }));
            }
        }


        RelayCommand _DeleteCommand = null;
        /// <summary>
        /// Gets the delete command.
        /// </summary>
        /// <value>
        /// The delete command.
        /// </value>
        public RelayCommand DeleteCommand
        {
            get
            {
                return _DeleteCommand
                    ?? (_DeleteCommand = new RelayCommand(
                    () =>
                    {
                        ErrorString = string.Empty;
                        deleteUserProfile();
                    },
                    () => { return SelectedUserProfile != null && SelectedUserProfile.UserProfileID.Length != 0; }));
            }
        }

        RelayCommand _CancelCommand = null;
        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public RelayCommand CancelCommand
        {
            get
            {
                return _CancelCommand
                    ?? (_CancelCommand = new RelayCommand(
                    () =>
                    {
                        ErrorString = string.Empty;
                        // Clearing the selection already nulls TempUserProfile when something was
                        // selected. The second line covers a new, unsaved profile, where the
                        // selection is already null and that setter returns early.
                        SelectedUserProfile = null;
                        TempUserProfile = null;
                    },
                    () => true));
            }
        }


        RelayCommand _BulkImportCommand = null;
        /// <summary>
        /// Gets the bulk import command.
        /// </summary>
        /// <value>
        /// The bulk import command.
        /// </value>
        public RelayCommand BulkImportCommand
        {
            get
            {
                return _BulkImportCommand
                    ?? (_BulkImportCommand = new RelayCommand(
                    () =>
                    {
                        // The title is sent before the navigation message so the new page opens
                        // with its own title.
                        Messenger.Default.Send<PageTitleMessage>(new PageTitleMessage(PageTitles.getTitle("ImportBulkUserProfilesView")));
                        Messenger.Default.Send<GoToTopLevelPageMessage>(new GoToTopLevelPageMessage("ImportBulkUserProfilesView"));
                    },
                    () => true));
            }
        }


        RelayCommand<string> _CheckBoxUncheckedCommand = null;
        /// <summary>
        /// Gets the check box unchecked command.
        /// </summary>
        /// <value>
        /// The check box unchecked command.
        /// </value>
        public RelayCommand<string> CheckBoxUncheckedCommand
        {
            get
            {
                return _CheckBoxUncheckedCommand
                    ?? (_CheckBoxUncheckedCommand = new RelayCommand<string>(
                    (p) =>
                    {
                        // The warning appears only when the profile being edited is the current
                        // user's own. The parameter names the permission in the message.
                        if (TempUserProfile != null && dataService.CurrentUserProfile != null && dataService.CurrentUserProfile.UserProfileID == TempUserProfile.UserProfileID)
                        {
                            WinPopupMessage.Show("If you remove the permission \"" + p + "\" from your own account, you will not be able to add it back", WinPopupButtons.OK, false);
                        }
                    }));
            }
        }


        RelayCommand _checkAllPermsCommand = null;
        /// <summary>
        /// Gets the check all perms command.
        /// </summary>
        /// <value>
        /// The check all perms command.
        /// </value>
        public RelayCommand checkAllPermsCommand
        {
            get
            {
                return _checkAllPermsCommand
                    ?? (_checkAllPermsCommand = new RelayCommand(
                    () =>
                    {
                        showCanSubmit = true;
                        showCanSync = true;
                        showCanSyncDownloadOnly = true;
                        showCanViewRenewalLog = true;
                        showOrgAdmin = true;
                        showGlobalAdmin = true;
                        // Each flag setter rebuilds the lists only when its value changes. The
                        // explicit rebuild here makes sure the lists are rebuilt even when every
                        // flag already had its target value.
                        createUsersWithPermissions();
                        createUsersWithoutPermissions();
                    }));
            }
        }


        RelayCommand _clearAllPermsCommand = null;
        /// <summary>
        /// Gets the clear all perms command.
        /// </summary>
        /// <value>
        /// The clear all perms command.
        /// </value>
        public RelayCommand clearAllPermsCommand
        {
            get
            {
                return _clearAllPermsCommand
                    ?? (_clearAllPermsCommand = new RelayCommand(
                    () =>
                    {
                        showCanSubmit = false;
                        showCanSync = false;
                        showCanSyncDownloadOnly = false;
                        showCanViewRenewalLog = false;
                        showOrgAdmin = false;
                        showGlobalAdmin = false;
                        createUsersWithPermissions();
                        createUsersWithoutPermissions();
                    }));
            }
        }


        RelayCommand _setDefaultPermsCommand = null;
        /// <summary>
        /// Gets the set default perms command.
        /// </summary>
        /// <value>
        /// The set default perms command.
        /// </value>
        public RelayCommand setDefaultPermsCommand
        {
            get
            {
                return _setDefaultPermsCommand
                    ?? (_setDefaultPermsCommand = new RelayCommand(
                    () =>
                    {
                        showCanSubmit = true;
                        showCanSync = true;
                        showCanSyncDownloadOnly = true;
                        showCanViewRenewalLog = true;
                        showOrgAdmin = true;
                        showGlobalAdmin = false;
                        createUsersWithPermissions();
                        createUsersWithoutPermissions();
                    }));
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Refreshes the view.
        /// </summary>
        private void refreshView()
        {
            if (isStarted)
            {
                UserProfilesListView.Refresh();
                UserCount = UserProfilesListView.Count;
                // The cast assumes GetUserProfilesFromDisk returns an
                // ObservableCollection<UserProfile>; any other collection type would throw here.
                var up = (ObservableCollection<UserProfile>)UserProfilesListView.SourceCollection;
                // UserCount is what survives the search and ShowWhat filters, while TotalUserCount
                // counts only by org. Example: an org with 40 users and a search matching 5 gives
                // UserCount 5 and TotalUserCount 40. With "All", TotalUserCount is every profile
                // in the source.
                TotalUserCount = up.Where(uu => SelectedOrgName == "All" || uu.OrgName == SelectedOrgName).Count();
            }
        }


        /// <summary>
        /// Refreshes the last login view.
        /// </summary>
        private void refreshLastLoginView()
        {
            if (LastLoginsView != null)
                LastLoginsView.Refresh();
        }


        /// <summary>
        /// Refreshes the sort.
        /// </summary>
        private void refreshSort()
        {
            // Sorting before the constructor finishes would touch a view that may not exist yet,
            // so it waits for isStarted.
            if (!isStarted)
                return;
            // Each choice sorts by later keys to break ties. Example: two users with the same last
            // name are ordered by first name. A SortString outside the three cases leaves the list
            // unsorted.
            UserProfilesListView.SortDescriptions.Clear();
            switch (SortString)
            {
                case "Last Name":
                    UserProfilesListView.SortDescriptions.Add(new SortDescription("LastName", ListSortDirection.Ascending));
                    UserProfilesListView.SortDescriptions.Add(new SortDescription("FirstName", ListSortDirection.Ascending));
                    break;
                case "First Name":
                    UserProfilesListView.SortDescriptions.Add(new SortDescription("FirstName", ListSortDirection.Ascending));
                    UserProfilesListView.SortDescriptions.Add(new SortDescription("LastName", ListSortDirection.Ascending));
                    break;
                case "Email":
                    UserProfilesListView.SortDescriptions.Add(new SortDescription("Email", ListSortDirection.Ascending));
                    UserProfilesListView.SortDescriptions.Add(new SortDescription("LastName", ListSortDirection.Ascending));
                    UserProfilesListView.SortDescriptions.Add(new SortDescription("FirstName", ListSortDirection.Ascending));
                    break;
            }
            refreshView();
        }


        /// <summary>
        /// Shows the password.
        /// </summary>
        private void showPassword()
        {
            // A null editor shows nothing, not the previous user's password.
            TempShowPassword = TempUserProfile != null ? TempUserProfile.Password : string.Empty;
        }


        /// <summary>
        /// Loads the photographer classes for user.
        /// </summary>
        /// <param name="profile">The profile.</param>
        private void loadPhotographerClassesForUser(UserProfile profile)
        {
            ObservableCollection<string> all = new ObservableCollection<string>();
            ObservableCollection<string> selected = new ObservableCollection<string>();
            // The available classes come from the org on screen, not from the profile's own org.
            // With "All" selected, only classes whose org name is "All" would match.
            foreach (var pc in dataService.GetPhotographerClassesFromDisk().Where(pp => pp.OrgName == SelectedOrgName).Select(pp => pp.ClassName))
                all.Add(pc);
            if (profile != null)
            {
                // A null ClassesString is treated as empty, so a new profile starts with no
                // classes selected.
                foreach (var sc in Utils.StringToCollection(profile.ClassesString ?? string.Empty))
                    selected.Add(sc);
            }
            AllClasses = all;
            SelectedClasses = selected;
        }


        /// <summary>
        /// Determines whether this instance [can show password] the specified profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can show password] the specified profile; otherwise, <c>false</c>.
        /// </returns>
        private bool canShowPassword(UserProfile profile)
        {
            // The check runs over the whole unfiltered source collection, so a global-admin
            // profile in any org counts. It uses an exact, case-sensitive email match. Example: an
            // org admin selects someone whose email also has a GlobalAdmin profile elsewhere, so
            // the result is false. A global admin always gets true.
            var use = (ObservableCollection<UserProfile>)UserProfilesListView.SourceCollection;
            return use.Where(p => p.Email == profile.Email && p.GlobalAdmin).Count() == 0 || dataService.CurrentUserProfile.GlobalAdmin;
        }


        /// <summary>
        /// Loads the member of.
        /// </summary>
        /// <param name="email">The email.</param>
        private void loadMemberOf(string email)
        {
            // A profile with no email is being created, so it is shown as a member of the current
            // org only.
            if (string.IsNullOrEmpty(email))
                MemberOf = new ObservableCollection<string>(new List<string>() { dataService.CurrentOrg.OrgName });
            else
            {
                email = email.ToLower();
                // Membership is every org holding a profile with this email, matched without
                // regard to case, sorted by org name, and each org listed once.
                var orgs = dataService.GetUserProfilesFromDisk()
                    .Where(oo => oo.Email.ToLower() == email)
                    .OrderBy(oo => oo.OrgName)
                    .Select(oo => oo.OrgName);
                MemberOf = new ObservableCollection<string>(orgs.Distinct());
            }
        }


        /// <summary>
        /// Sets the can upload.
        /// </summary>
        /// <param name="canUpload">if set to <c>true</c> [can upload].</param>
        private void setCanUpload(bool canUpload)
        {
            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            Messenger.Default.Send<ProgressBarMessage>(new ProgressBarMessage());
            // ToList takes a snapshot, so the worker thread iterates its own list and not the
            // shared collection. The snapshot holds every profile in the selected org, whatever
            // the current search or ShowWhat filter.
            var list = dataService.GetUserProfilesFromDisk().Where(pp => pp.OrgName == SelectedOrgName).ToList();
            // The editor is cleared so no selected clone is left on screen while the org's
            // profiles change underneath it.
            SelectedUserProfile = null;
            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.DoWork += (s, e) =>
            {
                var profileList = (List<UserProfile>)((object[])e.Argument)[0];
                bool upload = (bool)((object[])e.Argument)[1];
                int count = profileList.Count;
                try
                {
                    for (int i = 0; i < count; i++)
                    {
                        var profile = profileList[i];
                        // Profiles are saved one at a time. On the first exception the loop stops:
                        // earlier profiles keep their new value, and the rest are left unchanged.
                        profile.CanUpload = upload;
                        dataService.SaveUserProfileToServer(profile);
                        ((BackgroundWorker)s).ReportProgress(0, new object[] { profile, new ProgressBarMessage(0, count, i + 1) });
                    }
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };
            // ProgressChanged runs on the thread that started the worker, so the shared profile
            // collection and the Messenger are touched from the UI side. Matching is by
            // UserProfileID.
            bw.ProgressChanged += (s, e) =>
            {
                UserProfile profile = (UserProfile)((object[])e.UserState)[0];
                ProgressBarMessage progress = (ProgressBarMessage)((object[])e.UserState)[1];
                Messenger.Default.Send<ProgressBarMessage>(progress);
                if (profile != null)
                {
                    var p = dataService.GetUserProfilesFromDisk().Where(pp => pp.UserProfileID == profile.UserProfileID).FirstOrDefault();
                    if (p != null)
                        DataUtils.DeepCopyObject(profile, p);
                }
            };
            // The progress bar is reset and the busy state cleared whether or not the run failed;
            // a failure is also passed on as an Exception message.
            bw.RunWorkerCompleted += (s, e) =>
            {
                if (e.Result is Exception)
                    Messenger.Default.Send<Exception>((Exception)e.Result);
                Messenger.Default.Send<ProgressBarMessage>(new ProgressBarMessage());
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));
            };
            bw.RunWorkerAsync(new object[] { list, canUpload });
        }


        /// <summary>
        /// Saves the user profile.
        /// </summary>
        private void saveUserProfile()
        {
            // The editor's class picks are written back into ClassesString just before the save,
            // so unsaved class changes are included.
            TempUserProfile.ClassesString = Utils.StringCollectionToString(SelectedClasses);
            // An empty TempPassword keeps the profile's existing password; only a typed value
            // replaces it.
            if (TempPassword.Length != 0)
                TempUserProfile.Password = TempPassword;
            Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                UserProfile profile = (UserProfile)e.Argument;
                try
                {
                    string answ = UserProfile.saveUserProfile(profile);
                    // UserProfile.saveUserProfile reports a problem as a non-empty string. That
                    // text is shown in ErrorString instead of being treated as an exception. An
                    // empty string means success.
                    if (answ.Length != 0)
                        e.Result = answ;
                    else
                        e.Result = profile;
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));

                if (e.Result is Exception)
                {
                    Messenger.Default.Send<Exception>((Exception)e.Result);
                }
                else if (e.Result is string && ((string)e.Result).Length != 0)
                {
                    ErrorString = (string)e.Result;
                }
                else if (e.Result is UserProfile)
                {
                    UserProfile up = (UserProfile)e.Result;
                    UserProfile profile = dataService.GetUserProfilesFromDisk().Where(pp => pp.UserProfileID == up.UserProfileID).FirstOrDefault();
                    // If no profile with this ID is held yet, the user is new and the saved object
                    // is added to the collection. Otherwise the saved values are copied into the
                    // object already in the list.
                    if (profile == null)
                    {
                        profile = up;
                        dataService.GetUserProfilesFromDisk().Add(profile);
                    }
                    else
                        DataUtils.DeepCopyObject(up, profile);
                    // The editor is switched to the saved copy, so it carries whatever the save
                    // returned, such as the ID of a newly created user.
                    TempUserProfile = up;
                    profile.ClassesString = up.ClassesString;
                    Log.LogActivity("Save User Profile", string.Empty, 0, 0, up.FullName);
                    // refreshSort re-sorts and recounts, so a new or renamed user lands in the
                    // right place and the counts stay current.
                    refreshSort();
                }
            };
            bw.RunWorkerAsync(TempUserProfile);
        }


        /// <summary>
        /// Deletes the user profile.
        /// </summary>
        private void deleteUserProfile()
        {
            // Nothing is sent to the server unless the user confirms.
            if (WinPopupMessage.Show("Are you sure you want to delete this user?", WinPopupButtons.YesNo, false) == WinPopupResult.Yes)
            {
                Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.Busy));
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += (s, e) =>
                {
                    UserProfile profile = (UserProfile)e.Argument;
                    try
                    {
                        // The local profile is removed only after the server delete returns. On an
                        // exception the result is the exception, and the profile stays in the
                        // list.
                        dataService.DeleteUserProfileOnServer(profile);
                        e.Result = profile.UserProfileID;
                    }
                    catch (Exception ex)
                    {
                        e.Result = ex;
                    }
                };
                bw.RunWorkerCompleted += (s, e) =>
                {
                    Messenger.Default.Send<BusyMessage>(new BusyMessage(BusyMessageEnum.NotBusy));

                    if (e.Result is Exception)
                    {
                        Messenger.Default.Send<Exception>((Exception)e.Result);
                    }
                    else if (e.Result is string)
                    {
                        string userProfileID = (string)e.Result;
                        UserProfile profile = dataService.GetUserProfilesFromDisk().Where(pp => pp.UserProfileID == userProfileID).FirstOrDefault();
                        if (profile != null)
                        {
                            // The editor and selection are cleared before the profile leaves the
                            // collection, so the form never shows a removed user.
                            TempUserProfile = null;
                            SelectedUserProfile = null;
                            dataService.GetUserProfilesFromDisk().Remove(profile);
                            Log.LogActivity("Delete User Profile", string.Empty, 0, 0, profile.FullName);
                        }
                        refreshSort();
                    }
                };
                bw.RunWorkerAsync(SelectedUserProfile);
            }
        }


        /// <summary>
        /// Creates the users with permissions.
        /// </summary>
        private void createUsersWithPermissions()
        {
            if (usersWithPermissions == null)
                usersWithPermissions = new ObservableCollection<UserProfile>();
            usersWithPermissions.Clear();
            foreach (var u in dataService.GetUserProfilesFromDisk().Where(u => SelectedOrgName == "All" || u.OrgName == SelectedOrgName))
            {
                // A user is listed when at least one checked permission is held. Users are limited
                // to the selected org, or to all orgs when "All" is selected.
                if (showCanSubmit && u.CanUpload || showCanSync && u.CanSync || showCanSyncDownloadOnly && u.CanSyncDownloadOnly || showCanViewRenewalLog && u.CanViewRenewalLog || showOrgAdmin && u.OrgAdmin || showGlobalAdmin && u.GlobalAdmin)
                    usersWithPermissions.Add(u);
            }
        }


        /// <summary>
        /// Creates the users without permissions.
        /// </summary>
        private void createUsersWithoutPermissions()
        {
            if (usersWithoutPermissions == null)
                usersWithoutPermissions = new ObservableCollection<UserProfile>();
            usersWithoutPermissions.Clear();
            foreach (var u in dataService.GetUserProfilesFromDisk().Where(u => SelectedOrgName == "All" || u.OrgName == SelectedOrgName))
            {
                // A user lands here when any checked permission is missing, so someone can be in
                // both lists at once. Example: with only CanSubmit and OrgAdmin checked, a user
                // who can upload but is not an org admin appears in both. With every flag
                // unchecked, both lists are empty.
                if (showCanSubmit && !u.CanUpload || showCanSync && !u.CanSync || showCanSyncDownloadOnly && !u.CanSyncDownloadOnly || showCanViewRenewalLog && !u.CanViewRenewalLog || showOrgAdmin && !u.OrgAdmin || showGlobalAdmin && !u.GlobalAdmin)
                    usersWithoutPermissions.Add(u);
            }
        }

        #endregion
    }
}
