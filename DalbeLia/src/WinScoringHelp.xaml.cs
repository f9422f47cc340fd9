/*
 * Shows a help window listing the scoring keyboard shortcuts. When the window loads, getTable
 * supplies a fixed two-column table of key and function texts, and doLoaded turns each of its rows
 * into a grid row of two bordered text blocks. Escape or the close handler shuts the window, and
 * the print handler sends element bd to a printer.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalbeLia
{
  /// <summary>
  /// Interaction logic for WinScoringHelp.xaml
  /// </summary>
  public partial class WinScoringHelp: Window
  {
    public WinScoringHelp()
    {
      InitializeComponent();
      ((FrameworkElement)Content).DataContext = this;
      Loaded += doLoaded;
    }

    private void doLoaded(object sender, RoutedEventArgs e)
    {
      DataTable dt = getTable();

      // Both auto-width columns are added before any row, so column 0 (key) and column 1
      // (function) exist when children are placed.
      ColumnDefinition cd = new ColumnDefinition();
      cd.Width = GridLength.Auto;
      gridContent.ColumnDefinitions.Add(cd);

      cd = new ColumnDefinition();
      cd.Width = GridLength.Auto;
      gridContent.ColumnDefinitions.Add(cd);

      // Each table row becomes an auto-height grid row at the same index; for example, the third
      // row, Numbers / Score picture, lands in grid row 2.
      for(int i = 0; i < dt.Rows.Count; i++)
      {
        RowDefinition rd = new RowDefinition();
        rd.Height = GridLength.Auto;
        gridContent.RowDefinitions.Add(rd);

        Border b = new Border();
        TextBlock tb = new TextBlock();
        // The cast relies on every cell being a non-null string, which getTable sets for both
        // columns of each row.
        tb.Text = (string)dt.Rows[i][0];
        b.Child = tb;
        gridContent.Children.Add(b);
        Grid.SetRow(b, i);
        Grid.SetColumn(b, 0);

        b = new Border();
        tb = new TextBlock();
        tb.Text = (string)dt.Rows[i][1];
        b.Child = tb;
        gridContent.Children.Add(b);
        Grid.SetRow(b, i);
        Grid.SetColumn(b, 1);
      }
    }

    private DataTable getTable()
    {
      // Row order here is the display order; the table holds eleven rows.
      DataTable dt = new DataTable();
      dt.Columns.Add(new DataColumn("Key", typeof(string)));
      dt.Columns.Add(new DataColumn("Function", typeof(string)));

      DataRow dr = dt.NewRow();
      dr[0] = "Esc";
      dr[1] = "Cancel";
      dt.Rows.Add(dr);

      dr = dt.NewRow();
      dr[0] = "H";
      dr[1] = "Show this help";
      dt.Rows.Add(dr);

      dr = dt.NewRow();
      dr[0] = "Numbers";
      dr[1] = "Score picture";
      dt.Rows.Add(dr);

      dr = dt.NewRow();
      dr[0] = "A";
      dr[1] = "Assign award to picture";
      dt.Rows.Add(dr);

      dr = dt.NewRow();
      dr[0] = "D";
      dr[1] = "Disqualify picture";
      dt.Rows.Add(dr);

      dr = dt.NewRow();
      dr[0] = "Backspace";
      dr[1] = "Backspace";
      dt.Rows.Add(dr);

      dr = dt.NewRow();
      dr[0] = "T";
      dr[1] = "Show/Hide picture title";
      dt.Rows.Add(dr);

      dr = dt.NewRow();
      dr[0] = "I";
      dr[1] = "Show/Hide exposure information";
      dt.Rows.Add(dr);

      dr = dt.NewRow();
      dr[0] = "Enter, Space, Right-Arrow, Down Arrow";
      dr[1] = "Next picture";
      dt.Rows.Add(dr);

      dr = dt.NewRow();
      dr[0] = "Left-Arrow, Up-Arrow";
      dr[1] = "Previous picture";
      dt.Rows.Add(dr);

      dr = dt.NewRow();
      dr[0] = "V";
      dr[1] = "Show/Hide picture thumbs";
      dt.Rows.Add(dr);

      return dt;
    }

    private void doKeyUp(object sender, KeyEventArgs e)
    {
      if(e.Key == Key.Escape)
        Close();
    }

    private void doPrint(object sender, RoutedEventArgs e)
    {
      // Topmost is cleared so the print dialog is not kept behind this window, and it is not
      // restored afterwards.
      Topmost = false;
      PrintDialog pd = new PrintDialog();
      // ShowDialog returns a nullable bool, so only an explicit confirmation prints.
      if(pd.ShowDialog() == true)
      {
        pd.PrintVisual(bd, "PhotoContest Pro");
      }
    }

    private void doClose(object sender, RoutedEventArgs e)
    {
      Close();
    }

  }
}
