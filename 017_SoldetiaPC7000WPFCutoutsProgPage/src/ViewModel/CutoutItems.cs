using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;

namespace Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel
{
	/// <summary>
	/// collection that holds the items for the sawing process of one length
	/// </summary>
	public class CutoutItems : Collection<CutoutItem>
	{
		/// <summary>
		/// Walks backwards so removing the current item does not disturb the loop. Each item that
		/// Intersect merges with is removed, and the merged result is carried forward, so one added
		/// item can absorb several.
		/// </summary>
		public void AddItem(CutoutItem item)
		{
			foreach (CutoutItem loopItem in this.Reverse())
			{
				CutoutItem item2 = loopItem.Intersect(item);
				if (item2 != null)
				{
					item = item2;
					Remove(loopItem);
				}
			}
			Add(item);
		}
	}

	/// <summary>
	/// Keys are cut lengths, kept in ascending order by the SortedDictionary.
	/// </summary>
	public class ItemsDictionary : SortedDictionary<double, CutoutItems>
	{
		/// <summary>
		/// Add an item to a length if it does not already exist
		/// </summary>
		public CutoutItem AddItem(double length, double up, double down, CutoutMode mode, ItemInfo itemInfo)
		{
			CutoutItems items;
			// A key that maps to null gets a new collection in place of the null.
			if (ContainsKey(length))
			{
				items = this[length];
				if (items == null)
				{
					items = new CutoutItems();
					Add(length, items);
				}
			}
			else
			{
				items = new CutoutItems();
				Add(length, items);
			}
			// The returned item is the one before merging, which may differ from what ends up
			// stored.
			CutoutItem item = new CutoutItem(length, up, down, mode, new Collection<object>(){itemInfo});
			items.AddItem(item);
			return item;
		}
	}
}
