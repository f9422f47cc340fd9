using System.Windows.Controls;
using DalbeLia.ViewModel;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for SucessByPhotographerChartView.xaml
	/// </summary>
	public partial class SucessByPhotographerChartView : UserControl, IDoNotCache
	{
		public SucessByPhotographerChartView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Copies the classes picked in the list into the view model's selectedClasses, where
		/// "All" stands for no class filter, and redraws the chart.
		/// </summary>
		private void doSelectClasses(object sender, SelectionChangedEventArgs e)
		{
			SucessByPhotographerChartViewModel vm = (SucessByPhotographerChartViewModel)DataContext;
			vm.selectedClasses.Clear();
			foreach (string className in lstClasses.SelectedItems)
				vm.selectedClasses.Add(className);
			if (vm.selectedClasses.Count == 0)
				vm.selectedClasses.Add("All");
			vm.CreateChartCommand.Execute(null);
		}
	}
}
