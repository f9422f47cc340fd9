using System.Collections.ObjectModel;
using System.Linq;

namespace peltefen
{
    /// <summary>
    /// One category of the chart: a stacked bar or column, or one x position of the line chart.
    /// </summary>
    public class Bar
    {
        public string BarLabel { get; set; }

        private ObservableCollection<DataPoint> _DataPoints = new ObservableCollection<DataPoint>();
        public ObservableCollection<DataPoint> DataPoints
        {
            get { return _DataPoints; }
            set { _DataPoints = value; }
        }

        /// <summary>
        /// Total of all points: the length of the stacked bar.
        /// </summary>
        public double getSumValues()
        {
            return DataPoints.Sum(dp => dp.YValue);
        }

        /// <summary>
        /// Largest single point, 0 for a bar without points.
        /// </summary>
        public double getMaxValues()
        {
            return DataPoints.Count == 0 ? 0 : DataPoints.Max(dp => dp.YValue);
        }
    }

    public class BarCollection : ObservableCollection<Bar>
    {
    }
}
