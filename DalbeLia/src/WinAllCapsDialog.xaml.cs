using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for WinAllCapsDialog.xaml
	/// </summary>
	public partial class WinAllCapsDialog : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// The text as the user typed it, shown for comparison.
		/// </summary>
		public string OriginalText
		{
			get { return _OriginalText; }
			private set
			{
				if (value != _OriginalText)
				{
					_OriginalText = value;
					OnPropertyChanged("OriginalText");
				}
			}
		}
		private string _OriginalText = string.Empty;

		/// <summary>
		/// The proposed text, in title case until the user edits it. Callers read it after
		/// ShowDialog returns true.
		/// </summary>
		public string Text
		{
			get { return _Text; }
			set
			{
				if (value != _Text)
				{
					_Text = value;
					OnPropertyChanged("Text");
				}
			}
		}
		private string _Text = string.Empty;

		public WinAllCapsDialog()
		{
			InitializeComponent();
			((FrameworkElement)this.Content).DataContext = this;
			this.Loaded += doLoaded;
		}
		public WinAllCapsDialog(string text)
			: this()
		{
			OriginalText = text ?? string.Empty;
			// ToTitleCase leaves words written wholly in capitals as they are, so the text is
			// lowered first: "the old mill" and "THE OLD MILL" both give "The Old Mill".
			TextInfo ti = CultureInfo.CurrentCulture.TextInfo;
			Text = ti.ToTitleCase(ti.ToLower(OriginalText));
		}

		private void doLoaded(object sender, RoutedEventArgs e)
		{
			// Focus starts in the proposal so Return accepts it at once.
			txtText.Focus();
			txtText.SelectAll();
		}

		private void canOk(object sender, CanExecuteRoutedEventArgs e)
		{
			// A blank text would replace a name or title with nothing.
			e.CanExecute = (Text ?? string.Empty).Trim().Length != 0;
		}

		private void doOk(object sender, ExecutedRoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void doCancel(object sender, ExecutedRoutedEventArgs e)
		{
			DialogResult = false;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string PropertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
		}
	}
}
