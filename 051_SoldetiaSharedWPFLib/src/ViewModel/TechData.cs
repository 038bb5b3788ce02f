/*
 * Extends TechDataSettings with maximum values for speeds, current and pressures, and is built by
 * copying the adjustable values from an existing TechDataSettings instance. The constructor does
 * not set the maxima, so they stay 0 until assigned, and their setters raise no change
 * notification.
 */
using Soldetia.Shared.WPF.Lib.Settings;

namespace Soldetia.Shared.WPF.Lib.ViewModel
{
    public class TechData : TechDataSettings
    {
        #region Property: SawBladeSpeedMax

        private double _sawBladeSpeedMax;

        /// <summary>
        /// Like every maximum here, the setter only stores the value, so bound controls are not
        /// told when it changes.
        /// </summary>
        public double SawBladeSpeedMax
        {
            get => _sawBladeSpeedMax;
            set => _sawBladeSpeedMax = value;
        }

        #endregion

        #region Property: SawBladeCurrentMax

        private double _sawBladeCurrentMax;

        /// <summary>
        /// Stored as a double like the other maxima, with no range or sign check.
        /// </summary>
        public double SawBladeCurrentMax
        {
            get => _sawBladeCurrentMax;
            set => _sawBladeCurrentMax = value;
        }

        #endregion

        #region Property: SawCarriageSpeedMax

        private double _sawCarriageSpeedMax;

        public double SawCarriageSpeedMax
        {
            get => _sawCarriageSpeedMax;
            set => _sawCarriageSpeedMax = value;
        }

        #endregion

        #region Property: ScoringSpeedMax

        private double _scoringSpeedMax;

        public double ScoringSpeedMax
        {
            get => _scoringSpeedMax;
            set => _scoringSpeedMax = value;
        }

        #endregion

        #region Property: PressureClampMax

        private double _pressureClampMax;

        public double PressureClampMax
        {
            get => _pressureClampMax;
            set => _pressureClampMax = value;
        }

        #endregion

        #region Property: PressureBarMax

        private double _pressureBarMax;

        public double PressureBarMax
        {
            get => _pressureBarMax;
            set => _pressureBarMax = value;
        }

        #endregion

        #region Property: PressurePressMax

        private double _pressurePressMax;

        public double PressurePressMax
        {
            get => _pressurePressMax;
            set => _pressurePressMax = value;
        }

        #endregion

        #region Property: PressureAlign1Max

        private double _pressureAlign1Max;

        public double PressureAlign1Max
        {
            get => _pressureAlign1Max;
            set => _pressureAlign1Max = value;
        }

        #endregion

        #region Property: PressureAlign2Max

        private double _pressureAlign2Max;

        public double PressureAlign2Max
        {
            get => _pressureAlign2Max;
            set => _pressureAlign2Max = value;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Assigns sixteen values from the source; the base parameterless constructor runs first,
        /// so anything it initializes that is not listed here keeps that initial value. A null
        /// argument throws NullReferenceException at the first read.
        /// </summary>
        public TechData(TechDataSettings data)
        {
            SawBladeSpeed = data.SawBladeSpeed;
            SawBladeCurrent = data.SawBladeCurrent;
            SawCarriageSpeed = data.SawCarriageSpeed;
            SawCarriageSpeedPercent = data.SawCarriageSpeedPercent;
            ScoringSpeed = data.ScoringSpeed;
            PressureClamp = data.PressureClamp;
            PressureBar = data.PressureBar;
            PressurePress = data.PressurePress;
            PressureAlign1 = data.PressureAlign1;
            PressureAlign2 = data.PressureAlign2;
            F1 = data.F1;
            F2 = data.F2;
            F3 = data.F3;
            SawCarriageFeedKeySwitch = data.SawCarriageFeedKeySwitch;
            SawCarriageFeedCorrection = data.SawCarriageFeedCorrection;
            StepCut = data.StepCut;
        }

        #endregion
    }
}
