/*
 * Picks a channel image for the two-second polling mode. A bound status of 2 shows the armed image
 * and every other status shows the normal image. Each conversion builds a new BitmapImage from a
 * pack URI into the SurveillanceSystem assembly's Images folder.
 */
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// 设置轮询时间为2秒的时候，通过更改DVR设备的图像context来体现设备状态变化。该方法用于根据设备的状态拼写出设备图像context路径。
    /// </summary>
    class SetPollingAlarmTypeTwoDvrInfoImgConverter : IValueConverter
    {
        /// <summary>
        /// 根据设备的状态拼写出设备图像context路径
        /// </summary>
        /// <param name="value">通道状态</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>设备图像context路径</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string imgPath = string.Empty;

            // The unboxing cast needs the status to be a boxed int. 2 is the only value that
            // selects chanArmBlue1.png, so 0, 1 or 3 all give chanNormal.png.
            if ((int)value == 2)
            {
                imgPath = @"pack://application:,,,/SurveillanceSystem;component/Images/chanArmBlue1.png";
            }
            else
            {
                imgPath = @"pack://application:,,,/SurveillanceSystem;component/Images/chanNormal.png";
            }

            // The pack URI resolves the PNG as a resource compiled into the SurveillanceSystem
            // assembly, not as a file on disk.
            return new BitmapImage(new Uri(imgPath));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
