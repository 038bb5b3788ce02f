/*
 * Gives the lowest allowed value for a nut: the saw blade width when the nut is a Rabbet,
 * otherwise 0.0. The width is requested over the MvvmLight default messenger, and stays 0.0 if no
 * recipient answers.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using Soldetia.PC7000.WPF.NutProgPage.ViewModel;

namespace Soldetia.PC7000.WPF.NutProgPage.Converter
{
    [ValueConversion(typeof(ItemRabbetType), typeof(double))]
    public class RabbetTypeToMinimumValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double _sawbladeWidth = 0.0;
            // The messenger runs the callback inside Send, so _sawbladeWidth is already filled
            // when it is returned below.
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageAction<double>("GetSawbladeWidth", (val) => _sawbladeWidth = val));
            var _item = value as NutInfo;
            if (_item.Type == ItemRabbetType.Rabbet)
            {
                return _sawbladeWidth;
            }
            else
            {
                return 0.0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
