using Soldetia.PC7000.Service.Interface;

namespace Soldetia.PC7000.UIService.Interface
{

    /// <summary>
    /// Contains the metadata required to set up a vacuum feeder dialog.
    /// </summary>
    public class VacuumFeedParam: BaseFeedParam
    {
        /// <summary>
        /// Fixes the feed type to the vacuum rack and starts at one plate.
        /// </summary>
        public VacuumFeedParam()
        {
            this.FeedType = FeedType.VacuumRack;
            this.NumberOfPlates = 1;
        }

        /// <summary>
        /// Number of plates lying on the pallet, separate from NumberOfPlates.
        /// </summary>
        public int PlatesOnPallet { get; set; }
        public bool UseForWarehouse { get; set; }
    }
}
