using Soldetia.PC7000.BusinessLogic.Interface.WFCommands;

namespace Soldetia.PC7000.BusinessLogic.Interface.WorkFlow
{
    /// <summary>
    /// Lifecycle of one workflow: Start, then repeated Do calls, then End; Stop ends the run at
    /// once.
    /// </summary>
    public interface IWorkflow : System.IDisposable
    {
        /// <summary>
        /// Starts the current workflow. Used to initialize the workflow, to maintain a readable structure in this class.
        /// </summary>
        void Start(BaseWorkflowCommand cmd);
        /// <summary>
        ///  Immediately stops the current workflow.
        /// </summary>
        void Stop();
        /// <summary>
        /// Checks the EndCondition and executes SidePath or MainPath. Can NOT handle global EndStates
        /// </summary>
        void Do();
        /// <summary>
        /// Ends the current workflow and restores all workflow specific system states.
        /// </summary>
        void End();
    }
}
