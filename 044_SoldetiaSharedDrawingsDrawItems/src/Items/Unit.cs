/*
 * Measurement unit: centimetres, inches or scaled; SizeChrome defaults to Cm.
 */
namespace Soldetia.Shared.Drawings.DrawItems.Items;

public enum Unit
{
	Cm,
	Inch,
	Scaled
}
