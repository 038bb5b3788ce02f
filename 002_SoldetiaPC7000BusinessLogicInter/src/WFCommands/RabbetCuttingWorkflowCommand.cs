/*
 * Extends the format-cutting command with four rabbet settings: cutting overlap, overhang axis
 * distance, a saw blade jut-out type and an overhang resolution. All four are read-only, and only
 * the full constructor sets them. Plan-process tech data is always passed to the base as disabled.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using System;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    [Serializable]
    public class RabbetCuttingWorkflowCommand : FormatCuttingWorkflowCommand
    {
        readonly double _cuttingOverlap;
        readonly double _overhangAxisDistance;
        readonly int _sawBladeJutoutType;
        readonly int _overhangResolution;
        public double CuttingOverlap
        {
            get { return _cuttingOverlap; }
        }
        public double OverhangAxisDistance
        {
            get { return _overhangAxisDistance; }
        }
        public int SawBladeJutoutType
        {
            get { return _sawBladeJutoutType; }
        }
        public int OverhangResolution
        {
            get { return _overhangResolution; }
        }

        /// <summary>
        /// Leaves all four rabbet values at 0. Through the base, StartIndex stays 0, Items null and
        /// SawBladeWidth 0, with WorkflowBaseVars.Connected as the status key.
        /// </summary>
        public RabbetCuttingWorkflowCommand(
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter,string currentMaterial = null) : base(scoringDepth, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, currentMaterial, false)
        {            
        }

        /// <summary>
        /// cuttingOverlap comes before statusName, and the jut-out type, axis distance and
        /// resolution follow it. Positional callers must match this order, not the order of the
        /// assignments.
        /// </summary>
        public RabbetCuttingWorkflowCommand(
            int startIndex, 
            Items items, 
            double sawBladeWidth, 
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter, 
            double cuttingOverlap, 
            PropDefinition statusName, 
            int sawBladeJutoutType, 
            double overhangAxisDistance, 
            int overhangResolution,string currentMaterial = null) 
            : base(startIndex, items, sawBladeWidth, scoringDepth, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, statusName, currentMaterial, false)
        {
            _cuttingOverlap = cuttingOverlap;
            _sawBladeJutoutType = sawBladeJutoutType;
            _overhangAxisDistance = overhangAxisDistance;
            _overhangResolution = overhangResolution;
        }
    }
}
