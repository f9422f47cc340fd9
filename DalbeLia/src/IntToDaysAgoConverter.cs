/*
 * Turns a day count into display text for one-way WPF binding. It shows "Never" for the value -1
 * and the plain number otherwise.
 */
using System;

namespace DalbeLia {
    public class IntToDaysAgoConverter : System.Windows.Data.IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The value must be a boxed int, or the cast throws.
            int daysAgo = (int)value;
            return daysAgo == -1 ? "Never" : daysAgo.ToString();
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
