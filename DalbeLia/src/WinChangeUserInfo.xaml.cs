/*
 * Dialog for editing the current user's name, email and phone numbers and saving them in the
 * background. Each field is a two-way dependency property seeded from the given profile, and any
 * change to one clears the error message. The apply command is enabled only while both names are
 * non-blank, the email is valid and both phones are valid. Applying trims and rechecks the fields,
 * writes them onto the data service's current profile and saves it on a worker thread. It then
 * copies the saved values onto the matching profile read from disk, broadcasts change messages and
 * closes.
 */
namespace DalbeLia {
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Linq;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using GalaSoft.MvvmLight.Messaging;
	using DalbeLia.Model;
    using Microsoft.Win32;

    /// <summary>
    /// Interaction logic for WinChangeUserInfo.xaml
    ///</summary>

	public partial class WinChangeUserInfo : Window {
		private readonly IDataService dataService;

		/// <summary>
		/// Set by the profile constructor from the main window scale stored in app data.
		/// </summary>
		public double scale {
			get { return (double)GetValue(scaleProperty); }
			set { SetValue(scaleProperty, value); }
		}
				
		public string errorText {
			get { return (string)GetValue(errorTextProperty); }
			set { SetValue(errorTextProperty, value); }
		}

		public string firstName {
			get { return (string)GetValue(firstNameProperty); }
			set { SetValue(firstNameProperty, value); }
		}

		private static void OnfirstNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((WinChangeUserInfo)d).OnfirstNameChanged(e);
		}

		/// <summary>
		/// Any edit to a field clears the message left by a failed apply; the other four fields do
		/// the same.
		/// </summary>
		protected virtual void OnfirstNameChanged(DependencyPropertyChangedEventArgs e) {
			errorText = string.Empty;
		}

		public string lastName {
			get { return (string)GetValue(lastNameProperty); }
			set { SetValue(lastNameProperty, value); }
		}

