using Soldetia.PC7000.Service.Interface;

namespace Soldetia.PC7000.UIService.Interface
{

    /// <summary>
    /// Contains the metadata required to set up a feeder dialog.
    /// </summary>
    public class LiftingTableParam : BaseFeedParam
    {
        /// <summary>
        /// Fixes the feed type so callers only fill in plate data.
        /// </summary>
        public LiftingTableParam()
        {
            this.FeedType = FeedType.LiftingTable;
        }

        public double LiftingHeight { get; set; }
        /// <summary>
        /// Marks whether the lifting table is used for manual feeding.
        /// </summary>
        public bool UseForManuelFeed { get; set; }
    }
}
