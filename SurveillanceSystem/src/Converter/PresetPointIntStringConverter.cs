/*
 * Shows a preset point number as text, mapping the value -1 to the localized String_Null resource
 * and back again. For example, 3 becomes "3", and "3" parses back to 3.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    class PresetPointIntStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            int temp = (int)value;
            if (temp == -1)
            {
                return (String)Application.Current.FindResource("String_Null");
            }

            return temp.ToString();
        }
        public object ConvertBack(object value, Type targetTypes,
            object parameter, CultureInfo culture)
        {
            String temp = (String)value;
            String nulltemp =(String)Application.Current.FindResource("String_Null");

            if (temp == nulltemp)
            {
                return -1;
            }
            else
            {
                // Any text other than the String_Null resource must be a valid integer, or
                // int.Parse throws FormatException.
                return int.Parse(temp);
            }
        }
    }
}
