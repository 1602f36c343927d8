/*
 * Supplies the fixed list of device brand names, looked up from the application's string
 * resources, for a selection control.
 */
using SurveillanceSystem.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    class DeviceTypeToStringsConverter : IValueConverter
    {


        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The input value is ignored, and each call returns a new list.
            List<string> deviceStrings = new List<string>();
            string device0 = (string)System.Windows.Application.Current.FindResource("String_TALDAREN");
            string device1 = (string)System.Windows.Application.Current.FindResource("String_HIKVISION");
            string device2 = (string)System.Windows.Application.Current.FindResource("String_DAHUA");
            // The order TALDAREN, HIKVISION, DAHUA is kept, so a list index can stand for a brand
            // position.
            deviceStrings.Add(device0);
            deviceStrings.Add(device1);
            deviceStrings.Add(device2);
            return deviceStrings;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter supports only one-way bindings; writing back throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
