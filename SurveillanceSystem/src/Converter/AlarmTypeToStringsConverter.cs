/*
 * Builds the list of alarm kinds for a bound item. A Channel gets three localized names (dynamic
 * detection, video loss, video shading), an AlarmInput gets one (outside alarm), and any other
 * value, including null, yields null.
 */
using System;
using SurveillanceSystem.Models;
using System.Collections.ObjectModel;
using System.Windows;

namespace SurveillanceSystem.Converter
{
    class AlarmTypeToStringsConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Channel channel = value as Channel;
            AlarmInput pollingAlarm = value as AlarmInput;
            ObservableCollection<string> collection = null;
            // All four strings are looked up on every call, whichever branch runs, so each key
            // must exist in the application resources or FindResource throws.
            string dynamicDetectionAlarm = (string)Application.Current.FindResource("String_DynamicDetection");
            string lostAlarm = (string)Application.Current.FindResource("String_VideoLoss");
            string blindAlarm = (string)Application.Current.FindResource("String_VideoShading");
            string pollingAlarmContent = (string)Application.Current.FindResource("String_OutsideAlarm");
            // Channel is tested before AlarmInput, and a fresh collection is built on each call.
            if (channel != null)
            {
                collection = new ObservableCollection<string>();
                collection.Add(dynamicDetectionAlarm);
                collection.Add(lostAlarm);
                collection.Add(blindAlarm);
            }
            else if (pollingAlarm != null)
            {
                collection = new ObservableCollection<string>();
                collection.Add(pollingAlarmContent);
            }
            return collection;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
