/*
 * Picks a recording icon for a PlayingInfo: a colour version when IsVideoRecording is true and a
 * greyscale version otherwise. Both bitmaps are built once per converter instance from the same
 * packaged image and are reused for every binding. Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SurveillanceSystem.Converter
{
    class PiToVideoRecordImageConverter : IValueConverter
    {
        FormatConvertedBitmap recordOpenFCB;
        FormatConvertedBitmap recordCloseFCB;
        public PiToVideoRecordImageConverter()
        {
            recordOpenFCB = new FormatConvertedBitmap();
            recordCloseFCB = new FormatConvertedBitmap();

            // The source image is loaded once and shared by both format-converted bitmaps.
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Record.png");
            bi.EndInit();

            recordOpenFCB.BeginInit();
            recordOpenFCB.Source = bi;
            recordOpenFCB.DestinationFormat = System.Windows.Media.PixelFormats.Default;
            recordOpenFCB.EndInit();

            recordCloseFCB.BeginInit();
            recordCloseFCB.Source = bi;
            // Gray32Float is a greyscale pixel format, so the closed icon is a grey copy of the
            // Default-format open icon.
            recordCloseFCB.DestinationFormat = System.Windows.Media.PixelFormats.Gray32Float;
            recordCloseFCB.EndInit();
        }
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            SurveillanceSystem.Models.PlayingInfo pi = value as SurveillanceSystem.Models.PlayingInfo;
            // A null value, or one that is not a PlayingInfo, shows the not-recording icon.
            if (pi == null)
            {
                return recordCloseFCB;
            }

            if (pi.IsVideoRecording == false)
            {
                return recordCloseFCB;
            }
            else
            {
                return recordOpenFCB;
            }
        }
        public object ConvertBack(object value, Type targetTypes,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
