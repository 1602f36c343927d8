/*
 * Chooses the play or pause icon for a video record's button from whether its playback is paused.
 */
namespace SurveillanceSystem.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;
    using System.Windows.Media;
    using SurveillanceSystem.Models;
    internal class VideoRecordToContinuePlayOrPauseImageConverter : IValueConverter
    {
        /// <summary>
        /// Both icons are loaded once here and then reused, so every binding through this converter
        /// instance shares the same two bitmap objects.
        /// </summary>
        public VideoRecordToContinuePlayOrPauseImageConverter()
        {
            playFCB = new FormatConvertedBitmap();
            pauseFCB = new FormatConvertedBitmap();

            BitmapImage playBitmapImage = new BitmapImage();
            playBitmapImage.BeginInit();
            playBitmapImage.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Play.ico");
            playBitmapImage.EndInit();

            playFCB.BeginInit();
            playFCB.Source = playBitmapImage;
            // The play icon keeps its pixel format.
            playFCB.DestinationFormat = PixelFormats.Default;
            playFCB.EndInit();

            BitmapImage pauseBitmapImage = new BitmapImage();
            pauseBitmapImage.BeginInit();
            pauseBitmapImage.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Pause.ico");
            pauseBitmapImage.EndInit();

            pauseFCB.BeginInit();
            pauseFCB.Source = pauseBitmapImage;
            // The pause icon is converted to Gray32Float, so it is drawn in greyscale.
            pauseFCB.DestinationFormat = PixelFormats.Gray32Float;
            pauseFCB.EndInit();
        }

        private FormatConvertedBitmap playFCB; 

        private FormatConvertedBitmap pauseFCB; 

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The play icon is the default: for null or a non-VideoRecord value, for a record with
            // no Pi, or when Pi reports paused.
            VideoRecord item = value as VideoRecord;
            if (item != null)
            {
                if (item.Pi == null)
                {
                    return playFCB;
                }
                if (item.Pi.IsPause)
                {
                    return playFCB;
                }
                // The pause icon appears only when Pi exists and IsPause is false.
                return pauseFCB;
            }
            return playFCB;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only: writing back throws.
            throw new NotImplementedException();
        }
    }
}
