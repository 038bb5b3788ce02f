using System.Collections.Specialized;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// Names the <see cref="BitVectorExt"/> section whose bits changed.
    /// </summary>
    public class ChangeSection
    {
        public ChangeSection(BitVector32.Section section)
        {
            Section = section;
        }

        public BitVector32.Section Section { get; private set; }
    }
}
