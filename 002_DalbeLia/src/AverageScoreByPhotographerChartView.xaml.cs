using System.Windows.Controls;
using DalbeLia.ViewModel;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for AverageScoreByPhotographerChartView.xaml
	/// </summary>
	public partial class AverageScoreByPhotographerChartView : UserControl, IDoNotCache
	{
		public AverageScoreByPhotographerChartView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Copies the classes picked in the list into the view model's selectedClasses, where
		/// "All" stands for no class filter, and redraws the chart.
		/// </summary>
		private void doSelectClasses(object sender, SelectionChangedEventArgs e)
		{
			AverageScoreByPhotographerChartViewModel vm = (AverageScoreByPhotographerChartViewModel)DataContext;
			vm.selectedClasses.Clear();
			foreach (string className in lstClasses.SelectedItems)
				vm.selectedClasses.Add(className);
			if (vm.selectedClasses.Count == 0)
				vm.selectedClasses.Add("All");
			vm.CreateChartCommand.Execute(null);
		}
	}
}
