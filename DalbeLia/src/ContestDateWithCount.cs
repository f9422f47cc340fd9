/*
 * Holds a contest date and a contest count as two WPF dependency properties, so a bound calendar
 * list can show a day with its number of contests; unset values read as today and zero.
 */
using System;
using System.Windows;

namespace DalbeLia
{
    public class ContestDateWithCount : DependencyObject
    {
        public DateTime contestDate
        {
            get { return (DateTime)GetValue(contestDateProperty); }
            set { SetValue(contestDateProperty, value); }
        }

        /// <summary>
        /// The default is DateTime.Today evaluated once, when this static field is initialized, not
        /// each time an instance is created.
        /// </summary>
        public static readonly DependencyProperty contestDateProperty =
            DependencyProperty.Register("contestDate", typeof(DateTime), typeof(ContestDateWithCount), new FrameworkPropertyMetadata(DateTime.Today));

        public int contestCount
        {
            get { return (int)GetValue(contestCountProperty); }
            set { SetValue(contestCountProperty, value); }
        }

        // Using a DependencyProperty as the backing store for contestCount.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty contestCountProperty =
            DependencyProperty.Register("contestCount", typeof(int), typeof(ContestDateWithCount), new FrameworkPropertyMetadata(0));
    }
}
