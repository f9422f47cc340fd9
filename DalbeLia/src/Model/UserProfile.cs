/*
 * Holds one user's profile as an MVVM Light observable object and provides static helpers to save
 * or look up profiles. Each stored property's setter does nothing when the new value equals the
 * old one; otherwise it raises PropertyChanging, assigns, then raises PropertyChanged, plus extra
 * notices for properties that depend on it. FullName, FullNamePlusEmail and PrimaryPhone have no
 * backing field and are computed from the stored fields on every read. saveUserProfile trims and
 * validates a profile and checks the profiles on disk for a duplicate email. It then fills a
 * missing password and saves through the shared data service, returning collected error text.
 * getUserProfile looks up a profile on disk by ID.
 */
namespace DalbeLia.Model {
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using System.Windows;
	using System.Runtime.Serialization.Json;
	using GalaSoft.MvvmLight;
	using GalaSoft.MvvmLight.Command;
	using System.Text;

	/// <summary>
	/// Every stored property here follows one pattern: a name constant, a backing field with a
	/// default value, and a guarded setter, so adding a property means copying that pattern and
	/// listing any computed properties it feeds.
	/// </summary>
	public class UserProfile : ObservableObject {
		#region Observables

		/// <summary>
		/// Each PropertyName constant holds exactly its property's name as text, so renaming a
		/// property means updating its constant too.
		/// </summary>
		public const string UserProfileIDPropertyName = "UserProfileID";
		/// <summary>
		/// String fields start as empty rather than null, which the Length and ToLower calls in
		/// saveUserProfile and FullNamePlusEmail rely on; assigning null to them makes those calls
		/// throw.
		/// </summary>
		private string _UserProfileID = string.Empty;
		public string UserProfileID {
			get {
				return _UserProfileID;
			}

			set {
				if (_UserProfileID != value) {
					// PropertyChanging is raised before the field changes and PropertyChanged
					// after, so listeners see the old value first and the new value second.
					RaisePropertyChanging(() => this.UserProfileID);
					_UserProfileID = value;
					RaisePropertyChanged(() => this.UserProfileID);
				}
			}
		}

		public const string ClubAssignedIDPropertyName = "ClubAssignedID";
		private string _ClubAssignedID = string.Empty;
		public string ClubAssignedID {
			get {
				return _ClubAssignedID;
			}

			set {
				if (_ClubAssignedID != value) {
					RaisePropertyChanging(() => this.ClubAssignedID);
					_ClubAssignedID = value;
					RaisePropertyChanged(() => this.ClubAssignedID);
				}
			}
		}

		public const string OrgNamePropertyName = "OrgName";
		private string _OrgName = string.Empty;
		public string OrgName {
			get {
				return _OrgName;
			}

			set {
				if (_OrgName != value) {
					RaisePropertyChanging(() => this.OrgName);
					_OrgName = value;
					RaisePropertyChanged(() => this.OrgName);
					// Besides OrgName itself, listeners are also told to re-read
					// UploadExpirationString and UploadExpirationNeedToHighlight; the same pair is
					// raised by the FirstName, LastName and Email setters.
					RaisePropertyChanged(() => this.UploadExpirationString);
					RaisePropertyChanged(() => this.UploadExpirationNeedToHighlight);
				}
			}
		}

		public const string FirstNamePropertyName = "FirstName";
		private string _FirstName = string.Empty;
		public string FirstName {
			get {
				return _FirstName;
			}

			set {
				if (_FirstName != value) {
					RaisePropertyChanging(() => this.FirstName);
					_FirstName = value;
					RaisePropertyChanged(() => this.FirstName);
					// FullName has no setter of its own, so this notice is the only way bindings
					// learn it changed; LastName raises the same notice.
					RaisePropertyChanged(() => this.FullName);
					RaisePropertyChanged(() => this.UploadExpirationString);
					RaisePropertyChanged(() => this.UploadExpirationNeedToHighlight);
				}
			}
		}

