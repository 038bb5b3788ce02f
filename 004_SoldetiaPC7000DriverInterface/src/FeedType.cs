/*
 * Names two feed-type codes; 9 between them has no name here.
 */
namespace Soldetia.PC7000.Driver.Interface
{
    public class FeedType
    {
        public const int MayerVacuumFeed = 8;
        public const int MayerLiftingTable = 10;
    }
}
