using System;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// Base class for representing an analog I/O value.
    /// </summary>
    public class BaseAnalogItem : HardwareChannelItem<double>
    {
        private readonly AnalogItemType _analogItemType;

        /// <summary>
        /// Initializes a new instance of the BaseAnalogItem class.
        /// </summary>
        /// <param name="name">The name of the analog item.</param>
        /// <param name="description">The description of the analog item.</param>
        /// <param name="aiType">The analog item type of the analog item.</param>
        /// <param name="tag">The extended information like the <see cref="LocationModul"/> class.</param>
        public BaseAnalogItem(string name, string description, AnalogItemType aiType, object tag = null)
            : base(name, description, 0.0, tag)
        {
            _analogItemType = aiType;
        }

        /// <summary>
        /// Initializes a new instance of the BaseAnalogItem class.
        /// </summary>
        public BaseAnalogItem()
            : this("", "", new AnalogItemType(), null)
        {
        }

        /// <summary>
        /// Gets or sets the value of the analog item as a digital value.
        /// </summary>
        public int Digital
        {
            get
            {
                // The value is scaled linearly onto 0 to 2^res - 1 and the fraction is truncated.
                // For example, in the range -10 to 10 at 12 bit, 0.0 V gives (10 * 4095 / 20) =
                // 2047.5, stored as 2047. Values outside the range give counts outside 0 to 4095.
                return (int)((Value - _analogItemType.Range.LowerBound) * (Math.Pow(2, _analogItemType.Resolution) - 1) / (_analogItemType.Range.UpperBound - _analogItemType.Range.LowerBound));
            }
            set
            {
                // This is the inverse of the getter. For 4 to 20 at 12 bit, digital 4095 gives
                // 20.0 and 0 gives 4.0. A round trip can lose up to one count because the getter
                // truncates.
                Value = (_analogItemType.Range.UpperBound - _analogItemType.Range.LowerBound) / (Math.Pow(2, _analogItemType.Resolution) - 1) * value + _analogItemType.Range.LowerBound; 
            }
        }

        /// <summary>
        /// Returns the string representation of the <see cref="BaseAnalogItem"/> class.
        /// </summary>
        /// <returns>The value of the analog item formatted for the UI.</returns>
        public override string ToString()
        {
            // A fixed German culture formats the value, so the decimal separator is a comma no
            // matter what the UI culture is. For example, 5.0 V with the default format renders as
            // "+05,000V".
            return string.Format(new System.Globalization.CultureInfo("de-DE", false), _analogItemType.Format, Value);
        }

        /// <summary>
        /// Gets the base format of the value of the analog item.
        /// </summary>
        public string BaseFormat
        {
            get { return _analogItemType.BaseFormat; }
        }
    }
}
