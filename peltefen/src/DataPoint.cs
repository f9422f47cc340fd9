namespace peltefen
{
    /// <summary>
    /// One value of a bar. Points with the same Legend share a color across all bars.
    /// </summary>
    public class DataPoint
    {
        public double YValue { get; set; }
        public string Legend { get; set; }
        /// <summary>
        /// Copied to the drawn shape's ToolTip when not null.
        /// </summary>
        public object ToolTip { get; set; }
        /// <summary>
        /// Free for the caller; handed back through BarClickedEventArgs.DataPoint.
        /// </summary>
        public object Tag { get; set; }
    }
}
