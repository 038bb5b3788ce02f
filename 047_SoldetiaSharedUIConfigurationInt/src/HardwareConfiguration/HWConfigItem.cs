using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.WPF.Localization;
using System;
using System.Collections.Generic;
using System.Text;

namespace Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration
{
    public class HWConfigItem
    {
        #region properties

        public LocationType LocationType { get; set; }
        public ModulType ModulType { get; set; }
        public int Slot { get; set; }
        public string Param { get; set; } // z.B. für Input/Output: speichert Größeneinheit (10V, 4-20mA)
        #endregion

        #region fields
        /// <summary>
        /// These are the per-instance names of the controller variable prefixes. None has no entry,
        /// so GetParam and SetUnitParam throw for None, while GetPviVariableName falls back to
        /// "Undefined".
        /// </summary>
        private readonly Dictionary<LocationType, string> _map = new Dictionary<LocationType, string>
            {
                {LocationType.SwitchCabinet, "Schaltschrank" },
                {LocationType.ControlBoard, "Bedienpult" },
                {LocationType.SawCarriage, "Saegewagen" },
                {LocationType.MaterialSlider, "Materialschieber" },
                {LocationType.LiftingTable,"Hubtisch" },
                {LocationType.MachineFrame, "Maschinengestell"},
                {LocationType.PressureBar, "Druckbalken" }, 
                {LocationType.VacuumFeed, "Vakuumbeschickung" },
                {LocationType.TurnTable, "Drehtisch" },
                {LocationType.VacuumSpider, "Vakuumsaugspinne" },
                {LocationType.Reserve, "Reserve" },
                {LocationType.User, "Benutzer" }
             };        
        #endregion

        #region CTOR
        public HWConfigItem(LocationType locationType, int slot, ModulType modulType, string param = null)
        {
            this.LocationType = locationType;
            this.Slot = slot;
            this.ModulType = modulType;
            this.Param = param;
        }

        public HWConfigItem()
        {
            this.LocationType = LocationType.None;
            this.Slot = 0;
            this.ModulType = ModulType.None;
            this.Param = string.Empty;
        }       
        #endregion

        #region methods

        /// <summary>
        /// Hinterlegt die Bezeichnung der Variable innerhalb des "HWConfigGlobal.var"-Files.
        /// Die änderung der Bezeichnung wird für einige Verbaue z.B. durch die Variable "AcceptingUpdatesOnList" erforderlich.
        /// </summary>
        /// <param name="locationType"></param>
        /// <param name="pviVarName"></param>
        public void ChangePviVarName(LocationType locationType, string pviVarName)
        {
            // Only this instance's map is changed; other HWConfigItem objects keep the default
            // names. Unknown location types and empty names are ignored.
            if (!pviVarName.IsNullOrEmpty() && _map.ContainsKey(locationType))
                _map[locationType] = pviVarName;
        }

        /// <summary>
        /// Setzt einen (offenen) Parameter unabhänig vom Typ des Modules.
        /// <param name="param"> Hier steht der PVI-Name drin!</param>
        /// </summary>
        public void SetUnitParam(LocationType locationType, string param)
        {
            // A param equal to the location's current variable name means no unit override, so the
            // item is reset to the None/empty state. Anything else turns it into a Unit entry
            // carrying the param. This indexes the map directly and throws for None.
            if (_map[locationType].Equals(param))
            {
                this.LocationType = LocationType.None;
                this.Slot = 0;
                this.ModulType = ModulType.None;
                this.Param = string.Empty;
            }
            else
            {
                this.LocationType = locationType;
                this.Slot = 0; // wird nicht gebraucht!
                this.ModulType = ModulType.Unit;
                this.Param = param;
            }           
        }

