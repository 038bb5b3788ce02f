/*
 * Holds the default hardware module layout as the collection itself, since the class derives from
 * Collection<HWConfigItem> and adds entries through this.Add. InitializeDefault appends seventeen
 * fixed entries: ten at LocationType.P1, three at P2 and four at P3, each built from a location, a
 * number and a ModulType. It never clears the collection first, so calling it on a filled
 * instance, or twice, leaves duplicate entries in insertion order.
 */
using System.Collections.ObjectModel;
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;

namespace Soldetia.Shared.UIConfiguration
{
    public class HWConfiguration : Collection<HWConfigItem>, Common.IO.IFileBase
    {
        /// <summary>
        /// Entries go in by ascending number within each location, so index order runs through P1 1
        /// to 13, then P2, then P3. The P1 numbers skip 5, 7 and 10, and SawEngine2Quit appears at
        /// five positions.
        /// </summary>
        public void InitializeDefault()
        {
            HWConfigItem item;

            // Only the first two entries pass a fourth string argument; the rest use the shorter
            // constructor.
            item = new HWConfigItem(LocationType.P1, 1, ModulType.Pressure_FB, "10V;020MA");
            this.Add(item);
            item = new HWConfigItem(LocationType.P1, 2, ModulType.Pressure_FA, "10V;420MA");
            this.Add(item);
            item = new HWConfigItem(LocationType.P1, 3, ModulType.SawEngine2Quit);
            this.Add(item);
            item = new HWConfigItem(LocationType.P1, 4, ModulType.SawEngine2Quit);
            this.Add(item);
            item = new HWConfigItem(LocationType.P1, 6, ModulType.CuttingLength);
            this.Add(item);
            item = new HWConfigItem(LocationType.P1, 8, ModulType.CuttingValue);
            this.Add(item);
            item = new HWConfigItem(LocationType.P1, 9, ModulType.CuttingLength);
            this.Add(item);
            item = new HWConfigItem(LocationType.P1, 11, ModulType.BelowSquaring);
            this.Add(item);
            item = new HWConfigItem(LocationType.P1, 12, ModulType.PreScratch);
            this.Add(item);
            item = new HWConfigItem(LocationType.P1, 13, ModulType.LabelPrinter);
            this.Add(item);
            item = new HWConfigItem(LocationType.P2, 2, ModulType.SawEngine2Quit);
            this.Add(item);
            item = new HWConfigItem(LocationType.P2, 3, ModulType.SawEngine2Quit);
            this.Add(item);
            item = new HWConfigItem(LocationType.P2, 4, ModulType.Hovercraft);
            this.Add(item);
            item = new HWConfigItem(LocationType.P3, 2, ModulType.Hovercraft);
            this.Add(item);
            item = new HWConfigItem(LocationType.P3, 3, ModulType.SawEngine2Quit);
            this.Add(item);
            item = new HWConfigItem(LocationType.P3, 4, ModulType.LabelPrinter);
            this.Add(item);
            item = new HWConfigItem(LocationType.P3, 5, ModulType.LabelPrinter);
            this.Add(item);
        }

        public void SetDefault()
        {

        }
    }
}
