/*
 * WPF user control whose only code is a constructor that loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for CheckPicturesView.xaml
    /// </summary>
    public partial class CheckPicturesView : UserControl, IDoNotCache
    {
        public CheckPicturesView()
        {
            InitializeComponent();
        }
    }
}
