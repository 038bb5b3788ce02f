namespace Soldetia.PC7000.BusinessLogic.WorkFlow
{
    using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
    using Soldetia.PC7000.Driver.Interface;
    using Soldetia.PC7000.Driver.Interface.Definitions;
    using Soldetia.Shared.Common.Extensions;

    /// <summary>
    /// Implementation of the StripeCuttingWorkflow
    /// </summary>
    public class StripeCuttingWorkflow : BaseWorkflow
    {
        /// <summary>
        /// Current StripeCuttingWorkflow CMD object
        /// </summary>
        private StripeCuttingWorkflowCommand _cmd;

        /// <summary>
        /// Current element of the stripe sequence which is seted by the addon
        /// </summary>
        private BaseItem _element;


        /// <summary>
        /// Initializes a new instance of the <see cref="StripeCuttingWorkflow" /> class.
        /// </summary>
        /// <param name="communicationService">The Communication Service.</param>
        public StripeCuttingWorkflow(ICommunicationService communicationService): base(communicationService)
        {
        }

        /// <summary>
        /// Start with an new command
        /// </summary>
        /// <param name="cmd">Base command</param>
        public override void Start(BaseWorkflowCommand cmd)
        {
            base.Start(cmd);
            this._cmd = cmd as StripeCuttingWorkflowCommand;
            // A command of another type leaves _cmd null, and Do then returns at once.
            if (this._cmd == null)
            {
                return;
            }
                      
            WriteValues(Page.StripeProgram, 17, -1); // Ack StartCutting;
            this.RemainderCutActive = false;
        }

        /// <summary>
        /// Stop the wf
        /// </summary>
        public override void Stop()
        {
            StopCurrentWorkflow(Page.StripeProgram);
        }

        /// <summary>
        /// Do the work
        /// </summary>
        public override void Do()
        {
            if (this._cmd == null || this._cmd.Items == null)
            {
                return;
            }
            
            // cValue carries the measured position; after an auto-measure item it restarts from
            // the position the controller reported.
            double cValue = this.CurrentValue;
            bool breakwhile = false;
            BaseItem element = null;

            for (int i = this._cmd.StartIndex; i < this._cmd.Items.Count; i++)
            {
                element = this._cmd.Items[i];
                this._element = element;
                // A RootItem after the start index begins a new sequence, so the loop stops and
                // the item is shown as started.
                if (element is RootItem && i > this._cmd.StartIndex)
                {
                    element.CutMode = CutMode.Started; //Set AppState
                    this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
                    breakwhile = true;
                }
                else if (element is AbsoluteItem || element is AbsoluteCalculationItem)
                {
                    ////Schnitt nach der Messung
                    cValue = this.DoAbsoluteItem(element, out breakwhile);
                }
                else if (element is AutoMeasureItem)
                {
                    ////Schnitt vor der Messung
                    cValue = this.DoAutoMeasureItem(element, out breakwhile);
                }
                else if (element is CutItem)
                {
                    ////Schnitt vor der Messung
                    cValue = this.DoCutItem(element, cValue, out breakwhile);
                }

                if (breakwhile)
                {
                    break;
                }
            }

            // The Count > 0 test is covered by Count > 1, so with a single item the first item is
            // not marked Started again.
            if (!breakwhile && this._cmd.Items.Count > 0 && this._cmd.Items.Count > 1)
            {
                element = this._cmd.Items[0];
                element.CutMode = CutMode.Started; //Set appState
                this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }

            // The item processed last, or the first item after a full pass, ends in DoneAndNext.
            if (element != null)
            {
                element.CutMode = CutMode.DoneAndNext; //Set appState
                this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }
        }

        /// <summary>
        /// The workflow has send a EOD message
        /// </summary>
        public override void End()
        {
            if (this.CurrentWorkflowRunning)
            {
                // Atmo ends with signal 3 and every other end type with 103; nothing is sent after
                // a stop.
                int page = this._cmd.EndType == EndType.Atmo ? 3 : 103;
                WriteValues(Page.StripeProgram, (uint)page, -1);
            }
        }

        /// <summary>
        /// Absolut position cutting
        /// </summary>
        /// <param name="element">Current Aboslute Item</param>
        /// <returns>the current value</returns>
        private double DoAbsoluteItem(BaseItem element, out bool end)
        {
            // Absolute items send their own length as the cut distance and return it as the new
            // position.
            WriteValues(Page.StripeProgram, StripeProgrammingCommands.MaterialSlideSetPoint, element.Length, 1); // Schnittdistanz
            element.CutMode = CutMode.Started; //Set AppState
            this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);

            end = this.WaitForCuttingFinished(Page.StripeProgram, StripeProgrammingCommands.CutFinishedSeen, -1);
            if (!end)
            {
                element.CutMode = CutMode.Done; //Set appState
                this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }

            return element.Length;
        }

        /// <summary>
        /// Auto measure cutting
        /// </summary>
        /// <param name="element">Current AutoMeasure Item</param>
        /// <returns>the current value</returns>
        private double DoAutoMeasureItem(BaseItem element, out bool end)
        {
            // The controller measures the position itself, so no distance is sent.
            WriteValues(Page.StripeProgram, 101, 1); // Mgrld
            element.CutMode = CutMode.Started; //Set AppState
            this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);

            end = this.WaitForCuttingFinished(Page.StripeProgram, StripeProgrammingCommands.CutFinishedSeen, -1);
            if (!end)
            {
                element.CutMode = CutMode.Done; //Set appState
                this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }

            // The position comes from CurrentValue, which is read after the cut, not from the item
            // length.
            return CurrentValue;
        }

        /// <summary>
        /// Measure cutting
        /// </summary>
        /// <param name="element">Current Cut element</param>
        /// <param name="cValue">Current value</param>
        /// <param name="end">Flag to break the calling command</param>
        /// <returns>The new current pos in the measure</returns>
        private double DoCutItem(BaseItem element, double cValue, out bool end)
        {
            // The new position is the current position minus the cut length and the blade width,
            // for example 2000 - 300 - 4 = 1696.
            double currentValuetoadd = cValue - element.Length - this._cmd.SawBladeWidth;

            WriteValues(Page.StripeProgram, StripeProgrammingCommands.MaterialSlideSetPoint, currentValuetoadd); // Schnittdistanz
            element.CutMode = CutMode.Started; //Set AppState
            this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);

            end = this.WaitForCuttingFinished(Page.StripeProgram, StripeProgrammingCommands.CutFinishedSeen, -1);
            if (!end)
            {
                element.CutMode = CutMode.Done; //Set appState
                this.NotifyUiFromWorkflow(element, "NotifyUiWorkflow", true);
            }

            return currentValuetoadd;
        }
    }
}
