/*
 * Window that charts how many times each distinct score occurs in a supplied list for one
 * photographer. The constructor stores the name and scores and binds the window to itself. The
 * chart is filled only after the window has loaded, and its tooltip duration is taken from
 * preferences.
 */
namespace DalbeLia {
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using DalbeLia.Model;
	using jm = peltefen;

	public partial class WinAverageScoreByPhotographerChartDetails : Window, INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string PropertyName) {
			PropertyChangedEventHandler handler = PropertyChanged;
			if(handler != null) handler(this, new PropertyChangedEventArgs(PropertyName));
		}

		/// <summary>
		/// Also signals chartTitle, because that title is built from this name.
		/// </summary>
		public string fullName {
			get { return _fullName; }
			set {
				if(value != _fullName) {
					_fullName = value;
					OnPropertyChanged("fullName");
					OnPropertyChanged("chartTitle");
				}
			}
		}
		private string _fullName = string.Empty;

		public string chartTitle { get { return "Details for " + fullName; } }

		private List<double> scores;

		public WinAverageScoreByPhotographerChartDetails() {
			InitializeComponent();
		}

		public WinAverageScoreByPhotographerChartDetails(string legend, List<double> scores) {
			this.fullName = legend;
			this.scores = scores;
			InitializeComponent();

			((FrameworkElement)Content).DataContext = this;

			Loaded += (s, e) => {
				chart.ToolTipDurationMS = DataService.ds.GetPrefs().ChartToolTipDurationMS;
				createChart();
			};
		}

		/// <summary>
		/// Counts each distinct score, then adds one bar per score in ascending order, each with a
		/// single data point holding its count; for scores 8, 7, 8 this gives a bar "7" of height 1
		/// and a bar "8" of height 2. An empty list adds no bars.
		/// </summary>
		private void createChart() {
			Dictionary<double, int> chartData = new Dictionary<double, int>();
			foreach(double score in scores) {
				if(!chartData.ContainsKey(score)) chartData.Add(score, 0);
				++chartData[score];
			}
			foreach(double chartScore in chartData.Keys.OrderBy(s => s)) {
				jm.Bar bar = new jm.Bar { BarLabel = chartScore.ToString() };
				chart.Bars.Add(bar);

				jm.DataPoint dp = new jm.DataPoint { YValue = chartData[chartScore] };
				bar.DataPoints.Add(dp);
			}
			chart.Refresh();
		}

		private void doClose(object sender, RoutedEventArgs e) { Close(); }

		private void doClose(object sender, MouseButtonEventArgs e) {
			Close();
		}
	}
}
