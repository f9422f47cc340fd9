using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for ContestPicturesView.xaml
	/// </summary>
	public partial class ContestPicturesView : UserControl
	{
		public ContestPicturesView()
		{
			InitializeComponent();
		}
	}
}
