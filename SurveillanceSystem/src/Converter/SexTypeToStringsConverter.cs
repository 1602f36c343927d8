/*
 * Ignores the bound value and parameter and returns a new list of the two localized labels from
 * the String_Male and String_Female resources, with male at index 0 and female at index 1. The
 * resources are read on each call, so their current values are used. It converts one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    class SexTypeToStringsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            List<String> temp = new List<string>();
            String item0 = (String)Application.Current.FindResource("String_Male");
            String item1 = (String)Application.Current.FindResource("String_Female");
            temp.Add(item0);
            temp.Add(item1);
            return temp;
        }
        public object ConvertBack(object value, Type targetTypes,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
