/*
 * Renders an award certificate as one bitmap the size of the background image: the background is
 * drawn first, then each text block, a presenter line, a thumbnail and its title are drawn on top,
 * each only if its `Prefs` flag is set. Text sizes come from `getFontCharacteristics`, which
 * shrinks a starting point size until the text fits a width. Centered and right-justified
 * placement subtract the measured text width from an anchor x. The class-level `w`, `h` and
 * `size*` fields are overwritten on every `createBitmap` call and are read only within that call.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Media;
using System.IO;
using DalbeLia.Model;

namespace DalbeLia {
    public class AwardCertificateUtils
    {
        /// <summary>
        /// Measured in WPF units of 1/96 inch, so this is 76.8 units on each side.
        /// </summary>
        static double borderWidth = 96 * 0.8; // 0.8 Inches
        static int w = 0;
        static int h = 0;
        
        /// <summary>
        /// Result of fitting text to a width: the chosen point size plus the width and height
        /// measured for the text.
        /// </summary>
        public class FontCharacteristics
        {
            public double Width { get; set; }
            public double Height { get; set; }
            public double FontSize { get; set; }
        }
        static FontCharacteristics sizeOrgName = null;
        static FontCharacteristics sizeContestName = null;
        static FontCharacteristics sizeAwardName = null;
        static FontCharacteristics sizePhotographerName = null;
        static FontCharacteristics sizeContestDate = null;

        /// <summary>
        /// All positions are in 1/96-inch units, so for a 1200x900 background the usable
        /// certificate width is 1200 - 2*76.8 = 1046.4. Everything is drawn into one
        /// `DrawingContext`, which must be closed before `Render` so the visual contains the
        /// drawing.
        /// </summary>
        public static RenderTargetBitmap createBitmap(Contest ctst, string contestName, Picture pict, BitmapImage pictureImage, BitmapImage backgroundImage)
        {
            w = backgroundImage.PixelWidth;
            h = backgroundImage.PixelHeight;
            double  certWidth = w - (borderWidth * 2);

            Prefs prefs = DataService.ds.GetPrefs();

            RenderTargetBitmap bmp = new RenderTargetBitmap(w, h, 96, 96, PixelFormats.Default);

            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();
            dc.DrawImage(backgroundImage, new Rect(new Point(0, 0), new Point(w, h)));
            // Each of the three headline lines may take up to 70% of the image width; for w=1200
            // that is 840, starting from 60 or 50 points.
            sizeOrgName = getFontCharacteristics(pict.OrgName, w * 0.7, 60, true, true);
            sizeContestName = getFontCharacteristics(contestName, w * 0.7, 50, false, false);
            sizeAwardName = getFontCharacteristics(pict.Score.ToShortString(), w * 0.7, 50, false, false);


            // centered text
            double offset = borderWidth + 96 * 0.4;
            // With the border, the three centered lines start at 115.2, 211.2 and 268.8 from the
            // top.
            double y1 = offset + 96;
            double y2 = y1 + 96 * 0.6;

            bool bold = false;

            // The org name is measured bold in the script font and drawn bold and italic in the
            // same font, so the fitted size matches what is drawn.
            if (prefs.certificateIncludeOrgName)    drawCenteredText(dc, pict.OrgName, w / 2, (int)offset, sizeOrgName.FontSize, true, true);
            if (prefs.certificateIncludeContestName) drawCenteredText(dc, contestName, w / 2, (int)y1, sizeContestName.FontSize, bold);
            if (prefs.certificateIncludeAwardScore) drawCenteredText(dc, pict.Score.ToShortString(), w / 2, (int)y2, sizeAwardName.FontSize, bold);

            // photographer
            offset = w/2 - 48;
            sizePhotographerName = getFontCharacteristics(pict.PhotographerFullName, w * 0.3, 50, false,true);
            // Right edge is 72 units inside the border; for w=1200 that is (int)1051.2 = 1051.
            if (prefs.certificateIncludePhotographerName) drawRightJustifiedText(dc, pict.PhotographerFullName, (int)(w - borderWidth - 72), (int)offset, sizePhotographerName.FontSize, false, true);

            string contestDateString = "Awarded: " + Utils.DateNumberToDate(ctst.ContestDateNumber).ToString("MMMM dd, yyyy");
            offset += 72;
            sizeContestDate = getFontCharacteristics(contestDateString, w * 0.3, 30, false,true);
            if (prefs.certificateIncludeContestDate) drawRightJustifiedText(dc, contestDateString, (int)(w - borderWidth - 72), (int)offset, sizeContestDate.FontSize, false, true);

            // lower right presenter
            if (prefs.certificateIncludePresenter) {
                // For h=900 the signature line sits at (int)746.4 = 746 and runs from mid-width to
                // the same right edge as the photographer text.
                int lineY = (int)(h - borderWidth - 96 * 0.8);
                int lineRight = (int)(w - borderWidth - 72);
                dc.DrawLine(new Pen(Brushes.Black, 1), new Point(w / 2, lineY), new Point(lineRight, lineY));
                // The presenter text starts 9.6 units below the line and is right-aligned to the
                // line's end.
                drawRightJustifiedText(dc, prefs.certificatePresenterText, lineRight, (int)(lineY + 96 * 0.1), 20, false, true);
            }
            
            // lower left thumb nail
            int maxSize = (int)(backgroundImage.PixelHeight / 3.5);
            int xoffset = (int)borderWidth + 72;

            // The thumbnail starts at mid-height and 72 units in from the left border, for example
            // x=148 when the border is 76.8.
            BitmapImage b = scaleImage(pictureImage, maxSize);
            if (prefs.certificateIncludePicture) dc.DrawImage(b, new System.Windows.Rect(xoffset, h / 2, b.PixelWidth, b.PixelHeight));

            // picture title below the thumb nail
            FontCharacteristics sizeTitle = getFontCharacteristics(pict.Title, certWidth / 3, 20, false,false);

            // The title sits 19.2 units below the thumbnail's bottom edge, using its decoded pixel
            // height.
            int y3 = (int)((h / 2) + b.PixelHeight + 96 * 0.2);
            if (prefs.certificateIncludeTitle) drawText(dc, pict.Title, xoffset, y3, sizeTitle.FontSize, bold);

            dc.Close();

            // return image
            bmp.Render(drawingVisual);
            return bmp;

        }//End of createBitmap

        private static void drawText(DrawingContext ctx, string text, int x, int y, double fontSize,bool bold)
        {
            FormattedText ftxt = GetFormattedText(text, fontSize, bold);
            ctx.DrawText(ftxt, new System.Windows.Point(x,y));
        }

        /// <summary>
        /// Shorthand for centered text in the plain Arial face.
        /// </summary>
        private static void drawCenteredText(DrawingContext ctx, string text, int x, int y, double fontSize, bool bold)
        {
            drawCenteredText(ctx, text, x, y, fontSize, bold, false);
        }
        /// <summary>
        /// Centers on `x`. When the script style is requested, the width is read after the font
        /// changes are applied, so the offset uses the script font's width.
        /// </summary>
        private static void drawCenteredText(DrawingContext ctx, string text, int x, int y, double fontSize, bool bold, bool isItalicScript)
        {
            FormattedText ftxt = GetFormattedText(text, fontSize, bold);
            if (isItalicScript) {
                ftxt.SetFontStyle(FontStyles.Italic);
                ftxt.SetFontFamily(new FontFamily("Lucida Calligraphy"));
            }

            double   x2 = x - (ftxt.Width / 2);
            ctx.DrawText(ftxt, new System.Windows.Point(x2, y));
        }

        /// <summary>
        /// Shorthand for right-justified text without the script font.
        /// </summary>
        private static void drawRightJustifiedText(DrawingContext ctx, string text, int x, int y, double fontSize, bool bold)
        {
            drawRightJustifiedText(ctx, text, x, y, fontSize, false, false);
        }

        /// <summary>
        /// `x` is the right edge: the text's left edge is placed at `x` minus its measured width.
        /// </summary>
        private static void drawRightJustifiedText(DrawingContext ctx, string text, int x, int y, double fontSize, bool bold, bool isItalicScript)
        { 

            FormattedText ftxt = GetFormattedText(text, fontSize, bold);
            if (isItalicScript) {
                ftxt.SetFontStyle(FontStyles.Italic);
                ftxt.SetFontFamily(new FontFamily("Lucida Calligraphy"));
            }

            double   y2 = y;
            double   x2 = x - (ftxt.Width);
            ctx.DrawText(ftxt, new System.Windows.Point(x2, y2));
        }

        // Get a formatted FormattedText object for text and font size.
        private static FormattedText GetFormattedText(string Text, double FontSize, bool Bold)
        {
            // All text starts as black Arial in the current culture. Callers switch to the italic
            // script face afterward when needed.
            FontFamily fontFamily = new FontFamily("Arial");
            // Create a Typeface object.
            Typeface typeface = new Typeface(
                fontFamily,
                FontStyles.Normal,
                Bold ? FontWeights.Bold : FontWeights.Normal,
                FontStretches.Normal);

            // Create the FormattedText object.
            FormattedText ftxt = new FormattedText(
                Text, System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, typeface, FontSize, Brushes.Black);

            return ftxt;
        } // End GetFormattedText


        /// <summary>
        /// Re-encodes the image as PNG into memory and decodes it again at a smaller size. Setting
        /// only one of `DecodePixelWidth`/`DecodePixelHeight` keeps the aspect ratio. For example,
        /// a 3000x2000 image with `maxSize` 257 comes back about 257x171.
        /// </summary>
        private static BitmapImage scaleImage(BitmapImage img, int maxSize)
        {

            BitmapImage b2 = null;
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(img));
            using (var ms = new MemoryStream())
            {
                encoder.Save(ms);
                ms.Position = 0;
                b2 = new BitmapImage();
                b2.BeginInit();
                // `OnLoad` makes `EndInit` read the whole stream, so the `MemoryStream` can be
                // disposed when the `using` block ends.
                b2.CacheOption = BitmapCacheOption.OnLoad;

                // A square image falls to the height branch; either way the longer side becomes
                // `maxSize`.
                if (img.PixelWidth > img.PixelHeight)
                {
                    b2.DecodePixelWidth = maxSize;
                }
                else
                {
                    b2.DecodePixelHeight = maxSize;
                }

                b2.StreamSource = ms;
                b2.EndInit();
            }
            return b2;
        }//End of scaleImage

        /// <summary>
        /// Measures `text` at `initialFontSize` and lowers the size by one point per pass until the
        /// width is at most `maxWidth`. The loop stops at 1 point if it never fits. The script face
        /// is measured upright, with no italic style.
        /// </summary>
        private static FontCharacteristics getFontCharacteristics(string text, double maxWidth, double initialFontSize, bool bold, bool italicScript)
        {
            FontFamily fontFamily = (italicScript) ? new FontFamily("Lucida Calligraphy") : new FontFamily("Arial");
            Typeface typeface = new Typeface(fontFamily, FontStyles.Normal, 
                (bold)?FontWeights.Bold : FontWeights.Normal, FontStretches.Normal);
            FormattedText ftxt = null;

            while (initialFontSize > 1)
            {
                ftxt = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, 
                    FlowDirection.LeftToRight, typeface, initialFontSize, Brushes.Black);
                if (ftxt.Width <= maxWidth)
                {
                    break;
                }
                initialFontSize = (initialFontSize - 1);
            }

            FontCharacteristics fontChar = new FontCharacteristics()
            {
                Width = ftxt.Width,
                Height = ftxt.Height,
                FontSize = initialFontSize
            };
            return fontChar;
        }//End of getFontCharacteristics
    }//End of AwardCertificateUtils
}
