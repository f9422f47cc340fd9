/*
 * WPF value converters that turn model values into display text for bindings: local date strings,
 * a singular or plural class label, multi-line picture summaries and trimmed numbers. Each one is
 * one-way. ConvertBack either returns DependencyProperty.UnsetValue or throws.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using DalbeLia.Model;
using System.Text;

namespace DalbeLia
{
	public class NullableUtcDateNeverConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A DateTime is treated as UTC, shifted to local time and shown in 12-hour form with
			// AM/PM. Null or any non-DateTime value falls through to "Never".
			if (value is DateTime utcDate)
			{
				if (utcDate != null)
				{
					return DateTime.SpecifyKind(utcDate, DateTimeKind.Utc).ToLocalTime()
							.ToString("MM/dd/yyyy hh:mm:ss tt");
				}
			}
			else if (value is DateTime value1)
			{
				return DateTime.SpecifyKind(value1, DateTimeKind.Utc).ToLocalTime()
						.ToString("MM/dd/yyyy hh:mm:ss tt");
			}
			return "Never";
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}
	}

	public class ClassesStringToClassesLabelConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string ret = "Photographer Class";
			string s = value as string ?? string.Empty;

			// Counts only pipe-separated entries that are not blank. For example, "A|B" gives 2
			// ("Photographer Classes"), while "A|" or null gives 1 or 0 (singular).
			var classCount = s.Split('|').Where(ss => ss.Trim().Length > 0).Count();

			if (classCount > 1) ret += "es";

			return ret;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}
	}

	public class PictureToPictureInfoConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Picture pic = value as Picture;

			if (pic == null) return null;
			else
			{
				// Each field goes on its own line. A null field appends only a line break, which
				// the final Trim removes when it is leading.
				StringBuilder sb = new StringBuilder();
				sb.AppendLine(pic.Title);
				sb.AppendLine(pic.PhotographerFullName);
				sb.AppendLine(pic.OrgName);
				string scoreText = pic.Score.ToString();
				// The score line is added only when the score's text is not "None". It is labelled
				// "Award: " when an award name exists, otherwise "Score: ".
				if (scoreText != "None")
					sb.AppendLine((pic.Score.Award.AwardName.Length == 0 ? "Score: " : "Award: ") +
							scoreText);
				sb.Append("Click for full-screen preview.");
				return sb.ToString().Trim();
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}
	}

	public class PicInfoToPictureInfoConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			picInfo pic = value as picInfo;

			if (pic == null) return null;
			else
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendLine(pic.title);
				sb.AppendLine(pic.photographerFullName);
				sb.AppendLine(pic.contestName);
				string scoreText = pic.score.ToString();
				if (scoreText != "None")
					sb.AppendLine((pic.score.Award.AwardName.Length == 0 ? "Score: " : "Award: ") +
							scoreText);
				// Trim drops the trailing line break left by the last AppendLine.
				return sb.ToString().Trim();
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}
	}

	public class NumberConverter : IValueConverter
	{
		public object Convert(object value, Type targetType,
							  object parameter, CultureInfo culture)
		{
			string retVal = string.Empty;
			int decPlaces = 2;
			try
			{
				// An optional string parameter sets the number of decimal places; the default is
				// 2.
				if (!string.IsNullOrEmpty(parameter as string))
					decPlaces = int.Parse((string)parameter);
				retVal = double.Parse(value.ToString()).ToString("n" + decPlaces.ToString());
				string decSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				// Trailing zeros are removed only while a decimal separator is present, and then a
				// bare separator is removed. For example, 12.50 becomes "12.50", then "12.5", and
				// 3 becomes "3.00", then "3".
				while (retVal.Contains(decSep) && retVal.EndsWith("0"))
					retVal = retVal.Substring(0, retVal.Length - 1);
				if (retVal.EndsWith(decSep))
					retVal = retVal.Substring(0, retVal.Length - decSep.Length);
			}
			catch(Exception ex)
			{
				string msg = ex.Message;
				// Any parse or format failure returns the original value unchanged.
				return value;
			}
			return retVal;
		}

		public object ConvertBack(object value, Type targetType,
								  object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
