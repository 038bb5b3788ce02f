/*
 * Defines Data, one row of settings keyed by MaterialHeight, plus MaterialData, which adds five
 * pressure values. Every property goes through MvvmLight's Set, which raises PropertyChanged only
 * when the value differs. CompareTo against a double orders rows by MaterialHeight, and Material
 * uses it to sort and search its rows. Interpolation combines four numeric values of two rows into
 * a new row for heights that lie between two table entries.
 */
using GalaSoft.MvvmLight;

namespace Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel
{
    using System;
    using System.Xml.Serialization;

    using Shared.Common;
    using Shared.Common.Extensions;

    public class Data : ObservableObject, IComparable<double>
    {
        private double _materialHeight;
        private double _sawbladeOverhang;
        private double _scoringSpeed;
        private double _sawCarriageSpeed;
        private double _sawBladeSpeed;
        private int _stepCut;
        private bool _f1;
        private bool _f2;
        private bool _f3;

        /// <summary>
        /// Defaults are MaterialHeight 0, SawbladeOverhang 5, SawCarriageSpeed 10, SawBladeSpeed
        /// 2500 and ScoringSpeed 2000. F1 to F3 stay false and StepCut stays 1 through the optional
        /// parameters.
        /// </summary>
        public Data() : this(0, 5, 10, 2500, 2000)
        {
        }

        /// <summary>
        /// Mind the positional order: carriage speed comes before blade speed, and scoring speed is
        /// last. Values go through the setters without any range check, so each one that differs
        /// from the field default raises PropertyChanged during construction.
        /// </summary>
        public Data(double materialHeight, double sawbladeOverhang, double sawCarriageSpeed, double sawBladeSpeed,
            double scoringSpeed, bool f1 = false, bool f2 = false, bool f3 = false, int stepCut = 1)
        {
            MaterialHeight = materialHeight;
            SawbladeOverhang = sawbladeOverhang;
            SawCarriageSpeed = sawCarriageSpeed;
            SawBladeSpeed = sawBladeSpeed;
            ScoringSpeed = scoringSpeed;
            F1 = f1;
            F2 = f2;
            F3 = f3;
            StepCut = stepCut;
        }

        /// <summary>
        /// Builds a separate row with all nine values of d; handlers attached to d are not carried
        /// over.
        /// </summary>
        public Data(Data d) : this(d.MaterialHeight, d.SawbladeOverhang, d.SawCarriageSpeed, d.SawBladeSpeed,
            d.ScoringSpeed, d.F1, d.F2, d.F3, d.StepCut)
        {

        }

        public double MaterialHeight
        {
            get => _materialHeight;
            set => Set(() => MaterialHeight, ref _materialHeight, value);
        }

        public double SawbladeOverhang
        {
            get => _sawbladeOverhang;
            set => Set(() => SawbladeOverhang, ref _sawbladeOverhang, value);
        }

        public double ScoringSpeed
        {
            get => _scoringSpeed;
            set => Set(() => ScoringSpeed, ref _scoringSpeed, value);
        }

        public double SawCarriageSpeed
        {
            get => _sawCarriageSpeed;
            set => Set(() => SawCarriageSpeed, ref _sawCarriageSpeed, value);
        }

        public double SawBladeSpeed
        {
            get => _sawBladeSpeed;
            set => Set(() => SawBladeSpeed, ref _sawBladeSpeed, value);
        }

        public int StepCut
        {
            get => _stepCut;
            set => Set(() => StepCut, ref _stepCut, value);
        }

        public bool F1
        {
            get => _f1;
            set => Set(() => F1, ref _f1, value);
        }

        public bool F2
        {
            get => _f2;
            set => Set(() => F2, ref _f2, value);
        }

        public bool F3
        {
            get => _f3;
            set => Set(() => F3, ref _f3, value);
        }

        /// <summary>
        /// Compares this row's height with a bare number. Material.Sort passes the other row's
        /// MaterialHeight here, and Material.Find expects the resulting ascending order.
        /// </summary>
        public int CompareTo(double other)
        {
            return MaterialHeight.CompareTo(other);
        }

