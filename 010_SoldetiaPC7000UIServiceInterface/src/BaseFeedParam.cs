/*
 * Holds the plate count, plate dimensions and feed type shared by the lifting table, vacuum and
 * robot setup parameters.
 */
namespace Soldetia.PC7000.UIService.Interface
{
    using Soldetia.PC7000.Service.Interface;

    public class BaseFeedParam
    {
        public int NumberOfPlates { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Thickness { get; set; }
        public FeedType FeedType { get; set; }
    }
}
