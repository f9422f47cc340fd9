using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for ScoreContestView.xaml
	/// </summary>
	public partial class ScoreContestView : UserControl
	{
		public ScoreContestView()
		{
			InitializeComponent();
		}
	}
}
