/*
 * Two one-way WPF value converters that each map a bool to a display value, either a red or black
 * brush or one of two button captions; both cast the input straight to bool and refuse to convert
 * back.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace DalbeLia.ViewModel
{
    public class BoolToExpirationBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Brushes.Red : Brushes.Black;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class DemoToButtonTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True selects the register caption, false the renew caption.
            return (bool)value ? "Click to Register Online Now with a Credit Card" : "Click to Renew Online Now with a Credit Card";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
