using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for AllContestsSummaryReportView.xaml
	/// </summary>
	public partial class AllContestsSummaryReportView : UserControl
	{
		public AllContestsSummaryReportView()
		{
			InitializeComponent();
		}
	}
}
