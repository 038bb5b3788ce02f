/*
 * Places marks in one of two positions, up or down.
 */
namespace Soldetia.Shared.Drawings.DrawItems.Items;

public enum MarksLocation
{
	Up,
	Down
}
