/*
 * Maps an integer disk-data state from a binding to a status icon: 0, 1 and 2 each pick a PNG
 * bundled in the application, which is loaded as a BitmapImage; converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SurveillanceSystem.Converter
{
    class SetPollingDvrHardDiskDataBaseIsFullInfoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String pathName = string.Empty;

            // The boxed value is unboxed as Int32, so the bound source must supply an int.
            if ((Int32)value == 0)
            {
                pathName = "pack://application:,,,/SurveillanceSystem;component/Images/diskdata-stop-state.png";
            }
            else if ((Int32)value == 1)
            {
                pathName = "pack://application:,,,/SurveillanceSystem;component/Images/diskdata-working-state.png";
            }
            else if ((Int32)value == 2)
            {
                pathName = "pack://application:,,,/SurveillanceSystem;component/Images/diskdata-error-state.png";
            }

            // A new BitmapImage is created from the pack URI on every call.
            return new BitmapImage(new Uri(pathName));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
