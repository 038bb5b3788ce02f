/*
 * Units a length can be displayed in, each carrying its printed abbreviation as a Description,
 * metric before imperial.
 */
using System.ComponentModel;

namespace Soldetia.Shared.Drawings.DrawItems.Items;

public enum DisplayUnit
{
	[Description( "" )]
	None,
	[Description( "nm" )]
	Nm,
	[Description( "μm" )]
	Um,
	[Description( "mm" )]
	Millimeter,
	[Description( "cm" )]
	Cm,
	[Description( "m" )]
	M,
	[Description( "μinch" )]
	UInch,
	[Description( "minch" )]
	ThousandthInch,
	[Description( "inch" )]
	Inch
}
