namespace Soldetia.PC7000.Service.Interface.OptimizationComponents
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// The rectangles of one part of an optimization (main plan, cross or length head).
    /// </summary>
    public class RectInfoCollection : Collection<Rect>
    {
        public RectInfoCollection()
        {
        }

        /// <summary>
        /// Holds its own list; the rectangles are shared with the source.
        /// </summary>
        public RectInfoCollection(IEnumerable<Rect> rects) : base(rects == null ? new List<Rect>() : rects.ToList())
        {
        }

        /// <summary>
        /// Largest first: by height, then by width, both descending, so strips are opened by
        /// their widest part.
        /// </summary>
        public void SortReverse()
        {
            List<Rect> sorted = this.OrderByDescending(r => r.Height).ThenByDescending(r => r.Width).ToList();
            Clear();
            foreach (Rect r in sorted)
                Add(r);
        }
    }
}
