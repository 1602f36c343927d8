/*
 * Translates between AlarmType values and their display text. The text is looked up by key in the
 * application's resources, so it follows whichever resource dictionary is loaded. Convert maps
 * each named type to its resource string. ConvertBack compares incoming text against the same five
 * strings to recover the type.
 */
using SurveillanceSystem.Types;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// A WPF binding converter with no state of its own, so one instance can serve any number of
    /// bindings.
    /// </summary>
    class AlarmTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The direct cast needs the bound value to be a boxed AlarmType; a value of any other
            // type throws InvalidCastException.
            AlarmType type = (AlarmType)value;
            // Stays empty for AlarmType.None or any value without a case below, so such alarms
            // show blank text.
            string typeString = string.Empty;

            switch (type)
            {
                case AlarmType.DynamicDetection:
                    typeString = (string)Application.Current.FindResource("String_DynamicDetection");
                    break;
                case AlarmType.VideoLoss:
                    typeString = (string)Application.Current.FindResource("String_VideoLoss");
                    break;
                case AlarmType.VideoShading:
                    typeString = (string)Application.Current.FindResource("String_VideoShading");
                    break;
                case AlarmType.OutsideAlarm:
                    typeString = (string)Application.Current.FindResource("String_OutsideAlarm");
                    break;
                case AlarmType.Other:
                    typeString = (string)Application.Current.FindResource("String_OtherAlarm");
                    break;
                default:
                    break;
            }
            return typeString;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            string paraStr = (string)value;
            // Text that matches none of the five strings, including null, falls through and is
            // returned as AlarmType.None.
            AlarmType type = AlarmType.None;
            // The String_OtherAlarm resource is checked here too, so "Other" text converts back to
            // AlarmType.Other.
            string alarmTypeDynamicDetection = (string)Application.Current.FindResource("String_DynamicDetection");
            string alarmTypeVideoLoss = (string)Application.Current.FindResource("String_VideoLoss");
            string alarmTypeVideoShading = (string)Application.Current.FindResource("String_VideoShading");
            string alarmTypeOutsideAlarm = (string)Application.Current.FindResource("String_OutsideAlarm");
            string alarmTypeOther = (string)Application.Current.FindResource("String_OtherAlarm");

            // The checks run in a fixed order and the first match wins: if DynamicDetection and
            // VideoLoss held identical text, that text would come back as DynamicDetection.
            if (paraStr == alarmTypeDynamicDetection)
            {
                type = AlarmType.DynamicDetection;
            }
            else if (paraStr == alarmTypeVideoLoss)
            {
                type = AlarmType.VideoLoss;
            }
            else if (paraStr == alarmTypeVideoShading)
            {
                type = AlarmType.VideoShading;
            }
            else if (paraStr == alarmTypeOutsideAlarm)
            {
                type = AlarmType.OutsideAlarm;
            }
            else if (paraStr == alarmTypeOther)
            {
                type = AlarmType.Other;
            }
            return type;
        }
    }
}
