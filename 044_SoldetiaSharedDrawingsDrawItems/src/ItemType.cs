/*
 * Lists the kinds of drawing items, from measurements and plain shapes to cutting and production
 * elements.
 */
using System.ComponentModel;

namespace Soldetia.Shared.Drawings.DrawItems;

public enum ItemType
{
	/// <summary>
	/// Each Description equals the member name, so reading the attribute gives the same text as
	/// ToString. Values run from 0 in declaration order, so inserting a member renumbers all that
	/// follow.
	/// </summary>
	[Description("MeasureDistance")]
	MeasureDistance,
	[Description("MeasureArea")]
	MeasureArea,
	[Description("MeasureEllipse")]
	MeasureEllipse,
	[Description("Text")]
	Text,
	[Description("Arrow")]
	Arrow,
	[Description("Rectangle")]
	Rectangle,
	[Description("Ellipse")]
	Ellipse,
	[Description("Polygon")]
	Polygon,
	[Description("Pointer")]
	Pointer,
	[Description("Line")]
	Line,
	[Description("LineElement")]
	LineElement,
	[Description("SquareRuler")]
	SquareRuler,
	[Description("CutoutSaw")]
	CutoutSaw,
	[Description("CutoutInfo")]
	CutoutInfo,
	[Description("ProductionArea")]
	ProductionArea,
	[Description("ProductionPlate")]
	ProductionPlate,
	[Description("Saw")]
	Saw,
	[Description("RemainingPiece")]
	RemainingPiece,
	[Description("CuttingPiece")]
	CuttingPiece
}
