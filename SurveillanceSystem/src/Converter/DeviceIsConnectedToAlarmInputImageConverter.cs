/*
 * Maps a connection flag to an alarm icon for WPF bindings. The constructor loads one bitmap and
 * wraps it twice, once in its default format and once converted to grayscale. Convert then returns
 * the matching cached wrapper on each call instead of building new images.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SurveillanceSystem.Converter
{
    class DeviceIsConnectedToAlarmInputImageConverter : IValueConverter
    {
        private FormatConvertedBitmap connectedFCB;
        private FormatConvertedBitmap disconnectedFCB;

        public DeviceIsConnectedToAlarmInputImageConverter()
        {
            connectedFCB = new FormatConvertedBitmap();
            disconnectedFCB = new FormatConvertedBitmap();

            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Alarm.png");
            bitmap.EndInit();

            connectedFCB.BeginInit();
            connectedFCB.Source = bitmap;
            connectedFCB.DestinationFormat = PixelFormats.Default;
            connectedFCB.EndInit();

            disconnectedFCB.BeginInit();
            disconnectedFCB.Source = bitmap;
            // Gray32Float drops colour, so the disconnected state shows a grey version of the same
            // alarm image.
            disconnectedFCB.DestinationFormat = PixelFormats.Gray32Float;
            disconnectedFCB.EndInit();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a boolean, or the cast throws.
            bool isConnected = (bool)value;

            if (!isConnected)
            {
                return disconnectedFCB;
            }

            return connectedFCB;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
