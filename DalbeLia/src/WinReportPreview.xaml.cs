/*
 * A WPF window that previews a DataTable as a report. When the window loads, up to two centred
 * headings are placed in gridHeader, and gridContent receives a row of column names followed by
 * one row per data row. Printing passes the same table and headings to ReportDocumentPaginator,
 * sized to the chosen printer's imageable area.
 */
using System;
using System.Data;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Printing;

namespace DalbeLia
{
    /// <summary>
    /// Interaction logic for WinReportPreview.xaml
    /// </summary>
    public partial class WinReportPreview : Window
    {
        private string Heading1 = string.Empty;
        private string Heading2 = string.Empty;
        private DataTable TblData = null;

        public WinReportPreview()
        {
            InitializeComponent();
            this.Close();
        }

        public WinReportPreview(DataTable TblData, string Heading1, string Heading2)
        {
            InitializeComponent();
            // The height is read from the application's main window, so that window must exist
            // when this constructor runs.
            Height = Application.Current.MainWindow.Height - 10;
            this.Heading1 = Heading1;
            this.Heading2 = Heading2;
            this.TblData = TblData;

            this.Loaded += (s, e) =>
            {
                createReport();
            };
        }

        private void createReport()
        {
            // Next free row in gridHeader; each heading that is present takes the next row, so an
            // empty Heading1 lets Heading2 use row 0.
            int row = 0;

            // 1. Add Heading1
            if (Heading1.Length != 0)
            {
                RowDefinition rd = new RowDefinition();
                rd.Height = GridLength.Auto;
                gridHeader.RowDefinitions.Add(rd);

                TextBlock txt = new TextBlock();

                txt.Text = Heading1;
                txt.FontSize = 16;
                txt.HorizontalAlignment = HorizontalAlignment.Center;

                gridHeader.Children.Add(txt);
                Grid.SetRow(txt, row++);
            }

            // 2. Add Heading2
            if (Heading2.Length != 0)
            {
                RowDefinition rd = new RowDefinition();
                rd.Height = GridLength.Auto;
                gridHeader.RowDefinitions.Add(rd);

                TextBlock txt = new TextBlock();

                txt.FontSize = 16;
                txt.HorizontalAlignment = HorizontalAlignment.Center;
                txt.Text = Heading2;

                gridHeader.Children.Add(txt);
                Grid.SetRow(txt, row++);
            }
            // now create content
            int cols = TblData.Columns.Count;
            int rows = TblData.Rows.Count;

            // column headings
            for (int i = 0; i <= cols; i++)
            {
                ColumnDefinition cd = new ColumnDefinition();
                cd.Width = GridLength.Auto;
                gridContent.ColumnDefinitions.Add(cd);
            }

            // rows
            for (int i = 0; i <= rows; i++)
            {
                RowDefinition rd = new RowDefinition();
                rd.Height = GridLength.Auto;
                gridContent.RowDefinitions.Add(rd);

            }

            // heading
            for (int col = 0; col < cols; col++)
            {
                TextBlock txt = new TextBlock();

                txt.Margin = new Thickness(4, 0, 4, 0);
                txt.Text = TblData.Columns[col].ColumnName;
                txt.FontSize = 14;
                gridContent.Children.Add(txt);

                Grid.SetRow(txt, 0);
                Grid.SetColumn(txt, col);
            }
            // content
            for (int r = 0; r < rows; r++)
            {
                for (int col = 0; col < cols; col++)
                {
                    TextBlock txt = new TextBlock();
                    txt.Margin = new Thickness(4, 0, 4, 0);
                    // DBNull is shown as empty text; any other cell value is cast to string, so
                    // this expects string-typed columns.
                    txt.Text = (TblData.Rows[r][col] == DBNull.Value) ? string.Empty : (string)TblData.Rows[r][col];

                    gridContent.Children.Add(txt);

                    Grid.SetRow(txt, r + 1);
                    Grid.SetColumn(txt, col);
                }
            }
        }

        private void doPrint(object sender, RoutedEventArgs e)
        {
            // show printer dialog box and print
            PrintDialog print = new PrintDialog();

            if (print.ShowDialog() == true)
            {

                PrintQueue PrintQueueObject = print.PrintQueue;
                PrintTicket PrintTicketObject = PrintQueueObject.DefaultPrintTicket;
                PrintCapabilities Capabilities = print.PrintQueue.GetPrintCapabilities(print.PrintTicket);

                // The page size is the printable extent reported for the selected printer, not the
                // full paper size, so the paginator lays content out inside the margins the
                // printer can reach.
                Size pageSize = new Size(Capabilities.PageImageableArea.ExtentWidth,
                                    Capabilities.PageImageableArea.ExtentHeight);

                // The paginator gets the same table and headings as the on-screen preview, so the
                // printed pages are built from that data rather than from the preview's visuals.
                DocumentPaginator Paginator = new ReportDocumentPaginator(TblData, Heading1, Heading2, pageSize, 48);

                print.PrintDocument(Paginator, "PhotoContest Pro Print Job");

            }
        }

        private void doClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


    }

}
