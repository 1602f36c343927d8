/*
 * Produces the background brush for the polling DVR status panel from a packaged image, whatever
 * the bound value is.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SurveillanceSystem.Converter
{
    class SetPollingDvrStateInfoBkgroundConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is ignored. A new BitmapImage and ImageBrush are created on every
            // conversion.
            BitmapImage bitmapImage = new BitmapImage(new Uri("pack://application:,,,/Images/polling-pannel-bkground1.png"));
            ImageBrush imageBrush = new ImageBrush(bitmapImage);
            // With Stretch.Fill, the image fills the whole target area without keeping its aspect
            // ratio.
            imageBrush.Stretch = Stretch.Fill;
            return imageBrush;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
