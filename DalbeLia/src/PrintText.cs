/*
 * Prints a plain string. After the user confirms the print dialog, the text goes into a
 * one-paragraph flow document sized to the printable area and is sent as one job.
 */
using System.Windows.Controls;
using System.Windows.Documents;


namespace DalbeLia {
    public class PrintText {
        public static void Print(string text) {
            PrintDialog pd = new PrintDialog();
            // ShowDialog returns a nullable bool; cancel or close gives false or null and nothing
            // prints.
            if (pd.ShowDialog() == true) {
                // A fixed column as wide as the page keeps the text in one column; padding of 48
                // is half an inch at WPF's 96 units per inch.
                FlowDocument fd = new FlowDocument {
                    ColumnWidth = pd.PrintableAreaWidth,
                    ColumnGap = 0,
                    PageWidth = pd.PrintableAreaWidth,
                    PageHeight = pd.PrintableAreaHeight,
                    PagePadding = new System.Windows.Thickness(48),
                    TextAlignment = System.Windows.TextAlignment.Left,
                    IsColumnWidthFlexible = false,
                    IsHyphenationEnabled = false,
                    LineStackingStrategy = System.Windows.LineStackingStrategy.BlockLineHeight
                };
                Paragraph p = new Paragraph();
                p.Inlines.Add(new Run(text));
                fd.Blocks.Add(p);
                // The paginator splits the flow document into printer pages.
                DocumentPaginator dp = ((IDocumentPaginatorSource)fd).DocumentPaginator;
                pd.PrintDocument(dp, "PhotoContest Pro");
            }

        }

    }
}
