namespace Soldetia.PC7000.BusinessLogic.WorkFlow
{
    using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;
    using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
    using Soldetia.Shared.Common.Extensions;
    using Soldetia.PC7000.Driver.Interface;
    using Soldetia.PC7000.Driver.Interface.Definitions;

    /// <summary>
    /// Implementation of the MicerCutWorkflow
    /// </summary>
    public class MiterCutWorkflow : BaseWorkflow
    {
        /// <summary>
        /// Current MicerCutWorkflow CMD object
        /// </summary>
        private MiterCutWorkflowCommand _cmd;

        /// <summary>
        /// Initializes a new instance of the <see cref="MiterCutWorkflow" /> class.
        /// </summary>
        /// <param name="communicationService">The Communication Service.</param>
        public MiterCutWorkflow(ICommunicationService communicationService)
            : base(communicationService)
        {
        }

        /// <summary>
        /// Start with an new command
        /// </summary>
        /// <param name="cmd">Base command</param>
        public override void Start(BaseWorkflowCommand cmd)
        {
            base.Start(cmd);
            // A command of another type leaves _cmd null, and Do then does nothing.
            this._cmd = cmd as MiterCutWorkflowCommand;
        }

        /// <summary>
        /// Stop the wf
        /// </summary>
        public override void Stop()
        {
            StopCurrentWorkflow(Page.MitercutProgram);
        }

        /// <summary>
        /// Do the work
        /// </summary>
        public override void Do()
        {
            if (this._cmd != null)
            {
                // Which step runs depends on the command status, so each call to Do handles one
                // phase of the mitre cut.
                if (this._cmd.StatusName == WorkflowBaseVars.StartCutting)
                {
                    // D17 = -1
                    WriteValues(Page.MitercutProgram, 17, -1);

                    // Mgrd SB13Q
                    WriteValues(Page.MitercutProgram, MiterCutCommands.MaterialSlideSetPoint, this._cmd.SingleCutMeasureValue, 1);
                }

                // Here the wait ends on the first finished cut; the finish value 1 is written
                // before StartCutting is reset.
                if (this._cmd.StatusName == WorkflowBaseVars.CuttingActive)
                {
                    WaitForCuttingFinished(Page.MitercutProgram, Commands.CutFinished, 1);

                    // D17 = -1
                    WriteValues(Page.MitercutProgram, 17, -1);
                }
            }
        }

        /// <summary>
        /// The workflow has send a EOD message
        /// </summary>
        public override void End()
        {
            // nichts da bei Gehrungsschnitt
        }

        /// <summary>
        /// Wait for cutting finished with PLC Communication
        /// </summary>
        /// <param name="page">The C-Number from the message</param>
        /// <param name="cmd">The D-Number from the message</param>
        /// <param name="value">The Value from the message</param>
        /// <returns>Is the workflow canceld</returns>
        protected override bool WaitForCuttingFinished(uint page, uint cmd, double value, bool lastItem = false, bool tensionfree = false, bool wasteRemainder = false, BaseItem element = null)
        {
            bool result = false;
            string calMessage = string.Format("Pre WaitForCuttingFinished in Page: {0,3} Command: {1,3} [0]: {2,3}", page, cmd, value);
            this.SendOutputMessage(calMessage, true);

            // The loop polls without delay; the stop message inside it is not reached while the
            // loop condition holds.
            while (!result && this.CurrentWorkflowRunning)
            {
                if (!this.CurrentWorkflowRunning)
                {
                    calMessage = string.Format("Stop current workflow in Page: {0,3} Command: {1,3} [0]: {2,3}", page, cmd, value);
                    this.SendOutputMessage(calMessage, true);
                }

                // The first finished signal ends the wait. The value is written and the flag
                // cleared so the same finish is not taken again.
                if (this.CuttingFinished)
                {
                    result = true;

                    WriteValues(page, cmd, value);

                   this.CuttingFinished = false;
                }
            }

            calMessage = string.Format("Post WaitForCuttingFinished in Page: {0,3} Command: {1,3} [0]: {2,3}", page, cmd, value);
            this.SendOutputMessage(calMessage, true);

            // Returns true when the workflow stopped, not when the cut finished.
            return !this.CurrentWorkflowRunning;
        }
    }
}
