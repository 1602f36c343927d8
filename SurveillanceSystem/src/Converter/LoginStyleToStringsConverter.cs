/*
 * Supplies a binding with the two login style labels, normal first and NAT second, looked up from
 * application resources on each call. The bound value is ignored, so the list always holds exactly
 * these two entries in this order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    class LoginStyleToStringsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<string> result = new List<string>();
            string normalLogin = (string)Application.Current.FindResource("String_Normal_Login");
            string NatLogin = (string)Application.Current.FindResource("String_Nat_Login");

            result.Add(normalLogin);
            result.Add(NatLogin);
            return result;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
