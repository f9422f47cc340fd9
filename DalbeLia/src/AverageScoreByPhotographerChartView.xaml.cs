using System.Windows.Controls;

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
	}
}
