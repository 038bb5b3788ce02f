/*
 * Holds five optional phase parameters, each a PropertyBase that pairs a value with an Enable
 * flag, and writes them as one delimited text record. Both constructors start with every flag off.
 * The copying constructor then takes values and flags from another IPhasenparameter. A disabled
 * field becomes an empty string but keeps its place in the record, so later fields keep their
 * positions.
 */
using System;

using Soldetia.PC7000.Model.Interface.PlanProcessModel;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Model.PlanProcessModel.Allgemein
{
    public class MA205 : IPhasenparameter, IEquatable<MA205>
    {
        /// <summary>
        /// True as soon as any one of the five Enable flags is on; a new MA205() gives false.
        /// </summary>
        public bool ParamsValid { 
            get { return 
                    _beschickungstyp.Enable || 
                    _stapelplatz.Enable || 
                    _vorritzer.Enable ||
                    _bearbeitung.Enable || 
                    _fraeseart.Enable;}
        }

        public PropertyBase<int> Beschickungstyp { get { return _beschickungstyp; } }
        public PropertyBase<int> Stapelplatz { get { return _stapelplatz; } }
        public PropertyBase<bool> Vorritzer { get { return _vorritzer; } }
        public PropertyBase<bool> Bearbeitung { get { return _bearbeitung; } }
        public PropertyBase<int> Fraeseart { get { return _fraeseart; } }

        public string ToString(string d, bool toInch = false)
        {
            if (!ParamsValid)
                return "";

            // The record starts with typeof(MA205).Name, so it reads "MA205" even for a subclass.
            // Example with d ";" and only Stapelplatz enabled at 3: "MA205" ";" "" ";" "3" ";" ""
            // ";" "" ";" "" gives "MA205;;3;;;".
            return "{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}".FormatWith( typeof(MA205).Name, d, 
                sBeschickungstyp, d,
                sStapelplatz, d,
                sVorritzer, d,
                sBearbeitung, d,
                sFraeseart);
        }

        private PropertyBase<int> _beschickungstyp = new PropertyBase<int>(0);
        private PropertyBase<int> _stapelplatz = new PropertyBase<int>(0);
        private PropertyBase<bool> _vorritzer = new PropertyBase<bool>(false);
        private PropertyBase<bool> _bearbeitung = new PropertyBase<bool>(false);
        private PropertyBase<int> _fraeseart = new PropertyBase<int>(0);

        /// <summary>
        /// All flags are switched off, so a new instance has ParamsValid false and ToString returns
        /// an empty string.
        /// </summary>
        public MA205()
        {
            _beschickungstyp.Enable = false;
            _stapelplatz.Enable = false;
            _vorritzer.Enable = false;
            _bearbeitung.Enable = false;
            _fraeseart.Enable = false;
        }

        public MA205(IPhasenparameter phaseparams)
        {
            _beschickungstyp.Enable = false;
            _stapelplatz.Enable = false;
            _vorritzer.Enable = false;
            _bearbeitung.Enable = false;
            _fraeseart.Enable = false;

            // Copying happens only for a non-null source that has at least one flag on; otherwise
            // every field stays disabled. A disabled source field still has its value copied,
            // together with its false flag.
            if (phaseparams != null && phaseparams.ParamsValid)
            {
                _beschickungstyp.Value = phaseparams.Beschickungstyp.Value;
                _beschickungstyp.Enable = phaseparams.Beschickungstyp.Enable;
                _stapelplatz.Value = phaseparams.Stapelplatz.Value;
                _stapelplatz.Enable = phaseparams.Stapelplatz.Enable;
                _vorritzer.Value = phaseparams.Vorritzer.Value;
                _vorritzer.Enable = phaseparams.Vorritzer.Enable;
                _bearbeitung.Value = phaseparams.Bearbeitung.Value;
                _bearbeitung.Enable = phaseparams.Bearbeitung.Enable;
                _fraeseart.Value = phaseparams.Fraeseart.Value;
                _fraeseart.Enable = phaseparams.Fraeseart.Enable;
            }
        }

        private string sBeschickungstyp { get { return Beschickungstyp.Enable ? Beschickungstyp.Value.ToString() : ""; } }

        private string sStapelplatz { get { return Stapelplatz.Enable ? Stapelplatz.Value.ToString() : ""; } }

        /// <summary>
        /// An enabled Vorritzer gives "1" for true and "0" for false.
        /// </summary>
        private string sVorritzer { get { return Vorritzer.Enable ? Vorritzer.Value ? "1" : "0" : ""; } }

        private string sBearbeitung
        {
            get
            { 
                if (!Bearbeitung.Enable)
                    return "";

                // Bearbeitung maps the other way round: true gives "0" and false gives "1".
                return Bearbeitung.Value ? "0" : "1" ;
            }
        }

        /// <summary>
        /// An enabled Fraeseart gives "FS" only for the value 1; 0 and every other value give "TS".
        /// </summary>
        private string sFraeseart { get { return Fraeseart.Enable ? Fraeseart.Value == 1 ? "FS" : "TS" : ""; } }

        /// <summary>
        /// The value and the Enable flag of each property are compared. Equals is
        /// not overridden, so GetHashCode stays reference-based.
        /// </summary>
        public bool Equals(MA205 other)
        {
            return other != null && 
                   other.ParamsValid == ParamsValid &&
                   other.Beschickungstyp.Value == Beschickungstyp.Value && 
                   other.Beschickungstyp.Enable == Beschickungstyp.Enable && 
                   other.Stapelplatz.Value == Stapelplatz.Value && 
                   other.Stapelplatz.Enable == Stapelplatz.Enable && 
                   other.Bearbeitung.Value == Bearbeitung.Value &&
                   other.Bearbeitung.Enable == Bearbeitung.Enable &&
                   other.Fraeseart.Value == Fraeseart.Value &&
                   other.Fraeseart.Enable == Fraeseart.Enable &&
                   other.Vorritzer.Value == Vorritzer.Value &&
                   other.Vorritzer.Enable == Vorritzer.Enable;
        }
    }
}
