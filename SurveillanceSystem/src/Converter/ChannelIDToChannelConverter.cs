/*
 * Resolves a channel ID into the matching Channel object from a bound collection, for use in a
 * MultiBinding. values[0] holds the ID and values[1] holds an ObservableCollection<Channel>. The
 * reverse direction turns a Channel back into its ID.
 */
using SurveillanceSystem.Models;
using System;
using System.Windows;
using System.Windows.Data;
using System.Collections.ObjectModel;

namespace SurveillanceSystem.Converter
{
    class ChannelIDToChannelConverter : IMultiValueConverter
    {

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If either binding has not produced a value yet (UnsetValue) or is null, the result
            // is null instead of a lookup.
            if (values[1] != DependencyProperty.UnsetValue && values[1] != null)
            {
                if (values[0] != DependencyProperty.UnsetValue && values[0] != null)
                {
                    Channel channelTemp = null;
                    // The unboxing cast requires values[0] to be a boxed int and throws an
                    // InvalidCastException for any other type.
                    int ID = (int)values[0];
                    ObservableCollection<Channel> channels = values[1] as ObservableCollection<Channel>;
                    foreach (var item in channels)
                    {
                        if (item.ID == ID)
                        {
                            channelTemp = item;
                            break;
                        }
                    }

                    // Null when no channel has the ID; otherwise the first match in collection
                    // order, because of the break.
                    return channelTemp;
                }

            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            Channel channel = value as Channel;
            // Only one slot is filled, matching the ID source that is values[0] in Convert.
            object[] result = new object[1];
            if (channel != null)
            {
                result[0] = channel.ID;
            }
            else
            {
                // A null or non-Channel value becomes -1, for example when a selection is cleared.
                result[0] = -1;
            }

            return result;
        }

        #endregion
    }
}
