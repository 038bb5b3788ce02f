namespace Soldetia.Shared.Drawings.DrawItems.Items;

/// <summary>
/// Numerator of the inch fractions a ruler labels.
/// </summary>
public enum InchNumerator
{
	One
}
