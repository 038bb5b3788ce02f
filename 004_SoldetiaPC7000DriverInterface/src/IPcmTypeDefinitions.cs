/*
 * Contracts for attaching observable properties to a PVI services Variable, and for a property
 * that reads its own value and reports its type and name.
 */
using System;

namespace Soldetia.PC7000.Driver.Interface
{
    using System;
    using Soldetia.PC7000.Driver.Interface.Definitions;
    using Soldetia.Shared.Common.DynProperty;

    public interface IPviPropertiesService
    {
        void AddObservableProperties(PviBaseProperties pviProperties, BR.AN.PviServices.Variable variable);
    }

    public interface IPviProperty : IProperty
    {
        bool ReadValue();

        Type GetPropertyType();

        string GetPropertyName();
    }
}
