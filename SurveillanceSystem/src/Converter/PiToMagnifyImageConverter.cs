/*
 * Chooses the magnifier icon shown for a playing item. The colour version appears while the
 * PlayingInfo reports magnification, and a greyscale version appears otherwise. Both bitmaps are
 * built once in the constructor and reused on every conversion.
 */
using SurveillanceSystem.Models;
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SurveillanceSystem.Converter
{
    class PiToMagnifyImageConverter : IValueConverter
    {
        /// <summary>
        /// These are prepared once per converter instance, so Convert only returns a cached image
        /// and never decodes the icon again.
        /// </summary>
        FormatConvertedBitmap magnifyOpenFCB;
        FormatConvertedBitmap magnifyCloseFCB;

        public PiToMagnifyImageConverter()
        {
            this.magnifyOpenFCB = new FormatConvertedBitmap();
            this.magnifyCloseFCB = new FormatConvertedBitmap();
            // One decoded source feeds both converted bitmaps; they differ only in pixel format.
            BitmapImage temImage = new BitmapImage();
            temImage.BeginInit();
            temImage.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Magnifier.ico");
            temImage.EndInit();

            this.magnifyOpenFCB.BeginInit();
            this.magnifyOpenFCB.Source = temImage;
            // PixelFormats.Default keeps the icon's own colours, giving the "open" look.
            this.magnifyOpenFCB.DestinationFormat = PixelFormats.Default;
            this.magnifyOpenFCB.EndInit();

            this.magnifyCloseFCB.BeginInit();
            this.magnifyCloseFCB.Source = temImage;
            // Gray32Float turns the same icon greyscale, which serves as the inactive look.
            this.magnifyCloseFCB.DestinationFormat = PixelFormats.Gray32Float;
            this.magnifyCloseFCB.EndInit();
        }



        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PlayingInfo info = value as PlayingInfo;
            // A null value, or a value that is not a PlayingInfo, is treated as not magnifying.
            if (info == null)
            {
                return magnifyCloseFCB;
            }
            if (false == info.IsMagnifying)
            {
                return magnifyCloseFCB;
            }
            return magnifyOpenFCB;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
