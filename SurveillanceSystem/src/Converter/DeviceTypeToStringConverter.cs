/*
 * Converts manufacturer enum values to localized names and back, treating DAHUA as the catch-all
 * in both directions.
 */
namespace SurveillanceSystem.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using SurveillanceSystem.Types;

    internal class DeviceTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is not a Manufacturers. Anything other
            // than TALDAREN or HIKVISION, including values added to the enum later, is shown as the
            // DAHUA string.
            Manufacturers dt = (Manufacturers)value;
            if (Manufacturers.TALDAREN == dt)
            {
                return (string)Application.Current.FindResource("String_TALDAREN");
            }
            else if (Manufacturers.HIKVISION == dt)
            {
                return (string)Application.Current.FindResource("String_HIKVISION");
            }
            else
            {
                return (string)Application.Current.FindResource("String_DAHUA");
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Only the TALDAREN and HIKVISION texts are tested; any other text, the DAHUA text or
            // null included, returns DAHUA.
            string str = (string)value;
            string strAt0 = (string)Application.Current.FindResource("String_TALDAREN");
            string strAt1 = (string)Application.Current.FindResource("String_HIKVISION");
            string strAt2 = (string)Application.Current.FindResource("String_DAHUA");
            // Example: Convert on HIKVISION gives the String_HIKVISION text; passing that back
            // fails the first test, matches strAt1 and restores HIKVISION.
            if (str == strAt0)
            {
                return Manufacturers.TALDAREN;
            }
            else if (str == strAt1)
            {
                return Manufacturers.HIKVISION;
            }
            else 
            {
                return Manufacturers.DAHUA;
            }
        }
    }
}
