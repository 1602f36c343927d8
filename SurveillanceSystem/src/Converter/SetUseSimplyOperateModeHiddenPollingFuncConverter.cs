/*
 * Turns a bool into a visibility name, "Visible" for true and "Collapsed" for false, returned as a
 * string rather than a Visibility value. The conversion is one-way, because ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SurveillanceSystem.Converter
{
    class SetUseSimplyOperateModeHiddenPollingFuncConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType,
            object parameter, CultureInfo culture)
        {
            if ((bool)value == false)
            {
                return "Collapsed";
            }
            return "Visible";
        }

        public object ConvertBack(object value, System.Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
