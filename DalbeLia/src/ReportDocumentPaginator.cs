/*
 * Lays out a DataTable as a printable WPF document of text-only pages. The constructor measures
 * every header and cell at once, shrinking the font until the columns fit, and then derives how
 * many rows fit on each page and the page count. GetPage then reads those shared layout fields to
 * draw one page's headings, column headers and row slice. Because PageCount comes from
 * construction, the table must not change afterwards.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using System.Globalization;

namespace DalbeLia
{
    public class ReportDocumentPaginator : DocumentPaginator
    {
        /// <summary>
        /// After construction this holds the page width minus both margins.
        /// </summary>
        public double pageWidth { get; set; } = 0;
        public double pageHeight { get; set; } = 0;

        private Size _PageSize;

        DataTable tbl = null;
        int pageCount = 0;

        double fontSize = 14;
        double colSpace = 24;
        double margin = 0;
        string heading1 = string.Empty;
        string heading2 = string.Empty;
        double[] columnWidths = null;
        /// <summary>
        /// Covers the column header height plus, when headings exist, the title lines and one
        /// spacer line.
        /// </summary>
        double headingHeight = 0;
        double rowHeight = 0;
        double totWidth = 0;
        /// <summary>
        /// When the page is too short for a single row this is zero, and the division that gives
        /// pageCount then has no finite answer.
        /// </summary>
        int linesPerPage = 0;

        /// <summary>
        /// PageSize is used only for measurement and is not stored in _PageSize, so the PageSize
        /// property returns its default until something sets it.
        /// </summary>
        public ReportDocumentPaginator(DataTable Tbl, string Heading1, string Heading2, Size PageSize, double Margin)
        {
            tbl = Tbl;
            heading1 = Heading1;
            heading2 = Heading2;
            pageWidth = PageSize.Width - Margin * 2;  //subtract margin from both sides here
            pageHeight = PageSize.Height;
            margin = Margin;
            paginateData();  //do the real work here!
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            double y = margin;
            double x = margin;
            // For example, with 54 lines per page, page 2 draws rows 108 through 161.
            int startRow = pageNumber * linesPerPage;
            int endRow = startRow + linesPerPage;

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                //draw heading 1
                if (heading1.Length > 0)
                {
                    FormattedText headingtText = GetFormattedText(heading1, fontSize + 2, FontWeights.Bold);
                    // Half the leftover width goes on the left, which centers the text.
                    x = (pageWidth - headingtText.Width) / 2;     //center heading
                    dc.DrawText(headingtText, new Point(x, y));
                    y += headingtText.Height;
                }

                //draw heading 2
                if (heading2.Length > 0)
                {
                    FormattedText headingtText = GetFormattedText(heading2, fontSize + 2, FontWeights.DemiBold);
                    x = (pageWidth - headingtText.Width) / 2;     //center heading
                    dc.DrawText(headingtText, new Point(x, y));
                    y += headingtText.Height;
                }

                //draw table headings
                y = margin + headingHeight;
                x = (pageWidth - totWidth) / 2;
                for (int col = 0; col < tbl.Columns.Count; col++)
                {
                    FormattedText txt = GetFormattedText(tbl.Columns[col].ColumnName, fontSize + 1, FontWeights.SemiBold);  //column headings bolder
                    dc.DrawText(txt, new Point(x, y));
                    x += columnWidths[col] + colSpace;
                }

                //draw table rows
                for (int row = startRow; row < endRow && row < tbl.Rows.Count; row++)
                {
                    DataRow dr = tbl.Rows[row];
                    x = (pageWidth - totWidth) / 2;
                    // y advances before each row is drawn, so the first data row sits one
                    // rowHeight below the column headers.
                    y += rowHeight;
                    for (int col = 0; col < tbl.Columns.Count; col++)
                    {
                        FormattedText txt = GetFormattedText((dr[tbl.Columns[col].ColumnName]).ToString(), fontSize, FontWeights.Normal);
                        dc.DrawText(txt, new Point(x, y));
                        x += columnWidths[col] + colSpace;
                    }
                }

                //draw pixels at corners of page to make sure all pages are the same width
                SolidColorBrush bkWhite = new SolidColorBrush(Colors.White);
                Pen p = new Pen(bkWhite, 1);
                dc.DrawRectangle(null, p, new System.Windows.Rect(0, 0, 1, 1));
                dc.DrawRectangle(null, p, new System.Windows.Rect(pageWidth, 0, 1, 1));
                dc.DrawRectangle(null, p, new System.Windows.Rect(pageWidth, pageHeight, 1, 1));
                dc.DrawRectangle(null, p, new System.Windows.Rect(0, pageHeight, 1, 1));
            }

            return (new DocumentPage(drawingVisual));
        }

        /// <summary>
        /// Shrinks fontSize by one point per pass until the widest cell in each column plus
        /// colSpace gaps fits. It stops at one point, so a table that never fits is laid out at that size.
        /// </summary>
        void paginateData()
        {
            //loop through and decrease font size till it fits
            while (true)
            {
                columnWidths = new double[tbl.Columns.Count];
                headingHeight = rowHeight = 0;

                //get column widths; get heading heights
                for (int col = 0; col < tbl.Columns.Count; col++)
                {
                    FormattedText colFt = GetFormattedText(tbl.Columns[col].ColumnName, fontSize + 1, FontWeights.SemiBold);
                    if (colFt.Width > columnWidths[col])
                        columnWidths[col] = colFt.Width;
                    if (colFt.Height > headingHeight)
                        headingHeight = colFt.Height;
                }

                //get row heights
                foreach (DataRow dr in tbl.Rows)  
                {
                    for (int col = 0; col < tbl.Columns.Count; col++)
                    {
                        // Cells are measured in Bold but drawn in Normal, so the measured widths
                        // leave a little slack.
                        FormattedText rowtxt = GetFormattedText((dr[tbl.Columns[col].ColumnName]).ToString(), fontSize, FontWeights.Bold);
                        if (rowtxt.Width > columnWidths[col])
                            columnWidths[col] = rowtxt.Width;
                        if (rowtxt.Height > rowHeight)
                            rowHeight = rowtxt.Height;
                    }
                }

                // Zero happens when the table has no rows or every cell is empty, and the fallback
                // keeps the later division by rowHeight defined.
                if (rowHeight == 0) rowHeight = 10; //must be at least one pixel

                //get page width
                totWidth = 0;
                foreach (double wid in columnWidths)
                    totWidth += wid;
                // For example, widths 100, 150 and 80 with a 24 gap give 330 + 2 × 24 = 378.
                totWidth += (tbl.Columns.Count - 1) * colSpace;
                // The test compares against pageWidth, which already lacks both margins, minus
                // another two margins.
                if (totWidth <= (pageWidth - margin * 2) || fontSize <= 1)
                    break;
                else
                    fontSize -= 1;
            }

            //add larger font, if needed,  for headings  
            if (heading1.Length > 0 || heading2.Length > 0)
                headingHeight += GetFormattedText("Mj", fontSize + 2, FontWeights.Bold).Height;
            if (heading1.Length > 0)
                headingHeight += GetFormattedText(heading1, fontSize + 2, FontWeights.Bold).Height;
            if (heading2.Length > 0)
                headingHeight += GetFormattedText(heading2, fontSize + 2, FontWeights.DemiBold).Height;

            //get how many fit per page
            double pageHtForRows = pageHeight - margin * 2 - headingHeight;
            // For example, pageHeight 1056, margin 48 and headingHeight 96 leave 864; with
            // rowHeight 16 that gives 54 lines, so 120 rows make ceil(120 / 54) = 3 pages.
            linesPerPage = (int)(pageHtForRows / rowHeight);
            pageCount = (int)Math.Ceiling((double)tbl.Rows.Count / (double)linesPerPage);
        }

        public override bool IsPageCountValid
        {
            // The count is fixed once the constructor returns, so it is always reported as final.
            get { return (true); }
        }

        public override int PageCount
        {
            get { return (pageCount); }
        }

        public override Size PageSize
        {
            get { return (_PageSize); }
            set { _PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return (null); }
        }


        /// <summary>
        /// Measurement and drawing both go through this method, so sizes match the drawn text in
        /// font, culture and direction. A new Arial typeface is built on each call.
        /// </summary>
        public FormattedText GetFormattedText(string Text, double FontSize, FontWeight weight)
        {
            FontFamily font = new FontFamily("Arial");
            Typeface tf = new Typeface(font, FontStyles.Normal, weight, FontStretches.Normal);
            return new FormattedText(Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tf, FontSize, Brushes.Black);
        }
    }


}
