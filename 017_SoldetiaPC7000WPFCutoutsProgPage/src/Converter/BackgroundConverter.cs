/*
 * WPF binding converters that turn cutout data into display values: a brush for a boolean flag, a
 * brush colouring a cutout by blade fit and cut count, the list of item types to offer, and a
 * localized warning when the blade is too large for a position. The multi-value converters read
 * inputs by fixed index, so binding order in the view must match, and every ConvertBack returns
 * null.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Localization;
using Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel;

namespace Soldetia.PC7000.WPF.CutoutsProgPage.Converter
{
  public class ColorEnableConverter : IValueConverter
  {
    Brush _colEnable = new SolidColorBrush(Colors.Red);
    Brush _colDisable = new SolidColorBrush(Colors.Yellow);

    public Brush ColEnable
    {
      get { return _colEnable; }
      set { _colEnable = value; }
    }
    public Brush ColDisable
    {
      get { return _colDisable; }
      set { _colDisable = value; }
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Only a boxed true selects ColEnable; false, null or any non-boolean value gives
      // ColDisable.
      return !(value is Boolean && (Boolean)value) ? ColDisable : ColEnable;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }

  public class CutoutsColorConverter : DependencyObject, IMultiValueConverter
  {
    /// <summary>
    /// Returns the public static field of that name as a DependencyProperty, or null if the field
    /// is absent; a field of another type makes the cast throw.
    /// </summary>
    public static DependencyProperty GetDependencyProperty(Type type, String name)
    {
      FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.Public);
      return field != null ? (DependencyProperty)field.GetValue(null) : null;
    }

    /// <summary>
    /// Expects diameter, correction, length, width, cut count and item type in that order; unboxing
    /// throws on a wrong type. Null values or a negative cut count give null.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      Brush result = null;
      if (values != null)
      {
        var sawbladeDiameter = (double)values[0];
        var sawbladeCorrection = (double)values[1];
        var length = (double)values[2];
        var width = (double)values[3];
        var numberOfCuts = (int)values[4];
        ItemInfoType type = (ItemInfoType)values[5];

        // For a Position, true when either side plus twice the correction is smaller than the
        // blade. Example: diameter 100, correction 5, length 80 gives 90 < 100, so true.
        bool condition = (sawbladeDiameter > (length + 2 * sawbladeCorrection) || sawbladeDiameter > (width + 2 * sawbladeCorrection)) && type == ItemInfoType.Position;
        if (numberOfCuts == 0)
        {
          result = new SolidColorBrush(condition ? ColorsDefinition.Instance.ClrPomegranate : ColorsDefinition.Instance.ClrWhite);
        }
        else
        {
          var cutcount = type == ItemInfoType.Position ? 4 : 2; //eine Position kann nur max von 4 Schnitten angefahren werden, sonst 2 Schnitte
          // E.g. 3 cuts on a Position is pomegranate, while 4 is black; corner types turn black
          // from 2 cuts.
          if (numberOfCuts > 0 && numberOfCuts < cutcount)
            result = ColorsDefinition.Instance.PomegranateBrush;
          else if (numberOfCuts >= cutcount)
            result = ColorsDefinition.Instance.BlackBrush;
        }
      }
      return result;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
  }

  public class CutoutsSourceConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // values[0] is returned unchanged when values[1] is not an ItemInfoCollection.
      ObservableCollection<ItemInfoType> result = values[0] as ObservableCollection<ItemInfoType>;
      ItemInfoCollection itemInfoCollection = values[1] as ItemInfoCollection;
      ItemInfo selectedValue = values[2] as ItemInfo;
      if (itemInfoCollection != null)
      {
        result = itemInfoCollection.GetItemInfoTypes();
        // Keeps the selected item's type in the list even when the collection no longer yields it.
        if (selectedValue != null && !result.Contains(selectedValue.ItemInfoType))
          result.Add(selectedValue.ItemInfoType);
      }
      return result;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
  }

  public class CutoutsErrorMsgConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      const string messageCode = "CutoutsSawbladeGreaterLengthWidth";
      const string messageCode1 = "CutoutsSawbladeGreaterLength";
      const string messageCode2 = "CutoutsSawbladeGreaterWidth";
      // Expects length, width, item type, diameter and correction; any other count, or an unset
      // length, yields no message.
      if (values != null && values.Length == 5)
      {
        if (values[0] == DependencyProperty.UnsetValue) return null;

        var sawbladeDiameter = (double)values[3];
        var sawbladeCorrection = (double)values[4];
        var itemType = (ItemInfoType)values[2];
        var length = (double)values[0];
        var width = (double)values[1];

        // Checks run from most to least specific, Position items only. Example: diameter 100,
        // correction 5, length 80, width 120 fails only on length (90), so messageCode1 gets 100
        // and 90.
        if (sawbladeDiameter > length + 2 * sawbladeCorrection && sawbladeDiameter > width + 2 * sawbladeCorrection && itemType == ItemInfoType.Position)
        {
          return messageCode.GetString().FormatWith(sawbladeDiameter, length + 2 * sawbladeCorrection, width + 2 * sawbladeCorrection);
        }

        if (sawbladeDiameter > length + 2 * sawbladeCorrection && itemType == ItemInfoType.Position)
        {
          return messageCode1.GetString().FormatWith(sawbladeDiameter, length + 2 * sawbladeCorrection);
        }

        if (sawbladeDiameter > width + 2 * sawbladeCorrection && itemType == ItemInfoType.Position)
        {
          return messageCode2.GetString().FormatWith(sawbladeDiameter, width + 2 * sawbladeCorrection);
        }
      }
      return null;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
