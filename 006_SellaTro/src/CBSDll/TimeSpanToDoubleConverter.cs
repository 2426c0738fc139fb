using System;
using System.Windows.Data;
using System.Windows;

namespace SellaTro.CBSDll
{
    [ValueConversion(typeof(TimeSpan), typeof(Double))]
    public class TimeSpanToDoubleConverter : IValueConverter
    {
        /// <summary>
        /// Returns Ticks as a boxed long. ConvertBack unboxes with (long), so the value coming back
        /// must be a boxed long; a boxed double throws InvalidCastException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((TimeSpan)value).Ticks;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new TimeSpan((long)value);
        }
    }
}