		public const string LastNamePropertyName = "LastName";
		private string _LastName = string.Empty;
		public string LastName {
			get {
				return _LastName;
			}

			set {
				if (_LastName != value) {
					RaisePropertyChanging(() => this.LastName);
					_LastName = value;
					RaisePropertyChanged(() => this.LastName);
					RaisePropertyChanged(() => this.FullName);
					RaisePropertyChanged(() => this.UploadExpirationString);
					RaisePropertyChanged(() => this.UploadExpirationNeedToHighlight);
				}
			}
		}

		public const string FullNamePropertyName = "FullName";
		public string FullName {
			get {
				// The joining space is trimmed away when either part is empty, e.g. FirstName
				// "Ann" and LastName "" give "Ann", not "Ann ".
				return (FirstName + " " + LastName).Trim();
			}
		}

		public string FullNamePlusEmail {
			get {
				// The email is appended in parentheses only when it is non-empty, e.g. "Ann Lee"
				// with Email "e" gives "Ann Lee (e)", while an empty Email gives just "Ann Lee".
				return FullName + (Email.Length == 0 ? string.Empty : " (" + Email + ")");
			}
		}

		public const string EmailPropertyName = "Email";
		private string _Email = string.Empty;
		public string Email {
			get {
				return _Email;
			}

			set {
				if (_Email != value) {
					RaisePropertyChanging(() => this.Email);
					_Email = value;
					RaisePropertyChanged(() => this.Email);
					RaisePropertyChanged(() => this.UploadExpirationString);
					RaisePropertyChanged(() => this.UploadExpirationNeedToHighlight);
				}
			}
		}

		public const string PasswordPropertyName = "Password";
		private string _Password = string.Empty;
		public string Password {
			get {
				return _Password;
			}

			set {
				if (_Password != value) {
					RaisePropertyChanging(() => this.Password);
					_Password = value;
					RaisePropertyChanged(() => this.Password);
				}
			}
		}

		public const string PhonePropertyName = "Phone";
		private string _Phone = string.Empty;
		public string Phone {
			get {
				return _Phone;
			}

			set {
				if (_Phone != value) {
					RaisePropertyChanging(() => this.Phone);
					_Phone = value;
					RaisePropertyChanged(() => this.Phone);
					// PrimaryPhone is computed from Phone and CellPhone, so both of their setters
					// raise its change notice.
					RaisePropertyChanged(() => this.PrimaryPhone);
				}
			}
		}

		public const string CellPhonePropertyName = "CellPhone";
		private string _CellPhone = string.Empty;
		public string CellPhone {
			get {
				return _CellPhone;
			}

			set {
				if (_CellPhone != value) {
					RaisePropertyChanging(() => this.CellPhone);
					_CellPhone = value;
					RaisePropertyChanged(() => this.CellPhone);
					RaisePropertyChanged(() => this.PrimaryPhone);
				}
			}
		}

		public const string PrimaryPhonePropertyName = "PrimaryPhone";
		public string PrimaryPhone {
			get {
				string s = string.Empty;
				// Phone takes priority over CellPhone; null and empty count alike, and when both
				// are null or empty the result is an empty string, never null.
				if (!string.IsNullOrEmpty(Phone)) s = Phone;
				else if (!string.IsNullOrEmpty(CellPhone)) s = CellPhone;
				return s;
			}
		}

		public const string ClassesStringPropertyName = "ClassesString";
		private string _ClassesString = string.Empty;
		public string ClassesString {
			get {
				return _ClassesString;
			}

			set {
				if (_ClassesString != value) {
					RaisePropertyChanging(() => this.ClassesString);
					_ClassesString = value;
					RaisePropertyChanged(() => this.ClassesString);
				}
			}
		}

