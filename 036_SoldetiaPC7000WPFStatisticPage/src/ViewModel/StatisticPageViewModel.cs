/*
 * Backs the statistic page with a StatisticDataCollection passed through messenger notifications:
 * it is fetched with GetStatisticData on initialization and handed back with SetStatisticData on
 * termination. While it is attached, validation error changes on the collection become output
 * messages that are set or reset. The statistic command resets one row locally and through the
 * imported workflow service.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

namespace Soldetia.PC7000.WPF.StatisticPage.ViewModel
{
	/// <summary>
	/// This class contains properties that the main View can data bind to.
	/// </summary>
	public class StatisticPageViewModel : PageViewModel
	{
		#region Attribute

		private StatisticDataCollection _data = new StatisticDataCollection();
		private readonly MeasureUnits _measureUnits = new MeasureUnits();
		private readonly TimeUnits _timeUnits = new TimeUnits();

		[Import]
		private IWorkFlowService WorkFlowService { get; set; }

		#endregion Attribute

		#region Properties

		public StatisticDataCollection Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public MeasureUnits MeasureUnits
		{
			get { return _measureUnits; }
		}

		public TimeUnits TimeUnits
		{
			get { return _timeUnits; }
		}

		#endregion Properties

		/// <summary>
		/// Override this Method for detaching the Notification-Errors
		/// </summary>
		protected override void Terminate()
		{
			if (Data != null)
			{
        // Detached before the collection is handed back, so later error changes on it no longer
        // reach this terminated view model.
        Data.ErrorsChanged -= OnErrorsChanged;
      }

			SendNotificationMessage("SetStatisticData", _data);

			base.Terminate();
		}

		/// <summary>
		/// Initialize the Properties of this ViewModel
		/// </summary>
		protected override void InitializeProperties()
		{
			// Da²s ist wichtig; bitte NICHT löschen
			base.InitializeProperties();

			// Fills the imported WorkFlowService; without it, OnStatisticCommand would call
			// through a null property.
			ApplicationServices.ComposeParts(this);

			// Replaces the empty collection created by the field initializer; if the message
			// yields null, Data stays null and no handler is attached.
			_data = SendNotificationMessageAction<StatisticDataCollection>("GetStatisticData");
			if (Data != null)
			{
        Data.ErrorsChanged += OnErrorsChanged;
      }

			SendNotificationMessage("SetPageHeaderDetail", string.Empty);
		}

		private void OnErrorsChanged(object sender, DataErrorsChangedEventArgs e)
		{
			var errors = Data.GetErrors(e.PropertyName);

			try
			{
				var prop = EnumUtil.GetEnumValue<StatisticPropertyName>(e.PropertyName);
				var d = Data.GetData(prop);

				// The message id is the enum's integer value plus 20, so a property with value 2
				// gives id 22; the row's Description becomes the message text.
				var om = new OutputMessage((int) prop + 20, d.Description);

				// Null errors mean the property became valid, so its message is withdrawn; any
				// non-null result, even an empty one, sets it.
				if (errors == null)
				{
					SendNotificationMessage("ResetOutputMessage", om);
				}
				else
				{
					SendNotificationMessage("SetOutputMessage", om);
				}
			}
			catch (InvalidOperationException)
			{
				// Names that GetEnumValue rejects are only logged at debug level, and no output
				// message is sent.
				var msg = "GetEnumValue: <{0}> not valid".FormatWith(e.PropertyName);
				var logger = Loggers.GetLoggerFor(typeof (StatisticPageViewModel));
				logger.Debug.Write(msg);
			}
		}

		#region Commands

		protected override void InitializeCommands()
		{
			base.InitializeCommands();
			// canExecuteStatisticCommand always returns true, so the command is enabled for every
			// row.
			StatisticCommand = new RelayCommand<StatisticData>(OnStatisticCommand, canExecuteStatisticCommand);
		}

		public ICommand StatisticCommand { get; set; }

		private void OnStatisticCommand(StatisticData data)
		{
			// The local row is reset at once; the stored value and the machine's counter are reset
			// only if Description parses as a StatisticPropertyName.
			data.LastReset = DateTime.Now;
			data.ActualMeasure = 0;
			try
			{
				var prop = EnumUtil.GetEnumValue<StatisticPropertyName>(data.Description);
				SendNotificationMessage("ResetStatisticData", prop);
				WorkFlowService.ResetStatistics((int)prop);
			}
			catch (InvalidOperationException)
			{
				var msg = "GetEnumValue: <{0}> not valid".FormatWith(data.Description);
				var logger = Loggers.GetLoggerFor(typeof (StatisticPageViewModel));
				logger.Debug.Write(msg);
			}
		}

		private bool canExecuteStatisticCommand(StatisticData data)
		{
			return true;
		}

		#endregion Commands
	}
} // namespace
