/*
 * Defines the format-cutting command and the Items list it carries. The command adds a start
 * index, an item list and a saw blade width to the base settings. Items is an ordered
 * Collection<BaseItem>: RootItem entries and their subclasses start sections, and the entries
 * after them belong to that section. The search helpers walk the list around a given index to find
 * those section starts, and AddValues inserts new entries at the beginning, middle or end with a
 * matching CutoutMode.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    [Serializable]
    public class FormatCuttingWorkflowCommand : BaseWorkflowCommand
    {
        readonly double _sawBladeWidth;
        public double SawBladeWidth
        {
            get { return _sawBladeWidth; }
        }

        readonly int _startIndex;
        public int StartIndex
        {
            get { return _startIndex; }
        }

        readonly Items _items;
        public Items Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Uses WorkflowBaseVars.Connected as the status key. StartIndex stays 0, Items stays null
        /// and SawBladeWidth stays 0.
        /// </summary>
        public FormatCuttingWorkflowCommand(
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter,string currentMaterial = null, bool planProcessTechDataEnabled = false) : base(WorkflowBaseVars.Connected, scoringDepth, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, currentMaterial, planProcessTechDataEnabled)
        {            
        }

        public FormatCuttingWorkflowCommand(
            int startIndex, 
            Items items, 
            double sawBladeWidth, 
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter, 
            PropDefinition statusName, string currentMaterial = null, bool planProcessTechDataEnabled = false) : base(statusName, scoringDepth, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, currentMaterial, planProcessTechDataEnabled)
        {
            _startIndex = startIndex;
            _items = items;
            _sawBladeWidth = sawBladeWidth;            
        }        
    }
    public class Items : Collection<BaseItem>
    {
        /// <summary>
        ///     Suche alle nächsten CutItem Elemente bis zum nächst RootItem Element in der Liste.
        /// </summary>
        public int GetNumberOfSequenceItems(BaseItem element)
        {
            var nr = 0;
            // IndexOf finds the first equal entry. For [Root, Cut, Cut, Root, Cut] and the first
            // Root, the loop counts 2. An element not in the list gives -1, so counting then
            // starts at index 0.
            for (var i = this.IndexOf(element) + 1; i < this.Count; i++)
            {
                if (this[i] is RootItem) break;
                nr++;
            }

            return nr;
        }

        /// <summary>
        ///     Suche das letzte RootItem Element vom übergebenen Index bis zum 0 Index. Der Index selbst Prüft nicht!
        /// </summary>
        public BaseItem FindPrevNearestRootItem(int idx)
        {
            if (idx < 0 || idx >= this.Count)
                return null;

            // The scan includes idx itself, so a RootItem at idx is returned as it is.
            for (var i = idx; i >= 0; i--)
            {
                if (this[i] is RootItem)
                    return this[i];
            }

            return null;
        }

        /// <summary>
        ///     Suche das letzte RootItem Element vom übergebenen Index bis zum 0 Index. Der Index selbst Prüft nicht!
        /// </summary>
        public BaseItem FindPrevNearestRootItem(BaseItem item)
        {
            // An item not in the list gives index -1, which the range check turns into null.
            return FindPrevNearestRootItem(this.IndexOf(item));
        }

        /// <summary>
        ///     Suche das nächste RootItem Element vom übergebenen Element inklusive.
        /// </summary>
        public BaseItem FindNextNearestRootItem(int idx)
        {
            if (idx < 0 || idx >= this.Count)
                return null;

            for (var i = idx; i < this.Count; i++)
            {
                if (this[i] is RootItem)
                    return this[i];
            }

            // Wraps around. With [Root, Cut, Cut] and idx 1, nothing is found from 1 onward, so
            // the RootItem at 0 is returned. The result is null only when the list has no
            // RootItem.
            for (var i = 0; i < idx; i++)
            {
                if (this[i] is RootItem)
                    return this[i];
            }

            return null;
        }

        /// <summary>
        ///     Suche das nächste RootItem Element vom übergebenen Element inklusive.
        /// </summary>
        public BaseItem FindNextNearestRootItem(BaseItem item)
        {
            return FindNextNearestRootItem(this.IndexOf(item));
        }

        /// <summary>
        ///     Fügt die Werte am übergebenen Index in aufsteigender Reihenfolge in die Liste hinzu.
        /// </summary>
        public void AddValues(int index, params double[] list)
        {
            // Wenn der erste Index 0 ist, mache ein AbsoluteItem
            if (index <= 0)
            {
                // Inserting from the last value to the first at the same index leaves them in the
                // order passed: [a, b, c] ends up as a, b, c at the front. The values are not
                // sorted.
                for (var i = list.Length - 1; i >= 0; i--)
                {
                    var item = list[i];
                    // Only the first value becomes an AbsoluteItem, a RootItem that starts a
                    // section; the rest become CutItems.
                    var containedItem = i <= 0 ? (BaseItem)new AbsoluteItem(item, null) : new CutItem(item, null);
                    containedItem.CutoutMode = CutoutMode.BeginOfPlate;
                    InsertItem(index, containedItem);
                }
            }
            else if (index >= Count)
            {
                for (var i = 0; i < list.Length; i++)
                {
                    var containedItem = new CutItem(list[i], null);
                    containedItem.CutoutMode = CutoutMode.EndOfPlate;
                    Add(containedItem);
                }
            }
            else
            {
                // Uses the same reverse insertion, so the values land in the order passed, before
                // the entry that was at index.
                for (int i = list.Length - 1; i >= 0; i--)
                {
                    var containedItem = new CutItem(list[i], null);
                    containedItem.CutoutMode = CutoutMode.None;
                    InsertItem(index, containedItem);
                }
            }
        }

        public void AddValuesToBegin(params double[] list)
        {
            AddValues(0, list);
        }

        public void AddValuesToEnd(params double[] list)
        {
            // On an empty list Count is 0, so this takes the beginning branch. The first value
            // then becomes an AbsoluteItem marked BeginOfPlate, not an EndOfPlate CutItem.
            AddValues(Count, list);
        }
    }
}
