using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for PicturesByPhotographerReportView.xaml
	/// </summary>
	public partial class PicturesByPhotographerReportView : UserControl
	{
		public PicturesByPhotographerReportView()
		{
			InitializeComponent();
		}
	}
}
