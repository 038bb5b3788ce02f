/*
 * MA610 reuses MA310, and MA620 to MA660 derive from MA610, so all six share MA310's fields,
 * pairing methods and Convert.
 */
using Soldetia.Shared.Common.Factory;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA660)]
    public class MA660 : MA610
    {
    }

    [FactoryLabel(Types.MA650)]
    public class MA650 : MA610
    {
    }

    [FactoryLabel(Types.MA640)]
    public class MA640 : MA610
    {
    }

    [FactoryLabel(Types.MA630)]
    public class MA630 : MA610
    {
    }

    [FactoryLabel(Types.MA620)]
    public class MA620 : MA610
    {
    }

    [FactoryLabel(Types.MA610)]
    public class MA610 : MA310
    {
    }}
