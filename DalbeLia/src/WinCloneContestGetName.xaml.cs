/*
 * Asks the user for a name for a cloned contest and hands it back through ContestName. The caller
 * reads ContestName after the window closes. It is empty unless the user confirmed, because the
 * Closing handler clears it whenever the ok flag is unset. Confirmation comes from the clone
 * command or from Return in the text box. Both require a trimmed name that is not empty and that
 * passes Utils.IsValidName.
 */
using System;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.ExceptionServices;
using System.ComponentModel;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for WinCloneContestGetName.xaml
	/// </summary>
	public partial class WinCloneContestGetName : Window, INotifyPropertyChanged
	{
		public string ContestName
		{
			get { return _ContestName; }
			set
			{
				if (value != _ContestName)
				{
					_ContestName = value;
					OnPropertyChanged("ContestName");
				}
			}
		}
		private string _ContestName = string.Empty;
		/// <summary>
		/// Only the confirm paths set this to true before calling Close. Closing by cancel or by
		/// the title bar leaves it false.
		/// </summary>
		private Boolean ok = false;

		public WinCloneContestGetName()
		{
			InitializeComponent();
			((FrameworkElement)this.Content).DataContext = this;
			this.Loaded += doLoaded;
			Closing += doClosing;
		}
		public WinCloneContestGetName(string contestName)
		{
			InitializeComponent();
			((FrameworkElement)this.Content).DataContext = this;
			this.Loaded += doLoaded;
			Closing += doClosing;
			ContestName = contestName;
		}
		private void doLoaded(object sender, RoutedEventArgs e)
		{
			txtContestName.Focus();
			// The Return shortcut is attached once the text box exists and has focus.
			txtContestName.KeyUp += doKeyUp;

		}
		private void doClosing(object sender, CancelEventArgs e)
		{
			// Runs on every close path, so an unconfirmed name never reaches the caller.
			if (!ok) ContestName = string.Empty;
		}

		private void doCancel(object sender, ExecutedRoutedEventArgs e)
		{
			ok = false;
			Close();
		}

		private void canCloneContest(object sender, CanExecuteRoutedEventArgs e)
		{
			// A name of "   " trims to length 0, so the clone command stays disabled.
			e.CanExecute = ContestName.Trim().Length != 0 && Utils.IsValidName(ContestName);
		}

		private void doCloneContest(object sender, ExecutedRoutedEventArgs e)
		{
			ok = true;
			Close();
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string PropertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
		}

		private void doClearContestName(object sender, ExecutedRoutedEventArgs e)
		{
			ContestName = string.Empty;
		}


		private void doKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Both comparisons test the same key, so only Return confirms, and only under the same
			// rule as canCloneContest.
			if ((e.Key == System.Windows.Input.Key.Return || e.Key == Key.Return)
				&& ContestName.Trim().Length != 0 && Utils.IsValidName(ContestName))
			{
				ok = true;
				Close();
			}
		}


	}
}
