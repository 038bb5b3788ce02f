/*
 * Empty subclasses that reuse MA310 under seven labels, plus MA400, which reuses MA300's stripe
 * and freecut widths; none of them adds fields or changes Convert.
 */
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA460)]
    public class MA460 : MA310
    {
    }

    [FactoryLabel(Types.MA450)]
    public class MA450 : MA310
    {
    }

    [FactoryLabel(Types.MA440)]
    public class MA440 : MA310
    {
    }

    [FactoryLabel(Types.MA430)]
    public class MA430 : MA310
    {
    }

    [FactoryLabel(Types.MA420)]
    public class MA420 : MA310
    {
    }

    [FactoryLabel(Types.MA410)]
    public class MA410 : MA310
    {
    }

    [FactoryLabel(Types.MA419)]
    public class MA419 : MA310
    {
    }

    /// <summary>
    /// Derives from MA300 rather than MA310, so its record has the two width fields.
    /// </summary>
    [FactoryLabel(Types.MA400)]
    public class MA400 : MA300
    {
    }}
