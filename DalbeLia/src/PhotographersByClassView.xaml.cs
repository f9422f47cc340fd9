using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for PhotographersByClassView.xaml
	/// </summary>
	public partial class PhotographersByClassView : UserControl
	{
		public PhotographersByClassView()
		{
			InitializeComponent();
		}
	}
}
