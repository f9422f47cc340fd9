using System.Windows.Controls;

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
	}
}
