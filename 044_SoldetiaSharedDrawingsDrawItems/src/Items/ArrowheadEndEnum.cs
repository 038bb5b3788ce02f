/*
 * Bit flags for which line ends get arrowheads; Both is Start | End.
 */
using System;

namespace Soldetia.Shared.Drawings.DrawItems.Items;

[Flags]
public enum ArrowheadEndEnum
{
	None = 0,
	Start = 1,
	End = 2,
	Both = Start|End
}
