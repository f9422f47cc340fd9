/*
 * Hosts a print command for a contest report that includes picture thumbnails, plus a radio-button
 * list for choosing the thumbnail height. The chosen size is kept both in a local field, as
 * 1/96-inch units, and in `Prefs`. On load, the saved preference decides which size is checked.
 * Printing reads the current contest, loads its pictures from disk in display order and passes
 * them to a document paginator sized to the printer's imageable area.
 */
using Microsoft.Win32;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Printing;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using DalbeLia.Model;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for ContestWithThumbsReport.xaml
    /// </summary>
    public partial class ContestWithThumbsReport : UserControl, IComponentConnector, IStyleConnector
    {

        /// <summary>
        /// Contest being printed; it is set in `doPrintReport` just before printing, and its
        /// default is null.
        /// </summary>
        public static readonly DependencyProperty currentContestProperty =
            DependencyProperty.Register("currentContest", typeof(Contest),
            typeof(ContestWithThumbsReport), new FrameworkPropertyMetadata(null));
        public Contest currentContest
        {
            get { return (Contest)GetValue(currentContestProperty); }
            set { SetValue(currentContestProperty, value); }
        }

        /// <summary>
        /// Pictures of the printed contest, sorted by `DisplayOrder`, and replaced on each print.
        /// </summary>
        public static readonly DependencyProperty picturesProperty =
            DependencyProperty.Register("pictures", typeof(ObservableCollection<Picture>),
            typeof(ContestWithThumbsReport), new FrameworkPropertyMetadata(null));
        public ObservableCollection<Picture> pictures {
            get { return (ObservableCollection<Picture>)GetValue(picturesProperty); }
            set { SetValue(picturesProperty, value); }
        }

        /// <summary>
        /// Choices shown as radio buttons; `TSize` is a multiple of 96 units, from 0.5 to 2.
        /// </summary>
        public static readonly DependencyProperty ThumbSizesProperty =
            DependencyProperty.Register("ThumbSizes", typeof(ObservableCollection<ThumbSize>),
            typeof(ContestWithThumbsReport), new FrameworkPropertyMetadata(null));
        public ObservableCollection<ThumbSize> ThumbSizes
        {
            get { return (ObservableCollection<ThumbSize>)GetValue(ThumbSizesProperty); }
            set { SetValue(ThumbSizesProperty, value); }
        }

        private readonly IDataService dataService;

        private Prefs prefs = null;

        /// <summary>
        /// Thumbnail height in 1/96-inch units that is passed to the paginator; 48 corresponds to a
        /// `TSize` of 0.5.
        /// </summary>
        private double thumbSize = 48;


        public ContestWithThumbsReport()
        {
            dataService = DalbeLia.Model.DataService.ds;
            prefs = dataService.GetPrefs();
            // Filled before `InitializeComponent` so bindings to `ThumbSizes` find the list on
            // first load.
            ThumbSizes = new ObservableCollection<ThumbSize>() {
                new ThumbSize() { IsChecked = false, Text = "1/2", TSize = 0.5 },
                new ThumbSize() { IsChecked = false, Text="3/4", TSize = 0.75 },
                new ThumbSize() { IsChecked = false, Text="1", TSize = 1 },
                new ThumbSize() { IsChecked = false, Text="1 1/4", TSize = 1.25 },
                new ThumbSize() { IsChecked = false, Text="1 1/2", TSize = 1.5 },
                new ThumbSize() { IsChecked = false, Text="1 3/4", TSize = 1.75 },
                new ThumbSize() { IsChecked = false, Text="2", TSize = 2 }
            };
            InitializeComponent();
            ((FrameworkElement)Content).DataContext = this;
            // A stored height of 0 is treated as 1.0. If no entry equals the stored value, the
            // first entry (1/2) is checked instead.
            Loaded += (s, e) => {
                double tSize = prefs.ContestWithThumbsThumbHeight;
                if (tSize == 0) tSize = 1.0;
                bool found = false;
                foreach (var vv in this.icThumbs.Items) {
                    ThumbSize th = (ThumbSize)vv;
                    if (th.TSize == tSize) {
                        th.IsChecked = true;
                        found = true;
                    }
                }
                if (!found) ThumbSizes[0].IsChecked = true;
            };
        }

        /// <summary>
        /// Nothing is printed if the dialog is cancelled. The page size given to the paginator is
        /// the imageable extent reported for the dialog's print ticket.
        /// </summary>
        private void createContestWithThumbsReport(Contest ctst, IEnumerable<Picture> pics, double imageHeight)
        {
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                PrintQueue printQ = printDialog.PrintQueue;
                PrintTicket pt = printQ.DefaultPrintTicket;
                PrintCapabilities printCap = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);
                Size printWorkingArea = new Size(printCap.PageImageableArea.ExtentWidth, printCap.PageImageableArea.ExtentHeight);
                DocumentPaginator docp = new ContestWithThumbsReportDocumentPaginator(ctst, pics, imageHeight, printWorkingArea, 48);
                printDialog.PrintDocument(docp, "Print Contest Report");
            }
        }


        /// <summary>
        /// The `RadioButton`'s `Tag` carries its `ThumbSize`; for example, 1 1/4 gives 1.25*96 =
        /// 120 units. The choice is also written back to `Prefs`.
        /// </summary>
        private void doPickThumbSize(object sender, RoutedEventArgs e)
        {
            ThumbSize ts = ((RadioButton)(e.Source)).Tag as ThumbSize;
            string t = ts.Text;
            thumbSize = ts.TSize * 96;
            prefs.ContestWithThumbsThumbHeight = ts.TSize;
        }
        /// <summary>
        /// Printing is enabled only while the data service has a current contest.
        /// </summary>
        private void canPrintReport(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (dataService.CurrentContest != null);
        }
        private void doPrintReport(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                currentContest = dataService.CurrentContest;
                // Pictures are read from disk on each print, so the report reflects the files at
                // print time.
                pictures = new ObservableCollection<Picture>(Picture.GetPicturesFromDisk(currentContest.ContestID).OrderBy(p => p.DisplayOrder));
                createContestWithThumbsReport(currentContest, pictures, thumbSize);
            }
            catch
            {
            }
        }
    }
}
