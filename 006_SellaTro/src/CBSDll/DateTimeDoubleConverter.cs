/*
 * WPF value converter that exposes a DateTime as a double count of ticks (100 ns units) and turns
 * such a count back into a DateTime. A null, unset or DoNothing input gives the current time's
 * ticks, and the catch blocks fall back to the current time too.
 */
using System;
using System.Windows.Data;

namespace SellaTro.CBSDll
{
    [ValueConversion(typeof(DateTime), typeof(double))]
    public class DateTimeDoubleConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if(value == null)
                {
                    LogHelper.WriteInfoLog("value is null");
                    return (double)DateTime.Now.Ticks;
                }
                 
                if (value == System.Windows.DependencyProperty.UnsetValue || value == Binding.DoNothing)
                {
                    return (double)DateTime.Now.Ticks;
                }

                // Formatting to whole seconds and parsing back drops any fraction of a second. If
                // TryParse fails, it sets resTime to DateTime.MinValue, so the result is 0.
                string date = string.Format("{0:yyyy/MM/dd HH:mm:ss}", value);

                DateTime resTime = DateTime.Now;
                DateTime.TryParse(date.ToString(), out resTime);

                return (double)resTime.Ticks;
            }
            catch(Exception ex)
            {
                LogHelper.WriteExceptionLog("DateTimeDoubleConverter Convert()" + ex.Message + ex.StackTrace);
                return (double)DateTime.Now.Ticks;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The value's text is parsed as a double and cut down to whole ticks. For example,
                // "10000000" gives one second after DateTime.MinValue. Any failure, including a
                // null value, returns DateTime.Now.
                return new DateTime((Int64)(double.Parse(value.ToString())));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ConvertBack ConvertBack()" + ex.Message + ex.StackTrace);
                return DateTime.Now;
            }
        }
    }
}
