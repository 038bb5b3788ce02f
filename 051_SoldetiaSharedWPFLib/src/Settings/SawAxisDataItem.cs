/*
 * Holds one axis's measurement data for binding in a WPF view: an actual value in a
 * PropertyBase<double> plus five plain doubles. The doubles raise PropertyChanged through
 * MvvmLight's ObservableObject.Set, while Value is a bare wrapper whose replacement raises no
 * notification. SawAxisDataSettings keeps three of these and resets them through SetDefault.
 */
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Soldetia.Shared.Common;
using Soldetia.Shared.WPF.Lib.Configs;

namespace Soldetia.Shared.WPF.Lib.Settings
{
    public class SawAxisDataItem : ObservableObject, ISettings
    {
        private PropertyBase<double> _value = new PropertyBase<double>();
        
        private double _sawbladeWidth;
        private double _refValue;
        private double _differenceMeasure;
        private double _correctionStop;
        private double _toleranceWindow;

        /// <summary>
        /// Istwert
        /// </summary>
        public PropertyBase<double> Value
        {
            get
            {
                return _value;
            }
            // Replacing the wrapper raises no PropertyChanged, so bindings that go through Value
            // are not told about the new instance.
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Sägenscheibenbreite
        /// </summary>
        public double SawbladeWidth
        {
            get
            {
                return _sawbladeWidth;
            }
            set
            {
                // Set compares the new value with the field and raises PropertyChanged for
                // SawbladeWidth only when they differ; the lambda supplies the property name.
                this.Set(() => this.SawbladeWidth, ref _sawbladeWidth, value);
            }
        }

        /// <summary>
        /// Syteme Referenzwert
        /// </summary>
        public double RefValue
        {
            get
            {
                return _refValue;
            }
            set
            {
                this.Set(() => this.RefValue, ref _refValue, value);
            }
        }

        /// <summary>
        /// Difference Messwert
        /// </summary>
        public double DifferenceMeasure
        {
            get
            {
                return _differenceMeasure;
            }
            set
            {
                this.Set(() => this.DifferenceMeasure, ref _differenceMeasure, value);
            }
        }

        /// <summary>
        /// Korrekturwert des Stops
        /// </summary>
        public double CorrectionStop
        {
            get
            {
                return _correctionStop;
            }
            set
            {
                this.Set(() => this.CorrectionStop, ref _correctionStop, value);
            }
        }

        /// <summary>
        /// Toleranzfenster
        /// </summary>
        public double ToleranceWindow
        {
            get
            {
                return _toleranceWindow;
            }
            set
            {
                this.Set(() => this.ToleranceWindow, ref _toleranceWindow, value);
            }
        }

        public SawAxisDataItem()
        {
            SetDefault();
        }

        /// <summary>
        /// Empty, so SetDefault from the constructor or from SawAxisDataSettings leaves all six
        /// values as they are.
        /// </summary>
        public void SetDefault()
        {
           
        }
    }
}
