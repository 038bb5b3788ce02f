/*
 * Holds editable sawblade overhang calibration values in a maintenance settings object that is
 * fetched from and sent back to a central owner over the MVVM Light messenger. During property
 * initialization it composes MEF imports, requests the settings and the cutting height controller
 * flag, and clears the page header detail. Two relay commands pass either the switch-over values
 * or the calibration mass to the workflow service. On termination the edited settings are sent
 * back and the workflow service is told the page changed.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace Soldetia.PC7000.WPF.CalibrateSawbladeOverhangPage.ViewModel
{
    public class CalibrateSawbladeOverhangPageViewModel : PageViewModel
    {
        #region Fields

        /// <summary>
        /// Set by ApplicationServices.ComposeParts in InitializeProperties, and every use checks it
        /// for null.
        /// </summary>
        [Import]
        private IWorkFlowService WorkFlowService { get; set; }

        /// <summary>
        /// Used until a reply to GetMaintenanceSettings replaces it, and the numeric properties
        /// read and write straight through to whichever object is held.
        /// </summary>
        private Soldetia.Shared.WPF.Lib.Settings.MaintenanceSettings _settings = new Soldetia.Shared.WPF.Lib.Settings.MaintenanceSettings();

        private string _defaultText;

        private bool _cuttingHeightController;

        #endregion

        #region Properties

        public string DefaultText
        {
            get
            {
                return _defaultText;
            }
            set
            {
                _defaultText = value;
                OnPropertyChanged(nameof(DefaultText));
            }
        }

        /// <summary>
        /// Reads and writes the settings object directly, which is the same pattern that backs
        /// SwitchOverNut, PreSwitchOver and SawOverhangCalibrateMass.
        /// </summary>
        public double SwitchOver
        {
            get
            {
                return _settings.SwitchOver;
            }

            set
            {
                _settings.SwitchOver = value;
                OnPropertyChanged(nameof(SwitchOver));
            }
        }

        public double SwitchOverNut
        {
            get
            {
                return _settings.SwitchOverNut;
            }

            set
            {
                _settings.SwitchOverNut = value;
                OnPropertyChanged(nameof(SwitchOverNut));
            }
        }

        public double PreSwitchOver
        {
            get
            {
                return _settings.PreSwitchOver;
            }

            set
            {
                _settings.PreSwitchOver = value;
                OnPropertyChanged(nameof(PreSwitchOver));
            }
        }

        public double SawOverhangCalibrateMass
        {
            get
            {
                return _settings.SawOverhangCalibrateMass;
            }

            set
            {
                _settings.SawOverhangCalibrateMass = value;
                OnPropertyChanged(nameof(SawOverhangCalibrateMass));
            }
        }

        public bool CuttingHeightController
        {
            get
            {
                return _cuttingHeightController;
            }

            set
            {
                if (_cuttingHeightController.Equals(value))
                {
                    return;
                }

                _cuttingHeightController = value;
            }
        }

        #endregion

        #region Commands

        public ICommand CommandCalibrateSwitchValues { get; set; }

        public ICommand CommandCalibrateMass { get; set; }

        #endregion

        #region Methods

        protected override void Terminate()
        {
            // zentrale Einstellungen setzen
            Messenger.Default.Send(new NotificationMessage<Soldetia.Shared.WPF.Lib.Settings.MaintenanceSettings>(
                content: _settings,
                notification: "SetMaintenanceSettings"));

            // The settings are published before PageChanged, so the central copy already holds the
            // edited values when the workflow reacts.
            if (WorkFlowService != null)
            {
                WorkFlowService.PageChanged();
            }

            base.Terminate();
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            // Both CanExecute delegates return true, so the commands are always enabled.
            CommandCalibrateSwitchValues = new RelayCommand(OnCommandCalibrateSwitchValues, CanExecuteCommandCalibrateSwitchValues);
            CommandCalibrateMass = new RelayCommand(OnCommandCalibrateMass, CanExecuteCommandCalibrateMass);
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            // Composes the MEF imports so that WorkFlowService is set before either command can
            // use it.
            ApplicationServices.ComposeParts(this);

            DefaultText = "0,00";

            // zentrale Einstellungen holen
            Messenger.Default.Send(new NotificationMessageAction<Soldetia.Shared.WPF.Lib.Settings.MaintenanceSettings>("GetMaintenanceSettings", value =>
            {
                // Runs only if a recipient executes the callback, and swaps in the settings object
                // that recipient supplied, so later property edits go to that object.
                _settings = value;
            }));

            Messenger.Default.Send(new NotificationMessageAction<bool>(
                notification: "GetCuttingHeightController",
                callback: cuttingHeightController =>
                {
                    // Writes the field directly rather than through the property setter.
                    _cuttingHeightController = cuttingHeightController;
                }));

            // Set page header detail
            Messenger.Default.Send(new NotificationMessage<string>(
                content: string.Empty,
                notification: "SetPageHeaderDetail"));
        }

        /// <summary>
        /// Sends the three switch-over values in this order, and does nothing when WorkFlowService
        /// is null.
        /// </summary>
        private void OnCommandCalibrateSwitchValues() => WorkFlowService?.SetCalibrateSwitchValues(SwitchOver, SwitchOverNut, PreSwitchOver);

        private bool CanExecuteCommandCalibrateSwitchValues() => true;

        /// <summary>
        /// Passes the current calibration mass, read from the settings object, to the workflow
        /// service if one was imported.
        /// </summary>
        private void OnCommandCalibrateMass() => WorkFlowService?.SetCalibrateMass(SawOverhangCalibrateMass);

        private bool CanExecuteCommandCalibrateMass() => true;

        #endregion
    }
}
