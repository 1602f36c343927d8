/*
 * Maps a bound item to an icon bitmap for WPF binding. A Channel gets the Channel.ico image and an
 * AlarmInput the Alarm.png image, in colour when the item's Parent reports IsConnected and in
 * grayscale otherwise. The constructor loads both images once and wraps each in two
 * FormatConvertedBitmap objects, so Convert only picks one of four prebuilt bitmaps and every
 * binding gets the same instances. Any other value yields null, and converting back is not
 * supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using SurveillanceSystem.Models;

namespace SurveillanceSystem.Converter
{
    class ChannelOrAlarmInputToImageConverter:IValueConverter
    {
        /// <summary>
        /// Colour and grayscale bitmaps for each item kind, set once in the constructor and then
        /// only read.
        /// </summary>
        private FormatConvertedBitmap channelConnectedFCB;
        private FormatConvertedBitmap alarmInputConnectedFCB;

        private FormatConvertedBitmap channelDisconnectedFCB;
        private FormatConvertedBitmap alarmInputDisconnectedFCB;

        public ChannelOrAlarmInputToImageConverter()
        {
            //初始化图像链接
            this.channelConnectedFCB = new FormatConvertedBitmap();
            this.alarmInputConnectedFCB = new FormatConvertedBitmap();
            this.channelDisconnectedFCB = new FormatConvertedBitmap();
            this.alarmInputDisconnectedFCB = new FormatConvertedBitmap();

            //摄像头图像
            BitmapImage channel = new BitmapImage();
            channel.BeginInit();
            channel.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Channel.ico");
            channel.EndInit();
            channelConnectedFCB.BeginInit();
            channelConnectedFCB.Source = channel;
            channelConnectedFCB.DestinationFormat = PixelFormats.Default;
            channelConnectedFCB.EndInit();

            channelDisconnectedFCB.BeginInit();
            // Reuses the same BitmapImage as the connected bitmap, so only the destination format
            // differs between the two.
            channelDisconnectedFCB.Source = channel;
            channelDisconnectedFCB.DestinationFormat = PixelFormats.Gray32Float; // 灰度图片
            channelDisconnectedFCB.EndInit();

            //报警输入图像
            BitmapImage alarmInput = new BitmapImage();
            alarmInput.BeginInit();
            alarmInput.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Alarm.png");
            alarmInput.EndInit();
            alarmInputConnectedFCB.BeginInit();
            alarmInputConnectedFCB.Source = alarmInput;
            alarmInputConnectedFCB.DestinationFormat = PixelFormats.Default;
            alarmInputConnectedFCB.EndInit();

            alarmInputDisconnectedFCB.BeginInit();
            alarmInputDisconnectedFCB.Source = alarmInput;
            alarmInputDisconnectedFCB.DestinationFormat = PixelFormats.Gray32Float; // 灰度图片
            alarmInputDisconnectedFCB.EndInit();

            
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is tested as a Channel first and then as an AlarmInput, so null or any
            // other type falls through to the final null.
            Channel c = value as Channel;
            AlarmInput a = value as AlarmInput;

            if (c != null)
            {
                // Parent is used without a null check, so a bound Channel or AlarmInput needs its
                // Parent set before it is converted.
                if (c.Parent.IsConnected)
                {
                    return this.channelConnectedFCB;
                }
                else
                {
                    return this.channelDisconnectedFCB;
                }
            }
            else if (a != null)
            {
                if (a.Parent.IsConnected)
                {
                    return alarmInputConnectedFCB;
                }
                else
                {
                    return alarmInputDisconnectedFCB;
                }
            }

            return null;
        }

        /// <summary>
        /// Always throws, so use this converter only in one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }
}