		public const string CanUploadPropertyName = "CanUpload";
		/// <summary>
		/// CanUpload starts true, while every other permission flag in this class starts false.
		/// </summary>
		private bool _CanUpload = true;
		public bool CanUpload {
			get {
				return _CanUpload;
			}

			set {
				if (_CanUpload == value) { return; }
				RaisePropertyChanging(() => this.CanUpload);
				_CanUpload = value;
				RaisePropertyChanged(() => this.CanUpload);
			}
		}

		public const string CanSyncPropertyName = "CanSync";
		private bool _CanSync = false;
		public bool CanSync {
			get {
				return _CanSync;
			}

			set {
				if (_CanSync == value) { return; }
				RaisePropertyChanging(() => this.CanSync);
				_CanSync = value;
				RaisePropertyChanged(() => this.CanSync);
				// Setting CanSync to true clears CanSyncDownloadOnly, whose setter runs and
				// updates isAllowedToSync before this line recomputes it. Trace: with
				// download-only true, setting CanSync true sets download-only false, which sets
				// isAllowedToSync to false OR true, giving true. The early return on equal values
				// keeps the two setters from calling each other without end.
				if (_CanSync) CanSyncDownloadOnly = false;
				// isAllowedToSync ends up true when either sync flag is set and false only when
				// both are false.
				isAllowedToSync = _CanSync || CanSyncDownloadOnly;
			}
		}

		public const string CanSyncDownloadOnlyPropertyName = "CanSyncDownloadOnly";
		private bool _CanSyncDownloadOnly = false;
		public bool CanSyncDownloadOnly {
			get {
				return _CanSyncDownloadOnly;
			}

			set {
				if (_CanSyncDownloadOnly == value) { return; }
				RaisePropertyChanging(() => this.CanSyncDownloadOnly);
				_CanSyncDownloadOnly = value;
				RaisePropertyChanged(() => this.CanSyncDownloadOnly);
				// Mirrors the CanSync setter: turning download-only on clears full sync, so at
				// most one of the two flags is true after either setter runs.
				if (CanSyncDownloadOnly) CanSync = false;
				isAllowedToSync = _CanSyncDownloadOnly || CanSync;
			}
		}

		public const string isAllowedToSyncPropertyName = "isAllowedToSync";
		private bool _isAllowedToSync = false;
		/// <summary>
		/// The two sync setters keep this value in step with their flags, but its own public setter
		/// also lets callers assign it directly without touching them.
		/// </summary>
		public bool isAllowedToSync {
			get {
				return _isAllowedToSync;
			}

			set {
				if (_isAllowedToSync == value) { return; }
				RaisePropertyChanging(() => this.isAllowedToSync);
				_isAllowedToSync = value;
				RaisePropertyChanged(() => this.isAllowedToSync);
			}
		}

		public const string OrgAdminPropertyName = "OrgAdmin";
		private bool _OrgAdmin = false;
		public bool OrgAdmin {
			get {
				return _OrgAdmin;
			}

			set {
				if (_OrgAdmin == value) { return; }
				RaisePropertyChanging(() => this.OrgAdmin);
				_OrgAdmin = value;
				RaisePropertyChanged(() => this.OrgAdmin);
			}
		}

		public const string GlobalAdminPropertyName = "GlobalAdmin";
		private bool _GlobalAdmin = false;
		public bool GlobalAdmin {
			get {
				return _GlobalAdmin;
			}

			set {
				if (_GlobalAdmin == value) { return; }
				RaisePropertyChanging(() => this.GlobalAdmin);
				_GlobalAdmin = value;
				RaisePropertyChanged(() => this.GlobalAdmin);
			}
		}

		public const string CanViewRenewalLogPropertyName = "CanViewRenewalLog";
		private bool _CanViewRenewalLog = false;
		public bool CanViewRenewalLog {
			get {
				return _CanViewRenewalLog;
			}

			set {
				if (_CanViewRenewalLog == value) { return; }
				RaisePropertyChanging(() => this.CanViewRenewalLog);
				_CanViewRenewalLog = value;
				RaisePropertyChanged(() => this.CanViewRenewalLog);
			}
		}

