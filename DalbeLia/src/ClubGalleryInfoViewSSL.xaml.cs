/*
 * WPF user control code-behind whose layout lives in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for ClubGalleryInfoViewSSL.xaml
    /// </summary>
    public partial class ClubGalleryInfoViewSSL : UserControl, IDoNotCache
    {
        public ClubGalleryInfoViewSSL()
        {
            // Named XAML elements stay unset until this call runs.
            InitializeComponent();
        }
    }
}
