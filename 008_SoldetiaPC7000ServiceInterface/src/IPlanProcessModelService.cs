namespace Soldetia.PC7000.Service.Interface
{
    using System;

    using Model.Interface.PlanProcessModel;

    /// <summary>
    /// Reads a plan file into its plans and finds its components.
    /// </summary>
    public interface IPlanProcessModelService
    {
        double SawBladeWidth { get; set; }
        IPlaene ReadData(string filename, int stack = 0, int plannrfuerStack = 0);
        IBauteil GetComponent(int key);
        IBauteil GetComponent(Guid guid);
    }
}
