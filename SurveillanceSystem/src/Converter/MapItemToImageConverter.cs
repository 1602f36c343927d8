/*
 * Builds the icon shown for a map item. A Map always gets the map picture. A Channel or AlarmInput
 * gets its own icon, in full color when its Parent device is connected and in grayscale when it is
 * not. Each call decodes a new BitmapImage from the application's pack resources and wraps it in a
 * FormatConvertedBitmap, whose destination format does the graying. Null and
 * DependencyProperty.UnsetValue give null, and ConvertBack throws, so the binding must be one way.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace SurveillanceSystem.Converter
{
    class MapItemToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue is screened out along with null, so an unresolved binding shows no image
            // instead of reaching the cast and switch below.
            if (value != null && value != DependencyProperty.UnsetValue)
            {
                SurveillanceSystem.Models.MapItem mapItem = value as SurveillanceSystem.Models.MapItem;

                FormatConvertedBitmap fcbImage = new FormatConvertedBitmap();
                BitmapImage bmpImage = new BitmapImage();
                // An item type outside these three cases returns fcbImage without any source set.
                switch (mapItem.Type)
                {
                    case Types.MapItemType.Map:
                        {
                            // A BitmapImage's properties can only be set between BeginInit and
                            // EndInit, and EndInit is where the UriSource takes effect.
                            bmpImage.BeginInit();
                            bmpImage.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Map.png");
                            bmpImage.EndInit();
                            fcbImage.BeginInit();
                            fcbImage.Source = bmpImage;
                            // Default keeps the map picture in color, because maps are never
                            // grayed.
                            fcbImage.DestinationFormat = System.Windows.Media.PixelFormats.Default;
                            fcbImage.EndInit();
                            break;
                        }
                    case Types.MapItemType.Channel:
                        {
                            bmpImage.BeginInit();
                            bmpImage.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Channel.ico");
                            bmpImage.EndInit();

                            fcbImage.BeginInit();
                            fcbImage.Source = bmpImage;
                            Models.Channel channel = mapItem as Models.Channel;
                            // The cast assumes that a Channel-typed item is a Models.Channel, and
                            // its Parent's connection state picks the output format.
                            if (channel.Parent.IsConnected)
                            {
                                fcbImage.DestinationFormat = System.Windows.Media.PixelFormats.Default;
                            }
                            else
                            {
                                // Gray32Float renders the icon in grayscale, which marks a channel
                                // whose device is not connected.
                                fcbImage.DestinationFormat = System.Windows.Media.PixelFormats.Gray32Float;
                            }
                            fcbImage.EndInit();
                            break;
                        }
                    case Types.MapItemType.AlarmInput:
                        {
                            bmpImage.BeginInit();
                            bmpImage.UriSource = new Uri("pack://application:,,,/SurveillanceSystem;component/Images/Alarm.png");
                            bmpImage.EndInit();

                            fcbImage.BeginInit();
                            fcbImage.Source = bmpImage;
                            Models.AlarmInput alarmInput = mapItem as Models.AlarmInput;
                            // Follows the same rule as channels: the alarm icon is gray while its
                            // parent device is disconnected.
                            if (alarmInput.Parent.IsConnected)
                            {
                                fcbImage.DestinationFormat = System.Windows.Media.PixelFormats.Default;
                            }
                            else
                            {
                                fcbImage.DestinationFormat = System.Windows.Media.PixelFormats.Gray32Float;
                            }
                            fcbImage.EndInit();
                            break;
                        }
                }

                return fcbImage;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