		public const string suppressExpressionsPropertyName = "suppressExpressions";
		/// <summary>
		/// suppressExpressions starts true, unlike the other boolean flags that start false.
		/// </summary>
		private bool _suppressExpressions = true;
		public bool suppressExpressions {
			get {
				return _suppressExpressions;
			}

			set {
				if (_suppressExpressions == value) { return; }
				RaisePropertyChanging(() => this.suppressExpressions);
				_suppressExpressions = value;
				RaisePropertyChanged(() => this.suppressExpressions);
			}
		}

		public const string UploadExpirationStringPropertyName = "UploadExpirationString";
		private string _UploadExpirationString = string.Empty;
		public string UploadExpirationString {
			get {
				return _UploadExpirationString;
			}

			set {
				if (_UploadExpirationString != value) {
					RaisePropertyChanging(() => this.UploadExpirationString);
					_UploadExpirationString = value;
					RaisePropertyChanged(() => this.UploadExpirationString);
				}
			}
		}

		public const string UploadExpirationNeedToHighlightPropertyName = "UploadExpirationNeedToHighlight";
		private bool _UploadExpirationNeedToHighlight = false;
		public bool UploadExpirationNeedToHighlight {
			get {
				return _UploadExpirationNeedToHighlight;
			}

			set {
				if (_UploadExpirationNeedToHighlight == value) { return; }
				RaisePropertyChanging(() => this.UploadExpirationNeedToHighlight);
				_UploadExpirationNeedToHighlight = value;
				RaisePropertyChanged(() => this.UploadExpirationNeedToHighlight);
			}
		}

		public const string LastChangeUTCPropertyName = "LastChangeUTC";
		/// <summary>
		/// Defaults to the UTC time at which the instance was created.
		/// </summary>
		private DateTime _LastChangeUTC = System.DateTime.UtcNow;
		public DateTime LastChangeUTC {
			get {
				return _LastChangeUTC;
			}

			set {
				if (_LastChangeUTC != value) {
					RaisePropertyChanging(() => this.LastChangeUTC);
					_LastChangeUTC = value;
					RaisePropertyChanged(() => this.LastChangeUTC);
				}
			}
		}

		public const string LastLoginUTCPropertyName = "LastLoginUTC";
		/// <summary>
		/// Null means no login time is set; the lifted != comparison treats null to null as equal,
		/// so no events fire for it.
		/// </summary>
		private DateTime? _LastLoginUTC = null;
		public DateTime? LastLoginUTC {
			get {
				return _LastLoginUTC;
			}

			set {
				if (_LastLoginUTC != value) {
					RaisePropertyChanging(() => this.LastLoginUTC);
					_LastLoginUTC = value;
					RaisePropertyChanged(() => this.LastLoginUTC);
				}
			}
		}

		public const string OsVersionPropertyName = "OsVersion";
		private string _OsVersion = string.Empty;
		public string OsVersion {
			get {
				return _OsVersion;
			}

			set {
				if (_OsVersion != value) {
					RaisePropertyChanging(() => this.OsVersion);
					_OsVersion = value;
					RaisePropertyChanged(() => this.OsVersion);
				}
			}
		}

		public const string ProgramVersionPropertyName = "ProgramVersion";
		private string _ProgramVersion = string.Empty;
		public string ProgramVersion {
			get {
				return _ProgramVersion;
			}

			set {
				if (_ProgramVersion != value) {
					RaisePropertyChanging(() => this.ProgramVersion);
					_ProgramVersion = value;
					RaisePropertyChanged(() => this.ProgramVersion);
				}
			}
		}

		#endregion

		public override string ToString() {
			// The parentheses are written even when OrgName is empty, e.g. "Ann Lee ()".
			return FullName + " (" + OrgName + ")";
		}


		#region Static Methods

