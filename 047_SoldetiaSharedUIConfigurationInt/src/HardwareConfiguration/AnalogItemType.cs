using System;
using System.Linq;
using Soldetia.Shared.Common;
using System.Collections.Generic;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    /// <summary>
    /// Class for defining an analog I/O item type.
    /// </summary>
    public class AnalogItemType
    {
        /// <summary>
        /// The range in which the analog item is active.
        /// </summary>
        private readonly Range<double> _range;
        /// <summary>
        /// The resolution of the analog item.
        /// </summary>
        private readonly int _resolution;
        /// <summary>
        /// The format for the UI in which the value of the analog item is shown.
        /// </summary>
        private readonly string _format;
        /// <summary>
        /// The base format for the UI in which the value of the analog item is shown.
        /// </summary>
        private readonly string _baseformat;
        /// <summary>
        /// The type of the analog item.
        /// Valid Types are:
        /// 10V
        /// 020mA
        /// 420mA
        /// </summary>
        private readonly string _type;

        /// <summary>
        /// Initializes a new instance of the AnalogItemType class.
        /// </summary>
        /// <param name="range">Defines the valid range of the analog item.</param>
        /// <param name="resolution">The resolution of the analog item.</param>
        /// <param name="type">The type of the analog item. Valid Types are:
        /// 10V
        /// 020mA
        /// 420mA
        /// </param>
        /// <param name="format">The format of the UI for the value.</param>
        /// <param name="baseformat">The base format of the UI for the value.</param>
        public AnalogItemType(Range<double> range, int resolution, string type, string format, string baseformat = "~~~~~~~~")
        {
            // Range, resolution and format are stored as given and never validated.
            // BaseAnalogItem.Digital divides by the range width and by 2^resolution - 1, so a
            // zero-width range breaks that scaling.
            _range = range;
            _resolution = resolution;
            _type = type;
            _format = format;
            _baseformat = baseformat;
        }

        /// <summary>
        /// Initializes a new instance of the AnalogItemType class.
        /// </summary>
        public AnalogItemType() : this(Ranges.Create(-10.0, 10.0), 12, "10V", "{0:+00.000V;-00.000V}")
        {
        }

        /// <summary>
        /// Gets the range of the analog item.
        /// </summary>
        public Range<double> Range
        {
            get { return _range; }
        }

        /// <summary>
        /// Gets the resolution of the analog item.
        /// </summary>
        public int Resolution
        {
            get { return _resolution; }
        }

        /// <summary>
        /// Gets the format of the analog item value for the UI.
        /// </summary>
        public string Format
        {
            get { return _format; }
        }

        /// <summary>
        /// Gets the base format of the analog item value for the UI.
        /// </summary>
        public string BaseFormat
        {
            get { return _baseformat; }
        }

        /// <summary>
        /// Gets the type of the analog item.
        /// </summary>
        public string Type
        {
            get { return _type; }
        }
    }

    /// <summary>
    /// Class for converting <see cref="AnalogItemType"/> to and from string values for a '; seperated string.
    /// </summary>
    public class AnalogItemTypes
    {
        /// <summary>
        /// Converts a string with types separated by ';' to a list of analog item type.
        /// </summary>
        /// <param name="param">The string that contains the type names separated by ';'.</param>
        /// <returns>The list of analog item type classes.</returns>
        public static IList<AnalogItemType> FromString(string param)
        {
            var parts = param.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // An input with no non-empty parts returns null rather than an empty list. A null
            // param throws at Split.
            if (!parts.Any()) return null;

            var aiTypes = new List<AnalogItemType>();
            foreach (var item in parts)
            {
                // Matching ignores case, but the stored Type is the upper-case name ("020MA"), so
                // ToString writes back normalized names. Any unrecognized token is silently
                // dropped, so the list can be shorter than the number of parts.
                if (item.ToUpper().Equals("10V")) aiTypes.Add(new AnalogItemType());
                else if (item.ToUpper().Equals("020MA")) aiTypes.Add(new AnalogItemType(Ranges.Create(0.0, 20.0), 12, "020MA", "{0:00.000mA}"));
                else if (item.ToUpper().Equals("420MA")) aiTypes.Add(new AnalogItemType(Ranges.Create(4.0, 20.0), 12, "420MA", "{0:00.000mA}"));
            }
            return aiTypes;
        }

        /// <summary>
        /// Converts a list of analog item types to a string.
        /// </summary>
        /// <param name="aiTypes">The list of analog item type classes.</param>
        /// <returns>A string that contains the type names separated by ';'.</returns>
        public static string ToString(IList<AnalogItemType> aiTypes)
        {
            var ret = "";
            foreach (var item in aiTypes)
            {
                ret += item.Type;
                // A separator follows every entry once there are two or more, so "10V;420MA" is
                // written as "10V;420MA;". A single entry gets none, and an empty list gives "".
                // FromString reads all of these back, because it drops empty entries.
                if (aiTypes.Count > 1) ret += ";";
            }
            return ret;
        }
    }
}
