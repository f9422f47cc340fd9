using System.Windows.Controls;
using DalbeLia.ViewModel;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for ScoreDistributionChartView.xaml
	/// </summary>
	public partial class ScoreDistributionChartView : UserControl, IDoNotCache
	{
		public ScoreDistributionChartView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Copies the classes picked in the list into the view model's selectedClasses, where
		/// "All" stands for no class filter, and redraws the chart.
		/// </summary>
		private void doSelectClasses(object sender, SelectionChangedEventArgs e)
		{
			ScoreDistributionChartViewModel vm = (ScoreDistributionChartViewModel)DataContext;
			vm.selectedClasses.Clear();
			foreach (string className in lstClasses.SelectedItems)
				vm.selectedClasses.Add(className);
			if (vm.selectedClasses.Count == 0)
				vm.selectedClasses.Add("All");
			vm.CreateChartCommand.Execute(null);
		}
	}
}
