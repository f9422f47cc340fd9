/*
 * Code-behind of a WPF user control whose only work is loading its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for ShrinkClubGalleryPicturesView.xaml
    /// </summary>
    public partial class ShrinkClubGalleryPicturesView : UserControl
    {
        public ShrinkClubGalleryPicturesView()
        {
            InitializeComponent();
        }
    }
}
