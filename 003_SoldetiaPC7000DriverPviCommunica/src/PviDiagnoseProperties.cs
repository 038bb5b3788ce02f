using System.Collections.Generic;
using System.Linq;
using BR.AN.PviServices;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Common.Factory;
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;

namespace Soldetia.PC7000.Driver.PviCommunication
{
    // Klasse um sich alle Properties aus der XML als PVI Variable zusammensetzen zu können.
    // Jedes Modul benötigt seine eigene Klasse, welche die dazugehörigen Properties registriert.
    public class PviDiagnoseProperties : Dictionary<string, PviDiagnoseProperty>
    {
        /// <summary>
        /// Fügt Diagnoseinformationen der Module zum PviDiagnoseProperty hinzu.
        /// </summary>
        public void AddPviDiagnoseProperties(LocationModuls moduls, Variable variable)
        {
            // Each module's data items become one PviDiagnoseProperty each, keyed by the item's
            // base mapping name.
            foreach (var module in moduls)
            {
                // Modules without data have no hardware items to map and are skipped.
                if (module.Data == null)
                        continue;

                foreach (var modul in module.Data.Items)
                {
                    // For CPU modules the PVI variable name comes from the CPU's own parameter for
                    // the item's location type, and it must be set before the factory builds the
                    // property names from it.
                    if (module.Data.HWConfigItem.ModulType == ModulType.CPU)
                    {
                        // In diesem Fall "Software123_CPU" <-- siehe Definition der CPU in HW.pvxml)
                        string pviVariableName = module.Data.HWConfigItem.GetParam(modul.HWConfigItem.LocationType);
                        modul.HWConfigItem.ChangePviVarName(modul.HWConfigItem.LocationType, pviVariableName);
                    }

                    // Hier werden die Diagnoseinformationen der Module auf die PviVariablen gemappt
                    var diagnoseProperty = PviModulVariableFactory.Instance.Create(modul.HWConfigItem.ModulType, modul, variable);

                    // Die aktuellen Diagnoseinformationen werden im Log ausgegeben
                    var modulName = EnumUtil.GetDescription(modul.HWConfigItem.ModulType);
                    // This is also the dictionary key, so two items with the same mapping name
                    // make Add throw an ArgumentException.
                    var pviModul = diagnoseProperty.GetBaseMappingName();

                    // Ausgabe im Log
                    foreach (var pviProperty in diagnoseProperty)
                    {
                        // One log line per registered property, for example "Modul: [name]
                        // [base.ModulOK]".
                        Loggers.GetLoggerFor(typeof(PviDiagnoseProperty)).Info.Write("Modul: [{0}] [{1}.{2}]".FormatWith(modulName, pviModul, pviProperty.Key));
                    }

                    // Das Modul und die dazugehörigen Diagnoseinformationen werden in das Diagnose-Dictionary eingetragen
                    Add(pviModul, diagnoseProperty);
                }
            }
        }

        /// <summary>
        /// Sucht den passenden PviDiagnoseProperty anhand der BaseMappingName
        /// ist notwendig wegen der Ermittlung aus der HW Datenbank
        /// </summary>
        /// <returns> den gefundenen PviDiagnoseProperty </returns>
        public KeyValuePair<string, PviDiagnoseProperty> Find(string s)
        {
            // this loop saves a lot of compare operations, because it iterates sorted key value pairs, resulting in discontinued matching operations
            foreach (var kvp in this)
                if (!s.Contains(kvp.Value.BaseMappingName))
                    break;
                else if (s == kvp.Value.GetBaseMappingName() || s.Contains(kvp.Value.GetBaseMappingName() + "."))
                    return kvp;

            // An empty pair means no match, so callers must check Value for null.
            return new KeyValuePair<string, PviDiagnoseProperty>(null, null);
        }


        /// <summary>
        /// Liest von der Steuerung den Wert des / der entsprechenden Properties
        /// und aktualisiert den Wert im HardwareConfiguration
        ///
        /// wenn members == null werden alle properties ausgelesen
        /// </summary>
        /// <param name="members">namen der Properties in Form von "baseMappingName.propertyName"</param>
        public void ReadAndUpdateObserver(string[] members = null)
        {
            // A null array reads every registered module; an empty array reads nothing.
            if (members == null)
            {
                // Read all
                foreach (var item in this)
                {
                    item.Value.ReadAndUpdateObserver((string[])null);
                }
            }
            else
            {
                foreach (var member in members)
                {
                    // The member string must contain the module's base mapping name, as in
                    // "baseMappingName.propertyName".
                    var item = Find(member);
                    if (item.Value != null)
                    {
                        item.Value.ReadAndUpdateObserver(member);
                    }
                }
            }
        }

        /// <summary>
        /// Only an exact key match is read here, so propertyName has to be the full base mapping
        /// name, not "base.property"; every property of that module is then read.
        /// </summary>
        public void ReadAndUpdateObserver(string propertyName, bool refreshValue = false)
        {
            if (ContainsKey(propertyName))
            {
                var item = this[propertyName];
                if (item != null)
                {
                    item.ReadAndUpdateObserver((string[])null);
                }
            }
        }
    }
}