		private static void OnlastNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((WinChangeUserInfo)d).OnlastNameChanged(e);
		}

		protected virtual void OnlastNameChanged(DependencyPropertyChangedEventArgs e) {
			errorText = string.Empty;
		}

		public string email {
			get { return (string)GetValue(emailProperty); }
			set { SetValue(emailProperty, value); }
		}

		private static void OnemailChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((WinChangeUserInfo)d).OnemailChanged(e);
		}

		protected virtual void OnemailChanged(DependencyPropertyChangedEventArgs e) {
			errorText = string.Empty;
		}

		public string phone {
			get { return (string)GetValue(phoneProperty); }
			set { SetValue(phoneProperty, value); }
		}

		private static void OnphoneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((WinChangeUserInfo)d).OnphoneChanged(e);
		}

		protected virtual void OnphoneChanged(DependencyPropertyChangedEventArgs e) {
			errorText = string.Empty;
		}

		public string cellPhone {
			get { return (string)GetValue(cellPhoneProperty); }
			set { SetValue(cellPhoneProperty, value); }
		}

		private static void OncellPhoneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((WinChangeUserInfo)d).OncellPhoneChanged(e);
		}

		protected virtual void OncellPhoneChanged(DependencyPropertyChangedEventArgs e) {
			errorText = string.Empty;
		}

		public static readonly DependencyProperty scaleProperty = DependencyProperty.Register("scale", typeof(double), typeof(WinChangeUserInfo), new FrameworkPropertyMetadata(1.0));
		public static readonly DependencyProperty errorTextProperty = DependencyProperty.Register("errorText", typeof(string), typeof(WinChangeUserInfo), new FrameworkPropertyMetadata(string.Empty));
		/// <summary>
		/// Two-way by default, so edits in bound controls flow back into the property and trigger
		/// its change callback.
		/// </summary>
		public static readonly DependencyProperty firstNameProperty = DependencyProperty.Register("firstName", typeof(string), typeof(WinChangeUserInfo), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnfirstNameChanged));
		public static readonly DependencyProperty lastNameProperty = DependencyProperty.Register("lastName", typeof(string), typeof(WinChangeUserInfo), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnlastNameChanged));
		public static readonly DependencyProperty emailProperty = DependencyProperty.Register("email", typeof(string), typeof(WinChangeUserInfo), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnemailChanged));
		public static readonly DependencyProperty phoneProperty = DependencyProperty.Register("phone", typeof(string), typeof(WinChangeUserInfo), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnphoneChanged));
		public static readonly DependencyProperty cellPhoneProperty = DependencyProperty.Register("cellPhone", typeof(string), typeof(WinChangeUserInfo), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OncellPhoneChanged));

		public WinChangeUserInfo() {
			InitializeComponent();
		}

		/// <summary>
		/// Makes the window its own data source and copies the profile's fields into the dependency
		/// properties; each assignment runs that field's change callback, which clears errorText.
		/// </summary>
		public WinChangeUserInfo(UserProfile profile) {
			InitializeComponent();
			((FrameworkElement)Content).DataContext = this;
			dataService = DataService.ds;
			scale = dataService.GetAppData().MainWindowScale;
			firstName = profile.FirstName;
			lastName = profile.LastName;
			email = profile.Email;
			phone = profile.Phone;
			cellPhone = profile.CellPhone;
		}

		private void doClose(object sender, ExecutedRoutedEventArgs e) {
			Close();
		}

		/// <summary>
		/// Phone numbers are checked untrimmed, unlike the names and the email.
		/// </summary>
		private void canApply(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = firstName.Trim().Length != 0
				&& lastName.Trim().Length != 0
				&& email.Trim().IsValidEmail()
				&& phone.IsValidPhone()
				&& cellPhone.IsValidPhone();
		}

		private void doApply(object sender, ExecutedRoutedEventArgs e) {
			StringBuilder sbError = new StringBuilder();

			// Trimmed values are written back to the properties, so the form shows them, and any
			// value that changes also clears errorText.
			firstName = firstName.Trim();
			lastName = lastName.Trim();
			email = email.Trim();

			if(firstName.Length == 0) sbError.AppendLine("First name is required");
			if(lastName.Length == 0) sbError.AppendLine("Last name is required");
			if(!email.IsValidEmail()) sbError.AppendLine("Invalid email");
			if(!phone.IsValidPhone()) sbError.AppendLine("Invalid phone number");
			if(!cellPhone.IsValidPhone()) sbError.AppendLine("Invalid cell phone number");

			// The trim is used only to test whether any check failed; errorText gets the untrimmed
			// text, one line per failed check.
			string error = sbError.ToString().Trim();
			if(error.Length != 0) {
				errorText = sbError.ToString();
				return;
			}

			// The fields are written onto the data service's current profile object before the
			// save runs.
			UserProfile profile = dataService.CurrentUserProfile;
			profile.FirstName = firstName;
			profile.LastName = lastName;
			profile.Email = email;
			profile.Phone = phone;
			profile.CellPhone = cellPhone;
			profile.LastChangeUTC = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);

			// Paired with the NotBusy message that the completion handler sends first.
			Messenger.Default.Send(new BusyMessage(BusyMessageEnum.Busy));
			BackgroundWorker bw = new BackgroundWorker();
			// Runs on a worker thread and leaves one of three results: the nonempty error string
			// returned by the save, the saved profile when the save returned an empty string, or
			// the thrown exception.
			bw.DoWork += (s, eee) => {
				UserProfile profile1 = (UserProfile)eee.Argument;
				try {
					string result = UserProfile.saveUserProfile(profile1);
					if(result.Length != 0) eee.Result = result;
					else eee.Result = profile1;
				}
				catch(Exception ex) {
					eee.Result = ex;
				}
			};
			bw.RunWorkerCompleted += (s, eee) => {
				Messenger.Default.Send(new BusyMessage(BusyMessageEnum.NotBusy));

				// The completion handler runs back on the UI thread, so it may set errorText; an
				// exception is also broadcast through the messenger.
				if(eee.Result is Exception) {
					Messenger.Default.Send((Exception)eee.Result);
					errorText = ((Exception)eee.Result).Message;
				}
				else if(eee.Result is string && ((string)eee.Result).Length != 0) {
					errorText = (string)eee.Result;
				}
				else if(eee.Result is UserProfile) {
					UserProfile up = (UserProfile)eee.Result;
					// On success the saved values and change time are copied onto the profile with
					// the same ID among those read from disk; if none matches, the window stays
					// open and shows an error.
					UserProfile pp = dataService.GetUserProfilesFromDisk().Where(pp1 => pp1.UserProfileID == up.UserProfileID).FirstOrDefault();
					if(pp == null) errorText = "Can't read current user profile from disk";
					else {
						pp.FirstName = up.FirstName; pp.LastName = up.LastName; pp.Email = up.Email; pp.Phone = up.Phone; pp.CellPhone = up.CellPhone;
						pp.LastChangeUTC = up.LastChangeUTC;

                        // Log the user profile change
                        Log.LogActivity("Save User Profile", string.Empty, 0, 0, up.FullName);

						// Tells other listeners that the current profile changed and that the app
						// title should reflect this profile.
						Messenger.Default.Send(new CurrentUserProfileChangedMessage());
						Messenger.Default.Send(new AppTitleMessage(up));

						Close();
					}
				}
				// Makes WPF query canApply again now that the save has finished.
				CommandManager.InvalidateRequerySuggested();
			};
			// The profile goes in as the worker argument, which DoWork reads back.
			bw.RunWorkerAsync(profile);
		}

	}
}
