/*
 * Defines the strip-cutting command, a format-cutting command that also records how the run ends
 * as an EndType. Also defines PlanProcessCuttingWorkflowCommand, which adds plate width and length
 * plus lateral presser and immersion values. Both keep the format-cutting start index, items and
 * saw blade width. Unlike the rabbet, cut-out and single-cut commands, they pass the caller's
 * plan-process tech-data flag through. Every value is read-only after construction.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using System;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    [Serializable]
    public class StripeCuttingWorkflowCommand : FormatCuttingWorkflowCommand
    {
        readonly EndType _endType;
        public EndType EndType
        {
            get { return _endType; }
        }

        public StripeCuttingWorkflowCommand(
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter,string currentMaterial = null, bool planProcessTechDataEnabled = false) : base(scoringDepth, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, currentMaterial, planProcessTechDataEnabled)
        {
            // Without an explicit end type the command reports EndType.Program; the full
            // constructor defaults to the same value.
            _endType = EndType.Program;
        }

        public StripeCuttingWorkflowCommand(
            int startIndex, 
            Items items, 
            double sawBladeWidth, 
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter, 
            PropDefinition statusName, 
            EndType endType = EndType.Program,string currentMaterial = null, bool planProcessTechDataEnabled = false) : base(startIndex, items, sawBladeWidth, scoringDepth, cuttingHeightEnable, sawbladeOverhang, sawbladeDiameter, statusName, currentMaterial, planProcessTechDataEnabled)
        {
            _endType = endType;
        }
    }

    [Serializable]
    public class PlanProcessCuttingWorkflowCommand : StripeCuttingWorkflowCommand
    {
        readonly double _width;
        public double Width
        {
            get { return _width; }
        }

        readonly double _length;
        public double Length
        {
            get { return _length; }
        }

        readonly bool _tensionFreeImersion;
        public bool TensionFreeImersion
        {
            get { return _tensionFreeImersion; }
        }

        readonly double _maxMeasureforLateralPresser;
        public double MaxMeasureforLateralPresser
        {
            get { return _maxMeasureforLateralPresser; }
        }

        readonly double _turnupPoint;
        public double TurnUpPoint
        {
            get {return _turnupPoint;}
        }

        readonly double _immersepoint;
        public double ImmersePoint
        {
            get { return _immersepoint; }
        }
        /// <summary>
        /// Width and Length are set to 0 explicitly, which matches their default. The other plan
        /// values also stay 0 or false.
        /// </summary>
        public PlanProcessCuttingWorkflowCommand(
            double scoringDepth, 
            bool cuttingHeightEnable, 
            double sawbladeOverhang, 
            double sawbladeDiameter,string currentMaterial = null, bool planProcessTechDataEnabled = false)
            : base(
                scoringDepth, 
                cuttingHeightEnable, 
                sawbladeOverhang, 
                sawbladeDiameter, currentMaterial, planProcessTechDataEnabled)
        {
            _width = 0;
            _length = 0;
        }
        /// <summary>
        /// Sets only width and length. TensionFreeImersion stays false, and
        /// MaxMeasureforLateralPresser, TurnUpPoint and ImmersePoint stay 0.
        /// </summary>
        public PlanProcessCuttingWorkflowCommand(
            int startIndex,
            Items items,
            double sawBladeWidth,
            double scoringDepth,
            bool cuttingHeightEnable,
            double sawbladeOverhang,
            double sawbladeDiameter,
            PropDefinition statusName,
            double width,
            double length,
            EndType endType = EndType.Program,
            string currentMaterial = null, bool planProcessTechDataEnabled = false)
            : base(
                startIndex,
                items,
                sawBladeWidth,
                scoringDepth,
                cuttingHeightEnable,
                sawbladeOverhang,
                sawbladeDiameter,
                statusName, 
                endType,  currentMaterial, planProcessTechDataEnabled)
        {
            _width = width;
            _length = length;
        }
        /// <summary>
        /// After length this overload takes maxMeasureforLateralPresser, a double, where the
        /// previous overload takes endType. A positional EndType argument in that position
        /// therefore binds only to the previous constructor, so here endType goes twelfth or by
        /// name.
        /// </summary>
        public PlanProcessCuttingWorkflowCommand(
            int startIndex,
            Items items,
            double sawBladeWidth,
            double scoringDepth,
            bool cuttingHeightEnable,
            double sawbladeOverhang,
            double sawbladeDiameter,
            PropDefinition statusName,
            double width,
            double length,
            double maxMeasureforLateralPresser = 0.0,
            EndType endType = EndType.Program,
            string currentMaterial = null, bool planProcessTechDataEnabled = false,
            bool tensionfreecutImersion = false,
            double turnupPoint = 0.0,
            double immersepoint = 0.0)
            : base(
                startIndex,
                items,
                sawBladeWidth,
                scoringDepth,
                cuttingHeightEnable,
                sawbladeOverhang,
                sawbladeDiameter,
                statusName, 
                endType, currentMaterial, planProcessTechDataEnabled)
        {
            // Each optional value is stored as given; if none is passed, they stay false and 0.0,
            // as in the previous constructor.
            _width = width;
            _length = length;
            _tensionFreeImersion = tensionfreecutImersion;
            _maxMeasureforLateralPresser = maxMeasureforLateralPresser;
            _turnupPoint = turnupPoint;
            _immersepoint = immersepoint;
        }
    }
}
