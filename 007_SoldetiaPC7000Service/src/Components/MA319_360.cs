/*
 * Registers more record classes. All but one reuse MA310's layout and pairing unchanged under
 * their own labels, while MA332 holds a distance and four rabbet sizes.
 */
using System;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    /// <summary>
    /// Empty subclass: behaviour and field order come entirely from MA310, and only the label
    /// differs.
    /// </summary>
    [FactoryLabel(Types.MA319)]
    public class MA319 : MA310
    {
    }

    /// <summary>
    /// Derives from Base rather than MA310, so it has no Values list or pairing methods.
    /// </summary>
    [FactoryLabel(Types.MA332)]
    public class MA332 : Base
    {
        public Double Distance;
        public Double RabbetWidth;
        public Double RabbetDepth;
        public Double RabbetStart;
        public Double RabbetLength;

        /// <summary>
        /// The distance and the four rabbet values are rescaled here.
        /// </summary>
        public override void Convert(int adp, bool convertToInch)
        {
            // Each assignment overwrites the field with the extension's result, so a repeated call
            // rescales again.
            Distance = Distance.Convert(adp, convertToInch);
            RabbetWidth = RabbetWidth.Convert(adp, convertToInch);
            RabbetDepth = RabbetDepth.Convert(adp, convertToInch);
            RabbetStart = RabbetStart.Convert(adp, convertToInch);
            RabbetLength = RabbetLength.Convert(adp, convertToInch);
        }
    }

    [FactoryLabel(Types.MA360)]
    public class MA360 : MA310
    {
    }

    [FactoryLabel(Types.MA350)]
    public class MA350 : MA310
    {
    }

    [FactoryLabel(Types.MA340)]
    public class MA340 : MA310
    {
    }

    [FactoryLabel(Types.MA330)]
    public class MA330 : MA310
    {
    }

    [FactoryLabel(Types.MA325)]
    public class MA325 : MA310
    {
    }

    [FactoryLabel(Types.MA320)]
    public class MA320 : MA310
    {
    }}