        /// <summary>
        /// Gibt den Parameter für eine gegebene LocationType zurück.
        /// Für bekannte Module sind das z.B. LocationType.SwitchCabinet, LocationType.ControlBoard ....Aber eben auch
        /// der Parameter für eine Unit.
        /// </summary>
        /// <param name="locationType"></param>
        /// <returns></returns>
        public string GetParam(LocationType locationType)
        {
            string ret;
            // For Unit entries, Param wins whatever locationType is passed in; otherwise the
            // mapped variable name is returned.
            if (this.ModulType == ModulType.Unit)
                ret = Param;
            else
                ret = _map[locationType];

            return ret;
        }

        /// <summary>
        /// Baut das Hardwaremodul so, wie unten im HwConfigGlobal.var auch sterhen müsste
        /// </summary>
        /// <returns></returns>
        public HardwareChannelItem CreateHardwareModul(bool demoMode = false)
        {
            HardwareChannelItem ret;
            try
            {
                var location = this.LocationType.GetDescription();

                // Standardbezeichner von User und Reserve sollen übersetzt werden! 
                // (TargetLanguages: de de_DE ger ge ger_DE german ge_DE de_CH)
                if (LocationType == LocationType.User || LocationType == LocationType.Reserve)
                    location = (string)Phrase2String.GetString(location);

                // Only the analog modules take a type list parsed from Param. The argument order
                // must match those constructors: location, slot, types, statusOk, tag.
                if (ModulType == ModulType.XOAI2622 || ModulType == ModulType.XOAO2622)
                    ret = HardwareModulFactory.Instance.Create(ModulType, location, Slot, AnalogItemTypes.FromString(Param), false, null);
                else
                    ret = HardwareModulFactory.Instance.Create(ModulType, location, Slot, false, null);

                // Demo values only fill in sample data, and they assume the created object is the
                // class named by ModulType. A mismatched cast throws and is reported as not
                // supported.
                if (demoMode)
                {
                    switch (ModulType)
                    {
                        case ModulType.None:
                            break;

                        case ModulType.XOBT9100:                       
                            break;

                        case ModulType.XOBR9300:                           
                            break;

                        case ModulType.XODI9371:
                            ((XODI9371)ret).CurrentValue = 82;
                            ((XODI9371)ret).ErrorValue = 864;
                            break;

                        case ModulType.XODO9322:
                            ((XODO9322)ret).CurrentValue = 2609;
                            ((XODO9322)ret).ErrorValue = 16;                            
                            break;

                        case ModulType.XODC1196:
                            ((XODC1196)ret)[0].Value = 32768;
                            break;

                        case ModulType.XOAC125:
                            ((XOAC125)ret)[0].Value = 16500;
                            break;

                        case ModulType.XOAI2622:                           
                            ((XOAI2622)ret)[0].Digital = 4095; //10V
                            ((XOAI2622)ret)[1].Digital = 0;   // 4mA
                            break;

                        case ModulType.XOAO2622:
                            ((XOAO2622)ret)[0].Digital = 0; // -10V or 0mA
                            ((XOAO2622)ret)[1].Digital = 4095; // 10V or 20mA
                            break;
                    } // end switch
                }
            }
            catch (Exception)
            {
                // Any failure, whether factory lookup, a constructor, a null type list or a demo
                // cast, is turned into this exception, and the original exception is discarded.
                throw new NotSupportedException(String.Format("HardwareModul: {0} not supported!", ModulType.GetDescription()));
            }

            return ret;
        }

        /// <summary>
        /// Gibt die Bezeichnung der Variable innerhalb des "HWConfigGlobal.var"-Files
        /// in der Form "Locationtype.Steckplatz_xx" zurück
        /// </summary>
        /// <returns></returns>
        public string GetPviVariableName()
        {
            var locationTypeString = (_map.ContainsKey(this.LocationType)) ? _map[this.LocationType] : "Undefined";
            // The slot is padded to two digits. For example, SwitchCabinet slot 3 gives
            // "Schaltschrank.Steckplatz_03", or the name set with ChangePviVarName.
            return "{0}.{1}{2:00}".FormatWith(locationTypeString, "Steckplatz_", Slot);
        }
        #endregion
    }
}
