/*
 * Holds a grid description: item counts along X and Y and, optionally, a length along each axis.
 * The two-argument constructor leaves both lengths at 0, and no value is validated.
 */
namespace Soldetia.PC7000.Service.Interface
{
    using System.Windows;

    public class ItemsPanelInfo
    {
        public int YCount { get; set; }
        public int XCount { get; set; }
        public double YLength { get; set; }
        public double XLength { get; set; }

        public ItemsPanelInfo(int xCount, int yCount)
        {
            XCount = xCount;
            YCount = yCount;
        }

        public ItemsPanelInfo(int xCount, int yCount, double xLength, double yLength)
        {
            XCount = xCount;
            YCount = yCount;
            XLength = xLength;
            YLength = yLength;
        }
    }
}
