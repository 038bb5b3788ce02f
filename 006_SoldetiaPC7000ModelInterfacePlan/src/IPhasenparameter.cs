/*
 * Exposes a plan's phase parameters, reached through IPlan.Phasenparameter, as read-only
 * PropertyBase wrappers, together with a ParamsValid flag and a delimited text form.
 */
using Soldetia.Shared.Common;

namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
    /// <summary>
    /// Interface für die Phasen-Parameter
    /// </summary>
    public interface IPhasenparameter
    {
        bool ParamsValid { get; }
        PropertyBase<int> Beschickungstyp { get; }
        PropertyBase<int> Stapelplatz { get; }
        PropertyBase<bool> Vorritzer { get; }
        PropertyBase<bool> Bearbeitung { get; }
        PropertyBase<int> Fraeseart { get; }

        string ToString(string delimiter, bool toInch = false);
    }
}
