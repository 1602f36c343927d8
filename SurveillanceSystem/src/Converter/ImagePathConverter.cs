/*
 * Turns a bound file name into a BitmapImage loaded through a pack URI from the Images folder
 * built into the SurveillanceSystem assembly, so a value of logo.png loads Images/logo.png;
 * ConvertBack throws NotSupportedException.
 */
using System;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    public class ImagePathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string imagePath = "pack://application:,,,/SurveillanceSystem;component/Images/" + (string)value;
            return new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }
    }
}
