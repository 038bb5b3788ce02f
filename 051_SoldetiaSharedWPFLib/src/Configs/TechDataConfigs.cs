/*
 * Holds a set of machine technology settings as observable properties: on/off switches, Range<int>
 * and Range<double> bounds, and a TechdataUseType value. Setters go through MvvmLight's Set, so
 * bindings hear when a whole value is replaced. A change made inside a Range is reported by that
 * Range, and reaches listeners only through AddPropertyChangedHandler. Configs flattens every
 * setting into a fixed-order list of IComparable values that is rebuilt on each read, and Equals
 * walks that list by index, so the order used by RefreshConfigs is shared by all instances.
 * Cloning goes through CommonExtensions.CloneObject, while IsOneEnabled and the two counting
 * helpers read only the enable switches.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib.Settings;

namespace Soldetia.Shared.WPF.Lib.Configs
{
    public class TechDataConfigs : GalaSoft.MvvmLight.ObservableObject, ISettings, ICloneable, IDisposable
    {
        /// <summary>
        /// The one list instance handed out by Configs. Each read clears and refills it, so a
        /// reference kept by a caller changes its contents whenever Configs is read again from
        /// anywhere.
        /// </summary>
        private readonly Collection<IComparable> _configs = new Collection<IComparable>();

        /// <summary>
        /// Get-only and rebuilt from the current property values on every read, so it is kept out
        /// of XML serialization.
        /// </summary>
        [XmlIgnore]
        public Collection<IComparable> Configs
        {
            get { RefreshConfigs(); return _configs; }
        }

        /// <summary>
        /// The Add order fixes each setting's index, and Equals pairs entries by that index. Bool
        /// and enum values are boxed afresh on each call, while the Range entries are the same
        /// objects the properties hold. ForwardSpeed2, F1Enable to F3Enable and TechdataUseType
        /// also have entries here, so they take part in Equals.
        /// </summary>
        private void RefreshConfigs()
        {
            _configs.Clear();
            _configs.Add(SawBladeEnable);
            _configs.Add(SawBladeSpeed);
            _configs.Add(SawBladeOverhang);
            _configs.Add(SawBladeCurrent);
            _configs.Add(ForwardSpeedEnable);
            _configs.Add(ForwardSpeed);
            _configs.Add(ForwardSpeed2);
            _configs.Add(PressureClampEnable);
            _configs.Add(PressureClamp);
            _configs.Add(PressurePressEnable);
            _configs.Add(PressurePress);
            _configs.Add(PressureBarEnable);
            _configs.Add(PressureBar);
            _configs.Add(PressureAlign1Enable);
            _configs.Add(PressureAlign1);
            _configs.Add(PressureAlign2Enable);
            _configs.Add(PressureAlign2);
            _configs.Add(ScoringSpeedEnable);
            _configs.Add(ScoringSpeed);
            _configs.Add(F1Enable);
            _configs.Add(F2Enable);
            _configs.Add(F3Enable);
            _configs.Add(TechdataUseType);
            _configs.Add(StepCutEnable);
            _configs.Add(StepCut);
        }

        /// <summary>
        /// True when any of the twelve enable switches is on. These are exactly the switches the
        /// two counting methods cover, so it matches NumberOfEnabledProperties() +
        /// NumberOfEnabledMaterialProperties() &gt; 0. A new instance returns true because the
        /// constructor turns on SawBladeEnable and ForwardSpeedEnable.
        /// </summary>
        [XmlIgnore]
        public bool IsOneEnabled
        {
            get
            {
                return SawBladeEnable || ForwardSpeedEnable || ScoringSpeedEnable || PressureClampEnable ||
                    PressureBarEnable || PressurePressEnable || PressureAlign1Enable || PressureAlign2Enable || F1Enable || F2Enable || F3Enable || StepCutEnable;
            }
        }

        private bool _sawBladeEnable;
        public bool SawBladeEnable
        {
            get { return _sawBladeEnable; }
            set
            {
                // MvvmLight's Set stores the value and raises PropertyChanged for this property
                // only when the value differs from the current one. Every other setter follows the
                // same pattern.
                Set(() => SawBladeEnable, ref _sawBladeEnable, value);
            }
        }

        /// <summary>
        /// Each Range field starts with default lower and upper bounds. Replacing the whole Range
        /// through its setter raises this object's PropertyChanged, but handlers added by
        /// AddPropertyChangedHandler stay on the old Range object.
        /// </summary>
        private Range<int> _sawBladeSpeed = Ranges.Create(100, 6000);
        public Range<int> SawBladeSpeed
        {
            get { return _sawBladeSpeed; }
            set
            {
                Set(() => SawBladeSpeed, ref _sawBladeSpeed, value);
            }
        }

        private Range<int> _sawBladeOverhang = Ranges.Create(10, 500);
        public Range<int> SawBladeOverhang
        {
            get { return _sawBladeOverhang; }
            set
            {
                Set(() => SawBladeOverhang, ref _sawBladeOverhang, value);
            }
        }

        private Range<int> _sawBladeCurrent = Ranges.Create(35, 75);
        public Range<int> SawBladeCurrent
        {
            get { return _sawBladeCurrent; }
            set
            {
                Set(() => SawBladeCurrent, ref _sawBladeCurrent, value);
            }
        }

        private bool _forwardSpeedEnable;
        public bool ForwardSpeedEnable
        {
            get { return _forwardSpeedEnable; }
            set
            {
                Set(() => ForwardSpeedEnable, ref _forwardSpeedEnable, value);
            }
        }

        private Range<double> _forwardSpeed = Ranges.Create(0.1, 50.0);
        public Range<double> ForwardSpeed
        {
            get { return _forwardSpeed; }
            set
            {
                Set(() => ForwardSpeed, ref _forwardSpeed, value);
            }
        }

        /// <summary>
        /// ForwardSpeed2 has no switch of its own, and nothing in this class ties it to
        /// ForwardSpeedEnable.
        /// </summary>
        private Range<double> _forwardSpeed2 = Ranges.Create(0.1, 100.0);
        public Range<double> ForwardSpeed2
        {
            get { return _forwardSpeed2; }
            set
            {
                Set(() => ForwardSpeed2, ref _forwardSpeed2, value);
            }
        }

        private bool _pressureClampEnable;
        public bool PressureClampEnable
        {
            get { return _pressureClampEnable; }
            set
            {
                Set(() => PressureClampEnable, ref _pressureClampEnable, value);
            }
        }

        private Range<double> _pressureClamp = Ranges.Create(0.3, 6.0);
        public Range<double> PressureClamp
        {
            get { return _pressureClamp; }
            set
            {
                Set(() => PressureClamp, ref _pressureClamp, value);
            }
        }

        private bool _pressurePressEnable;
        public bool PressurePressEnable
        {
            get { return _pressurePressEnable; }
            set
            {
                Set(() => PressurePressEnable, ref _pressurePressEnable, value);
            }
        }

        private Range<double> _pressurePress = Ranges.Create(0.3, 6.0);
        public Range<double> PressurePress
        {
            get { return _pressurePress; }
            set
            {
                Set(() => PressurePress, ref _pressurePress, value);
            }
        }

        private bool _pressureBarEnable;
        public bool PressureBarEnable
        {
            get { return _pressureBarEnable; }
            set
            {
                Set(() => PressureBarEnable, ref _pressureBarEnable, value);
            }
        }

        private Range<double> _pressureBar = Ranges.Create(0.3, 6.0);
        public Range<double> PressureBar
        {
            get { return _pressureBar; }
            set
            {
                Set(() => PressureBar, ref _pressureBar, value);
            }
        }

        private bool _pressureAlign1Enable;
        public bool PressureAlign1Enable
        {
            get { return _pressureAlign1Enable; }
            set
            {
                Set(() => PressureAlign1Enable, ref _pressureAlign1Enable, value);
            }
        }

        private Range<double> _pressureAlign1 = Ranges.Create(0.3, 6.0);
        public Range<double> PressureAlign1
        {
            get { return _pressureAlign1; }
            set
            {
                Set(() => PressureAlign1, ref _pressureAlign1, value);
            }
        }

        private bool _pressureAlign2Enable;
        public bool PressureAlign2Enable
        {
            get { return _pressureAlign2Enable; }
            set
            {
                Set(() => PressureAlign2Enable, ref _pressureAlign2Enable, value);
            }
        }

        private Range<double> _pressureAlign2 = Ranges.Create(0.3, 6.0);
        public Range<double> PressureAlign2
        {
            get { return _pressureAlign2; }
            set
            {
                Set(() => PressureAlign2, ref _pressureAlign2, value);
            }
        }

        private bool _scoringSpeedEnable;
        public bool ScoringSpeedEnable
        {
            get { return _scoringSpeedEnable; }
            set
            {
                Set(() => ScoringSpeedEnable, ref _scoringSpeedEnable, value);
            }
        }

        private Range<int> _scoringSpeed = Ranges.Create(100, 4000);
        public Range<int> ScoringSpeed
        {
            get { return _scoringSpeed; }
            set
            {
                Set(() => ScoringSpeed, ref _scoringSpeed, value);
            }
        }


        private bool _f1Enable;
        public bool F1Enable
        {
            get { return _f1Enable; }
            set
            {
                Set(() => F1Enable, ref _f1Enable, value);
            }
        }

        private bool _f2Enable;
        public bool F2Enable
        {
            get { return _f2Enable; }
            set
            {
                Set(() => F2Enable, ref _f2Enable, value);
            }
        }

        private bool _f3Enable;
        public bool F3Enable
        {
            get { return _f3Enable; }
            set
            {
                Set(() => F3Enable, ref _f3Enable, value);
            }
        }

        /// <summary>
        /// Not counted by IsOneEnabled or by either counting method; it only reaches Configs, and
        /// through it Equals.
        /// </summary>
        private TechdataUseType _techdataUseType;
        public TechdataUseType TechdataUseType
        {
            get { return _techdataUseType; }
            set
            {
                Set(() => TechdataUseType, ref _techdataUseType, value);
            }
        }

        private bool _stepCutEnable;
        public bool StepCutEnable
        {
            get { return _stepCutEnable; }
            set
            {
                Set(() => StepCutEnable, ref _stepCutEnable, value);
            }
        }

        private Range<int> _stepCut = Ranges.Create(1, 5);
        public Range<int> StepCut
        {
            get { return _stepCut; }
            set
            {
                Set(() => StepCut, ref _stepCut, value);
            }
        }

        /// <summary>
        /// Every instance adds the same 25 entries in the same order, and Equals relies on that to
        /// compare by index. The Configs getter rebuilds the entries from the current property
        /// values, so later changes to those properties appear in Configs.
        /// </summary>
        public TechDataConfigs()
        {
            RefreshConfigs();
            // Runs after the entries are added; the Configs getter picks up the two switches it
            // turns on.
            SetDefault();
        }

        /// <summary>
        /// Runs only if Dispose() was not called, and passes false, the conventional signal that
        /// only unmanaged cleanup may run.
        /// </summary>
        ~TechDataConfigs()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already run, so finalization is suppressed and Dispose(false) does
            // not follow later.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does nothing here. A derived class can override it to release its own resources, with
        /// disposing telling whether the call came from Dispose() or from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        /// <summary>
        /// Subscribes the handler to each of the twelve Range objects held at the time of the call,
        /// so it hears changes made inside those ranges. The bool switches, TechdataUseType and
        /// this object's own PropertyChanged are not covered. Calling it twice with the same
        /// handler subscribes it twice.
        /// </summary>
        public void AddPropertyChangedHandler(PropertyChangedEventHandler handler)
        {
            SawBladeSpeed.PropertyChanged += handler;
            SawBladeOverhang.PropertyChanged += handler;
            SawBladeCurrent.PropertyChanged += handler;
            ForwardSpeed.PropertyChanged += handler;
            ForwardSpeed2.PropertyChanged += handler;
            PressureClamp.PropertyChanged += handler;
            PressurePress.PropertyChanged += handler;
            PressureBar.PropertyChanged += handler;
            PressureAlign1.PropertyChanged += handler;
            PressureAlign2.PropertyChanged += handler;
            ScoringSpeed.PropertyChanged += handler;
            StepCut.PropertyChanged += handler;
        }

        /// <summary>
        /// Affects only the Range objects currently held. Removing a handler that was never added
        /// leaves that event unchanged, and a handler added twice needs two calls to remove.
        /// </summary>
        public void RemovePropertyChangedHandler(PropertyChangedEventHandler handler)
        {
            SawBladeSpeed.PropertyChanged -= handler;
            SawBladeOverhang.PropertyChanged -= handler;
            SawBladeCurrent.PropertyChanged -= handler;
            ForwardSpeed.PropertyChanged -= handler;
            ForwardSpeed2.PropertyChanged -= handler;
            PressureClamp.PropertyChanged -= handler;
            PressurePress.PropertyChanged -= handler;
            PressureBar.PropertyChanged -= handler;
            PressureAlign1.PropertyChanged -= handler;
            PressureAlign2.PropertyChanged -= handler;
            ScoringSpeed.PropertyChanged -= handler;
            StepCut.PropertyChanged -= handler;
        }

        /// <summary>
        /// Writes the fields directly, bypassing Set, so no PropertyChanged is raised. It turns
        /// these two switches on and leaves every other value as it is.
        /// </summary>
        public void SetDefault()
        {
            _sawBladeEnable = true;
            _forwardSpeedEnable = true;
        }

        /// <summary>
        /// A deep copy through the XML round trip, so the clone has its own Range objects and
        /// _configs.
        /// </summary>
        public object Clone()
        {
            return CommonExtensions.CloneObject(this);
        }

        /// <summary>
        /// Typed wrapper over Clone. The as cast yields null instead of throwing if the copy is not
        /// a TechDataConfigs.
        /// </summary>
        public TechDataConfigs CloneObject()
        {
            return Clone() as TechDataConfigs;
        }

        /// <summary>
        /// Counts the five pressure switches. A new instance returns 0, since the constructor turns
        /// none of them on.
        /// </summary>
        public int NumberOfEnabledMaterialProperties()
        {
            int result = 0;
            if (_pressureClampEnable)
                result++;
            if (_pressureBarEnable)
                result++;
            if (_pressurePressEnable)
                result++;
            if (_pressureAlign1Enable)
                result++;
            if (_pressureAlign2Enable)
                result++;
            return result;
        }

        /// <summary>
        /// Counts the seven switches that are not pressure switches. A new instance returns 2, from
        /// SawBladeEnable and ForwardSpeedEnable. Together the two counts cover the same twelve
        /// switches as IsOneEnabled.
        /// </summary>
        public int NumberOfEnabledProperties()
        {
            int result = 0;
            if (_sawBladeEnable)
                result++;
            if (_forwardSpeedEnable)
                result++;
            if (_scoringSpeedEnable)
                result++;
            if (_f1Enable)
                result++;
            if (_f2Enable)
                result++;
            if (_f3Enable)
                result++;
            if (_stepCutEnable)
                result++;
            return result;
        }
        /// <summary>
        /// Compares Configs entry by entry by value (CompareTo, so a Range by its bounds) and stops
        /// at the first mismatch. Both sides hold 25 entries because the constructor builds them,
        /// so the index into t.Configs stays in range.
        /// </summary>
        public override bool Equals(object obj)
        {
            TechDataConfigs t = obj as TechDataConfigs;
            if (t == null)
                return false;
            bool result = true;
            // Each read of Configs, on both sides, rebuilds its list, so every pass of the loop
            // rebuilds both again. The entries come out the same as long as no property changes
            // during the comparison.
            for (int i = 0; i < Configs.Count; i++)
            {
                // Entries at the same index always have the same type, so bool is compared with
                // bool, the enum with the enum and Range with Range. Example: if only
                // SawBladeEnable differs, index 0 gives a nonzero result and the loop stops there
                // with false.
                result = Configs[i].CompareTo(t.Configs[i]) == 0;
                if (!result)
                    break;
            }
            return result;
        }

        /// <summary>
        /// Hashes only SawBladeSpeed's bounds. Equals also compares that entry by its bounds, so
        /// instances that compare equal give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            // With the default bounds 100 and 6000, each int hashes to its own value, giving 100 ^
            // 6000 = 5908. The hash follows SawBladeSpeed's current bounds, so it changes when
            // they change.
            return SawBladeSpeed.LowerBound.GetHashCode() ^ SawBladeSpeed.UpperBound.GetHashCode();
        }
    }
}
