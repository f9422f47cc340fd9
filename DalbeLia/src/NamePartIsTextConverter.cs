/*
 * A one-way WPF binding converter that shows an element only when the bound value is exactly the
 * string "Text".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;
using System.ServiceModel;

using System.Xml.Serialization;
using System.Data.OleDb;
using System.Web.Script.Serialization;
using System.Data.SqlClient;


namespace DalbeLia
{
    public class NamePartIsTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // as string yields null for values that are not strings, so they give Hidden, which
            // keeps the element's layout space, unlike Collapsed.
            return (value as string == "Text" ? Visibility.Visible : Visibility.Hidden);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning UnsetValue makes conversion back to the source do nothing.
            return DependencyProperty.UnsetValue;
        }
    }


}
