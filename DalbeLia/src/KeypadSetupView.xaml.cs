using System.Windows.Controls;

namespace DalbeLia
{
	/// <summary>
	/// Interaction logic for KeypadSetupView.xaml
	/// </summary>
	public partial class KeypadSetupView : UserControl
	{
		public KeypadSetupView()
		{
			InitializeComponent();
		}
	}
}
