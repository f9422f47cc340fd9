using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for ContestReportView.xaml
	/// </summary>
	public partial class ContestReportView : UserControl
	{
		public ContestReportView()
		{
			InitializeComponent();
		}
	}
}
