using System.Collections.Generic;
using System.Linq;

using BR.AN.PviServices;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;


namespace Soldetia.PC7000.Driver.PviCommunication
{
    /// <summary>
    /// liest den Inhalt einer IO-Variable von der Steuerung
    /// </summary>
    public class PviDiagnoseProperty : Dictionary<string, IPviProperty>
    {
        /// <summary>
        /// The hardware model item that Update writes into.
        /// </summary>
        protected HardwareChannelItem Modul;

        //Wird durch den Pvi Adapter ersetzt.
        public string BaseMappingName = "spezifisch.CPU.Diagnose";


        public PviDiagnoseProperty(HardwareChannelItem modul, Variable variable)
        {
            Modul = modul;

            // Every module registers ModulOK; GetBaseMappingName needs Modul, so it must be
            // assigned first.
            Add("ModulOK", new PviProperty<short>(GetBaseMappingName() + ".ModulOK", 0, variable));
        }


        public string GetBaseMappingName()
        {
            // The result depends on the current BaseMappingName, so property names built in the
            // constructor keep the default prefix.
            return BaseMappingName + "." + Modul.HWConfigItem.GetPviVariableName();
        }

        /// <summary>
        /// Sucht den passenden IPviProperty
        /// </summary>
        public KeyValuePair<string, IPviProperty> Find(string s)
        {
            // Compares against the full PVI property name, not the dictionary key; with no match
            // the pair is default, with Value null.
            return this.Where(property => property.Value.GetPropertyName().Equals(s)).Select(x => x).FirstOrDefault();
        }

        /// <summary>
        /// Liest von der Steuerung das / die entsprechenden Properties
        /// und aktualisiert den Wert im HardwareConfiguration
        ///
        /// wenn members == null werden alle properties ausgelesen
        /// </summary>
        public void ReadAndUpdateObserver(string[] members = null)
        {
            if (members == null)
            {
                // Only properties whose ReadValue returns true are passed on, so failed reads
                // leave the model unchanged.
                foreach (var item in this.Where(property => property.Value.ReadValue()))
                {
                    //Aktualisiere Variablen in Guimodel
                    Update(item.Key, item.Value);
                }
            }
            else
            {
                // Unknown member names give a null Value and are skipped.
                foreach (var item in members.Select(Find).Where(item => item.Value != null && item.Value.ReadValue()))
                {
                    //Aktualisiere Variablen in Guimodel
                    Update(item.Key, item.Value);
                }
            }
        }

        public void ReadAndUpdateObserver(string propertyName, bool refreshValue = false)
        {
            var member = Find(propertyName);
            if (member.Value != null && member.Value.ReadValue())
            {
                //Aktualisiere Variablen
                Update(member.Key, member.Value);
            }
        }

        /// <summary>
        /// Prüft ob das Modul OK meldet
        /// wenn nicht wird dies im Observer auf OK = false gesetzt
        /// wird von den "Unterklassen" des IPviProperties überschrieben
        /// </summary>
        public virtual void Update(string propertyName, IPviProperty property)
        {
            if (propertyName == "ModulOK")
            {
                // Any nonzero ModulOK value counts as OK; Val must hold a short or the unboxing
                // cast throws.
                Modul.ModulOk = ((short)property.Val) != 0;
            }
        }
    }
}
