/*
 * Turns a LogType value into display text for a log list by looking up a string resource keyed for
 * that type. Because the lookup goes through the application's resources, the text follows
 * whichever resource dictionary is loaded. Each case maps to one fixed key, and the mapping is
 * one-way.
 */
using System;
using System.Windows.Data;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Converter
{
    class LogTypeToStringConverter : IValueConverter
    {
        #region IValueConvert接口

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing requires the bound value to be a LogType; null or another type throws here.
            LogType logType = (LogType)value;
            // Stays empty for any LogType not listed below, so an unmapped type shows as blank
            // text instead of failing.
            string result = string.Empty;
            // Several keys differ from the enum member names. For example,
            // StartSurveillanceTaskSchedule reads String_StartScheduledTasksProgram and
            // DeviceLogin reads String_LoginDevice. Adding a log type therefore means choosing its
            // key here and defining that key in the resources.
            switch (logType)
            {
                case LogType.DeviceConfig:
                    {
                        // FindResource throws if the key is missing from the application's
                        // resources, and the cast expects that resource to be a string.
                        result = (string)System.Windows.Application.Current.FindResource("String_DeviceConfig");
                    }
                    break;
                case LogType.ModifyChannelName:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_ModifyChannelName");
                    }
                    break;
                case LogType.StartSurveillanceTaskSchedule:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_StartScheduledTasksProgram");
                    }
                    break;
                case LogType.StopSurveillanceTaskSchedule:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_StopScheduledTasksProgram");
                    }
                    break;
                case LogType.DeviceLogin:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_LoginDevice");
                    }
                    break;
                case LogType.RestartDevice:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_DeviceRestart");
                    }
                    break;
                case LogType.DeviceOffLine:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_DeviceOffLine");
                    }
                    break;
                case LogType.DeviceLogout:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_LogoutDevice");
                    }
                    break;
                case LogType.StartRecordVideoSchedule:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_StartRecordingProgram");
                    }
                    break;
                case LogType.StopRecordVideoSchedule:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_StopRecordingProgram");
                    }
                    break;
                case LogType.UserLogin:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_UserLogin");
                    }
                    break;
                case LogType.UserLogout:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_UserLogout");
                    }
                    break;
                case LogType.ModifyConfiguration:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_ModifyConfiguration");
                    }
                    break;
                case LogType.ModifyPassword:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_ModifyPassword");
                    }
                    break;
                // The last five cases cover alarm kinds (dynamic detection, video loss, video
                // shading, outside and other), and their keys match the member names.
                case LogType.DynamicDetection:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_DynamicDetection");
                    }
                    break;
                case LogType.VideoLoss:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_VideoLoss");
                    }
                    break;
                case LogType.VideoShading:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_VideoShading");
                    }
                    break;
                case LogType.OutsideAlarm:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_OutsideAlarm");
                    }
                    break;
                case LogType.OtherAlarm:
                    {
                        result = (string)System.Windows.Application.Current.FindResource("String_OtherAlarm");
                    }
                    break;
            }
            // The result is always a string, and it is empty only when no case matched.
            return result;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Display text is never turned back into a LogType, so a binding that tries to write
            // back gets this exception.
            throw new NotSupportedException();
        }

        #endregion
    }
}
