using System;
using System.Windows;
using Soldetia.Shared.Common;

namespace Soldetia.Shared.Drawings.DrawItems
{
	/// <summary>
	/// Wraps ItemFactory so that an unknown type surfaces as NotSupportedException, which names the
	/// type by its description. Other exceptions pass through unchanged.
	/// </summary>
	public static class DrawingFactory
	{
	    /// <summary>
        /// Erstellt ein DrawingItem In Abhängigkeit des übergebenen Typs
        /// </summary>
        /// <param name="itemType">Typ des zu erstellenden DrawingItems</param>
	    public static FrameworkElement Create(ItemType itemType)
		{
            try
            {
                return ItemFactory.Instance.Create(itemType);
            }
            catch (ArgumentException)
            {
                throw new NotSupportedException(string.Format("Item: {0} not supported!", EnumUtil.GetDescription(itemType)));
            }
		}
	}
}
