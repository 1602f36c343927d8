/*
 * Picks the context menu header from a connection flag: false gives the String_Login resource and
 * true gives String_Logout. The binding can only be one way.
 */
using System;
using System.Windows.Data;
using System.Globalization;

using System.Windows;

namespace SurveillanceSystem.Converter
{
    class DeviceIsConnectedToContextMenuHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed to bool, so a null or non-bool value throws instead of falling
            // back to a header.
            bool isChecked = (bool)value;

            string strHeader = string.Empty;
            if (!isChecked)
            {
                strHeader = (string)Application.Current.FindResource("String_Login");
            }
            else
            {
                strHeader = (string)Application.Current.FindResource("String_Logout");
            }

            return strHeader;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
