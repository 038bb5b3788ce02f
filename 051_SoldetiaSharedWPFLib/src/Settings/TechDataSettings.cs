/*
 * Holds the machine technology values, speeds, pressures, flags and correction factors, each in
 * its own PropertyBase wrapper created with the object. Callers change a value through the
 * wrapper's Value, or swap the wrapper through a setter, which leaves any code still holding the
 * old wrapper with a detached instance. SetDefault is empty, so the constructor and a reset
 * through Settings.SetDefault leave every value as its field initializer set it or as a caller
 * last wrote it.
 */
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class TechDataSettings : ISettings
    {
        /// <summary>
        /// Eleven of the sixteen wrappers hold doubles; F1 to F3 hold bools,
        /// SawCarriageFeedKeySwitch a short and StepCut an int, so writers must match those types.
        /// </summary>
        private PropertyBase<double> _sawBladeSpeed = new PropertyBase<double>();
        private PropertyBase<double> _sawBladeCurrent = new PropertyBase<double>();
        private PropertyBase<double> _sawCarriageSpeed = new PropertyBase<double>();
        private PropertyBase<double> _sawCarriageSpeedPercent = new PropertyBase<double>();
        private PropertyBase<double> _scoringSpeed = new PropertyBase<double>();
        private PropertyBase<double> _pressureClamp = new PropertyBase<double>();
        private PropertyBase<double> _pressureBar = new PropertyBase<double>();
        private PropertyBase<double> _pressurePress = new PropertyBase<double>();
        private PropertyBase<double> _pressureAlign1 = new PropertyBase<double>();
        private PropertyBase<double> _pressureAlign2 = new PropertyBase<double>();
        private PropertyBase<bool> _f1 = new PropertyBase<bool>();
        private PropertyBase<bool> _f2 = new PropertyBase<bool>();
        private PropertyBase<bool> _f3 = new PropertyBase<bool>();
        private PropertyBase<short> _sawCarriageFeedKeySwitch = new PropertyBase<short>();
        /// <summary>
        /// The only wrapper constructed with an argument, 1.0; the others use the parameterless
        /// constructor. Because SetDefault is empty, nothing here restores that argument after a
        /// caller changes the value.
        /// </summary>
        private PropertyBase<double> _sawCarriageFeedCorrection = new PropertyBase<double>(1.0);
        private PropertyBase<int> _stepCut = new PropertyBase<int>();

        /// <summary>
        /// Segblattdrehzahl
        /// </summary>
        public PropertyBase<double> SawBladeSpeed
        {
            get
            {
                return _sawBladeSpeed;
            }
            // Like every setter here, it replaces the wrapper reference without notification; a
            // null assignment is stored as is, and later reads of SawBladeSpeed.Value would throw
            // NullReferenceException.
            set
            {
                _sawBladeSpeed = value;
            }
        }

        /// <summary>
        /// Segblattstromaufnahme
        /// </summary>
        public PropertyBase<double> SawBladeCurrent
        {
            get
            {
                return _sawBladeCurrent;
            }
            set
            {
                _sawBladeCurrent = value;
            }
        }
        /// <summary>
        /// Vorschub
        /// </summary>
        public PropertyBase<double> SawCarriageSpeed
        {
            // Separate from PostformingDataSettings.SawCarriageSpeed; the two wrappers are
            // distinct objects, so writing one does not change the other.
            get
            {
                return _sawCarriageSpeed;
            }
            set
            {
                _sawCarriageSpeed = value;
            }
        }

        /// <summary>
        /// Vorschub in Prozent
        /// </summary>
        public PropertyBase<double> SawCarriageSpeedPercent
        {
            // No code here derives this percentage from SawCarriageSpeed or the reverse; callers
            // keep the two consistent.
            get
            {
                return _sawCarriageSpeedPercent;
            }
            set
            {
                _sawCarriageSpeedPercent = value;
            }
        }
        /// <summary>
        /// Eintauchgeschwindigkeit für Querschnittschnitt
        /// </summary>
        public PropertyBase<double> ScoringSpeed
        {
            get
            {
                return _scoringSpeed;
            }
            set
            {
                _scoringSpeed = value;
            }
        }

        /// <summary>
        /// Klemmungsdruck
        /// </summary>
        public PropertyBase<double> PressureClamp
        {
            get
            {
                return _pressureClamp;
            }
            set
            {
                _pressureClamp = value;
            }
        }
        /// <summary>
        /// Spannungsdruck
        /// </summary>
        public PropertyBase<double> PressureBar
        {
            get
            {
                return _pressureBar;
            }
            set
            {
                _pressureBar = value;
            }
        }
        /// <summary>
        /// Andrückdruck
        /// </summary>
        public PropertyBase<double> PressurePress
        {
            get
            {
                return _pressurePress;
            }
            set
            {
                _pressurePress = value;
            }
        }

        /// <summary>
        /// Bereitstellungskraft der Ausrichtung 1
        /// </summary>
        public PropertyBase<double> PressureAlign1
        {
            get
            {
                return _pressureAlign1;
            }
            set
            {
                _pressureAlign1 = value;
            }
        }
        /// <summary>
        /// Bereitstellungskraft der Ausrichtung 2
        /// </summary>
        public PropertyBase<double> PressureAlign2
        {
            get
            {
                return _pressureAlign2;
            }
            set
            {
                _pressureAlign2 = value;
            }
        }

        /// <summary>
        /// Erweiterte Technologiedaten 1
        /// </summary>
        public PropertyBase<bool> F1
        {
            get
            {
                return _f1;
            }
            set
            {
                _f1 = value;
            }
        }

        /// <summary>
        /// F2 and F3 follow F1: bool wrappers exposed read-write with no extra logic.
        /// </summary>
        public PropertyBase<bool> F2
        {
            get
            {
                return _f2;
            }
            set
            {
                _f2 = value;
            }
        }

        public PropertyBase<bool> F3
        {
            get
            {
                return _f3;
            }
            set
            {
                _f3 = value;
            }
        }

        /// <summary>
        /// Stored as a short, so values outside -32768 to 32767 cannot be held and must be
        /// converted by the caller.
        /// </summary>
        public PropertyBase<short> SawCarriageFeedKeySwitch
        {
            get
            {
                return _sawCarriageFeedKeySwitch;
            }
            set
            {
                _sawCarriageFeedKeySwitch = value;
            }
        }

        /// <summary>
        /// Typed double, unlike the switch above it, so fractional corrections such as 0.95 can be
        /// stored.
        /// </summary>
        public PropertyBase<double> SawCarriageFeedCorrection
        {
            get
            {
                return _sawCarriageFeedCorrection;
            }
            set
            {
                _sawCarriageFeedCorrection = value;
            }
        }

        public PropertyBase<int> StepCut
        {
            get
            {
                return _stepCut;
            }
            set
            {
                _stepCut = value;
            }
        }

        /// <summary>
        /// Calling SetDefault here has no effect because the method is empty; all starting state
        /// comes from the field initializers.
        /// </summary>
        public TechDataSettings()
        {
            SetDefault();
        }

        /// <summary>
        /// Defaults added here would also take effect on every Settings.SetDefault, because
        /// Settings registers this group and calls this method in its reset loop.
        /// </summary>
        public void SetDefault()
        {
        }
    }
}
