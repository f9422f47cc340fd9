/*
 * Draws a bar, column or line chart from the Bars collection onto a Canvas supplied by the control
 * template, and rebuilds every shape from scratch on each draw. OnApplyTemplate looks up the named
 * template parts. The Loaded and SizeChanged handlers, the chart-type radio buttons and the public
 * Refresh all lead to drawChart. drawChart hooks up canvas and radio-button events on its first
 * successful pass. It then orders the bars, gives each legend a brush, sizes the canvas to leave
 * room for axis labels, computes a value scale, and adds gridlines, ticks, labels and either bar
 * segments or polylines. A cover grid fades out over the result and is removed when its animation
 * ends, and clicks on tagged rectangles raise BarClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Globalization;
using System.ComponentModel;

namespace peltefen
{
    /// <summary>
    /// A templated control. The static constructor points its default style key at this type, and
    /// every drawing step depends on the template parts that OnApplyTemplate collects; without
    /// those parts drawChart returns before drawing anything.
    /// </summary>
    public class jmChart : System.Windows.Controls.Control 
    {
        #region Properties

        #region ChartType Property and context
        public ChartTypeEnum ChartType
        {
            get { return (ChartTypeEnum)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// Like the other chart properties here, it is registered without a change callback, so a
        /// new value shows only at the next Refresh, load or resize. The radio-button handler sets
        /// it and then calls Refresh itself.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(ChartTypeEnum), typeof(jmChart), new FrameworkPropertyMetadata(ChartTypeEnum.BarChart));
        #endregion ChartType

        #region Bars Property and Event Handler
        /// <summary>
        /// drawChart reads this collection on every pass; when it is empty the canvas is cleared
        /// and nothing else is drawn.
        /// </summary>
        public BarCollection Bars 
        {
            get { return (BarCollection)GetValue(BarsProperty); }
            set { SetValue(BarsProperty, value); }
        }

        /// <summary>
        /// The metadata default is null. The constructor stores a fresh BarCollection per instance,
        /// because a reference-type default in metadata would be one object shared by every chart.
        /// </summary>
        public static readonly DependencyProperty BarsProperty =
            DependencyProperty.Register("Bars", typeof(BarCollection), typeof(jmChart), new FrameworkPropertyMetadata(null));
        #endregion Bars

        #region Legends Property
        /// <summary>
        /// Rebuilt at the start of each draw that has bars, and handed to the legend ItemsControl
        /// as its ItemsSource. It is filled only while LegendVisibility is Visible.
        /// </summary>
        private LegendCollection _Legends = null;
        private LegendCollection Legends 
        {
            get { return _Legends; }
            set { _Legends = value; }
        }
        #endregion Legends

        #region LegendFontSize Property
        public double LegendFontSize
        {
            get { return (double)GetValue(LegendFontSizeProperty); }
            set { SetValue(LegendFontSizeProperty, value); }
        }

        public static readonly DependencyProperty LegendFontSizeProperty =
            DependencyProperty.Register("LegendFontSize", typeof(double), typeof(jmChart), new FrameworkPropertyMetadata(12.0));
        #endregion LegendFontSize

        #region LegendFontWeight Property
        public FontWeight LegendFontWeight
        {
            get { return (FontWeight)GetValue(LegendFontWeightProperty); }
            set { SetValue(LegendFontWeightProperty, value); }
        }
        public static readonly DependencyProperty LegendFontWeightProperty =
            DependencyProperty.Register("LegendFontWeight", typeof(FontWeight), typeof(jmChart), new FrameworkPropertyMetadata(FontWeights.Normal));
        #endregion LegendFontWeight

        #region LegendHeader Property
        public string LegendHeader
        {
            get { return (string)GetValue(LegendHeaderProperty); }
            set { SetValue(LegendHeaderProperty, value); }
        }

        public static readonly DependencyProperty LegendHeaderProperty =
            DependencyProperty.Register("LegendHeader", typeof(string), typeof(jmChart), new FrameworkPropertyMetadata("Legend"));
        #endregion LegendHeader

        #region PropertyChanged Event Handler
        /// <summary>
        /// Raised through OnPropertyChanged, and only when at least one handler is attached.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        #endregion PropertyChanged Event Handler

        /// <summary>
        /// Builds the Arial typeface that FormattedText uses to measure label text, so the widths
        /// and heights used for spacing and centering labels come from this face at the given
        /// weight.
        /// </summary>
        private static Typeface tFace(FontWeight weight)
        {
            return new Typeface(new FontFamily("Arial"), FontStyles.Normal,
                weight, FontStretches.Normal);
        }

        #region Title1 Property
        public string Title1
        {
            get { return (string)GetValue(Title1Property); }
            set { SetValue(Title1Property, value); }
        }


        public static readonly DependencyProperty Title1Property =
            DependencyProperty.Register("Title1", typeof(string), typeof(jmChart), new FrameworkPropertyMetadata(""));
        #endregion Title1

        #region Title1FontSize Property
        public double Title1FontSize
        {
            get { return (double)GetValue(Title1FontSizeProperty); }
            set { SetValue(Title1FontSizeProperty, value); }
        }

        public static readonly DependencyProperty Title1FontSizeProperty =
            DependencyProperty.Register("Title1FontSize", typeof(double), typeof(jmChart), new FrameworkPropertyMetadata(16.0));
        #endregion Title1FontSize

        #region Title1FontWeight Property
        public FontWeight Title1FontWeight
        {
            get { return (FontWeight)GetValue(Title1FontWeightProperty); }
            set { SetValue(Title1FontWeightProperty, value); }
        }
        public static readonly DependencyProperty Title1FontWeightProperty =
            DependencyProperty.Register("Title1FontWeight", typeof(FontWeight), typeof(jmChart), new FrameworkPropertyMetadata(FontWeights.Bold));
        #endregion Title1FontWeight

        #region Title2FontSize Property
        public double Title2FontSize
        {
            get { return (double)GetValue(Title2FontSizeProperty); }
            set { SetValue(Title2FontSizeProperty, value); }
        }

        public static readonly DependencyProperty Title2FontSizeProperty =
            DependencyProperty.Register("Title2FontSize", typeof(double), typeof(jmChart), new FrameworkPropertyMetadata(14.0));
        #endregion Title2FontSize

        #region Title2 Property
        public string Title2
        {
            get { return (string)GetValue(Title2Property); }
            set { SetValue(Title2Property, value); }
        }

        public static readonly DependencyProperty Title2Property =
            DependencyProperty.Register("Title2", typeof(string), typeof(jmChart), new FrameworkPropertyMetadata(""));
        #endregion Title2

        #region Title2FontWeight Property
        public FontWeight Title2FontWeight
        {
            get { return (FontWeight)GetValue(Title2FontWeightProperty); }
            set { SetValue(Title2FontWeightProperty, value); }
        }
        public static readonly DependencyProperty Title2FontWeightProperty =
            DependencyProperty.Register("Title2FontWeight", typeof(FontWeight), typeof(jmChart), new FrameworkPropertyMetadata(FontWeights.Bold));
        #endregion Title2FontWeight

        #region AxisTitleFontSize Property
        public double AxisTitleFontSize
        {
            get { return (double)GetValue(AxisTitleFontSizeProperty); }
            set { SetValue(AxisTitleFontSizeProperty, value); }
        }

        public static readonly DependencyProperty AxisTitleFontSizeProperty =
            DependencyProperty.Register("AxisTitleFontSize", typeof(double), typeof(jmChart), new FrameworkPropertyMetadata(14.0));
        #endregion AxisTitleFontSize

        #region AxisTitleFontWeight Property
        public FontWeight AxisTitleFontWeight
        {
            get { return (FontWeight)GetValue(AxisTitleFontWeightProperty); }
            set { SetValue(AxisTitleFontWeightProperty, value); }
        }
        public static readonly DependencyProperty AxisTitleFontWeightProperty =
            DependencyProperty.Register("AxisTitleFontWeight", typeof(FontWeight), typeof(jmChart), new FrameworkPropertyMetadata(FontWeights.Bold));
        #endregion AxisTitleFontWeight

        #region AxisFontSize Property
        public double AxisFontSize
        {
            get { return (double)GetValue(AxisFontSizeProperty); }
            set { SetValue(AxisFontSizeProperty, value); }
        }

        public static readonly DependencyProperty AxisFontSizeProperty =
            DependencyProperty.Register("AxisFontSize", typeof(double), typeof(jmChart), new FrameworkPropertyMetadata(12.0));
        #endregion AxisFontSize

        #region AxisFontWeight Property
        public FontWeight AxisFontWeight
        {
            get { return (FontWeight)GetValue(AxisFontWeightProperty); }
            set { SetValue(AxisFontWeightProperty, value); }
        }

        public static readonly DependencyProperty AxisFontWeightProperty =
            DependencyProperty.Register("AxisFontWeight", typeof(FontWeight), typeof(jmChart), new FrameworkPropertyMetadata(FontWeights.Bold));
        #endregion AxisFontWeight

        #region BarSpacing Property
        /// <summary>
        /// Half of this value is taken from each category slot to get the bar thickness: a
        /// 100-pixel slot with the default 1.0 gives 99.5.
        /// </summary>
        public double BarSpacing
        {
            get { return (double)GetValue(BarSpacingProperty); }
            set { SetValue(BarSpacingProperty, value); }
        }

        public static readonly DependencyProperty BarSpacingProperty =
            DependencyProperty.Register("BarSpacing", typeof(double), typeof(jmChart), new FrameworkPropertyMetadata(1.0));
        #endregion BarSpacing

        #region MaxBarWidth Property
        /// <summary>
        /// When set and smaller than the thickness derived from the slot, it replaces that
        /// thickness; null means no cap.
        /// </summary>
        public double? MaxBarWidth
        {
            get { return (double?)GetValue(MaxBarWidthProperty); }
            set { SetValue(MaxBarWidthProperty, value); }
        }

        public static readonly DependencyProperty MaxBarWidthProperty =
            DependencyProperty.Register("MaxBarWidth", typeof(double?), typeof(jmChart), new FrameworkPropertyMetadata(null));
        #endregion MaxBarWidth

        #region BarCornerRadius Property
        public double BarCornerRadius
        {
            get { return (double)GetValue(BarCornerRadiusProperty); }
            set { SetValue(BarCornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty BarCornerRadiusProperty =
            DependencyProperty.Register("BarCornerRadius", typeof(double), typeof(jmChart), new FrameworkPropertyMetadata(3.0));
        #endregion BarCornerRadius

        #region XAxisTitle Property
        public string XAxisTitle
        {
            get { return (string)GetValue(XAxisTitleProperty); }
            set { SetValue(XAxisTitleProperty, value); }
        }

        public static readonly DependencyProperty XAxisTitleProperty =
            DependencyProperty.Register("XAxisTitle", typeof(string), typeof(jmChart), new FrameworkPropertyMetadata(""));
        #endregion XAxisTitle

        #region YAxisTitle Property
        public string YAxisTitle
        {
            get { return (string)GetValue(YAxisTitleProperty); }
            set { SetValue(YAxisTitleProperty, value); }
        }

        public static readonly DependencyProperty YAxisTitleProperty =
            DependencyProperty.Register("YAxisTitle", typeof(string), typeof(jmChart), new FrameworkPropertyMetadata(""));
        #endregion YAxisTitle

        #region ShowGridLines Property
        /// <summary>
        /// When true, each value-axis tick is extended across the whole plot area; when false, only
        /// the tick-length stub is drawn.
        /// </summary>
        public bool ShowGridLines
        { 
            get { return (bool)GetValue(ShowGridLinesProperty); }
            set { SetValue(ShowGridLinesProperty, value); }
        }

        public static readonly DependencyProperty ShowGridLinesProperty =
            DependencyProperty.Register("ShowGridLines", typeof(bool), typeof(jmChart), new FrameworkPropertyMetadata(true));
        #endregion ShowGridLines

        #region ChartTypeSelectorVisibility Property
        public Visibility ChartTypeSelectorVisibility
        {
            get { return (Visibility)GetValue(ChartTypeSelectorVisibilityProperty); }
            set { SetValue(ChartTypeSelectorVisibilityProperty, value); }
        }

        public static readonly DependencyProperty ChartTypeSelectorVisibilityProperty =
            DependencyProperty.Register("ChartTypeSelectorVisibility", typeof(Visibility), typeof(jmChart), new FrameworkPropertyMetadata(Visibility.Collapsed));
        #endregion ChartTypeSelectorVisibility

        #region LegendVisibility Property
        /// <summary>
        /// drawChart fills the legend list only when this equals Visible; otherwise the list bound
        /// to the legend ItemsControl stays empty.
        /// </summary>
        public Visibility LegendVisibility
        {
            get { return (Visibility)GetValue(LegendVisibilityProperty); }
            set { SetValue(LegendVisibilityProperty, value); }
        }

        public static readonly DependencyProperty LegendVisibilityProperty =
            DependencyProperty.Register("LegendVisibility", typeof(Visibility), typeof(jmChart), new FrameworkPropertyMetadata(Visibility.Collapsed));
        #endregion LegendVisibility

        #region ToolTipDurationMS Property
        /// <summary>
        /// Applied as ToolTipService.ShowDuration, in milliseconds, to every shape or label that
        /// gets a ToolTip.
        /// </summary>
        public int ToolTipDurationMS
        {
            get { return (int)GetValue(ToolTipDurationMSProperty); }
            set { SetValue(ToolTipDurationMSProperty, value); }
        }

        public static readonly DependencyProperty ToolTipDurationMSProperty =
            DependencyProperty.Register("ToolTipDurationMS", typeof(int), typeof(jmChart), new FrameworkPropertyMetadata( 5000));
        #endregion ToolTipDurationMS

        #region PointDiameter
        /// <summary>
        /// Width and height of each line-chart marker ellipse. Markers are offset by half of it so
        /// that their centers sit on the plotted point.
        /// </summary>
        public double PointDiameter
        {
            get { return (double)GetValue(PointDiameterProperty); }
            set { SetValue(PointDiameterProperty, value); }
        }

        public static readonly DependencyProperty PointDiameterProperty =
            DependencyProperty.Register("PointDiameter", typeof(double), typeof(jmChart), new FrameworkPropertyMetadata(8.0));
        #endregion PointDiameter

        #region LineThickness
        /// <summary>
        /// StrokeThickness of each line-chart polyline.
        /// </summary>
        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }

        public static readonly DependencyProperty LineThicknessProperty =
            DependencyProperty.Register("LineThickness", typeof(double), typeof(jmChart), new FrameworkPropertyMetadata(2.0));
        #endregion LineThickness

        #region AllowColumnChart
        /// <summary>
        /// Read only during the first successful event hookup in drawChart, which then shows or
        /// collapses the matching radio button. AllowBarChart and AllowLineChart work the same way;
        /// changes made after that pass have no effect on the buttons.
        /// </summary>
        public bool AllowColumnChart
        {
            get { return (bool)GetValue(AllowColumnChartProperty); }
            set { SetValue(AllowColumnChartProperty, value); }
        }

        public static readonly DependencyProperty AllowColumnChartProperty =
            DependencyProperty.Register("AllowColumnChart", typeof(bool), typeof(jmChart), new FrameworkPropertyMetadata(true));
        #endregion AllowColumnChart

        #region AllowBarChart
        public bool AllowBarChart
        {
            get { return (bool)GetValue(AllowBarChartProperty); }
            set { SetValue(AllowBarChartProperty, value); }
        }

        public static readonly DependencyProperty AllowBarChartProperty =
            DependencyProperty.Register("AllowBarChart", typeof(bool), typeof(jmChart), new FrameworkPropertyMetadata(true));
        #endregion AllowBarChart

        #region AllowLineChart
        public bool AllowLineChart
        {
            get { return (bool)GetValue(AllowLineChartProperty); }
            set { SetValue(AllowLineChartProperty, value); }
        }

        public static readonly DependencyProperty AllowLineChartProperty =
            DependencyProperty.Register("AllowLineChart", typeof(bool), typeof(jmChart), new FrameworkPropertyMetadata(true));
        #endregion AllowLineChart

        #endregion Properties

        #region Events
        /// <summary>
        /// Raised from doMouseDown when a click lands on a rectangle whose Tag holds a DataPoint.
        /// </summary>
        public event BarClickedEventHandler BarClicked;
        public delegate void BarClickedEventHandler(BarClickedEventArgs e);

        /// <summary>
        /// Wraps the clicked point and the mouse coordinates into BarClickedEventArgs and raises
        /// BarClicked when a handler is attached. The coordinates passed in are relative to the
        /// application's main window.
        /// </summary>
        internal void OnBarClicked(DataPoint DataPoint, double MouseX, double MouseY)
        {
            if (BarClicked != null)
            {
                BarClicked(new BarClickedEventArgs(DataPoint, MouseX, MouseY));
            }
        }
        #endregion Events

        #region Local Properties
        /// <summary>
        /// Set once the canvas MouseDown handler and the radio-button Checked handlers are
        /// attached, so that later draws do not attach them again.
        /// </summary>
        private bool eventsHookedUp = false;
        /// <summary>
        /// Template parts looked up in OnApplyTemplate; each stays null until then, or when the
        /// template lacks it.
        /// </summary>
        private Grid gridOuterChartArea = null;
        private Canvas cvsChartArea = null;
        private RadioButton rbBarChart = null;
        private RadioButton rbColumnChart = null;
        private RadioButton rbLineChart = null;
        private ItemsControl itemsControlLegends = null;
        private TextBlock txtXAxisTitle = null;
        private TextBlock txtYAxisTitle = null;
        /// <summary>
        /// Scratch reference reused as each label is created; after a draw it holds only the last
        /// label added.
        /// </summary>
        private TextBlock tb = null;
        /// <summary>
        /// Brushes indexed either by a legend's position in DistinctLegends or by data point
        /// position within a bar; replaced on each draw.
        /// </summary>
        private List<Brush> barColors = null;
        protected Brush grayBrush = Brushes.Gray;
        protected Brush blackBrush = Brushes.Black;
        /// <summary>
        /// Tick length in pixels. It also forms part of the label room reserved beside the plot
        /// area and part of every label offset.
        /// </summary>
        protected double tickLength = 6;
        /// <summary>
        /// maxYValue, stepYValue and scaleFormat are set by Scale.CalculateScale during each draw,
        /// and they drive the tick loop and the label text.
        /// </summary>
        private double maxYValue = 0;
        private double stepYValue = 0;
        private string scaleFormat = String.Empty;
        /// <summary>
        /// Pixels per value unit along the value axis, recomputed on each draw from the canvas size
        /// and maxYValue.
        /// </summary>
        private double scaleYValue = 0;
        /// <summary>
        /// barTotalWidth is the slot each category gets along the category axis; barDisplayWidth is
        /// the drawn thickness within that slot.
        /// </summary>
        private double barTotalWidth = 0;
        private double barDisplayWidth = 0;
        /// <summary>
        /// The fading cover added at the end of a draw; doFadeCompleted removes the cover this
        /// field refers to and then clears the field.
        /// </summary>
        private Grid gridCover = null;
        /// <summary>
        /// Bars in drawing order: reversed for the horizontal bar chart, in their given order for
        /// the other types.
        /// </summary>
        private ObservableCollection<Bar> lBars = null;
        #endregion Local Properties

        #region Constructor
        /// <summary>
        /// runs on construction
        /// </summary>
        public jmChart()
            : base()
        {
            // Gives each instance its own collection through the dependency property, so callers
            // can add bars without assigning a collection first.
            SetValue(BarsProperty, new BarCollection());
            // Loaded and SizeChanged both trigger a full redraw, so the chart fits its new size
            // without the caller calling Refresh.
            this.Loaded += new RoutedEventHandler(doLoaded);
            this.SizeChanged += new SizeChangedEventHandler(doSizeChanged);
        }
        #endregion constructor

        #region Event Handling
        /// <summary>
        /// runs when chart created for the first time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void doLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded comes after the template is applied, so this is usually the first draw that
            // finds the template parts.
            Refresh();
        }
        /// <summary>
        /// Maps the Tag of the checked radio button to a chart type. A Tag other than Bar, Column
        /// or Line leaves ChartType unchanged, but the chart is redrawn either way.
        /// </summary>
        private void doChartTypeChanged(object sender, RoutedEventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            string t = (string)rb.Tag;
            switch (t)
            {
                case ("Bar"):
                    ChartType = ChartTypeEnum.BarChart;
                    break;
                case ("Column"):
                    ChartType = ChartTypeEnum.ColumnChart;
                    break;
                case ("Line"):
                    ChartType = ChartTypeEnum.LineChart;
                    break;
            }
            Refresh();
        }
        /// <summary>
        /// Every size change redraws, because all positions are computed from the outer grid's
        /// current ActualWidth and ActualHeight.
        /// </summary>
        private void doSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Refresh();
        }
        #endregion Event Handling

        #region Public Services

        #region Refresh
        /// <summary>
        /// The refresh service
        /// </summary>
        public void Refresh()  //refresh service
        {
            // drawChart clears the canvas and rebuilds every shape, so repeated calls do not pile
            // up children.
            drawChart();
        }
        #endregion Refresh

        #region Draw Chart
        //draw chart
        private void drawChart()
        {
            //hookup Events on first pass
            if (!eventsHookedUp)
            {
                // Hookup waits until cvsChartArea exists, which is after OnApplyTemplate. Until
                // then the flag stays false and the attempt repeats on each draw.
                try
                {
                    //RadioButtons
                    if (cvsChartArea != null)
                    {
                        cvsChartArea.MouseDown += new MouseButtonEventHandler(doMouseDown);
                    
                        // The radio buttons are synced to ChartType before their Checked handlers
                        // are attached, so this first sync does not run doChartTypeChanged and
                        // start a nested redraw.
                        rbBarChart.IsChecked = (this.ChartType == ChartTypeEnum.BarChart);
                        rbColumnChart.IsChecked = (this.ChartType == ChartTypeEnum.ColumnChart);
                        rbLineChart.IsChecked = (this.ChartType == ChartTypeEnum.LineChart);

                        rbBarChart.Checked += new RoutedEventHandler(doChartTypeChanged);
                        rbColumnChart.Checked += new RoutedEventHandler(doChartTypeChanged);
                        rbLineChart.Checked += new RoutedEventHandler(doChartTypeChanged);

                        rbColumnChart.Visibility = AllowColumnChart ? Visibility.Visible : Visibility.Collapsed;
                        rbBarChart.Visibility = AllowBarChart ? Visibility.Visible : Visibility.Collapsed;
                        rbLineChart.Visibility = AllowLineChart ? Visibility.Visible : Visibility.Collapsed;

                        eventsHookedUp = true;
                    }
                }
                catch (Exception ex)
                {
                    // An exception during hookup, for example from a radio button that the
                    // template lacks, ends this draw early. eventsHookedUp stays false, so the
                    // next draw tries the hookup again.
                    string s = ex.Message;
                    return;
                }
            }


            // No template parts yet, so there is nothing to draw into.
            if (gridOuterChartArea == null) return;
            // Every draw starts from an empty canvas. Axes, labels, shapes and the fade cover are
            // all added again below.
            cvsChartArea.Children.Clear();

            // With no bars the canvas stays empty. This check also keeps the Max calls below from
            // running on an empty sequence.
            if (Bars.Count == 0) return;

            // A fresh list on each draw, so legends from earlier data do not linger.
            this.Legends = new LegendCollection();

            lBars = new ObservableCollection<Bar>();
            switch (ChartType)
            {
                case (ChartTypeEnum.BarChart):
                    // The bar chart places index 0 at the bottom through Canvas.SetBottom, so
                    // reversing the order puts the first bar of Bars at the top.
                    foreach (Bar b in Bars.Reverse()) lBars.Add(b);
                    break;
                case (ChartTypeEnum.ColumnChart):
                    foreach (Bar b in Bars) lBars.Add(b);
                    break;
                case (ChartTypeEnum.LineChart):
                    foreach (Bar b in Bars) lBars.Add(b);
                    break;
            }

            // Maps each distinct non-empty legend text to the order in which it was first met in
            // lBars, so every segment with the same legend gets the same brush index. For example,
            // legends A, B, A, C map A to 0, B to 1 and C to 2.
            Dictionary<string, int> DistinctLegends = new Dictionary<string, int>();
            int nLegendIndex = 0;
            foreach (Bar b in lBars)
            {
                for (int i = 0; i < b.DataPoints.Count; i++)
                {
                    DataPoint dp = b.DataPoints[i];
                    if (!String.IsNullOrEmpty(dp.Legend) && !DistinctLegends.ContainsKey(dp.Legend)) DistinctLegends.Add(dp.Legend, nLegendIndex++);
                }
            }
            // One gradient brush is requested per distinct legend, or per data point position if
            // a bar has more points than that. The gradient runs horizontally
            // for horizontal bars and vertically for columns and lines.
            this.barColors = ChartColors.getGradientBrushes(Math.Max(DistinctLegends.Count, lBars.Max(b => b.DataPoints.Count)), (this.ChartType == ChartTypeEnum.BarChart) ? Orientation.Horizontal : Orientation.Vertical);

            if (LegendVisibility == Visibility.Visible)
            {
                this.Legends.Clear();
                foreach (Bar b in lBars)
                {
                    for (int i = 0; i < b.DataPoints.Count; i++)
                    {
                        DataPoint dp = b.DataPoints[i];
                        if (!String.IsNullOrEmpty(dp.Legend))
                        {
                            // Adds an entry only for text not yet listed, and inserts it at the
                            // front, so the finished list runs in reverse of first appearance. Its
                            // brush is the one that DistinctLegends assigns, so legend swatches
                            // match the segments.
                            if (this.Legends.Select(l => l.Text).Where(t => t == dp.Legend).FirstOrDefault() == null)
                                this.Legends.Insert(0, new Legend { Text = dp.Legend, FillColor = barColors[DistinctLegends[dp.Legend]] });
                        }
                    }
                }
            }
            // Assigned even when the list is empty, so a legend left from an earlier draw is
            // replaced.
            itemsControlLegends.ItemsSource = Legends;

            // Horizontal bars put the values on the horizontal axis, so the bar chart swaps the
            // titles: the horizontal title shows YAxisTitle and the vertical one shows XAxisTitle.
            switch (ChartType)
            {
                case (ChartTypeEnum.BarChart):
                    //show XAxis Title
                    txtXAxisTitle.Text = YAxisTitle;
                    txtYAxisTitle.Text = XAxisTitle;
                    break;
                case (ChartTypeEnum.ColumnChart):
                    //show YAxis Title
                    txtXAxisTitle.Text = XAxisTitle;
                    txtYAxisTitle.Text = YAxisTitle;
                    break;
                case (ChartTypeEnum.LineChart):
                    //show YAxis Title
                    txtXAxisTitle.Text = XAxisTitle;
                    txtYAxisTitle.Text = YAxisTitle;
                    break;
            }

            // Forces a layout pass after the titles change, so the outer grid's ActualWidth and
            // ActualHeight read below are current.
            this.UpdateLayout();

            //find maximum dimension of labels
            double w1 = 0;
            // w1 and h1 become the largest width and height of any bar label, measured at the axis
            // font. They decide how much room the category labels need.
            double h1 = 0;
            FormattedText ftext = null;
            foreach (Bar b in lBars)
            {
                ftext = new FormattedText(b.BarLabel, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tFace(this.AxisFontWeight), this.AxisFontSize, blackBrush);
                if (ftext.Width > w1) w1 = ftext.Width;
                if (ftext.Height > h1) h1 = ftext.Height;
            }
            // In the bar chart, bVertical keeps labels unrotated and reserves their full width on
            // the left; otherwise labels are rotated -90 degrees and take only their height. In
            // the column and line charts it works the other way round: bVertical rotates labels
            // and reserves their width below the plot.
            bool bVertical = false;
            double leftSpace = 0;
            double bottomSpace = 0;
            switch (ChartType)
            {
                case (ChartTypeEnum.BarChart):
                    bottomSpace = h1 + tickLength + 4;
                    // Each label needs w1 + 4 pixels along the category axis. If they don't fit,
                    // they are laid unrotated instead. For example, 10 labels of width 40 need 440
                    // pixels; with an outer height of 400 and bottomSpace 20 only 380 are free, so
                    // bVertical is set and leftSpace becomes 40 + 6 + 4 = 50.
                    if ((w1 + 4) * lBars.Count > (this.gridOuterChartArea.ActualHeight - bottomSpace))
                    {
                        bVertical = true;
                        leftSpace = w1 + tickLength + 4; //can only use vertical axis labels
                    }
                    else
                    {
                        leftSpace = h1 + tickLength + 4;
                    }
                    break;
                case (ChartTypeEnum.ColumnChart):
                    //calculate space needed for Y Axis
                    foreach (Bar b in lBars)
                    {
                        foreach (DataPoint dp in b.DataPoints)
                        {
                            // Each data value is measured with the current scaleFormat. At this
                            // point that format still comes from the previous draw, because
                            // Scale.CalculateScale runs only after the canvas is sized.
                            ftext = new FormattedText(dp.YValue.ToString(scaleFormat), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tFace(this.AxisFontWeight), this.AxisFontSize, blackBrush);
                            if (ftext.Width > leftSpace) leftSpace = ftext.Width;
                        }
                    }
                    // The room on the left is the widest formatted value, plus the tick and a
                    // 4-pixel gap.
                    leftSpace += tickLength + 4;
                    // If the labels placed side by side, at w1 + 4 each, exceed the width left
                    // beside the value axis, they are rotated, and bottomSpace reserves their full
                    // width instead of their height.
                    if ((w1 + 4) * lBars.Count > (this.gridOuterChartArea.ActualWidth - leftSpace))
                    {
                        bVertical = true;
                        bottomSpace = w1 + tickLength + 4; //can only use vertical axis labels
                    }
                    else
                    {
                        bottomSpace = h1 + tickLength + 4;
                    }
                    break;
                case (ChartTypeEnum.LineChart):
                    //calculate space needed for Y Axis
                    foreach (Bar b in lBars)
                    {
                        foreach (DataPoint dp in b.DataPoints)
                        {
                            // Same sizing as the column chart: the widest formatted value sets the
                            // left margin.
                            ftext = new FormattedText(dp.YValue.ToString(scaleFormat), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tFace(this.AxisFontWeight), this.AxisFontSize, blackBrush);
                            if (ftext.Width > leftSpace) leftSpace = ftext.Width;
                        }
                    }
                    leftSpace += tickLength + 4;
                    if ((w1 + 4) * lBars.Count > (this.gridOuterChartArea.ActualWidth - leftSpace))
                    {
                        bVertical = true;
                        bottomSpace = w1 + tickLength + 4; //can only use vertical axis labels
                    }
                    else
                    {
                        bottomSpace = h1 + tickLength + 4;
                    }
                    break;
            }



            // The plot canvas takes the outer grid's size minus the label margins, never less than
            // 20 pixels either way. For example, a 500 by 300 grid with leftSpace 50 and
            // bottomSpace 30 gives a 450 by 270 canvas.
            this.cvsChartArea.Width = Math.Max(this.gridOuterChartArea.ActualWidth - leftSpace, 20);
            this.cvsChartArea.Height = Math.Max(this.gridOuterChartArea.ActualHeight - bottomSpace, 20);
            // Only the left margin is set. The room for bottom labels comes from the reduced
            // height together with top alignment.
            this.cvsChartArea.Margin = new Thickness(leftSpace, 0, 0, 0);
            this.cvsChartArea.HorizontalAlignment = HorizontalAlignment.Left;
            this.cvsChartArea.VerticalAlignment = VerticalAlignment.Top;
            // Ticks and labels are placed at negative offsets outside the canvas, in the margin
            // area, so clipping is turned off on both elements to keep them visible.
            this.gridOuterChartArea.ClipToBounds = false;
            this.cvsChartArea.ClipToBounds = false;


            //left side and bottom axis
            Rectangle r = new Rectangle()
            {
                Width = cvsChartArea.Width,
                Height = cvsChartArea.Height,
                Stroke = grayBrush
            };
            // The gray outline of the plot area, added first so that later shapes lie above it.
            Canvas.SetLeft(r, 0); Canvas.SetTop(r, 0);
            cvsChartArea.Children.Add(r);

            // Applies the new canvas size and margin through a layout pass before the content is
            // placed.
            this.UpdateLayout();

            switch (ChartType)
            {
                case (ChartTypeEnum.BarChart):
                    //calculate maxYValue and padding        
                    double minYValue = 0;
                    maxYValue = 0;
                    // The upper bound of the value axis is the largest getSumValues result over
                    // all bars. CalculateScale receives this bound and the zero lower bound by
                    // reference, may change both, and sets the step and the number format.
                    maxYValue = lBars.Select(b => b.getSumValues()).Max();
                    Scale.CalculateScale(ref minYValue, ref maxYValue, out stepYValue, out scaleFormat);

                    //YValue labels under tickmarks
                    scaleYValue = maxYValue > 0 ? (cvsChartArea.Width - 1) / maxYValue : 1;

                    // Draws one gridline and one label per step from zero up to maxYValue
                    // inclusive. The scale is the width minus 1 over maxYValue, or 1 when
                    // maxYValue is not positive. For example, a canvas 401 wide with maxYValue 100
                    // and step 25 gives 4 pixels per unit and lines at x 0, 100, 200, 300 and 400.
                    for (double d = 0; d <= maxYValue; d += stepYValue)
                    {
                        //gridline
                        r = new Rectangle()
                        {
                            Width = 1,
                            Height = tickLength + (ShowGridLines ? cvsChartArea.Height - 1 : 0),
                            Fill = grayBrush
                        };
                        Canvas.SetLeft(r, d * scaleYValue);
                        // A negative bottom offset starts the line tickLength below the canvas, so
                        // its lower part forms the tick in the label margin. With ShowGridLines
                        // on, the line then spans the remaining height.
                        Canvas.SetBottom(r, -tickLength);
                        cvsChartArea.Children.Add(r);

                        //label
                        tb = new TextBlock()
                        {
                            Text = d.ToString(scaleFormat),
                            FontSize = AxisFontSize,
                            FontWeight = AxisFontWeight
                        };
                        ftext = new FormattedText(d.ToString(scaleFormat), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tFace(AxisFontWeight), AxisFontSize, blackBrush);
                        // The label is centered under its tick by shifting it left by half its
                        // measured width, and it sits just below the tick with a 2-pixel gap.
                        Canvas.SetLeft(tb, d * scaleYValue - ftext.Width / 2);
                        Canvas.SetBottom(tb, -tickLength - 2 - ftext.Height);
                        cvsChartArea.Children.Add(tb);
                    }

                    // Each bar gets an equal slot of the canvas height minus 1. For example, 301
                    // pixels and 3 bars give slots of 100 and a thickness of 99.5 with BarSpacing
                    // 1, or 40 if MaxBarWidth is 40.
                    barTotalWidth = (cvsChartArea.Height - 1) / lBars.Count;
                    barDisplayWidth = barTotalWidth - (BarSpacing / 2);
                    if (MaxBarWidth != null && MaxBarWidth < barDisplayWidth) barDisplayWidth = (double)MaxBarWidth;
                    // A zero or negative thickness, which happens when BarSpacing is large
                    // compared with the slot, falls back to 2 pixels.
                    if (barDisplayWidth <= 0) barDisplayWidth = 2;
                    for (int j = 0; j < lBars.Count; j++)
                    {

                        //tickmark
                        r = new Rectangle() { Width = tickLength, Height = 1, Fill = grayBrush };
                        Canvas.SetLeft(r, -tickLength);
                        // Slot j is centered at j slots plus half a slot, measured from the
                        // bottom. The tick, the label and the bar segments all use this center.
                        Canvas.SetBottom(r, j * barTotalWidth + barTotalWidth / 2);
                        cvsChartArea.Children.Add(r);

                        //label for bar
                        tb = new TextBlock() 
                        { 
                            Text = lBars[j].BarLabel,
                            FontSize = AxisFontSize,
                            FontWeight = AxisFontWeight
                        };
                        // Only a bar with exactly one data point passes that point's ToolTip on to
                        // its label.
                        if (lBars[j].DataPoints.Count == 1 && lBars[j].DataPoints[0].ToolTip != null)
                        {
                            tb.ToolTip = lBars[j].DataPoints[0].ToolTip;
                            tb.SetValue(ToolTipService.ShowDurationProperty, ToolTipDurationMS);
                        }
                        ftext = new FormattedText(lBars[j].BarLabel, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tFace(AxisFontWeight), AxisFontSize, blackBrush);
                        // Unrotated labels sit right-aligned against the tick and centered on the
                        // slot. Rotated labels use their height as horizontal extent and their
                        // width as vertical extent, because the -90 degree LayoutTransform swaps
                        // the two.
                        if (bVertical)
                        {
                            Canvas.SetLeft(tb, -tickLength - 2 - ftext.Width);
                            Canvas.SetBottom(tb, j * barTotalWidth + barTotalWidth / 2 - ftext.Height / 2);
                        }
                        else
                        {
                            tb.LayoutTransform = new RotateTransform(-90);
                            Canvas.SetLeft(tb, -tickLength - 2 - ftext.Height);
                            Canvas.SetBottom(tb, j * barTotalWidth + barTotalWidth / 2 - ftext.Width / 2);
                        }
                        cvsChartArea.Children.Add(tb);

                        //bar segments
                        double curr = 0;
                        // Segments are laid end to end from the axis, and curr holds the left edge
                        // of the next one. Values 10 and 20 at 4 pixels per unit give a 40-wide
                        // rectangle at 0 and an 80-wide one at 40.
                        for (int k = 0; k < lBars[j].DataPoints.Count; k++)
                        {
                            DataPoint dp = lBars[j].DataPoints[k];
                            double pw = dp.YValue * scaleYValue;
                            Legend lgnd = Legends[dp.Legend];
                            // When no legend entry is found, the brush follows the legend's index,
                            // or segment position k within the bar when there is no legend text.
                            Brush brsh = lgnd != null ? lgnd.FillColor : (!String.IsNullOrEmpty(dp.Legend) ? barColors[DistinctLegends[dp.Legend]] : barColors[k]);
                            r = new Rectangle()
                            {
                                Height = barDisplayWidth,
                                Width = pw,
                                Stroke = blackBrush,
                                Fill = brsh,
                                RadiusX = 2,
                                RadiusY = 2 
                            };
                            // doMouseDown reads the DataPoint in Tag to raise BarClicked for this
                            // segment.
                            r.Tag = dp;
                            if (dp.ToolTip != null)
                            {
                                r.ToolTip = dp.ToolTip;
                                r.SetValue(ToolTipService.ShowDurationProperty, ToolTipDurationMS);
                            }
                            Canvas.SetLeft(r, curr);
                            // The segment is centered vertically in slot j by subtracting half the
                            // display thickness from the slot center.
                            Canvas.SetBottom(r, j * barTotalWidth + barTotalWidth / 2 - barDisplayWidth / 2);
                            cvsChartArea.Children.Add(r);
                            curr += pw;
                        }
                    }
                    break;

                case (ChartTypeEnum.ColumnChart):
                    //calculate maxYValue and padding        
                    double minYValue1 = 0;
                    maxYValue = 0;
                    // The bound and scale are computed as in the bar chart, but the value axis
                    // runs vertically, so the scale uses the canvas height minus 1.
                    maxYValue = lBars.Select(b => b.getSumValues()).Max();
                    Scale.CalculateScale(ref minYValue1, ref maxYValue, out stepYValue, out scaleFormat);

                    //YValue labels under tickmarks
                    scaleYValue = maxYValue > 0 ? (cvsChartArea.Height - 1) / maxYValue : 1;

                    // Horizontal gridlines start tickLength left of the canvas, so their first
                    // part is the tick. Each label is right-aligned against the tick and centered
                    // vertically on its line.
                    for (double d = 0; d <= maxYValue; d += stepYValue)
                    {
                        //gridline
                        r = new Rectangle()
                        {
                            Width = tickLength + (ShowGridLines ? cvsChartArea.Width - 1 : 0),
                            Height = 1,
                            Fill = grayBrush
                        };
                        Canvas.SetLeft(r, -tickLength);
                        Canvas.SetBottom(r, d * scaleYValue);
                        cvsChartArea.Children.Add(r);

                        //label
                        tb = new TextBlock()
                        {
                            Text = d.ToString(scaleFormat),
                            FontSize = AxisFontSize,
                            FontWeight = AxisFontWeight
                        };
                        ftext = new FormattedText(d.ToString(scaleFormat), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tFace(AxisFontWeight), AxisFontSize, blackBrush);
                        Canvas.SetLeft(tb, -ftext.Width - tickLength - 2);
                        Canvas.SetBottom(tb, d * scaleYValue - ftext.Height / 2);
                        cvsChartArea.Children.Add(tb);
                    }

                    // Slots divide the canvas width minus 1 among the bars, with the same
                    // thickness rules as the bar chart.
                    barTotalWidth = (cvsChartArea.Width - 1) / lBars.Count;
                    barDisplayWidth = barTotalWidth - (BarSpacing / 2);
                    if (MaxBarWidth != null && MaxBarWidth < barDisplayWidth) barDisplayWidth = (double)MaxBarWidth;
                    if (barDisplayWidth <= 0) barDisplayWidth = 2;
                    for (int j = 0; j < lBars.Count; j++)
                    {
                        //tickmark
                        r = new Rectangle() { Width = 1, Height = tickLength, Fill = grayBrush };
                        Canvas.SetLeft(r, j * barTotalWidth + barTotalWidth / 2);
                        Canvas.SetBottom(r, -tickLength);
                        cvsChartArea.Children.Add(r);

                        //label for bar
                        tb = new TextBlock() 
                        { 
                            Text = lBars[j].BarLabel,
                            FontSize = AxisFontSize,
                            FontWeight = AxisFontWeight
                        };
                        if (lBars[j].DataPoints.Count == 1 && lBars[j].DataPoints[0].ToolTip != null)
                        {
                            tb.ToolTip = lBars[j].DataPoints[0].ToolTip;
                            tb.SetValue(ToolTipService.ShowDurationProperty, ToolTipDurationMS);
                        }
                        ftext = new FormattedText(lBars[j].BarLabel, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tFace(AxisFontWeight), AxisFontSize, blackBrush);
                        if (bVertical)
                        {
                            // When labels don't fit side by side, they are turned -90 degrees and
                            // hang below the tick, with their measured width now as vertical
                            // extent.
                            tb.LayoutTransform = new RotateTransform(-90);
                            Canvas.SetLeft(tb, j * barTotalWidth + barTotalWidth / 2 - ftext.Height / 2);
                            Canvas.SetBottom(tb, -tickLength - 2 - ftext.Width);
                        }
                        else
                        {
                            Canvas.SetLeft(tb, j * barTotalWidth + barTotalWidth / 2 - ftext.Width / 2);
                            Canvas.SetBottom(tb, -tickLength - 2 - ftext.Height);
                        }
                        cvsChartArea.Children.Add(tb);

                        //bar segments
                        double curr = 0;
                        // Segments stack upward from the bottom edge: curr holds the bottom of the
                        // next segment, and each segment is centered horizontally in slot j.
                        for (int k = 0; k < lBars[j].DataPoints.Count; k++)
                        {
                            DataPoint dp = lBars[j].DataPoints[k];
                            double ph = dp.YValue * scaleYValue;
                            Legend lgnd = Legends[dp.Legend];
                            Brush brsh = lgnd != null ? lgnd.FillColor : (!String.IsNullOrEmpty(dp.Legend) ? barColors[DistinctLegends[dp.Legend]] : barColors[k]);
                            r = new Rectangle()
                            {
                                Width = barDisplayWidth,
                                Height = ph,
                                Stroke = blackBrush,
                                Fill = brsh,
                                RadiusX = 2,
                                RadiusY = 2
                            };
                            r.Tag = dp;
                            if (dp.ToolTip != null)
                            {
                                r.ToolTip = dp.ToolTip;
                                r.SetValue(ToolTipService.ShowDurationProperty, ToolTipDurationMS);
                            }
                            Canvas.SetBottom(r, curr);
                            Canvas.SetLeft(r, j * barTotalWidth + barTotalWidth / 2 - barDisplayWidth / 2);
                            cvsChartArea.Children.Add(r);
                            curr += ph;
                        }
                    }
                    break;

                case (ChartTypeEnum.LineChart):
                    //calculate maxYValue and padding        
                    double minYValue2 = 0;
                    maxYValue = 0;
                    // Points are plotted at their own values rather than stacked, and the bound
                    // here is the largest getMaxValues result.
                    maxYValue = lBars.Select(b => b.getMaxValues()).Max();
                    Scale.CalculateScale(ref minYValue2, ref maxYValue, out stepYValue, out scaleFormat);

                    //YValue labels under tickmarks
                    scaleYValue = maxYValue > 0 ? (cvsChartArea.Height - 1) / maxYValue : 1;

                    for (double d = 0; d <= maxYValue; d += stepYValue)
                    {
                        //gridline
                        r = new Rectangle()
                        {
                            Width = tickLength + (ShowGridLines ? cvsChartArea.Width - 1 : 0),
                            Height = 1,
                            Fill = grayBrush
                        };
                        Canvas.SetLeft(r, -tickLength);
                        Canvas.SetBottom(r, d * scaleYValue);
                        cvsChartArea.Children.Add(r);

                        //label
                        tb = new TextBlock()
                        {
                            Text = d.ToString(scaleFormat),
                            FontSize = AxisFontSize,
                            FontWeight = AxisFontWeight
                        };
                        ftext = new FormattedText(d.ToString(scaleFormat), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tFace(AxisFontWeight), AxisFontSize, blackBrush);
                        Canvas.SetLeft(tb, -ftext.Width - tickLength - 2);
                        Canvas.SetBottom(tb, d * scaleYValue - ftext.Height / 2);
                        cvsChartArea.Children.Add(tb);
                    }

                    barTotalWidth = (cvsChartArea.Width - 1) / lBars.Count;
                    barDisplayWidth = barTotalWidth - (BarSpacing / 2);
                    if (MaxBarWidth != null && MaxBarWidth < barDisplayWidth) barDisplayWidth = (double)MaxBarWidth;
                    if (barDisplayWidth <= 0) barDisplayWidth = 2;
                    // Category ticks and labels are laid out exactly as in the column chart; the
                    // line chart draws no rectangles.
                    for (int j = 0; j < lBars.Count; j++)
                    {
                        //tickmark
                        r = new Rectangle() { Width = 1, Height = tickLength, Fill = grayBrush };
                        Canvas.SetLeft(r, j * barTotalWidth + barTotalWidth / 2);
                        Canvas.SetBottom(r, -tickLength);
                        cvsChartArea.Children.Add(r);

                        //label for bar
                        tb = new TextBlock() 
                        { 
                            Text = lBars[j].BarLabel, 
                            FontSize = AxisFontSize, 
                            FontWeight = AxisFontWeight
                        };
                        if (lBars[j].DataPoints.Count == 1 && lBars[j].DataPoints[0].ToolTip != null)
                        {
                            tb.ToolTip = lBars[j].DataPoints[0].ToolTip;
                            tb.SetValue(ToolTipService.ShowDurationProperty, ToolTipDurationMS);
                        }
                        ftext = new FormattedText(lBars[j].BarLabel, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tFace(AxisFontWeight), AxisFontSize, blackBrush);
                        if (bVertical)
                        {
                            tb.LayoutTransform = new RotateTransform(-90);
                            Canvas.SetLeft(tb, j * barTotalWidth + barTotalWidth / 2 - ftext.Height / 2);
                            Canvas.SetBottom(tb, -tickLength - 2 - ftext.Width);
                        }
                        else
                        {
                            Canvas.SetLeft(tb, j * barTotalWidth + barTotalWidth / 2 - ftext.Width / 2);
                            Canvas.SetBottom(tb, -tickLength - 2 - ftext.Height);
                        }
                        cvsChartArea.Children.Add(tb);

                    }

                    if (lBars.Count == 0) break;

                    // One polyline per data point position i, joining the i-th point of every bar
                    // across the categories. Every bar must have at least as many points as the
                    // first bar, because DataPoints[i] is read for each of them.
                    for (int i = 0; i < lBars[0].DataPoints.Count; i++)
                    {
                        PointCollection collPoints = new PointCollection();
                        // The line's color is the brush for position i, whatever the legends are,
                        // while the markers below prefer the legend brush.
                        Polyline pl = new Polyline()
                        {
                            Stroke = barColors[i],
                            StrokeThickness = LineThickness
                        };
                        for (int j = 0; j < lBars.Count; j++)
                        {
                            DataPoint dp = lBars[j].DataPoints[i];
                            double ph = dp.YValue * scaleYValue;
                            Legend lgnd = Legends[dp.Legend];
                            // A marker takes the legend brush when Legends returns an entry for
                            // the point's text, and the position brush shared with the line
                            // otherwise.
                            Brush brsh = lgnd != null ? lgnd.FillColor : barColors[i];
                            Ellipse ell = new Ellipse()
                            {
                                Width = PointDiameter,
                                Height = PointDiameter,
                                Fill = brsh
                            };
                            ell.Tag = dp;
                            // Marker ellipses are added only for points that carry a ToolTip; the
                            // polyline still gets a vertex for every point.
                            if (dp.ToolTip != null)
                            {
                                ell.ToolTip = dp.ToolTip;
                                ell.SetValue(ToolTipService.ShowDurationProperty, ToolTipDurationMS);
                                Canvas.SetBottom(ell, ph - PointDiameter / 2);
                                Canvas.SetLeft(ell, j * barTotalWidth + barTotalWidth / 2 - PointDiameter / 2);
                                cvsChartArea.Children.Add(ell);
                            }
                            // Polyline vertices use canvas coordinates measured from the top, so
                            // the scaled value is subtracted from the height. On a 301-high
                            // canvas, a value scaled to 100 pixels sits at y 201, which matches a
                            // marker whose bottom is set to 100 minus half its diameter.
                            collPoints.Add(new System.Windows.Point(j * barTotalWidth + barTotalWidth / 2, cvsChartArea.Height - ph));
                        }
                        // The polyline is added after the markers for its position, so it is drawn
                        // above them.
                        pl.Points = collPoints;
                        cvsChartArea.Children.Add(pl);
                    }
                    break;
            }



            //add animation for smooth display
            gridCover = new Grid()
            {
                Width = cvsChartArea.Width,
                Height = cvsChartArea.Height
            };
            // The cover spans the plot area and is added last, so it sits above every shape drawn
            // in this pass.
            Canvas.SetLeft(gridCover, 0);
            Canvas.SetTop(gridCover, 0);
            cvsChartArea.Children.Add(gridCover);

            // Painted with the nearest ancestor background, so the chart seems to fade in from the
            // surrounding color.
            gridCover.Background = getBackgroundBrush(this);

            // Opacity runs from 1 to 0 over 300 ms, and the cover is taken off the canvas when the
            // animation completes.
            DoubleAnimation daOpacity = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromMilliseconds(300)));
            daOpacity.Completed += new EventHandler(doFadeCompleted);
            gridCover.BeginAnimation(Grid.OpacityProperty, daOpacity);
        }
        /// <summary>
        /// Runs when the fade ends: it removes the cover held in gridCover from the canvas and
        /// clears the field.
        /// </summary>
        private void doFadeCompleted(object sender, EventArgs e)
        {
            //remove cover from over chart
            cvsChartArea.Children.Remove(gridCover);
            gridCover = null;
        }
        #endregion Draw Chart

        #region doMouseDown
        /// <summary>
        /// The hit test runs on the whole control at the click position and returns the topmost
        /// visual there. Only a Rectangle with a DataPoint in its Tag raises BarClicked, so axis
        /// rectangles, labels and line-chart ellipses are ignored.
        /// </summary>
        private void doMouseDown(object sender, MouseButtonEventArgs e)
        {
            //fire BarClick event for each bar clicked
            HitTestResult htr = VisualTreeHelper.HitTest(this, e.GetPosition(this));
            if (htr.VisualHit is Rectangle)
            {
                Rectangle r = (Rectangle)htr.VisualHit;
                if (r.Tag != null && r.Tag is DataPoint)
                {
                    DataPoint dp = (DataPoint)r.Tag;
                    // Both coordinates are taken relative to the application's main window, not to
                    // the chart.
                    OnBarClicked(dp, e.GetPosition(System.Windows.Application.Current.MainWindow).X, e.GetPosition(System.Windows.Application.Current.MainWindow).Y);
                }
            }
        }
        #endregion doMouseDown

        #region getBackgroundBrush
        /// <summary>
        /// utility function that finds the background color of the parent control
        /// that will be placed behind chart
        /// </summary>
        /// <param name="ctl"></param>
        /// <returns></returns>
        private Brush getBackgroundBrush(DependencyObject ctl)
        {
            // Climbs the visual tree by recursion, starting with ctl itself, and returns the
            // Background of the first Control whose Background is not null. The loop body returns
            // on its first pass; the climbing is done by the recursive call. Reaching the root,
            // where GetParent gives null, or reaching an object that is not a Visual yields null.
            DependencyObject dThis = ctl;
            DependencyObject dParent = ctl;
            while (dThis != null)
            {
                if (dThis is Visual)
                {
                    if (dThis is Control && ((Control)dThis).Background != null) return ((Control)dThis).Background;
                    dThis = VisualTreeHelper.GetParent(dThis);
                    return getBackgroundBrush(dThis);
                }
                else
                {
                    return null;
                }
            }
            return null;
        }
        #endregion GetBackgroundBrush
        #endregion Public Services
        static jmChart()
        {
            // Points the default style key at this type, so WPF looks up the theme style, and with
            // it the template, declared for jmChart.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(jmChart), new FrameworkPropertyMetadata(typeof(jmChart)));
        }

        public override void OnApplyTemplate()
        {
            // Collects the named template parts. The as-casts leave a field null when a part is
            // missing or has another type, and drawChart returns early while gridOuterChartArea is
            // null.
            base.OnApplyTemplate();
            gridOuterChartArea = this.GetTemplateChild("gridOuterChartArea") as Grid;
            cvsChartArea = this.GetTemplateChild("cvsChartArea") as Canvas;
            rbBarChart = this.GetTemplateChild("rbBarChart") as RadioButton;
            rbColumnChart = this.GetTemplateChild("rbColumnChart") as RadioButton;
            rbLineChart = this.GetTemplateChild("rbLineChart") as RadioButton;
            itemsControlLegends = this.GetTemplateChild("itemsControlLegends") as ItemsControl;
            txtXAxisTitle = this.GetTemplateChild("txtXAxisTitle") as TextBlock;
            txtYAxisTitle = this.GetTemplateChild("txtYAxisTitle") as TextBlock;
        }
    }
}
