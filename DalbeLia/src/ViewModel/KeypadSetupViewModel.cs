/*
 * Drives the keypad setup screen. On load it takes the KeyPadController from the main window,
 * listens to its key-press event and rebuilds one KeyPad entry per detected keyboard. The user
 * clicks a pad to select it, then presses a key on the physical device, and doKeyPressed binds
 * that device's handle to the selected pad; pads can instead be ignored, which drops them from the
 * list. After each change, the count of assigned or ignored pads decides whether the controller is
 * marked IsSetUp and which message and color setMessage shows. LoadedCommand must run before
 * reset, the assign and ignore commands, or doKeyPressed, since they use kpController or keyPads.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using DalbeLia.Model;

#endregion


namespace DalbeLia.ViewModel {
	public class KeypadSetupViewModel : ViewModelBase {
		#region Data members

		readonly IDataService dataService;

		#endregion

		#region Construction

		public KeypadSetupViewModel() {
			// DataService.ds is a shared static instance; prefs is read once here, and
			// RequireCheckedCommand saves through the same service.
			dataService = DataService.ds;
			prefs = dataService.GetPrefs();

		}
		#endregion

		#region Properties
		
		// The KeyPad Controller
		public KeyPadController kpController
		{
			get { return _kpController; }

			set
			{
				if (_kpController == value)
				{
					return;
				}

				RaisePropertyChanging(kpControllerPropertyName);
				_kpController = value;
				RaisePropertyChanged(kpControllerPropertyName);
			}
		}
		public const string kpControllerPropertyName = "kpController";
		/// <summary>
		/// Stays null until LoadedCommand fetches the controller from the main window, and is set
		/// back to null by UnloadedCommand.
		/// </summary>
		KeyPadController _kpController = null;

		public Prefs prefs
		{
			get { return _prefs; }

			set
			{
				if (_prefs == value)
				{
					return;
				}

				RaisePropertyChanging(prefsPropertyName);
				_prefs = value;
				RaisePropertyChanged(prefsPropertyName);
			}
		}
		public const string prefsPropertyName = "prefs";
		Prefs _prefs = null;

		//number of keyboards
		public int NumKeyboards
		{
			get { return _NumKeyboards; }

			set
			{
				if (_NumKeyboards == value)
				{
					return;
				}

				RaisePropertyChanging(NumKeyboardsPropertyName);
				_NumKeyboards = value;
				RaisePropertyChanged(NumKeyboardsPropertyName);
			}
		}
		public const string NumKeyboardsPropertyName = "NumKeyboards";
		int _NumKeyboards = 0;



		//most recent keyboard
		public string DeviceName
		{
			get { return _DeviceName; }

			set
			{
				if (_DeviceName == value)
				{
					return;
				}

				RaisePropertyChanging(DeviceNamePropertyName);
				_DeviceName = value;
				RaisePropertyChanged(DeviceNamePropertyName);
			}
		}
		public const string DeviceNamePropertyName = "DeviceName";
		string _DeviceName = string.Empty;


		//a list of keypads to be assigned/ignored
		public KeyPadCollection keyPads
		{
			get { return _keyPads; }

			set
			{
				if (_keyPads == value)
				{
					return;
				}

				RaisePropertyChanging(keyPadsPropertyName);
				_keyPads = value;
				RaisePropertyChanged(keyPadsPropertyName);
			}
		}
		public const string keyPadsPropertyName = "keyPads";
		KeyPadCollection _keyPads = null;

		//most recent keypad being assigned/ignored
		public KeyPad selectedKeyPad
		{
			get { return _selectedKeyPad; }

			set
			{
				if (_selectedKeyPad == value)
				{
					return;
				}

				RaisePropertyChanging(selectedKeyPadPropertyName);
				_selectedKeyPad = value;
				RaisePropertyChanged(selectedKeyPadPropertyName);
			}
		}
		public const string selectedKeyPadPropertyName = "selectedKeyPad";
		/// <summary>
		/// Non-null only between a click on an unassigned pad and the next key press from a device
		/// not yet bound; doKeyPressed binds a handle only while this is set.
		/// </summary>
		KeyPad _selectedKeyPad = null;

		//debug message (chronologic list of key presses and devicenames)
		public string DebugMessage
		{
			get { return _DebugMessage; }

			set
			{
				if (_DebugMessage == value)
				{
					return;
				}

				RaisePropertyChanging(DebugMessagePropertyName);
				_DebugMessage = value;
				RaisePropertyChanged(DebugMessagePropertyName);
			}
		}
		public const string DebugMessagePropertyName = "DebugMessage";
		string _DebugMessage = string.Empty;

		//message text to user
		public string MessageText
		{
			get { return _MessageText; }

			set
			{
				if (_MessageText == value)
				{
					return;
				}

				RaisePropertyChanging(MessageTextPropertyName);
				_MessageText = value;
				RaisePropertyChanged(MessageTextPropertyName);
			}
		}
		public const string MessageTextPropertyName = "MessageText";
		string _MessageText = "Note that ALL keypads must be either assigned or ignored.";

		//color for the message text
		public SolidColorBrush MessageTextColor
		{
			get { return _MessageTextColor; }

			set
			{
				if (_MessageTextColor == value)
				{
					return;
				}

				RaisePropertyChanging(MessageTextColorPropertyName);
				_MessageTextColor = value;
				RaisePropertyChanged(MessageTextColorPropertyName);
			}
		}
		public const string MessageTextColorPropertyName = "MessageTextColor";
		/// <summary>
		/// Null until reset first sets it to the green brush.
		/// </summary>
		SolidColorBrush _MessageTextColor = null;

		#endregion


		#region Commands

		private RelayCommand _LoadedCommand;
		public RelayCommand LoadedCommand {
			get {
				return _LoadedCommand
					?? (_LoadedCommand = new RelayCommand(
					() => {

						// The controller is read from the main window, which must be a WinMainView
						// or this cast throws InvalidCastException.
						kpController = ((WinMainView)Application.Current.MainWindow).kpController;
						kpController.KeypadKeyPressed += new KeyPadController.KeypadKeyPressedEventHandler(doKeyPressed);
						keyPads= kpController.keyPads;
						NumKeyboards = kpController.NumberOfKeyboards;

						// reset wipes any earlier assignment, so every load of this screen starts
						// with all pads unassigned.
						reset();

					}));
			}
		}


		private RelayCommand _UnloadedCommand;
		public RelayCommand UnloadedCommand {
			get {
				return _UnloadedCommand
					?? (_UnloadedCommand = new RelayCommand(
					() => {

						// A new delegate for the same method on this instance compares equal to
						// the one added on load, so this removes that subscription; without it the
						// controller would keep calling doKeyPressed after the screen closes.
						kpController.KeypadKeyPressed -= new KeyPadController.KeypadKeyPressedEventHandler(doKeyPressed);
						keyPads = null;
						kpController = null;

					}));
			}
		}

		private RelayCommand _ResetCommand;
		public RelayCommand ResetCommand {
			get {
				return _ResetCommand
					?? (_ResetCommand = new RelayCommand(
					() => {

						reset();
					}));
			}
		}

		RelayCommand _RequireCheckedCommand;
		public RelayCommand RequireCheckedCommand {
			get {
				return _RequireCheckedCommand ?? (_RequireCheckedCommand = new RelayCommand(() => {
					dataService.SavePrefs();
				}
				));
			}
		}

		RelayCommand<KeyPad> _AssignKeypadCommand;
		public RelayCommand<KeyPad> AssignKeypadCommand {
			get {
				return _AssignKeypadCommand ?? (_AssignKeypadCommand = new RelayCommand<KeyPad>((p) => {
					// Clicks on pads already assigned or ignored do nothing, so a bound pad can
					// only be rebound after a reset.
					if( p.IsEnabled || p.IsIgnored) return;
					selectedKeyPad = p;
					foreach (KeyPad k in keyPads)
					{
						if (k == selectedKeyPad)
						{
							// The chosen pad prompts for a key press, while the other unassigned
							// pads return to their click prompts, and the main keyboard never gets
							// an ignore prompt.
							k.StatusMessageAssign = "Hit a key on\n" + k.DeviceName;
							k.StatusMessageIgnore = string.Empty;
						}
						else if (!k.IsEnabled)
						{
							k.StatusMessageAssign = "Click to Assign\n" + k.DeviceName;
							k.StatusMessageIgnore = k.IsMainKeyboard ? string.Empty : "Click to Ignore\n" + k.DeviceName;
						}

					}
					setMessage();
				}
					));
			}
		}

		RelayCommand<KeyPad> _IgnoreKeypadCommand;
		public RelayCommand<KeyPad> IgnoreKeypadCommand {
			get {
				return _IgnoreKeypadCommand ?? (_IgnoreKeypadCommand = new RelayCommand<KeyPad>((p) => {
					p.IsEnabled= false;
					p.IsIgnored = true;
					p.StatusMessageAssign = "Ignored";
					p.StatusMessageIgnore = string.Empty;
					// The ignored pad leaves keyPads, so the count below covers only the remaining
					// pads. For example, 3 pads with 2 assigned and the third ignored gives 2 of 2
					// and marks the controller set up.
					keyPads.Remove(p);
					var enabledCount = keyPads.Where(k => k.IsEnabled || k.IsIgnored).Count();

					if (enabledCount == keyPads.Count)
					{
						kpController.IsSetUp = true;
						// Asks WPF to re-query CanExecute for commands hooked to CommandManager,
						// so anything gated on the setup state refreshes without waiting for the
						// next input event.
						CommandManager.InvalidateRequerySuggested();
					}

					setMessage();
				}
					));
			}
		}


		#endregion



		#region Logic

		//brushes for message text color
		SolidColorBrush greenBrush = new SolidColorBrush(Colors.Green);
		SolidColorBrush redBrush = new SolidColorBrush(Colors.Red);

		void reset()
		{
			selectedKeyPad = null;
			// Clearing before refilling drops the pads, handles and statuses of any earlier setup.
			kpController.keyPads.Clear();

			for( int i=0; i < kpController.NumberOfKeyboards; i++)
			{
				// Example: NumberOfKeyboards 3 yields Main Keyboard, KeyPad 1 and KeyPad 2; only
				// index 0 is flagged IsMainKeyboard and gets an empty ignore prompt.
				string dn = (i == 0) ? "Main Keyboard" : "KeyPad " + i.ToString();

				kpController.keyPads.Add(new KeyPad() {
					DeviceName = dn,
					IsEnabled = false,
					IsIgnored = false,
					StatusMessageAssign = "Click to Assign\n" + dn,
					StatusMessageIgnore = ( i==0) ? string.Empty : "Click to Ignore\n" + dn,
					IsMainKeyboard = (dn== "Main Keyboard")
				});
			}

			// IsSetUp goes back to false until every listed pad is assigned or ignored again.
			kpController.IsSetUp = false;
			kpController.countKeypads();
			MessageText = "Note that ALL keypads must be either assigned or ignored."; 
			MessageTextColor = greenBrush;

		}

		private void doKeyPressed(KeyPadController.KeypadKeyPressedEventArgs e) {
			Key key = e.key;
			DeviceName = e.deviceName;

			// Each press appends a line such as ' A (5)' plus a newline for key A from handle 5,
			// whether or not a pad is selected.
			DebugMessage = DebugMessage + " " + key.ToString() + " (" + e.handle.ToString() + ")\n";

			if (selectedKeyPad != null)
			{
				// If the pressing device's handle already belongs to a pad, the press is dropped
				// here, before the count and message updates, and the selection stays so another
				// device can still be pressed.
				KeyPad k = keyPads.Where(p => p.handle == e.handle).FirstOrDefault();
				if (k != null) return;

				selectedKeyPad.handle = e.handle;
				selectedKeyPad.StatusMessageAssign = "Initialized";
				selectedKeyPad.StatusMessageIgnore = string.Empty;
				selectedKeyPad.IsEnabled = true;
				selectedKeyPad.IsIgnored = false;
				// The pad is assigned; a press on another keyboard must not rebind it.
				selectedKeyPad = null;

				foreach (KeyPad p in keyPads)
				{
					if (!p.IsEnabled) p.StatusMessageAssign = "Click to Assign\n" + p.DeviceName;
				}
			}

			// Runs on every press, so the setup check also happens when no pad is selected.
			var enabledCount = keyPads.Where(k => k.IsEnabled || k.IsIgnored).Count();

			if ( enabledCount == keyPads.Count)
			{
				kpController.IsSetUp = true;
				CommandManager.InvalidateRequerySuggested();
			}

			kpController.countKeypads();
			setMessage();
		}


		private void setMessage()
		{
			// Three states: none done (neutral note, green), all listed pads done (green), some
			// done (red); ignored pads have left the list. Example: 3 pads with 2 done shows the
			// red message.
			var enabledCount = keyPads.Where(k => k.IsEnabled || k.IsIgnored).Count();

			// An empty keyPads list also gives 0 here and takes this first branch.
			if ( enabledCount == 0)
			{
				MessageText = "Note that ALL keypads must be either assigned or ignored."; ;
				MessageTextColor = greenBrush;
			}
			else if (enabledCount == keyPads.Count)
			{
				MessageText = "Keypads are set up."; ;
				MessageTextColor = greenBrush;
			}
			else
			{
				MessageText = "Keypads are NOT all assigned or ignored."; ;
				MessageTextColor = redBrush;
			}

		}
		#endregion
	}
}
