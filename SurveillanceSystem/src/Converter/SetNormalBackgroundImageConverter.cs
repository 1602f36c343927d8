/*
 * Supplies a fixed green background brush to any binding, whatever the bound value.
 */
namespace SurveillanceSystem.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    internal class SetNormalBackgroundImageConverter : IValueConverter
    {
        /// <summary>
        /// One brush per converter instance, so every binding that uses the instance receives this
        /// same object.
        /// </summary>
        private ImageBrush b = new ImageBrush();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each call replaces the image source with a newly loaded bitmap from the
            // application's resources, then returns the shared brush.
            b.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Images/GreenBack.png"));
            b.Stretch = Stretch.Fill;///图片填充区域
            return b;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
