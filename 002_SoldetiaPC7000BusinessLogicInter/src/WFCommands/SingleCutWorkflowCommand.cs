/*
 * Carries the settings of a single cut on top of the base ones: the absolute-measure switch, a
 * leftover calculation value, the single-cut measure and the saw blade width. These are read-only,
 * and only the full constructor sets them. Plan-process tech data is always passed as disabled.
 */
using System;
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    [Serializable]
    public class SingleCutWorkflowCommand : BaseWorkflowCommand
    {
        readonly bool _absoluteMeasure;
        public bool AbsoluteMeasure
        {
            get { return _absoluteMeasure; }
        }

        readonly double _leftOverCalculateValue;
        public double LeftOverCalculateValue
        {
            get { return _leftOverCalculateValue; }
        }

        readonly double _singleCutMeasureValue;
        public double SingleCutMeasureValue
        {
            get { return _singleCutMeasureValue; }
        }

        readonly double _sawBladeWidth;
        public double SawBladeWidth
        {
            get { return _sawBladeWidth; }
        }

        /// <summary>
        /// Uses WorkflowBaseVars.Connected as the status key. AbsoluteMeasure stays false and the
        /// three numbers stay 0.
        /// </summary>
        public SingleCutWorkflowCommand(
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter,string currentMaterial = null) : base(WorkflowBaseVars.Connected, scoringDepth, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, currentMaterial, false)
        {
        }

        /// <summary>
        /// The caller picks the status key. MiterCutWorkflowCommand forwards to this constructor
        /// unchanged.
        /// </summary>
        public SingleCutWorkflowCommand(
            bool absoluteMeasure, 
            double leftOverCalculateValue, 
            double singleCutMeasureValue, 
            double sawBladeWidth, 
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter, 
            PropDefinition statusName,string currentMaterial = null) : base(statusName, scoringDepth, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, currentMaterial, false)
        {
            _absoluteMeasure = absoluteMeasure;
            _leftOverCalculateValue = leftOverCalculateValue;
            _singleCutMeasureValue = singleCutMeasureValue;
            _sawBladeWidth = sawBladeWidth;
        }
    }
}
