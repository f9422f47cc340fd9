/*
 * Shows an about window whose text is bound to the window itself as data context. The constructor
 * sets the version string and the build time, converted from UTC to local time, once. Each setter
 * raises PropertyChanged only on a real change, so bindings refresh. The email and website
 * handlers hand a URI to the shell and then close the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.ComponentModel;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for WinAbout.xaml
	/// </summary>
	public partial class WinAbout : Window, INotifyPropertyChanged
	{

		public string Version
		{
			get { return _Version; }
			set
			{
				// Equal values raise no notification, so bindings are not refreshed for no reason.
				if (value != _Version)
				{
					_Version = value;
					OnPropertyChanged("Version");
				}
			}
		}
		public string VersionDate
		{
			get { return _VersionDate; }
			set
			{
				if (value != _VersionDate)
				{
					_VersionDate = value;
					OnPropertyChanged("VersionDate");
				}
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string PropertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
		}


		private string _Version = string.Empty;
		private string _VersionDate = string.Empty;
		public WinAbout()
		{
			InitializeComponent();
			((FrameworkElement)this.Content).DataContext = this;

			Version = Utils.Version;
			DateTime dt = Utils.VersionDateUTC;
			// This shifts the stored UTC time into the machine's time zone before formatting it
			// with the current culture.
			dt = dt.ToLocalTime();
			VersionDate = dt.ToString();
		}

		private void doEmail(object sender, RoutedEventArgs e)
		{
			Process.Start("mailto:support@vendor-site.example");
			this.Close();
		}
		private void doWebsite(object sender, RoutedEventArgs e)
		{
			Process.Start("http://www.vendor-site.example");
			this.Close();
		}
		private void doClose(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

	}
}
