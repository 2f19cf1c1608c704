using System;
using System.Globalization;
using System.Windows.Data;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.Controls
{
  /// <summary>
  /// Binds a radio button to one value of a property: checked when the property equals the
  /// converter parameter, and checking it sets the property to that value.
  /// </summary>
  public class ValueToBooleanConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, parameter);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
      value is bool isChecked && isChecked ? parameter : Binding.DoNothing;
  }
}
