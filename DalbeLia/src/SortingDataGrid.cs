/*
 * Extends the WPF DataGrid with click-to-sort column headers that support several sort keys at
 * once. The first time an items source with a default collection view is set, each declared
 * column's header is replaced by a button holding the original header, an arrow image and a rank
 * number. Clicking a button moves that column from unsorted to ascending, then to descending, then
 * back to unsorted. The grid then rebuilds the view's SortDescriptions from its list of active
 * sort entries, in click order. Setting a new items source clears that list and the header
 * indicators.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DalbeLia
{
    public class SortingDataGrid : DataGrid
    {
        public static readonly DependencyProperty SuppressToolTipProperty =
                    DependencyProperty.Register("SuppressToolTip",
                    typeof(bool), typeof(SortingDataGrid),
                    new FrameworkPropertyMetadata(false));

        public bool SuppressToolTip
        {
            get { return (bool)GetValue(SuppressToolTipProperty); }
            set { SetValue(SuppressToolTipProperty,value); }
        }

        public static readonly DependencyProperty HeadersAreBoldProperty =
                    DependencyProperty.Register("HeadersAreBold",
                    typeof(bool), typeof(SortingDataGrid),
                    new FrameworkPropertyMetadata(false));

        public bool HeadersAreBold
        {
            get { return (bool)GetValue(HeadersAreBoldProperty); }
            set { SetValue(HeadersAreBoldProperty,value); }
        }

        /// <summary>
        /// Both arrow bitmaps are loaded once in the constructor and shared by every header of this
        /// grid.
        /// </summary>
        BitmapImage bmUp = null;
        BitmapImage bmDn = null;
        /// <summary>
        /// Active sort entries, kept in the order their columns were first clicked; a position in
        /// the list gives both the sort priority and the rank shown in the header.
        /// </summary>
        List<SD> SDs = new List<SD>();

        /// <summary>
        /// Built-in sorting is turned off so that only the header buttons change the order.
        /// Automatic columns are also off, so columns must be declared before the first items
        /// source is set, because only those columns get sort buttons.
        /// </summary>
        static SortingDataGrid()
        {
            // Override the DataGrid defaults.
            CanUserAddRowsProperty.OverrideMetadata(typeof(SortingDataGrid), new FrameworkPropertyMetadata(false));
            CanUserSortColumnsProperty.OverrideMetadata(typeof(SortingDataGrid), new FrameworkPropertyMetadata(false));
            AutoGenerateColumnsProperty.OverrideMetadata(typeof(SortingDataGrid), new FrameworkPropertyMetadata(false));

        }

        bool firstTime = true;
        /// <summary>
        /// The pack URIs name this assembly, so UpArrow.png and DnArrow.png must be compiled into
        /// it as resources under images.
        /// </summary>
        public SortingDataGrid() : base()
        {
            Uri u;
            u = new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/images/UpArrow.png", UriKind.Absolute);
            bmUp = new BitmapImage(u);
            u = new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/images/DnArrow.png", UriKind.Absolute);
            bmDn = new BitmapImage(u);
        }

        protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            ICollectionView view = CollectionViewSource.GetDefaultView(ItemsSource);
            // A null view means there is no source, for example when ItemsSource is set to null;
            // the earlier sort state and indicators are then left as they are.
            if (view == null)
                return;

            // Any sort from the previous source is dropped, both from the entry list and from the
            // view.
            SDs.Clear();
            view.SortDescriptions.Clear();
            view.Refresh();

            // Header buttons are built only once, and later sources take the else branch, whose
            // casts rely on every header already being a Button.
            if (firstTime)
            {
                firstTime = false;
                Background = new SolidColorBrush(SystemColors.ControlLightLightColor);

                foreach (DataGridColumn col in this.Columns)
                {
                    // Stretch the contents of header buttons
                    Style headerStyle = new Style(typeof(DataGridColumnHeader));
                    headerStyle.Setters.Add(new Setter(DataGridColumnHeader.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
                    col.HeaderStyle = headerStyle;

                    UIElement headerContent = null;
                    // An element header is moved into the button as it is, and any other header
                    // becomes plain text.
                    if (col.Header is string)
                    {
                        TextBlock t = new TextBlock();
                        t.Text = (string)col.Header;
                        headerContent = t;
                    }
                    else if (col.Header is UIElement)
                    {
                        headerContent = (UIElement)col.Header;
                    }
                    else
                    {
                        TextBlock t = new TextBlock();
                        t.Text = Convert.ToString(col.Header);
                        headerContent = t;
                    }

                    Button b = new Button();

                    b.FontWeight = HeadersAreBold?FontWeights.Bold:FontWeights.Normal;
                    b.Background = new SolidColorBrush(SystemColors.ControlLightLightColor);
                    if (!SuppressToolTip)
                        b.ToolTip = "Click to Sort";

                    // The order of the children matters: index 0 is the header, 1 is the arrow
                    // image and 2 is the rank text. The click handler and the reset loops reach
                    // them by index.
                    StackPanel panel = new StackPanel();

                    panel.Orientation = Orientation.Horizontal;

                    panel.Children.Add(headerContent);

                    Image img = new Image();
                    img.Height = 11;
                    img.Width = 11;
                    img.VerticalAlignment = VerticalAlignment.Center;
                    img.Margin = new Thickness(1, 0, 1, 0);
                    panel.Children.Add(img);

                    TextBlock tb = new TextBlock();
                    tb.MinWidth = 12;

                    panel.Children.Add(tb);

                    b.Content = panel;
                    b.Tag = col;
                    col.Header = b;

                    // Removes the border drawn by the button's template, taken to be its first
                    // visual child; with a template that differs, the cast fails and the border
                    // stays.
                    b.Loaded += (s, e) =>
                    {
                        try
                        {
                            Border myBorder = (Border)VisualTreeHelper.GetChild((Button)e.OriginalSource, 0);
                            myBorder.BorderThickness = new Thickness(0);
                        }
                        catch { }
                    };

                    b.Click += (s, e) =>
                        {
                            DataGridColumn cc = (DataGridColumn)((Button)e.OriginalSource).Tag;
                            // A column without a SortMemberPath ignores clicks.
                            if (string.IsNullOrEmpty(cc.SortMemberPath))
                                return;

                            // With no entry, a new ascending entry goes at the end of the list. An
                            // ascending entry turns descending and keeps its place. A descending
                            // entry is removed, so the columns after it each move up one rank.
                            SD sd = SDs.Where(sf => sf.column == cc).FirstOrDefault();
                            if (sd == null)
                            {
                                // A comma-separated path such as "Last,First" gives two sort keys,
                                // and both use the column's one direction.
                                List<string> fieldNames = new
                                    List<string>(cc.SortMemberPath.Split(',').ToList<string>());
                                SDs.Add(new SD { sortFieldName = fieldNames, column = col, sortDirection = ListSortDirection.Ascending });
                            }
                            else
                            {
                                if (sd.sortDirection == ListSortDirection.Ascending)
                                    sd.sortDirection = ListSortDirection.Descending;
                                else
                                    SDs.Remove(sd);
                            }

                            // All indicators are cleared first, so a column whose entry was just
                            // removed loses its arrow and rank.
                            foreach (DataGridColumn column in this.Columns)
                            {
                                StackPanel p = (StackPanel)((Button)column.Header).Content;
                                ((Image)p.Children[1]).Source = null;
                                ((TextBlock)p.Children[2]).Text = string.Empty;
                            }

                            view = CollectionViewSource.GetDefaultView(ItemsSource);
                            view.SortDescriptions.Clear();

                            // For example, clicking Name and then Age gives Name rank 1 and Age
                            // rank 2, and the view sorts by Name and then by Age. Ascending
                            // entries show the DnArrow image and descending ones show UpArrow.
                            for (int i = 0; i < SDs.Count; i++)
                            {
                                SD sd2 = SDs[i];
                                foreach (string name in sd2.sortFieldName)
                                {
                                    view.SortDescriptions.Add(new System.ComponentModel.SortDescription(name, sd2.sortDirection));
                                }

                                StackPanel colPanel = (StackPanel)((Button)sd2.column.Header).Content;
                                ((Image)colPanel.Children[1]).Source = sd2.sortDirection == ListSortDirection.Ascending ? bmDn : bmUp;
                                ((TextBlock)colPanel.Children[2]).Text = (i + 1).ToString();
                            }

                            view.Refresh();
                        };
                }
            }
            else
            {
                // The headers are already buttons, so only their arrow and rank are cleared.
                foreach (DataGridColumn col in this.Columns)
                {
                    StackPanel p2 = (StackPanel)((Button)col.Header).Content;
                    ((Image)p2.Children[1]).Source = null;
                    ((TextBlock)p2.Children[2]).Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// One active sort entry: the column, the field names split from its SortMemberPath, and
        /// the direction shared by all of them.
        /// </summary>
        class SD
        {
            public List<string> sortFieldName { get; set; }
            public ListSortDirection sortDirection { get; set; }
            public DataGridColumn column { get; set; }

            public override string ToString()
            {
                // The text form names only the first field, followed by the direction.
                return sortFieldName[0] + " " + sortDirection.ToString();
            }
        }
    }
}
