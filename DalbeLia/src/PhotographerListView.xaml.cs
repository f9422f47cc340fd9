using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for PhotographerListView.xaml
	/// </summary>
	public partial class PhotographerListView : UserControl
	{
		public PhotographerListView()
		{
			InitializeComponent();
		}
	}
}
