using System;
using Soldetia.Shared.WPF.Lib.Settings;

namespace Soldetia.Shared.WPF.Lib.Configs
{
    /// <summary>
    /// Discharge options after cutting, in the machine config.
    /// </summary>
    public class PostProcessConfigs : GalaSoft.MvvmLight.ObservableObject, ISettings, ICloneable
    {
        private bool _dischargeConveyorBeltEnable;
        private bool _dischargeRobotEnable;

        /// <summary>Liefert <c>true</c>, wenn die Teile über ein Förderband abgeführt werden.</summary>
        public bool DischargeConveyorBeltEnable
        {
            get => _dischargeConveyorBeltEnable;
            set => Set(() => DischargeConveyorBeltEnable, ref _dischargeConveyorBeltEnable, value);
        }

        /// <summary>Liefert <c>true</c>, wenn die Teile von einem Roboter abgeführt werden.</summary>
        public bool DischargeRobotEnable
        {
            get => _dischargeRobotEnable;
            set => Set(() => DischargeRobotEnable, ref _dischargeRobotEnable, value);
        }

        /// <inheritdoc/>
        public void SetDefault()
        {
            DischargeConveyorBeltEnable = false;
            DischargeRobotEnable = false;
        }

        /// <inheritdoc/>
        public object Clone() => MemberwiseClone();

        public PostProcessConfigs CloneObject() => Clone() as PostProcessConfigs;
    }
}
