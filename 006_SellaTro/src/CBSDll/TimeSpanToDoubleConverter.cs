using System;
using System.Windows.Data;
using System.Windows;

namespace SellaTro.CBSDll
{
    [ValueConversion(typeof(TimeSpan), typeof(Double))]
    public class TimeSpanToDoubleConverter : IValueConverter
    {
        /// <summary>
        /// Returns Ticks as a boxed double. ConvertBack converts the numeric value coming back
        /// (double, long or other convertible) to long ticks.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (double)((TimeSpan)value).Ticks;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new TimeSpan(System.Convert.ToInt64(value, culture));
        }
    }
}
