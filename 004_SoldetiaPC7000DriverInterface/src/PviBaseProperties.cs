/*
 * Maps each variable definition to a property object; derived classes must implement
 * AddObservableProperties, which takes a PviServices Variable.
 */
using System.Collections.Generic;
using BR.AN.PviServices;
using Soldetia.PC7000.Driver.Interface.Definitions;

namespace Soldetia.PC7000.Driver.Interface
{
    public abstract class PviBaseProperties : Dictionary<PviBaseDefinition, IPviProperty>
    {
        public abstract void AddObservableProperties(Variable variable);
    }
}
