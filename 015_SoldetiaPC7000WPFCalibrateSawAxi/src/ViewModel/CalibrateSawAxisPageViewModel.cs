/*
 * Backs the saw-axis calibration page. It loads the saw axis configuration and the stored
 * settings, keeps an editable copy of the values for the three axes for binding, and passes them
 * to the workflow service on command. InitializeProperties composes the imports, fetches both
 * objects and copies the settings into the working copy. The two commands choose axes from a
 * bitmask parameter and act only on enabled axes. Terminate writes the working copy back into the
 * settings object and notifies the workflow service. Because the working copy and the fetched
 * settings are separate objects, edits reach the settings only at Terminate.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using SawAxis = Soldetia.PC7000.BusinessLogic.Interface.WorkFlow.SawAxisData;

namespace Soldetia.PC7000.WPF.CalibrateSawAxisPage.ViewModel
{
    public class CalibrateSawAxisPageViewModel : PageViewModel
    {
        /// <summary>
        /// ComposeParts in InitializeProperties fills this import; every use guards against null.
        /// </summary>
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        /// <summary>
        /// This is the working copy bound for editing. It is created here, so the SawAxisData
        /// property never returns null, even when fetching the settings fails.
        /// </summary>
        private readonly SawAxisDataSettings _sawAxisData = new SawAxisDataSettings();
        private SawAxisConfigs _sawAxisConfigs;
        /// <summary>
        /// Holds the settings as fetched; it is null when the request returned nothing, and then
        /// both copy blocks are skipped.
        /// </summary>
        private SawAxisDataSettings _sawAxisDataSettings;

        public SawAxisConfigs SawAxisConfigs => _sawAxisConfigs;

        public SawAxisDataSettings SawAxisDataSettings => _sawAxisDataSettings;

        public SawAxisDataSettings SawAxisData => _sawAxisData;

        public ICommand CommandSetValues { get; set; }
        public ICommand CommandCalibrate { get; set; }

        protected override void Terminate()
        {
            // Values are copied back only when both objects were fetched; if the configs are
            // missing, edits are dropped even though the settings exist.
            if(_sawAxisDataSettings != null && _sawAxisConfigs != null)
            {
                _sawAxisDataSettings.SawAxisLineal.RefValue = SawAxisData.SawAxisLineal.RefValue;
                _sawAxisDataSettings.SawAxisLineal.CorrectionStop = SawAxisData.SawAxisLineal.CorrectionStop;
                _sawAxisDataSettings.SawAxisLineal.DifferenceMeasure = SawAxisData.SawAxisLineal.DifferenceMeasure;
                _sawAxisDataSettings.SawAxisLineal.ToleranceWindow = SawAxisData.SawAxisLineal.ToleranceWindow;

                _sawAxisDataSettings.SawAxis1.RefValue = SawAxisData.SawAxis1.RefValue;
                _sawAxisDataSettings.SawAxis1.CorrectionStop = SawAxisData.SawAxis1.CorrectionStop;
                _sawAxisDataSettings.SawAxis1.DifferenceMeasure = SawAxisData.SawAxis1.DifferenceMeasure;
                _sawAxisDataSettings.SawAxis1.ToleranceWindow = SawAxisData.SawAxis1.ToleranceWindow;

                _sawAxisDataSettings.SawAxis2.RefValue = SawAxisData.SawAxis2.RefValue;
                _sawAxisDataSettings.SawAxis2.CorrectionStop = SawAxisData.SawAxis2.CorrectionStop;
                _sawAxisDataSettings.SawAxis2.DifferenceMeasure = SawAxisData.SawAxis2.DifferenceMeasure;
                _sawAxisDataSettings.SawAxis2.ToleranceWindow = SawAxisData.SawAxis2.ToleranceWindow;              
            }

            // This call runs whether or not the copy above happened.
            WorkFlowService?.PageChanged();

            base.Terminate();
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            CommandSetValues = new RelayCommand<string>(OnCommandSetValues, CanExecuteCommandSetValues);
            CommandCalibrate = new RelayCommand<string>(OnCommandCalibrate, CanExecuteCommandCalibrate);
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            // Must run before any use of WorkFlowService, because the import is filled here.
            ApplicationServices.ComposeParts(this);

            // The string keys select what is requested; a null result for either one skips the
            // copy below and the write-back in Terminate.
            _sawAxisConfigs = SendNotificationMessageAction<SawAxisConfigs>("GetSawAxisData");
            _sawAxisDataSettings = SendNotificationMessageAction<SawAxisDataSettings>("GetSawAxisDataSettings");

            if (_sawAxisDataSettings != null && _sawAxisConfigs != null)
            {
                SawAxisData.SawAxisLineal.RefValue = _sawAxisDataSettings.SawAxisLineal.RefValue;
                SawAxisData.SawAxisLineal.CorrectionStop = _sawAxisDataSettings.SawAxisLineal.CorrectionStop;
                SawAxisData.SawAxisLineal.DifferenceMeasure = _sawAxisDataSettings.SawAxisLineal.DifferenceMeasure;
                SawAxisData.SawAxisLineal.ToleranceWindow = _sawAxisDataSettings.SawAxisLineal.ToleranceWindow;

                SawAxisData.SawAxis1.RefValue = _sawAxisDataSettings.SawAxis1.RefValue;
                SawAxisData.SawAxis1.CorrectionStop = _sawAxisDataSettings.SawAxis1.CorrectionStop;
                SawAxisData.SawAxis1.DifferenceMeasure = _sawAxisDataSettings.SawAxis1.DifferenceMeasure;
                SawAxisData.SawAxis1.ToleranceWindow = _sawAxisDataSettings.SawAxis1.ToleranceWindow;

                SawAxisData.SawAxis2.RefValue = _sawAxisDataSettings.SawAxis2.RefValue;
                SawAxisData.SawAxis2.CorrectionStop = _sawAxisDataSettings.SawAxis2.CorrectionStop;
                SawAxisData.SawAxis2.DifferenceMeasure = _sawAxisDataSettings.SawAxis2.DifferenceMeasure;
                SawAxisData.SawAxis2.ToleranceWindow = _sawAxisDataSettings.SawAxis2.ToleranceWindow;
            }

            // Sends empty detail text under the SetPageHeaderDetail notification.
            Messenger.Default.Send(new NotificationMessage<string>("", "SetPageHeaderDetail"));
        }

        /// <summary>
        /// The parameter is a bitmask of axes: 1 is the lineal axis, 2 is axis 1 and 4 is axis 2.
        /// For "5", both 5&amp;1 and 5&amp;4 match, so the lineal axis and axis 2 are sent if they
        /// are enabled. "7" selects all three, and a non-numeric string leaves index at 0, so
        /// nothing is sent. Items must hold at least three entries, in axis order.
        /// </summary>
        private void OnCommandSetValues(string i)
        {
            int index = 0;
            int.TryParse(i, out index);

            if (WorkFlowService != null && _sawAxisConfigs != null)
            {
                // Arguments go in the order reference, difference, correction stop, tolerance,
                // which differs from the property order used in the copy blocks.
                if (_sawAxisConfigs.Items[0].Enable && (index & 1) == 1)
                    WorkFlowService.SetSawAxisParameter(SawAxis.SawAxisLineal,
                                                        SawAxisData.SawAxisLineal.RefValue,
                                                        SawAxisData.SawAxisLineal.DifferenceMeasure, 
                                                        SawAxisData.SawAxisLineal.CorrectionStop, 
                                                        SawAxisData.SawAxisLineal.ToleranceWindow);

                if (_sawAxisConfigs.Items[1].Enable && (index & 2) == 2)
                    WorkFlowService.SetSawAxisParameter(SawAxis.SawAxis1,
                                                        SawAxisData.SawAxis1.RefValue, 
                                                        SawAxisData.SawAxis1.DifferenceMeasure, 
                                                        SawAxisData.SawAxis1.CorrectionStop, 
                                                        SawAxisData.SawAxis1.ToleranceWindow);

                if (_sawAxisConfigs.Items[2].Enable && (index & 4) == 4)
                    WorkFlowService.SetSawAxisParameter(SawAxis.SawAxis2,
                                                        SawAxisData.SawAxis2.RefValue, 
                                                        SawAxisData.SawAxis2.DifferenceMeasure, 
                                                        SawAxisData.SawAxis2.CorrectionStop, 
                                                        SawAxisData.SawAxis2.ToleranceWindow);
            }
        }

        /// <summary>
        /// Always enabled; the handler does the filtering through the mask and the Enable flag of
        /// each axis.
        /// </summary>
        private bool CanExecuteCommandSetValues(string index)
        {
            return true;
        }

        /// <summary>
        /// Uses the same mask and Enable checks as OnCommandSetValues, but only starts the
        /// reference run for each selected axis and sends no parameter values.
        /// </summary>
        private void OnCommandCalibrate(string i)
        {
            int index = 0;
            int.TryParse(i, out index);

            if (WorkFlowService != null && _sawAxisConfigs != null)
            {
                if (_sawAxisConfigs.Items[0].Enable && (index & 1) == 1)
                    WorkFlowService.SetSawAxisReferenceStart(SawAxis.SawAxisLineal);

                if (_sawAxisConfigs.Items[1].Enable && (index & 2) == 2)
                    WorkFlowService.SetSawAxisReferenceStart(SawAxis.SawAxis1);

                if (_sawAxisConfigs.Items[2].Enable && (index & 4) == 4)
                    WorkFlowService.SetSawAxisReferenceStart(SawAxis.SawAxis2);
            }
        }

        /// <summary>
        /// Always true, like CanExecuteCommandSetValues.
        /// </summary>
        private bool CanExecuteCommandCalibrate(string index)
        {
            return true;
        }
    }
}
