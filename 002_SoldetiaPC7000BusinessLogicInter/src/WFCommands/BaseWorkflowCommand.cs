/*
 * Holds the machine settings that every workflow command carries: a status property key, the
 * scoring depth, the cutting-height switch, the saw blade overhang and diameter, an optional
 * material name and a plan-process flag. The single protected constructor sets all of them once,
 * and they are only read afterwards, so a command doesn't change after construction. Subclasses
 * add their own read-only data and choose which status key to pass. IWorkflow.Start and
 * IWorkFlowService work with commands of this base type.
 */
using Soldetia.PC7000.BusinessLogic.Interface.WorkFlow;
using System;

namespace Soldetia.PC7000.BusinessLogic.Interface.WFCommands
{
    [Serializable]
    public abstract class BaseWorkflowCommand
    {
        readonly PropDefinition _statusName;
        /// <summary>
        /// Subclasses reach this only through their own constructors. An omitted currentMaterial
        /// stays null and an omitted planProcessTechDataEnabled stays false.
        /// </summary>
        protected BaseWorkflowCommand(PropDefinition statusName, double scoringDepth, bool cuttingHeightEnable, double sawbladeOverhang, double sawbladeDiameter,string currentMaterial = null, bool planProcessTechDataEnabled = false)
        {
            _statusName = statusName;
            _scoringDepth = scoringDepth;
            _cuttingHeightEnable = cuttingHeightEnable;
            _sawbladeOverhang = sawbladeOverhang;
            _sawbladeDiameter = sawbladeDiameter;
            _currentMaterial = currentMaterial;
            _planProcessTechDataEnabled = planProcessTechDataEnabled;
        }
        public PropDefinition StatusName
        {
            get { return _statusName; }
        }

        readonly bool _cuttingHeightEnable;
        public bool CuttingHeightEnable
        {
            get { return _cuttingHeightEnable; }
        }

        readonly double _scoringDepth;
        public double ScoringDepth
        {
            get { return _scoringDepth; }
        }

        readonly double _sawbladeOverhang;
        public double SawbladeOverhang
        {
            get { return _sawbladeOverhang; }
        }

        readonly double _sawbladeDiameter;
        public double SawbladeDiameter
        {
            get { return _sawbladeDiameter; }
        }

        readonly string _currentMaterial;
        public string CurrentMaterial
        {
            get { return _currentMaterial; }
        }

        readonly bool _planProcessTechDataEnabled;
        public bool PlanProcessTechDataEnabled
        {
            get { return _planProcessTechDataEnabled; }
        }
    }
}
