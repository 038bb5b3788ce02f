/*
 * Runs a cutout program on the WindowcutProgram page. Start records the command and sends command
 * 17. Do then walks the items: each cutout before the last writes its cutout and saw-blade
 * parameters, is reported to the UI as Cutting, waits for the PLC and is reported as ItemCut. The
 * first item is only waited on when there is no LastCutoutElement. The last item writes its cutout
 * with the start index flipped and is reported as LastCut without waiting. The overridden wait
 * ends on the first CuttingFinished instead of looping until StartCutting.
 */
using System.Linq;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;

namespace Soldetia.PC7000.BusinessLogic.WorkFlow
{
    public class CutoutsCuttingWorkflow : BaseWorkflow
    {
        #region Fields

        CutoutsCuttingWorkflowCommand _cmd;

        #endregion

        #region Constructor

        public CutoutsCuttingWorkflow(ICommunicationService communicationService)
            : base(communicationService)
        {
        }

        #endregion

        #region Interface implementation

        public override void Start(BaseWorkflowCommand cmd)
        {
            base.Start(cmd);
            this.CurrentPage = Page.WindowcutProgram;
            // A command of another type leaves _cmd null, so no start command is sent and Do does
            // nothing.
            this._cmd = cmd as CutoutsCuttingWorkflowCommand;
            if (this._cmd != null)
            {
                this.WriteValues(Page.WindowcutProgram, 17, -1);
            }
        }

		public override void Stop()
		{
			this.StopCurrentWorkflow(Page.WindowcutProgram);
		}

        public override void Do()
        {
            if (this._cmd != null)
            {
                bool end = false;

                // Non-cutout items are skipped, but the end and remainder checks still run for
                // them.
                foreach (BaseItem element in this._cmd.Items)
                {
                    CutoutItem cutoutItem = element as CutoutItem;
                    if (cutoutItem != null)
                    {
                        // With a single item, that item goes straight to DoCutoutLastItem.
                        if (cutoutItem != this._cmd.Items.Last())
                        {
                            // Only the first item can be wait-only, and only when the command has
                            // no LastCutoutElement.
                            bool onlyParams = (cutoutItem == this._cmd.Items.First()) && (this._cmd.LastCutoutElement == null);
                            DoCutoutItem(cutoutItem, null, out end, onlyParams);
                        }
                        else
                        {
                            DoCutoutLastItem(cutoutItem);
                        }
                    }
                    if (end)
                    {
                        break;
                    }
                    // A remainder cut ends the program; the flag is cleared so the next run does
                    // not stop at once.
                    if (this.RemainderCutActive)
                    {
                        this.RemainderCutActive = false;
                        break;
                    }
                }
            }
        }

        public override void End()
        {
        }

        #endregion

        #region Logic support

        private void DoCutoutItem(CutoutItem element, CutoutItem cmdLastCutoutElement, out bool end, bool onlyWaitForCuttingFinished = false)
        {
            if (!onlyWaitForCuttingFinished)
            {
                WriteValues(CurrentPage, (uint)PLCCommands.Cutout, this._cmd.StartIndex, (uint)element.CutoutMode, element.Length, element.Up, element.Down);  // Move to cut position and cut out product
                WriteValues(CurrentPage, (uint)PLCCommands.Parameters, (uint)this._cmd.SawbladeDiameter);    // Write parameters sawblade diameter
                if (cmdLastCutoutElement != null)
                {
                    // Flips the start index: 0 becomes 1, and any other value becomes 0.
                    WriteValues(CurrentPage, (uint)PLCCommands.Cutout, this._cmd.StartIndex == 0 ? (uint)1 : (uint)0, (uint)cmdLastCutoutElement.CutoutMode, cmdLastCutoutElement.Length, cmdLastCutoutElement.Up, cmdLastCutoutElement.Down);
                }
            }
            element.CutMode = CutMode.Cutting;
            NotifyUiFromWorkflow(element, "NotifyUiWorkflow"); 
            // end is true only when the workflow was stopped, and in that case ItemCut is not
            // reported.
            end = this.WaitForCuttingFinished(this.CurrentPage, (uint)PLCCommandsCutout.IncrementCutCounterEndIgnoreMeasuringJaw, (double)PLCCommandsIncrementCutCounterEndIgnoreMeasuringJaw.Cutout);
            if (!end)
            {
                element.CutMode = CutMode.ItemCut;
                NotifyUiFromWorkflow(element, "NotifyUiWorkflow");
            }
        }

        private void DoCutoutLastItem(CutoutItem element)
        {
            // Uses the same index flip as above, then reports LastCut straight away, because no
            // wait follows.
            WriteValues(CurrentPage, (uint)PLCCommands.Cutout, this._cmd.StartIndex == 0 ? (uint)1 : (uint)0, (uint)element.CutoutMode, element.Length, element.Up, element.Down);
            element.CutMode = CutMode.LastCut;
            NotifyUiFromWorkflow(element, "NotifyUiWorkflow");
        }

        /// <summary>
        /// Unlike the base wait, the first CuttingFinished sends the command, acknowledges and ends
        /// the loop. That acknowledge clears StartCuttingActive, so the second check normally does
        /// not fire in the same pass.
        /// </summary>
        protected override bool WaitForCuttingFinished(uint page, uint cmd, double value, bool lastItem = false, bool tensionfree = false, bool wasteRemainder = false, BaseItem element = null)
        {
            bool end = false;

            string msg = string.Format("Pre WaitForCuttingFinished in Page: {0,3} Command: {1,3} [0]: {2,3}", page, cmd, value);
            SendOutputMessage(msg, true);
            while (!end && this.CurrentWorkflowRunning)
            {
                if (!this.CurrentWorkflowRunning)
                {
                    msg = string.Format("Stop current workflow in Page: {0,3} Command: {1,3} [0]: {2,3}", page, cmd, value);
                    SendOutputMessage(msg, true);
                }
                if (this.CuttingFinished)
                {
                    end = true;
                    WriteValues(page, cmd, value);
                    this.CuttingFinished = false;
                    AckStartCuttingActice(page);
                }

                if (this.StartCuttingActive)
                {
                    end = true;
                    AckStartCuttingActice(page);
                }
            }
            msg = string.Format("Post WaitForCuttingFinished in Page: {0,3} Command: {1,3} [0]: {2,3}", page, cmd, value);
            SendOutputMessage(msg, true);
            return (!this.CurrentWorkflowRunning);
        }

        #endregion
    }
}
