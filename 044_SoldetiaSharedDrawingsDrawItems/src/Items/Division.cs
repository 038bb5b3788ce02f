/*
 * Chooses between a metric and an imperial measuring system.
 */
namespace Soldetia.Shared.Drawings.DrawItems.Items;

public enum Division
{
	Metric,
	Imperial
} ;
