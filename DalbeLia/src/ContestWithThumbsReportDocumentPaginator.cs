/*
 * Lays out a printable WPF report for one contest, with one bordered row per picture holding a
 * thumbnail on the left and its display order and title on the right. The constructor stores the
 * inputs, turns the paper size into a usable area and calls paginateData, which fixes the row
 * height, rows per page and page count before any page is asked for. GetPage then draws only the
 * slice of pictures that belongs to the requested page, under a centred heading. Each page is a
 * DrawingVisual built on request, loading every thumbnail bitmap as it is drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DalbeLia.Model;
using System.Windows;     // For Size, Point

namespace DalbeLia
{
    public class ContestWithThumbsReportDocumentPaginator : DocumentPaginator
    {
        DalbeLia.Model.Contest ctst = null;
        IEnumerable<Picture> pics = null;
        double imgHeight = 0.0;
        double margin = 0.0;

        /// <summary>
        /// Padding in device-independent units around the thumbnail inside each row box; it is
        /// counted twice in rowHeight, once above and once below the image.
        /// </summary>
        double pictureMargin = 8.0;
        double rowHeight = 0.0;
        int linesPerPage = 0;
        /// <summary>
        /// These hold the usable area rather than the paper size: width loses both side margins and
        /// height loses one margin in the constructor.
        /// </summary>
        public double pageWidth { get; set; } = 0.0;
        public double pageHeight { get; set; } = 0.0;

        double headingFontSize = 15.0;
        double titleFontSize = 13.0;

        int pageCount = 0;

        public ContestWithThumbsReportDocumentPaginator(DalbeLia.Model.Contest ctst, IEnumerable<Picture> pics, double imgHeight, Size pgSize, double margin)
        {
            this.ctst = ctst;
            this.pics = pics;
            this.imgHeight = imgHeight;
            this.margin = margin;

            // For a 816 x 1056 page with margin 48, pageWidth becomes 720 and pageHeight 1008.
            pageWidth = pgSize.Width - margin*2.0;
            pageHeight = pgSize.Height - margin;

            paginateData();
        }

        private void paginateData()
        {
            rowHeight = imgHeight + (pictureMargin * 2.0);

            double paginationFooterHeight = 20.0;
            double availableSpace = pageHeight - (margin * 2.0) - paginationFooterHeight;
            // Rows that fit are truncated to a whole number: with imgHeight 100, rowHeight is 116,
            // and for pageHeight 1008 and margin 48 the space is 1008 - 96 - 20 = 892, giving 7
            // rows.
            linesPerPage = (int)(availableSpace / rowHeight);
            // Pages are rounded up so a partial last page is kept, e.g. 20 pictures at 7 rows per
            // page give 3 pages.
            pageCount = (int)Math.Ceiling((double)pics.Count()/ (double)linesPerPage);
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            double textTopY = margin;
            double lineLeftX = margin;

            // Page numbers are zero-based, so page 2 with 7 rows per page covers indexes 14 to 20,
            // and the loop below also stops at the list's end.
            int startIndex = pageNumber * linesPerPage;
            int endIndex = startIndex + linesPerPage;

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                string heading = ctst.ContestName + " " + Utils.DateNumberToDate(ctst.ContestDateNumber).ToString("d") + " - Page " + (pageNumber + 1).ToString();

                FormattedText headingText = GetFormattedText(heading, headingFontSize, FontWeights.Bold);
                // Centres the heading within pageWidth; the heading is the contest name, its date
                // in short format and the one-based page number.
                lineLeftX = (pageWidth - headingText.Width) / 2.0;
                drawingContext.DrawText(headingText, new Point(lineLeftX, textTopY));
                textTopY += headingText.Height;

                // The sequence is copied into a list on each page so the pictures can be reached
                // by index.
                List<Picture> picList = new List<Picture>(pics);
                for (int i = startIndex; i < endIndex && i < picList.Count(); i++)
                {
                    lineLeftX = margin;

                    Pen grayLinePen = new Pen(Brushes.Gray, 1.0);
                    drawingContext.DrawRoundedRectangle(null, grayLinePen, new Rect(margin, textTopY, pageWidth - (margin * 2.0), rowHeight), 8.0, 8.0);

                    Picture p = picList[i];

                    BitmapImage img = PictureUtils.getBitMapImage(ctst.ContestID, p.PictureID);
                    // Scales the bitmap to the fixed thumbnail height while keeping its aspect
                    // ratio: a 600 x 400 image with imgHeight 100 gives ratio 0.25 and is drawn at
                    // 150 x 100.
                    double resizeRatio = imgHeight / img.Height;

                    double imgWidth = img.Width * resizeRatio;
                    double imgh = img.Height * resizeRatio;
                    drawingContext.DrawImage(img, new Rect(lineLeftX + pictureMargin, textTopY + pictureMargin, imgWidth, imgh));     // Draws the picture
 
                    string title = p.DisplayOrder.ToString() + " - " + p.Title;
                    FormattedText titleText = GetFormattedText(title, titleFontSize, FontWeights.Bold);
                    // Right-aligns the title: its right edge sits at pageWidth - margin, then is
                    // pulled in by pictureMargin when drawn.
                    lineLeftX = pageWidth - margin - titleText.Width;
                    drawingContext.DrawText(titleText, new Point(lineLeftX - pictureMargin, textTopY + pictureMargin));

                    // Moves down one row plus an 8-unit gap between the rounded row boxes.
                    textTopY += (rowHeight + 8.0);
                }

                //Hack to work around bug that crops continuous tone colors on adjacent pages.
                Brush b = new SolidColorBrush(Colors.White);
                Pen pgCropPen = new Pen(b, 1.0);
                // The four 1 x 1 white rectangles sit at the corners of the usable area, so the
                // page's drawn content always spans that full area whatever the rows cover.
                drawingContext.DrawRectangle(null, pgCropPen, new Rect(0.0, 0.0, 1.0, 1.0));
                drawingContext.DrawRectangle(null, pgCropPen, new Rect(pageWidth, 0.0, 1.0, 1.0));
                drawingContext.DrawRectangle(null, pgCropPen, new Rect(pageWidth, pageHeight, 1.0, 1.0));
                drawingContext.DrawRectangle(null, pgCropPen, new Rect(0.0, pageHeight, 1.0, 1.0));
            }

            return new DocumentPage(drawingVisual);
        }

        /// <summary>
        /// Always true because the page count is computed once in the constructor and never changes
        /// afterwards.
        /// </summary>
        public override bool IsPageCountValid
        {
            get { return true; }
        }

        public override int PageCount
        {
            get { return pageCount; }
        }

        public override System.Windows.Size PageSize { get; set; }

        /// <summary>
        /// The paginator is not tied to any document source.
        /// </summary>
        public override IDocumentPaginatorSource Source
        {
            get { return null; }
        }

        public FormattedText GetFormattedText(string Text, double FontSize, FontWeight weight)
        {
            
            FontFamily fontFamily = new FontFamily("Arial");
            Typeface typeface = new Typeface(fontFamily, FontStyles.Normal, weight, FontStretches.Normal);
            FormattedText ft = new FormattedText(Text,
                                System.Globalization.CultureInfo.CurrentCulture,
                                System.Windows.FlowDirection.LeftToRight,
                                typeface,
                                FontSize,
                                Brushes.Black);
            return ft;
        }
    }
}
