using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DalbeLia.Model;
using DalbeLia.ViewModel;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for ContestInfoView.xaml
	/// </summary>
	public partial class ContestInfoView : UserControl
	{
		private readonly ContestInfoViewModel vm;
		private Contest shownContest = null;

		public ContestInfoView()
		{
			InitializeComponent();
			vm = (ContestInfoViewModel)DataContext;
			vm.PropertyChanged += doViewModelPropertyChanged;
			watchContest();
		}

		// The contest keeps its dates as yyyymmdd numbers and the view model has no date
		// properties, so the two date pickers are filled from, and written back to,
		// TempContest.ContestDateNumber and TempContest.FinalEntryDateNumber here. A picker can
		// only give a real date, so no impossible date number is ever saved.
		private void doViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == ContestInfoViewModel.TempContestPropertyName) watchContest();
		}

		private void watchContest()
		{
			if (shownContest != null) shownContest.PropertyChanged -= doContestPropertyChanged;
			shownContest = vm.TempContest;
			if (shownContest != null) shownContest.PropertyChanged += doContestPropertyChanged;
			showDates();
		}

		private void doContestPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// autoSetFinalEntryDate changes FinalEntryDateNumber from the view model.
			if (e.PropertyName == Contest.ContestDateNumberPropertyName || e.PropertyName == Contest.FinalEntryDateNumberPropertyName) showDates();
		}

		private void showDates()
		{
			dpContestDate.SelectedDate = shownContest == null ? (System.DateTime?)null : Utils.DateNumberToDate(shownContest.ContestDateNumber);
			dpFinalEntryDate.SelectedDate = shownContest == null ? (System.DateTime?)null : Utils.DateNumberToDate(shownContest.FinalEntryDateNumber);
		}

		private void doContestDateChanged(object sender, SelectionChangedEventArgs e)
		{
			if (shownContest != null && dpContestDate.SelectedDate.HasValue)
				shownContest.ContestDateNumber = Utils.DateToDateNumber(dpContestDate.SelectedDate.Value);
		}

		private void doFinalEntryDateChanged(object sender, SelectionChangedEventArgs e)
		{
			if (shownContest != null && dpFinalEntryDate.SelectedDate.HasValue)
				shownContest.FinalEntryDateNumber = Utils.DateToDateNumber(dpFinalEntryDate.SelectedDate.Value);
		}

		// SelectedClasses is a list of class names, which a check box can't bind to. Each class
		// box reads its state from the list when it is shown (the view model replaces AllClasses
		// and SelectedClasses together, so the boxes are rebuilt for each contest) and adds or
		// removes its name when clicked.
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
		}
	}
}
