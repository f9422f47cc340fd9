/*
 * Dialog that asks the user to pick one award for all pictures with a given score, and reports the
 * choice back through selectedAwardName and DialogResult. The caller supplies the award names and
 * the score name, and the constructor makes the window its own binding source. Clicking a radio
 * button records its text as the selection. The assign command stays disabled until a name is
 * recorded, and cancel clears the name before closing with a false result.
 */
namespace DalbeLia {
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public partial class WinAssignAward : Window, INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string PropertyName) {
			PropertyChangedEventHandler handler = PropertyChanged;
			if(handler != null) handler(this, new PropertyChangedEventArgs(PropertyName));
		}

		/// <summary>
		/// Raises no change notification; canAssignAward reads it, and so does the caller after the
		/// dialog closes.
		/// </summary>
		public string selectedAwardName { get { return _selectedAwardName; } set { _selectedAwardName = value; } }
		private string _selectedAwardName = string.Empty;

		public ObservableCollection<string> awardNames { get { return _awardNames; } set { if(value != _awardNames) { _awardNames = value; OnPropertyChanged("awardNames"); } } }
		private ObservableCollection<string> _awardNames = null;

		public string note { get { return _note; } set { if(value != _note) { _note = value; OnPropertyChanged("note"); } } }
		private string _note = string.Empty;

		public WinAssignAward() {
			InitializeComponent();
			Close();
		}

		public WinAssignAward(ObservableCollection<string> awardNames, string scoreName) {
			InitializeComponent();
			this.awardNames = awardNames;
			note = "Assign Award to all Pictures with Score " + scoreName;
			((FrameworkElement)Content).DataContext = this;
		}

		private void doCancel(object sender, ExecutedRoutedEventArgs e) {
			selectedAwardName = string.Empty;
			DialogResult = false;
			Close();
		}

		private void doSelectAward(object sender, RoutedEventArgs e) {
			selectedAwardName = ((RadioButton)sender).Content as string ?? string.Empty;
		}

		private void canAssignAward(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = !string.IsNullOrEmpty(selectedAwardName);
		}

		private void doAssignAward(object sender, ExecutedRoutedEventArgs e) {
			DialogResult = true;
			Close();
		}
	}
}
