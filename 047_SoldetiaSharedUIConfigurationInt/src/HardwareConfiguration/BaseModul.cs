using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// Base class for all hardware modul used inside of the <see cref="LocationModul"/>.
    /// </summary>
    public class BaseModul<T, T2> : HardwareModul<T, T2> where T : HardwareChannelItem<T2>, new()
    {
        /// <summary>
        /// Initializes a new instance of the BaseModul class.
        /// </summary>
        /// <param name="name">The name of the hardware modul.</param>
        /// <param name="description">The description of the hardware modul.</param>
        /// <param name="statusOk">Flag indicating if the hardware modul is ok and ready to read or write.</param>
        /// <param name="count">The number of channels the hardware modul has.</param>
        /// <param name="imagePath">The path to an image symbolizing the hardware modul.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public BaseModul(string name, string description, bool statusOk, int count, string imagePath, object tag = null)
            : base(name, description, statusOk, imagePath, tag)
        {
            // Only this constructor sets ChannelCount. The parameterless one leaves it at 0, so
            // ErrorValue then reads 0 and writes nothing.
            ChannelCount = count;
        }

        /// <summary>
        /// Initializes a new instance of the BaseModul class.
        /// </summary>
        public BaseModul() : base("", "", false, string.Empty, null)
        {
        }

        protected int ChannelCount { get; set; }
        
        /// <summary>
        /// Gets or sets the error value of the information if a channel has an error.
        /// </summary>
        public ushort ErrorValue
        {
            // Bit i holds channel i's error flag. For example, errors on channels 1 and 3 give
            // 0b1010 = 10. A ushort has room for 16 channels at most, and this[i] must exist for
            // every i below ChannelCount.
            get
            {
                ushort ret = 0;
                for (int i = 0; i < ChannelCount; i++)
                    ret |= ((ushort)((this[i].Error ? 1 : 0) << i));

                return ret;
            }
            set
            {
                for (int i = 0; i < ChannelCount; i++)
                {
                    int flag = 1 << i;
                    // Bits at or above ChannelCount are ignored, and every channel below it is
                    // overwritten, so clear bits reset errors.
                    this[i].Error = (value & flag) == flag;
                }
            }
        }
    }
}
