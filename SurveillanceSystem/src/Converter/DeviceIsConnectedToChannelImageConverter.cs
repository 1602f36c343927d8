/*
 * Supplies the icon for a channel-connection flag. One channel icon is loaded once and wrapped in
 * two format-converted bitmaps: one keeps the default format and one is turned to grayscale.
 * Convert hands back whichever matches the boolean, and the same two instances are returned on
 * every call.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// 用于判断设备是否已连接至通道的器件图片转换器
    /// </summary>
    class DeviceIsConnectedToChannelImageConverter : IValueConverter
    {
        private FormatConvertedBitmap connectedFCB = null;
        private FormatConvertedBitmap disconnectedFCB = null;
        //构造函数
        public DeviceIsConnectedToChannelImageConverter()
        {
            // Both bitmaps are built here once and then shared by every binding that uses this
            // converter instance.
            connectedFCB = new FormatConvertedBitmap();
            disconnectedFCB = new FormatConvertedBitmap();

            //已连接通道图片
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Channel.ico");
            bitmap.EndInit();

            //连接通道
            connectedFCB.BeginInit();
            connectedFCB.Source = bitmap;
            connectedFCB.DestinationFormat = PixelFormats.Default;
            connectedFCB.EndInit();

            //未连接的通道
            disconnectedFCB.BeginInit();
            disconnectedFCB.Source = bitmap;
            // Gray32Float renders the same image in grayscale, so a disconnected channel shows a
            // dimmed version of the connected icon.
            disconnectedFCB.DestinationFormat = PixelFormats.Gray32Float;
            disconnectedFCB.EndInit();
        }
        #region Converter接口

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a boxed bool; null or any other type makes this cast throw.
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

        #endregion
    }
}
