using System.Windows.Controls;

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
	}
}
