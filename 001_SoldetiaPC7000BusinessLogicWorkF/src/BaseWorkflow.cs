/*
 * Runs a PLC-driven cutting workflow through an ICommunicationService and is the shared base for
 * the concrete workflows. The constructor subscribes to the service's property updates and asks it
 * to push the current value. An event handler copies each PLC variable into a protected property,
 * and the workflow thread busy-polls those properties while waiting for the machine. WriteValues
 * sends commands to the PLC and echoes them to the UI output. NotifyUiFromWorkflow hands an item
 * to the UI and blocks on a shared AutoResetEvent until the UI signals or the timeout passes.
 * StopCurrentWorkflow clears the running flag so every wait loop exits, and Dispose unsubscribes
 * from the service.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.DynProperty;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.BusinessLogic.WorkFlow
{
	/// <summary>
	/// State is written by the service's event handler and read by the workflow thread, so most
	/// flags are read in polling loops rather than awaited.
	/// </summary>
	public abstract class BaseWorkflow : IWorkflow
	{
		#region Fields

		readonly ICommunicationService  _communicationService       = null;
		/// <summary>
		/// Exists only when a service was given; NotifyUiFromWorkflow places it in each item's Sync
		/// and waits on it. Because it auto-resets, each Set releases exactly one wait.
		/// </summary>
		EventWaitHandle                 _wh                         = null;

        /// <summary>
        /// Volatile because StopCurrentWorkflow can run on the event thread (Emergency) while the
        /// wait loops on the workflow thread keep re-reading it.
        /// </summary>
        protected volatile bool         CurrentWorkflowRunning      = false;

        /// <summary>
        /// Holds eight zero bytes until the PLC sends DeviceMessage, which replaces the whole
        /// array.
        /// </summary>
        private byte[]                  _deviceMessage              = new byte[8];

		#endregion

		#region Constructor

		protected BaseWorkflow(ICommunicationService communicationService)
		{
			// In these files only the constructor sets this true, so an instance that has been
			// stopped stays stopped.
			this.CurrentWorkflowRunning = true;
			this._communicationService = communicationService;
			if (this._communicationService != null)
			{
				this._wh = new AutoResetEvent(false);
				// Subscribing before the read lets the value that ReadAndUpdateObservers pushes
				// reach OnUpdatePropertyChanged and fill CurrentValue.
				this._communicationService.UpdatePropertyEvent += OnUpdatePropertyChanged;
			    // Query initial value and updated all observers
                this._communicationService.ReadAndUpdateObservers(new[]{ PviBaseVars.CurrentValue }, false);
			}
		}

		#endregion

		#region Interface implementation IWorkflow

        /// <summary>
        /// Subclasses call this first and then set their page and send their start command.
        /// </summary>
        public virtual void Start(BaseWorkflowCommand cmd)
        {
            this.CuttingHeightEnabled = cmd.CuttingHeightEnable;
            this.SawbladeOverhang = cmd.SawbladeOverhang;
        }

        public abstract void Stop();
		public abstract void Do();
		public abstract void End();

		#endregion

		#region IDisposable Pattern

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// The flag is not used. A repeated call is harmless: removing the handler again does
		/// nothing, and _wh is already null.
		/// </summary>
		public virtual void Dispose(bool dispose)
		{
			if (this._communicationService != null)
			{
				this._communicationService.UpdatePropertyEvent -= OnUpdatePropertyChanged;
				if (this._wh != null)
				{
					this._wh.Dispose();
					this._wh = null;
				}
			}
		}

		#endregion

		#region Properties

		protected ICommunicationService CommunicationService
		{
			get { return this._communicationService; }
		}

        protected uint CurrentPage
        {
            get;
            set;
        }

        protected bool CuttingHeightEnabled
        {
            get;
            set;
        }

        protected double SawbladeOverhang
        {
            get;
            set;
        }

        protected double Timeout
        {
            get;
            set;
        }

		protected bool CuttingFinished
		{
			get;
			set;
		}

		protected bool CuttingActive
		{
		    get;
		    private set;
		}

		protected bool StartCuttingActive
		{
			get;
			set;
		}

        protected double CurrentValue
        {
            get;
            private set;
        }

        protected double CurrentValueMinimum
        {
            get;
            private set;
        }

        protected double CurrentValueMaximum
        {
            get;
            private set;
        }

        protected double PressureBarHeight
        {
            get;
            private set;
        }

        protected bool RemainderCutActive
        {
            get;
            set;
        }

        protected int DigitsPerResolution
        {
            get;
            set;
        }

        protected bool WithoutBeth
        {
            get;
            set;
        }

		protected bool StopButtonPushedFromPLC
        {
            get;
            set;
        }

		public byte[] DeviceMessage
		{
			get { return _deviceMessage; }
			set { _deviceMessage = value; }
		}

		#endregion

		#region Automation Engine Events

		/// <summary>
		/// Runs on the thread that raises UpdatePropertyEvent. It matches the sender against known
		/// PLC variables and unboxes Val to the type each one carries, so a value of another type
		/// throws InvalidCastException. Keys it does not know are ignored.
		/// </summary>
		private void OnUpdatePropertyChanged(object sender, EventArgs e)
		{
			PviBaseDefinition key = sender as PviBaseDefinition;
			IProperty value = DataEventArgs<IProperty>.GetData(e);

			// An Emergency value of false matches none of the later branches and is ignored.
			if (key == PviBaseVars.Emergency && (bool)(value.Val))
			{
                StopCurrentWorkflow(Page.Empty);
			}
			else if (key == PviBaseVars.RemainderCut)
			{
				// Only true is stored here; the workflows' Do loops clear the flag after they
				// break on it.
				if ((bool)(value.Val))
				{
					RemainderCutActive = (bool)(value.Val);
	                Loggers.GetLoggerFor(typeof(BaseWorkflow)).Info.Write("{0}: {1}".FormatWith(key.ToString(), RemainderCutActive));
				}
			}
			else if (key == PviBaseVars.StartCutting)
			{
				StartCuttingActive = (bool)(value.Val);
			    Loggers.GetLoggerFor(typeof(BaseWorkflow)).Info.Write("{0}: {1}".FormatWith(key.ToString(), StartCuttingActive));
			}
			else if (key == PviBaseVars.CuttingFinished)
			{
				CuttingFinished = (bool)(value.Val);
			    Loggers.GetLoggerFor(typeof(BaseWorkflow)).Info.Write("{0}: {1}".FormatWith(key.ToString(), CuttingFinished));
				// The hook runs on the event thread after the flag is updated.
				OnCuttingFinishedChanged();
			}
			else if (key == PviBaseVars.CuttingActive)
			{
				CuttingActive = (bool)(value.Val);
                Loggers.GetLoggerFor(typeof(BaseWorkflow)).Info.Write("{0}: {1}".FormatWith(key.ToString(), CuttingActive));
			}
			else if (key == PviBaseVars.CurrentValue)
			{
				CurrentValue = (double)(value.Val);
			}
			else if (key == PviBaseVars.CurrentValueMinimum)
			{
                CurrentValueMinimum = (double)(value.Val);
			}
			else if (key == PviBaseVars.CurrentValueMaximum)
			{
                CurrentValueMaximum = (double)(value.Val);
			}
            else if (key == PviBaseVars.PressureBarHeight)
            {
                PressureBarHeight = (double)(value.Val);
            }
			else if (key == PviBaseVars.DeviceMessage)
			{
				DeviceMessage = (byte[])(value.Val);
			}
			else if (key == PviBaseVars.DigitsPerResolution)
			{
				// The value arrives as a boxed double, so it is unboxed first and then truncated,
				// for example 2.9 becomes 2.
				DigitsPerResolution = (int)(double)(value.Val);
			}
			else if (key == PviBaseVars.WithoutBeth)
			{
				WithoutBeth = (bool)(value.Val);
			}
			else if (key == PviBaseVars.StopButtonPushedFromPLC)
			{
                StopButtonPushedFromPLC = (bool)(value.Val);
			}
		}
			
        protected virtual void OnCuttingFinishedChanged()
        {
        }

		#endregion

		#region Communication Event support

		/// <summary>
		/// When async, the send is posted through the UI dispatcher, or run at once if already on
		/// the UI thread; otherwise it is sent on the caller's thread.
		/// </summary>
		protected virtual void SendOutputMessage(string msg, bool async = false)
		{
			if (async)
			{
				DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send<NotificationMessage<string>>(new NotificationMessage<string>(this, msg, "SetOutputMessage")));
			}
			else
			{
                Messenger.Default.Send<NotificationMessage<string>>(new NotificationMessage<string>(this, msg, "SetOutputMessage"));
			}
		}

        /// <summary>
        /// The async path blocks the workflow thread for up to WaitTimeout ms. Execution continues
        /// the same way whether the UI signals Sync or the time runs out; only the log text
        /// differs. The synchronous path only sends the item and does not wait.
        /// </summary>
        protected virtual void NotifyUiFromWorkflow(BaseItem item, string notification, bool async = true)
		{
			if (async)
			{
                item.Sync = this._wh;
			    SendOutputMessage("{0}: {1}".FormatWith(notification, item.CutMode), true);
			    Loggers.GetLoggerFor(typeof(BaseWorkflow)).Info.Write("{0}: {1}".FormatWith(notification, item.CutMode));
				DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send<NotificationMessage<BaseItem>>(new NotificationMessage<BaseItem>(this, item, notification)));
				SendOutputMessage("Wait timeout:{0}ms - {1}".FormatWith(this._communicationService.WaitTimeout, item.CutMode), true);
			    Loggers.GetLoggerFor(typeof(BaseWorkflow)).Info.Write("Wait timeout:{0}ms - {1}".FormatWith(this._communicationService.WaitTimeout, item.CutMode));
				if (this._wh.WaitOne(this._communicationService.WaitTimeout))
				{
				    SendOutputMessage("{0}: {1}".FormatWith("WaitOne signaled from UI", item.CutMode), true);
				    Loggers.GetLoggerFor(typeof(BaseWorkflow)).Info.Write("{0}: {1}".FormatWith("WaitOne signaled from UI", item.CutMode));
				}
				else
				{
				    SendOutputMessage("WaitOne timeout: {0} reached - {1}".FormatWith(this._communicationService.WaitTimeout, item.CutMode), true);
				    Loggers.GetLoggerFor(typeof(BaseWorkflow)).Info.Write("WaitOne timeout: {0} reached - {1}".FormatWith(this._communicationService.WaitTimeout, item.CutMode));
				}
                
			}
			else
			{
			    Messenger.Default.Send<NotificationMessage<BaseItem>>(new NotificationMessage<BaseItem>(this, item, notification));
			}
		}

		#endregion

		#region Logic support

        /// <summary>
        /// Does nothing without a service. The output line shows every argument, including the
        /// defaults.
        /// </summary>
        public void WriteValues(uint page, uint command, double value, double value1 = 0, double value2 = 0, double value3 = 0, double value4 = 0, double value5 = 0, string value6 = null)
        {
			if (this._communicationService != null)
			{
                SendOutputMessage("Page:{0,3} Command:{1,3} [0]:{2,3} [1]:{3,3} [2]:{4,3} [3]:{5,3} [4]:{6,3} [5]:{7,3} [6]:{8}".FormatWith(page, command, value, value1, value2, value3, value4, value5, value6), true);
				this._communicationService.WriteValues(page, command, value, value1, value2, value3, value4, value5, value6);
			}
        }

		/// <summary>
		/// The flag is cleared before the write so any wait loop ends on its next check. Command 1
		/// with value -1 then goes to the given page.
		/// </summary>
		public void StopCurrentWorkflow(uint page)
		{
			this.CurrentWorkflowRunning = false;
			this.WriteValues(page, 1, -1, 0);
		}

        /// <summary>
        /// Spins without sleeping. Each CuttingFinished pulse sends (page, cmd, value) once and
        /// clears the flag, and the loop keeps going unless RemainderCutActive is set.
        /// StartCuttingActive ends the loop and is acknowledged. It returns true only when the
        /// workflow was stopped, so false means a normal finish.
        /// </summary>
        protected virtual bool WaitForCuttingFinished(uint page, uint cmd, double value, bool lastItem = false, bool tensionfree = false, bool wasteRemainder = false, BaseItem element = null)
		{
			bool end = false;

		    SendOutputMessage("Pre WaitForCuttingFinished in Page: {0,3} Command: {1,3} [0]: {2,3}".FormatWith(page, cmd, value), true);
			while (!end && this.CurrentWorkflowRunning)
			{
				if (!this.CurrentWorkflowRunning)
				{
				    SendOutputMessage("Stop current workflow in Page: {0,3} Command: {1,3} [0]: {2,3}".FormatWith(page, cmd, value), true);
				}
				if (this.CuttingFinished)
				{
					this.WriteValues(page, cmd, value);
					this.CuttingFinished = false;
					if (this.RemainderCutActive)
					{
					    end = true;
					    SendOutputMessage("Remainder cut seen in WaitForCuttingFinished leave wait loop in Page: {0,3} Command: {1,3} [0]: {2,3}".FormatWith(page, cmd, value), true);
                        AckStartCuttingActice(page);
					}
				}
				else if (this.StartCuttingActive)
				{
				    end = true;
		            AckStartCuttingActice(page);
				}
			}
	        SendOutputMessage("Post WaitForCuttingFinished in Page: {0,3} Command: {1,3} [0]: {2,3}".FormatWith(page, cmd, value), true);
			return (!this.CurrentWorkflowRunning);
		}

        /// <summary>
        /// Command 17 with -1 is also the start command the subclasses send; the local flag is
        /// cleared so the next wait does not see a stale StartCutting.
        /// </summary>
        protected virtual void AckStartCuttingActice(uint page)
        {
            this.WriteValues(page, 17, -1);
            this.StartCuttingActive = false;
        }

		#endregion
	}
}
