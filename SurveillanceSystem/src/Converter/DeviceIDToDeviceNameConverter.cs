/*
 * Turns a device ID into that device's name for display. It queries SQLiteDatabaseHelper on every
 * conversion, and the reverse direction is not supported.
 */
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// 将设备ID转换为设备名称
    /// </summary>
    class DeviceIDToDeviceNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing cast, so the bound value must be a boxed int.
            int deviceID = (int)value;
            Device device = SQLiteDatabaseHelper.GetDevice(deviceID);
            if (device != null)
            {
                return device.Name;
            }
            else
            {
                // An ID with no matching device shows as blank text instead of failing the
                // binding.
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
