/*
 * Value converters for WPF bindings turn model state into localized text, enable flags, visibility
 * and lookups. Most of them fetch display strings by key from the application resources with
 * Application.Current.FindResource, so the text follows whichever string dictionary is loaded.
 * Converters used only for one-way bindings throw from ConvertBack. The login-style converter maps
 * both ways by comparing against the same resource strings, and the device converter round-trips
 * between an ID and a Device taken from a bound collection. The channel-name converter queries the
 * SQLite helper on every conversion.
 */
using System;
using System.Collections.ObjectModel;
using SurveillanceSystem.Types;
using System.Windows.Data;
using System.Windows;
using SurveillanceSystem.Models;
using System.Windows.Controls;
using SurveillanceSystem.Helper;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// Chooses the tooltip for a play/pause button. Pause is shown only while the record has
    /// playing info that is not paused. A null or non-VideoRecord value, a record with no playing
    /// info, or a paused record all show Play.
    /// </summary>
    class VideoRecordToPlayOrPauseToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            VideoRecord vr = value as VideoRecord;
            if (vr != null)
            {
                if (vr.Pi != null)
                {
                    if (vr.Pi.IsPause)
                        return (string)Application.Current.FindResource("String_Play");
                    else
                        return (string)Application.Current.FindResource("String_Pause");
                }
                else
                    return (string)Application.Current.FindResource("String_Play");
            }
            // Reached when value is null or is not a VideoRecord, so an unbound button still gets
            // the Play text.
            return (string)Application.Current.FindResource("String_Play");
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Enables the stop button whenever any PlayingInfo is bound; null or a value of another type
    /// gives false.
    /// </summary>
    class PiToStopPlayButtonEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PlayingInfo pi = value as PlayingInfo;
            if (pi == null)
            {
                return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Convert casts the value directly, so it must be a boxed LoginStyle. NORMAL maps to the
    /// normal-login string and every other member maps to the NAT string.
    /// </summary>
    class LoginStyleToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            LoginStyle ls = (LoginStyle)value;
            if (ls == LoginStyle.NORMAL)
                return (string)Application.Current.FindResource("String_Normal_Login");
            else
                return (string)Application.Current.FindResource("String_Nat_Login");
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = (string)value;
            string nString = (string)Application.Current.FindResource("String_Normal_Login");
            string nString2 = (string)Application.Current.FindResource("String_Nat_Login");
            // Only an exact match with the normal-login text gives NORMAL; any other string,
            // including null, maps back to NAT_THROW.
            if (str == nString)
                return LoginStyle.NORMAL;
            else
                return LoginStyle.NAT_THROW;
        }
    }

    /// <summary>
    /// Gives the label for a toggle: false (not cruising) shows the Run text and true shows Stop.
    /// The value must be a non-null bool, or the unboxing cast throws.
    /// </summary>
    class IsCruisingToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isCruising = (bool)value;
            string headerString = null;
            if (!isCruising)
                headerString = (string)Application.Current.FindResource("String_Run");
            else
                headerString = (string)Application.Current.FindResource("String_Stop");
            return headerString;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// values[0] is the device ID and values[1] is the device collection; if either is unset or
    /// null the result is null.
    /// </summary>
    class DeviceIDToDeviceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[1] != DependencyProperty.UnsetValue && values[1] != null)
            {
                if (values[0] != DependencyProperty.UnsetValue && values[0] != null)
                {
                    Device device = null;
                    int id = (int)values[0];
                    ObservableCollection<Device> devices = values[1] as ObservableCollection<Device>;
                    // Linear search that stops at the first device with a matching ID; if nothing
                    // matches, device stays null. For example, ID 3 against devices with IDs 1, 3,
                    // 3 returns the first device with ID 3.
                    foreach (Device d in devices)
                    {
                        if (d.ID == id)
                        {
                            device = d;
                            break;
                        }
                    }
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a one-element array holding the selected device's ID, or -1 when no Device is
        /// selected, so back-conversion yields a single value for the first source.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            Device device = value as Device;
            object[] devices = new object[1];
            if (device != null)
            {
                devices[0] = device.ID;
            }
            else
            {
                devices[0] = -1;
            }
            return devices;
        }
    }

    class ChannelIDToChannelNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int channelID = (int)value;
            // Each conversion calls the database helper; a channel that is not found shows as an
            // empty string.
            Channel channel = SQLiteDatabaseHelper.GetChannel(channelID);
            if (channel != null)
                return channel.Name;
            else
                return string.Empty;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// true maps to Visible and false to Collapsed, so hidden elements also give up their layout
    /// space; the value must be a non-null bool.
    /// </summary>
    class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool bValue = (bool)value;
            if (bValue)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
