using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for ReviewContestView.xaml
	/// </summary>
	public partial class ReviewContestView : UserControl
	{
		public ReviewContestView()
		{
			InitializeComponent();
		}
	}
}
