/*
 * MA600 reuses MA300's layout, and MA605 inherits it unchanged through MA600.
 */
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.Common.Extensions;
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    [FactoryLabel(Types.MA605)]
    public class MA605 : MA600
    {
    }

    [FactoryLabel(Types.MA600)]
    public class MA600 : MA300
    {
    }}
