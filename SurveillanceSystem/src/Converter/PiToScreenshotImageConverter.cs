/*
 * Supplies the screenshot icon. A bound PlayingInfo gives the colored icon, and null or any other
 * value gives a grayscale copy. Both bitmaps are built once in the constructor from the same
 * decoded icon. Every call returns one of those same two instances, so Convert does no image work.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;
using System.Windows.Media;

namespace SurveillanceSystem.Converter
{
    class PiToScreenshotImageConverter : IValueConverter
    {
        public PiToScreenshotImageConverter()
        {
            canScreenshotFCB = new FormatConvertedBitmap();
            cannotScreenshotFCB = new FormatConvertedBitmap();

            BitmapImage bmpImage = new BitmapImage();
            bmpImage.BeginInit();
            bmpImage.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Screenshot1.ico");
            bmpImage.EndInit();

            canScreenshotFCB.BeginInit();
            canScreenshotFCB.Source = bmpImage;
            canScreenshotFCB.DestinationFormat = System.Windows.Media.PixelFormats.Default;
            canScreenshotFCB.EndInit();
            // The second bitmap reuses the same source and differs only in its Gray32Float format,
            // which renders it in grayscale.
            cannotScreenshotFCB.BeginInit();
            cannotScreenshotFCB.Source = bmpImage;
            cannotScreenshotFCB.DestinationFormat = System.Windows.Media.PixelFormats.Gray32Float;
            cannotScreenshotFCB.EndInit();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SurveillanceSystem.Models.PlayingInfo pi = value as SurveillanceSystem.Models.PlayingInfo;
            // Only the value's type is checked; the contents of the PlayingInfo play no part in
            // the choice.
            if (pi == null)
            {
                return cannotScreenshotFCB;
            }
            return canScreenshotFCB;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private FormatConvertedBitmap canScreenshotFCB;
        private FormatConvertedBitmap cannotScreenshotFCB;
    }
}
