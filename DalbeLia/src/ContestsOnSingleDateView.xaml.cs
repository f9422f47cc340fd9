using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for ContestsOnSingleDateView.xaml
	/// </summary>
	public partial class ContestsOnSingleDateView : UserControl
	{
		public ContestsOnSingleDateView()
		{
			InitializeComponent();
		}
	}
}
