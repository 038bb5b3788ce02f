/*
 * Groups the data of three axes, each a SawAxisDataItem created with this object, and resets them
 * together.
 */
using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class SawAxisDataSettings : ISettings
    {
        private SawAxisDataItem _sawAxisLineal = new SawAxisDataItem();
        private SawAxisDataItem _sawAxis1 = new SawAxisDataItem();
        private SawAxisDataItem _sawAxis2 = new SawAxisDataItem();

        /// <summary>
        /// Daten der Zufahrachse
        /// </summary>
        public SawAxisDataItem SawAxisLineal
        {
            get
            {
                return _sawAxisLineal;
            }
            // Replaces the item outright; this class raises no PropertyChanged, so views bound to
            // the old item are not notified.
            set
            {
                _sawAxisLineal = value;
            }
        }

        /// <summary>
        /// Daten der Sägenachse 1
        /// </summary>
        public SawAxisDataItem SawAxis1
        {
            get
            {
                return _sawAxis1;
            }
            set
            {
                _sawAxis1 = value;
            }
        }

        /// <summary>
        /// Daten der Sägenachse 2
        /// </summary>
        public SawAxisDataItem SawAxis2
        {
            get
            {
                return _sawAxis2;
            }
            set
            {
                _sawAxis2 = value;
            }
        }

        public SawAxisDataSettings()
        {
            SetDefault();
        }

        /// <summary>
        /// Goes through the properties, so an item assigned through a setter is the one reset; a
        /// null item throws NullReferenceException. The constructor's call repeats the reset each
        /// item already did in its own constructor.
        /// </summary>
        public void SetDefault()
        {
            this.SawAxisLineal.SetDefault();
            this.SawAxis1.SetDefault();
            this.SawAxis2.SetDefault();
        }
    }
}
