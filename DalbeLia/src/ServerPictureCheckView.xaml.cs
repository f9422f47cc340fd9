/*
 * Builds its layout from XAML and adds no behavior of its own beyond being marked with
 * IDoNotCache.
 */
using DalbeLia.ViewModel;
using System.Windows.Controls;

namespace DalbeLia
    {
    /// <summary>
    /// Interaction logic for ServerPictureCheckView.xaml
    /// </summary>
    public partial class ServerPictureCheckView : UserControl, IDoNotCache
        {
        public ServerPictureCheckView()
            {
            InitializeComponent();
            }
        }
    }
