/*
 * Exposes a device's channel collection to a binding, so selecting a device fills a dependent
 * list.
 */
namespace SurveillanceSystem.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using SurveillanceSystem.Models;

    internal class DeviceToChannelsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a Device, including null, yields null, which leaves the
            // dependent list empty.
            Device device = value as Device;
            if (device != null)
            {
                return device.Channels;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only: writing back throws.
            throw new NotImplementedException();
        }
    }
}
