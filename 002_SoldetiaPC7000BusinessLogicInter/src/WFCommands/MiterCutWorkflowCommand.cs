/*
 * Adds no data of its own to the single-cut command. Both constructors pass every argument through
 * unchanged, so it differs from SingleCutWorkflowCommand only by its type.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using System;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    [Serializable]
    public class MiterCutWorkflowCommand : SingleCutWorkflowCommand
    {
        /// <summary>
        /// The base sets WorkflowBaseVars.Connected as the status key, and the measure values stay
        /// 0 or false.
        /// </summary>
        public MiterCutWorkflowCommand(
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter,string currentMaterial = null) : base(scoringDepth, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, currentMaterial)
        {
        }

        public MiterCutWorkflowCommand(
            bool absoluteMeasure, 
            double leftOverCalculateValue, 
            double singleCutMeasureValue, 
            double sawBladeWidth, 
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter, 
            PropDefinition statusName,string currentMaterial = null) : base(absoluteMeasure, leftOverCalculateValue, singleCutMeasureValue, sawBladeWidth, scoringDepth, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, statusName, currentMaterial)
        {
        }
    }
}
