/*
 * Shows an int as text for a two-way binding, with -1 standing for an empty field, and parses text
 * back: an empty string gives -1, a valid integer gives its value and anything else gives -2.
 */
using System;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// 将Figure转换为String
    /// </summary>
    class FigureToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int input = (int)value;
            if (input == -1)
            {
                return string.Empty;
            }
            else
            {
                return input.ToString();
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            string stringValue = (string)value;

            if (stringValue == string.Empty)
            {
                return -1;
            }
            int result = 0;
            bool isSuccessful = int.TryParse(stringValue, out result);
            if (isSuccessful)
            {
                return result;
            }
            else
            {
                // For example "12a" fails TryParse and yields -2, which keeps bad input apart from
                // an empty field.
                return -2;
            }
        }
    }
}
