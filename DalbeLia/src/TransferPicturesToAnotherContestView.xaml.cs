using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for TransferPicturesToAnotherContestView.xaml
	/// </summary>
	public partial class TransferPicturesToAnotherContestView : UserControl
	{
		public TransferPicturesToAnotherContestView()
		{
			InitializeComponent();
		}
	}
}
