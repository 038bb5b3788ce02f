/*
 * Runs one cut on the single-cut page. Start keeps the command; Do, on a StartCutting status,
 * writes 17 and sends the material slide set point, either the absolute measure value or the
 * leftover value. On a CuttingActive status, Do waits for the cut-finished flag and writes 17
 * again. The flag is handled in two places: OnCuttingFinishedChanged answers it and clears
 * CurrentWorkflowRunning, and the WaitForCuttingFinished override spins until the flag is set or
 * the workflow stops.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;

namespace Soldetia.PC7000.BusinessLogic.WorkFlow
{
    public class SingleCutWorkflow : BaseWorkflow
    {
        /// <summary>
        ///  Detail commands for the single cutting workflow.
        /// </summary>
        private SingleCutWorkflowCommand _cmd;


        public SingleCutWorkflow(ICommunicationService communicationService) : base(communicationService)
        {
        }

        #region Overrides of BaseWorkflow

        public override void Start(BaseWorkflowCommand cmd)
        {
            base.Start(cmd);
            // The cast yields null for any other command type, and Do then returns at once.
            _cmd = cmd as SingleCutWorkflowCommand;
        }

        /// <summary>
        /// Reset cutting start bit
        /// </summary>
        public override void Stop()
        {
            StopCurrentWorkflow(Page.SingleCutProgram);
        }

        /// <summary>
        /// Main Body of the Cutting Workflow
        /// </summary>
        public override void Do()
        {
            if (_cmd is null) return;

            if (_cmd.StatusName == WorkflowBaseVars.StartCutting)
            {
                WriteValues(Page.SingleCutProgram, 17, -1);
                // Position is the negative blade width, e.g. width 4 gives -4. The leftover branch
                // needs a leftover of at least -4 and a measure value above -4, else no set point
                // is sent.
                var position = (double)0 - _cmd.SawBladeWidth;

                if (_cmd.AbsoluteMeasure)
                {
                    WriteValues(Page.SingleCutProgram, SingleCutCommands.MaterialSlideSetPoint,
                        _cmd.SingleCutMeasureValue, 1);
                }

                else if ((_cmd.LeftOverCalculateValue >= position) && (_cmd.SingleCutMeasureValue > position))
                {
                    WriteValues(Page.SingleCutProgram, SingleCutCommands.MaterialSlideSetPoint,
                        _cmd.LeftOverCalculateValue, 0);
                }
            }

            if (_cmd.StatusName == WorkflowBaseVars.CuttingActive)
            {
                WaitForCuttingFinished(Page.SingleCutProgram, Commands.CutFinished,
                    1);
                WriteValues(Page.SingleCutProgram, 17, -1);
            }

        }

        /// <summary>
        /// Reset cut end bits
        /// </summary>
        public override void End()
        {
        }

        protected override void OnCuttingFinishedChanged()
        {
            // Both conditions are needed. Clearing CurrentWorkflowRunning here also ends the
            // polling loop in WaitForCuttingFinished below.
            if (CuttingFinished && CurrentWorkflowRunning)
            {
                WriteValues(Page.SingleCutProgram, Commands.CutFinished,
                    1);
                CurrentWorkflowRunning = false;
            }
        }

        /// <summary>
        /// Adapted for SingleCut, only here cutting finished by conveyor_pc
        /// wait for cutting finished for one item in cutting workflow
        /// </summary>
        /// <param name="page"></param>
        /// <param name="cmd"></param>
        /// <param name="value"></param>
        /// <param name="lastItem"></param>
        /// <param name="tensionfree"></param>
        /// <param name="wasteRemainder"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        protected override bool WaitForCuttingFinished(uint page, uint cmd, double value, bool lastItem = false,
            bool tensionfree = false, bool wasteRemainder = false, BaseItem element = null)
        {
            bool result = false;

            SendOutputMessage($"Pre WaitForCuttingFinished in Page: {page,3} Command: {cmd,3} [0]: {value,3}", true);
            // Polls CuttingFinished with no delay and exits once the flag is seen or the workflow
            // is no longer running.
            while (!result && CurrentWorkflowRunning)
            {
                if (!CurrentWorkflowRunning)
                {
                    SendOutputMessage($"Stop current workflow in Page: {page,3} Command: {cmd,3} [0]: {value,3}", true);
                }

                if (CuttingFinished)
                {
                    result = true;
                    WriteValues(page, cmd, value, 0, 0);
                    // Clearing the flag after answering keeps a later wait from acting on this
                    // same finished signal.
                    CuttingFinished = false;
                }
            }

            SendOutputMessage($"Post WaitForCuttingFinished in Page: {page,3} Command: {cmd,3} [0]: {value,3}", true);

            // Returns true when the workflow has stopped, not whether the flag was seen, so
            // callers read true as ended.
            return !CurrentWorkflowRunning;
        }

        #endregion
    }
}
