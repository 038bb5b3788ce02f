/*
 * Abstract base for strip data that holds Streifenbreite and Freischnittbreite and writes them,
 * after the subclass's Type name, as a delimited record. Numbers are always formatted with en-US
 * rules, so the decimal separator is a period whatever the current culture. With toInch, each
 * width first passes through ConversionExtensionMethods.Convert with 4 and true.
 */
using System.Globalization;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Model.PlanProcessModel.Allgemein
{
    public abstract class Streifen : IStreifendaten
    {
        public abstract System.Type Type { get; }

        public virtual string ToString(string delimiter, bool toInch = false)
        {
            return "{0}{1}{2}{3}{4}".FormatWith(Type.Name, delimiter, SStreifenbreite(toInch), delimiter, SFreischnittbreite(toInch));
        }

        public double Streifenbreite { get; set; }
        public double Freischnittbreite { get; set; }

        private readonly NumberFormatInfo _numberFormat = CultureInfo.GetCultureInfo("en-US").NumberFormat;

        public string SStreifenbreite(bool toInch = false) => toInch ? ConversionExtensionMethods.Convert(Streifenbreite, 4, true).ToString(_numberFormat) : Streifenbreite.ToString(_numberFormat);
        public string SFreischnittbreite(bool toInch = false) => toInch ? ConversionExtensionMethods.Convert(Freischnittbreite, 4, true).ToString(_numberFormat) : Freischnittbreite.ToString(_numberFormat);
    }

}