        /// <summary>
        /// Builds a new row and changes neither input. MaterialHeight, F1 to F3 and StepCut are
        /// taken unchanged from the argument row. Only SawBladeSpeed, SawCarriageSpeed,
        /// ScoringSpeed and SawbladeOverhang are combined, each by Shared.Common.Interpolation.Do
        /// with this row's value first, the argument's value second and factor third. In
        /// Material.Find the receiver is the upper neighbour and the argument is the lower one, so
        /// the result carries the lower neighbour's height and flags.
        /// </summary>
        public Data Interpolation(Data data, double factor)
        {
            var interpolation = new Data(data.MaterialHeight, data.SawbladeOverhang, data.SawCarriageSpeed,
                data.SawBladeSpeed, data.ScoringSpeed, data.F1, data.F2, data.F3, data.StepCut)
            {
                SawBladeSpeed = Shared.Common.Interpolation.Do(SawBladeSpeed, data.SawBladeSpeed, factor),
                SawCarriageSpeed = Shared.Common.Interpolation.Do(SawCarriageSpeed, data.SawCarriageSpeed, factor),
                ScoringSpeed = Shared.Common.Interpolation.Do(ScoringSpeed, data.ScoringSpeed, factor),
                SawbladeOverhang = Shared.Common.Interpolation.Do(SawbladeOverhang, data.SawbladeOverhang, factor)
            };

            return interpolation;
        }
    }

    /// <summary>
    /// Adds five pressures to a row. Interpolation still returns a plain Data, so the pressures are
    /// not part of an interpolated result.
    /// </summary>
    public class MaterialData : Data
    {
        private double _pressureClamp;
        private double _pressureBar;
        private double _pressurePress;
        private double _pressureAlign1;
        private double _pressureAlign2;



        /// <summary>
        /// Uses the same defaults as Data (0, 5, 10, 2500, 2000), plus PressureClamp, PressureBar
        /// and PressurePress 2, PressureAlign1 and PressureAlign2 1, flags false and StepCut 1.
        /// </summary>
        public MaterialData() : this(0, 5, 10, 2500, 2000, 2, 2, 2, 1, 1, false, false, false, 1)
        {
        }

        /// <summary>
        /// Unlike Data, every parameter is required, and the flags and StepCut come after the five
        /// pressures.
        /// </summary>
        public MaterialData(double materialHeight, double sawbladeOverhang, double sawCarriageSpeed,
            double sawBladeSpeed, double scoringSpeed, double pressureClamp, double pressureBar, double pressurePress, double pressureAlign1, double pressureAlign2, bool f1, bool f2, bool f3, int stepCut)
            : base(materialHeight, sawbladeOverhang, sawCarriageSpeed, sawBladeSpeed, scoringSpeed, f1, f2, f3, stepCut)
        {
            PressureClamp = pressureClamp;
            PressureBar = pressureBar;
            PressurePress = pressurePress;
            PressureAlign1 = pressureAlign1;
            PressureAlign2 = pressureAlign2;
        }

        /// <summary>
        /// Copies all fourteen values, pressures included, into a new separate row.
        /// </summary>
        public MaterialData(MaterialData d) : this(d.MaterialHeight, d.SawbladeOverhang, d.SawCarriageSpeed,
            d.SawBladeSpeed, d.ScoringSpeed, d.PressureClamp, d.PressureBar, d.PressurePress, d.PressureAlign1, d.PressureAlign2, d.F1, d.F2, d.F3, d.StepCut)
        {

        }

        public double PressureClamp
        {
            get => _pressureClamp; 
            set => Set(() => PressureClamp, ref _pressureClamp, value);
        }

        public double PressureBar
        {
            get => _pressureBar; 
            set => Set(() => PressureBar, ref _pressureBar, value);
        }

        public double PressurePress
        {
            get => _pressurePress;
            set => Set(() => PressurePress, ref _pressurePress, value);
        }

        public double PressureAlign1
        {
            get =>_pressureAlign1;
            set => Set(() => PressureAlign1, ref _pressureAlign1, value);
        }

        public double PressureAlign2
        {
            get => _pressureAlign2;
            set => Set(() => PressureAlign2, ref _pressureAlign2, value);
        }


    }
}
