/*
 * Selects which coordinate of a point is shown: none, X or Y.
 */
namespace Soldetia.Shared.Drawings.DrawItems.Dialogs;

public enum PointDisplayMember
{
	None,
	X,
	Y
}
