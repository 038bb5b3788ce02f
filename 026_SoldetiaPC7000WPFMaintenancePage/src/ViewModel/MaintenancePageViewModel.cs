/*
 * View model for the maintenance page: on initialization it fetches the maintenance data
 * collection through a notification message and watches its validation errors, and on termination
 * it stops watching and sends the collection back. Error changes become output messages keyed by
 * the property's enum value, and the maintenance command marks an item as maintained now.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace Soldetia.PC7000.WPF.MaintenancePage.ViewModel
{
    public class MaintenancePageViewModel : PageViewModel
    {
        private MaintenanceDataCollection _data = new MaintenanceDataCollection();
        private readonly TimeUnits _timeUnits = new TimeUnits();

        #region Attributes

        public MaintenanceDataCollection Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public TimeUnits TimeUnits
        {
            get { return _timeUnits; }
        }

        #endregion

        protected override void Terminate()
        {
            if (Data != null)
            {
                // Unsubscribing before the data is handed back stops the collection from calling
                // into this view model after termination.
                Data.ErrorsChanged -= OnErrorsChanged;
            }
            SendNotificationMessage("SetMaintenanceData", Data);

            base.Terminate();
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            ApplicationServices.ComposeParts(this);

            // Replaces the collection created at field initialization with whatever the message
            // returns, which may be null, hence the null checks here and in Terminate.
            _data = SendNotificationMessageAction<MaintenanceDataCollection>("GetMaintenanceData");

            if (Data != null)
            {
                Data.ErrorsChanged += OnErrorsChanged;
            }

            SendNotificationMessage("SetPageHeaderDetail", "");
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            MaintenanceCommand = new RelayCommand<MaintenanceData>(OnMaintenanceCommand, canExecuteMaintenanceCommand);
        }

        private void OnErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            var errors = Data.GetErrors(e.PropertyName);

            try
            {
                // An InvalidOperationException raised in this block, such as for a property name
                // that does not map to the enum, is only logged, and no message is sent.
                var propertyNameType = EnumUtil.GetEnumValue<MaintenancePropertyName>(e.PropertyName);
                var data = Data.GetData(propertyNameType);
                if (data != null)
                {
                    // The enum value serves as the message id, so setting and resetting for the
                    // same property address the same message.
                    var msg = new OutputMessage((int) propertyNameType, data.Description);
                    // A null errors result clears that property's output message; any other result
                    // sets it.
                    SendNotificationMessage(errors == null ? "ResetOutputMessage" : "SetOutputMessage", msg);
                }
            }
            catch (InvalidOperationException)
            {
                Loggers.GetLoggerFor(typeof (MaintenancePageViewModel)).Debug.Write("GetEnumValue: <{0}> not valid".FormatWith(e.PropertyName));
            }
        }

        public ICommand MaintenanceCommand { get; set; }

        private void OnMaintenanceCommand(MaintenanceData data)
        {
            // Stamps local time, not UTC.
            data.LastMaintenance = DateTime.Now;
            data.NextMaintenance = 0.0;
        }

        private bool canExecuteMaintenanceCommand(MaintenanceData data)
        {
            // The command is always enabled.
            return true;
        }
    }
}
