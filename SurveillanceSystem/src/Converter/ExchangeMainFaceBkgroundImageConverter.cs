/*
 * Supplies a background brush that ignores the bound value and parameter and always shows the same
 * packaged image stretched to fill its target. Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace SurveillanceSystem.Converter
{
    class ExchangeMainFaceBkgroundImageConverter : IValueConverter
    {
        public ExchangeMainFaceBkgroundImageConverter()
        {

        }
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // A new brush and bitmap are created on every call, so each bound element gets its own
            // instance.
            ImageBrush result = new ImageBrush()
            {
                ImageSource = new BitmapImage(new Uri("pack://application:,,,/Images/DarkBk.png")),
                Stretch = Stretch.Fill
            };
            return result;
        }
        public object ConvertBack(object value, Type targetTypes,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
