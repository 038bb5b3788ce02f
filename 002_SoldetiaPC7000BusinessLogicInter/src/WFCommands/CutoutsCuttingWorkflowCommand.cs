/*
 * Extends the format-cutting command with a saw blade correction and the last cut-out span, which
 * only the full constructor sets. Plan-process tech data is always passed to the base as disabled.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using System;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    [Serializable]
    public class CutoutsCuttingWorkflowCommand : FormatCuttingWorkflowCommand
    {
        readonly double _sawbladeCorrection;
        public double SawbladeCorrection
        {
            get { return _sawbladeCorrection; }
        }

        readonly CutoutItem _lastCutoutElement;
        public CutoutItem LastCutoutElement
        {
            get { return _lastCutoutElement; }
        }

        /// <summary>
        /// cuttingHeightSteps goes into the base scoringDepth slot, so it is read back as
        /// ScoringDepth. SawbladeCorrection stays 0 and LastCutoutElement stays null.
        /// </summary>
        public CutoutsCuttingWorkflowCommand(
            double cuttingHeightSteps, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter,string currentMaterial = null) : base(cuttingHeightSteps, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, currentMaterial, false)
        {
        }

        /// <summary>
        /// Here too cuttingHeightSteps ends up in ScoringDepth. If lastCutoutElement is omitted, it
        /// stays null.
        /// </summary>
        public CutoutsCuttingWorkflowCommand(
            int startIndex, 
            Items items, 
            double sawBladeWidth, 
            double cuttingHeightSteps, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter, 
            double sawbladeCorrection, 
            PropDefinition statusName,string currentMaterial = null, CutoutItem lastCutoutElement = null) : base(startIndex, items, sawBladeWidth, cuttingHeightSteps, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, statusName, currentMaterial, false)
        {
            _sawbladeCorrection = sawbladeCorrection;
            _lastCutoutElement = lastCutoutElement;
        }
    }
}
