/*
 * Code-behind that adds no logic beyond loading the control's XAML and tagging it IDoNotCache.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for ClubGalleryInfoViewJS.xaml
    /// </summary>
    public partial class ClubGalleryInfoViewJS : UserControl, IDoNotCache
    {

        public ClubGalleryInfoViewJS()
        {
            InitializeComponent();
        }
    }
}
