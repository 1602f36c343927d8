/*
 * Turns a VideoRecordType into display text looked up in the application resources, so the label
 * follows whichever resource dictionary is loaded; only one-way binding is supported, since
 * ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Converter
{
    class VideoRecordTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing requires the bound value to be a VideoRecordType; null or another type
            // throws.
            VideoRecordType videoRecordType = (VideoRecordType)value;
            string s = string.Empty;
            switch (videoRecordType)
            {
                case VideoRecordType.All:
                    // FindResource throws if the key cannot be found, and the as cast gives null
                    // if the resource is not a string.
                    s = Application.Current.FindResource("String_AllVideo") as string;
                    break;
                    case VideoRecordType.Normal:
                    s = Application.Current.FindResource("String_GeneralVideo") as string;
                    break;
                    case VideoRecordType.Alarm:
                    s = Application.Current.FindResource("String_AlarmVideo") as string;

                    break;
                // Any value other than All, Normal or Alarm falls back to the general-video label,
                // the same text Normal uses.
                default:
                    s = Application.Current.FindResource("String_GeneralVideo") as string;
                    break;
            }
            return s;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
