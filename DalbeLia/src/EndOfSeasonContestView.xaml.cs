using System.Windows;
using System.Windows.Controls;
using DalbeLia.ViewModel;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for EndOfSeasonContestView.xaml
	/// The view model reads the contests only when it is created, so the page is built anew on
	/// each visit.
	/// </summary>
	public partial class EndOfSeasonContestView : UserControl, IDoNotCache
	{
		private readonly EndOfSeasonContestViewModel vm;

		public EndOfSeasonContestView()
		{
			InitializeComponent();
			vm = (EndOfSeasonContestViewModel)DataContext;
		}

		// SelectedClasses is a list of class names, which a check box can't bind to. Each class
		// box reads its state from the list when it is shown, and a click adds or removes its
		// name and then runs ClassesChangedCommand, which reloads the contests and scores.
		private void doClassCheckBoxLoaded(object sender, RoutedEventArgs e)
		{
			var cb = (CheckBox)sender;
			cb.IsChecked = vm.SelectedClasses != null && vm.SelectedClasses.Contains(cb.DataContext as string);
		}

		private void doClassCheckBoxClick(object sender, RoutedEventArgs e)
		{
			var cb = (CheckBox)sender;
			var className = cb.DataContext as string;
			if (vm.SelectedClasses == null || className == null) return;
			if (cb.IsChecked == true)
			{
				if (!vm.SelectedClasses.Contains(className)) vm.SelectedClasses.Add(className);
			}
			else
			{
				vm.SelectedClasses.Remove(className);
			}
			vm.ClassesChangedCommand.Execute(null);
		}
	}
}
