/*
 * Builds the choices for a numbered position picker from three bound values: a window number, the
 * full collection of surveillance items and an add/update/normal state. It counts the items on
 * that window and returns the numbers 1 through that count, plus one extra slot when adding, as a
 * new observable collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Data;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Converter
{
    class SurveillanceItemWindowNoToIndexsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If any of the three bindings is unset or null, null is returned, so the target gets
            // no list until all three values are available.
            if (values[1] == System.Windows.DependencyProperty.UnsetValue ||
                values[1] == null ||
                values[0] == System.Windows.DependencyProperty.UnsetValue ||
                values[0] == null ||
                values[2] == System.Windows.DependencyProperty.UnsetValue ||
                values[2] == null)
            {
                return null;
            }
            
            int windowNo = (int)values[0];
            ObservableCollection<SurveillanceItem> itemsSource = values[1] as ObservableCollection<SurveillanceItem>;
            AddUpdateNormalState updateState = (AddUpdateNormalState)values[2];

            var query = from item in itemsSource
                        where item.WindowNo == windowNo
                        select item;

            List<SurveillanceItem> items = query.ToList<SurveillanceItem>();
            ObservableCollection<int> comboboxItemsSource = new ObservableCollection<int>();

            if (items != null && items.Count > 0)
            {
                switch (updateState)
                {
                    case AddUpdateNormalState.Add:
                        {
                            // Adding needs room for a new item at the end, so the loop runs one
                            // past the count: three items on the window give 1, 2, 3, 4.
                            for (int i = 0; i < items.Count + 1; i++)
                            {
                                comboboxItemsSource.Add(i + 1);
                            }

                            break;
                        }
                    case AddUpdateNormalState.Update:
                    case AddUpdateNormalState.Normal:
                    default:
                        {
                            // Update, Normal and any other state list only the existing positions:
                            // three items give 1, 2, 3.
                            for (int i = 0; i < items.Count; i++)
                            {
                                comboboxItemsSource.Add(i + 1);
                            }

                            break;
                        }
                }
            }
            else
            {
                // With no items on the window, a single choice of 1 is still offered, whatever the
                // state.
                comboboxItemsSource.Add(1);
            }

            return comboboxItemsSource;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
