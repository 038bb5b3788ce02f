/*
 * Holds two postforming values, each in its own PropertyBase<double>; the setters replace the
 * wrapper instance, while the two-argument constructor writes into the existing ones.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class PostformingDataSettings : ISettings
    {
        private PropertyBase<double> _popupMeasure = new PropertyBase<double>();
        private PropertyBase<double> _sawCarriageSpeed = new PropertyBase<double>();

        public PropertyBase<double> PopupMeasure
        {
            get
            {
                return _popupMeasure;
            }
            set
            {
                _popupMeasure = value;
            }
        }
        public PropertyBase<double> SawCarriageSpeed
        {
            get
            {
                return _sawCarriageSpeed;
            }
            set
            {
                _sawCarriageSpeed = value;
            }
        }

        public PostformingDataSettings()
        {
            SetDefault();
        }

        /// <summary>
        /// Takes sawCarriageSpeed first and popupMeasure second, the reverse of the property order,
        /// and skips SetDefault.
        /// </summary>
        public PostformingDataSettings(double sawCarriageSpeed, double popupMeasure)
        {
            this._sawCarriageSpeed.Value = sawCarriageSpeed;
            this._popupMeasure.Value = popupMeasure;
        }

        /// <summary>
        /// Empty, so a reset leaves both values unchanged.
        /// </summary>
        public void SetDefault()
        {
        }
    }
}
