/*
 * Holds the material slider calibration mass and its range for the page. Initialization composes
 * the imported workflow service, reads the gauge correction and range through notification
 * messages, then seeds the mass from the range value. While ReadOnly is true, every mass change
 * goes straight to the workflow service with the gauge correction; once toggled off, values reach
 * the service only through the calibrate command.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using GalaSoft.MvvmLight.Command;

namespace Soldetia.PC7000.WPF.CalibrateMachineSliderPage.ViewModel
{
    public class CalibrateMachineSliderPageViewModel : Shared.WPF.Lib.ViewModel.PageViewModel
    {
        /// <summary>
        /// Read once at initialization and passed along with every calibration call.
        /// </summary>
        private double _gaugeCorrection;

        private double _materialSliderCalibrateMass;
        private RangeValue<double> _rangeValue;
        /// <summary>
        /// Starts true, so mass changes are forwarded live until the toggle command flips it.
        /// </summary>
        private bool _readOnly = true;

        [Import] private IWorkFlowService WorkFlowService { get; set; }

        public ICommand CommandChangeReadOnly { get; set; }
        public ICommand CommandCalibrate { get; set; }

        public double MaterialSliderCalibrateMass
        {
            get => _materialSliderCalibrateMass;
            set
            {
                _materialSliderCalibrateMass = value;
                if (ReadOnly && WorkFlowService != null)
                    WorkFlowService.SetCalibrateMaterialSlider(value, _gaugeCorrection);
                OnPropertyChanged(nameof(MaterialSliderCalibrateMass));
            }
        }

        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly = value;
                OnPropertyChanged(nameof(ReadOnly));
            }
        }

        public RangeValue<double> RangeValue
        {
            get => _rangeValue;
            set
            {
                _rangeValue = value;
                OnPropertyChanged(nameof(RangeValue));
            }
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            // Must run before the mass is seeded below, since the setter needs WorkFlowService to
            // forward the value.
            ApplicationServices.ComposeParts(this);

            _gaugeCorrection = SendNotificationMessageAction<double>("GetGaugeCorrection");
            _rangeValue = SendNotificationMessageAction<RangeValue<double>>("GetMaterialSliderCalibrateRangeValue");

            // Goes through the property, not the field, so with ReadOnly still true the initial
            // range value is already sent to the service and bound controls are notified.
            MaterialSliderCalibrateMass = _rangeValue.Value;

            SendNotificationMessage("SetPageHeaderDetail", "");
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandChangeReadOnly = new RelayCommand(OnCommandChangeReadOnly);
            CommandCalibrate = new RelayCommand(OnCommandCalibrate);
        }

        protected override bool OnCanChanged()
        {
            // Tells the workflow service the page is changing and always returns true, so this
            // page never blocks navigation.
            if (WorkFlowService != null) WorkFlowService.PageChanged();
            return true;
        }

        private void OnCommandChangeReadOnly()
        {
            ReadOnly = !ReadOnly;
        }

        private void OnCommandCalibrate()
        {
            if (WorkFlowService != null)
                WorkFlowService.SetCalibrateMaterialSlider(MaterialSliderCalibrateMass, _gaugeCorrection);
        }
    }
}