		// Save user profile to server, save passwords to disk, save profiles to disk.
		// profile.Password may be empty, a new password, or an existing one.
		// If it's empty, we will look for the existing one for this email.
		public static string saveUserProfile(UserProfile profile) {
			// All reads and writes go through the shared static data service instance.
			IDataService ds = DalbeLia.Model.DataService.ds;
			// Collects one line per problem; an empty builder after all checks is the only
			// condition under which saving is attempted.
			StringBuilder sb = new StringBuilder();

			// Trimming changes the caller's object in place and raises its change events, even
			// when validation later fails.
			profile.FirstName = profile.FirstName.Trim();
			profile.LastName = profile.LastName.Trim();
			profile.Email = profile.Email.Trim();
			// All checks run regardless of earlier failures, so the returned text may list several
			// problems at once.
			if (!profile.Email.IsValidEmail())
				sb.AppendLine("Invalid email");

			if (!profile.Phone.IsValidPhone())
				sb.AppendLine("Invalid phone number");

			if (!profile.CellPhone.IsValidPhone())
				sb.AppendLine("Invalid cell phone number");

			// A profile with an empty ID gets a new GUID here, before the duplicate check. That
			// new ID matches nothing on disk, so any stored profile with the same email and
			// OrgName counts as a conflict. The ID stays on the caller's object even if the save
			// then fails.
			if (profile.UserProfileID.Length == 0)
				profile.UserProfileID = Guid.NewGuid().ToString();

			// Do not allow entry of profile that has an existing email/OrgName and different profile id
			if (!string.IsNullOrEmpty(profile.Email)) {
				// Email is compared case-insensitively via ToLower, while OrgName must match
				// exactly, e.g. "A@X" and "a@x" in the same organization conflict, but the same
				// email in another organization does not.
				IEnumerable<UserProfile> uu = (from u in ds.GetUserProfilesFromDisk() where
					(u.Email.ToLower() == profile.Email.ToLower() && u.OrgName == profile.OrgName && u.UserProfileID != profile.UserProfileID) select u);
				// Any matching profile adds the message; a profile whose ID equals this one's is
				// excluded, so re-saving an existing profile does not conflict with itself.
				if (uu.Count() != 0) {
                    sb.AppendLine("There is already a user with the same email in this organization");
				}
			}

			// New profile?
			// Then look for a password based on the email
			if (sb.Length == 0 && profile.Email.Length != 0 && profile.Password.Length == 0) {
				// The lookup spans every organization and takes the first non-empty password
				// stored for the same email, compared case-insensitively; FirstOrDefault yields
				// null when none exists, and the profile keeps its empty password.
				string passwordForEmail = ( from p in ds.GetUserProfilesFromDisk() where p.Email.ToLower() == profile.Email.ToLower() && p.Password.Length != 0 select p.Password).FirstOrDefault();
				if (!string.IsNullOrEmpty(passwordForEmail))
					profile.Password = passwordForEmail;
			}

			if (sb.Length == 0) {
				try {
					// Steps run in order: server, then passwords, then disk. An exception at any
					// step skips the rest, leaves earlier steps in place and becomes the returned
					// message.
					ds.SaveUserProfileToServer(profile);
					if (profile.Password.Length != 0)
						ds.SetPasswords(profile.Email, profile.Password);

					ds.SaveUserProfilesToDisk();
				} catch (Exception ex) {
					sb.AppendLine(ex.Message);
				}
			}
			// Trim drops the newline that AppendLine adds after the last message, so a successful
			// save returns an empty string.
			string returnValue = sb.ToString().Trim();
			return returnValue;
		}

		public static UserProfile getUserProfile(string userProfileID) {
			// Matches the ID exactly, case-sensitive; returns the first match, or null when no
			// stored profile has that ID.
			return (from p in DalbeLia.Model.DataService.ds.GetUserProfilesFromDisk() where p.UserProfileID == userProfileID select p).FirstOrDefault();
		}

		#endregion
	}
}
