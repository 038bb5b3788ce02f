/*
 * Declares a dialog service whose open and create methods each take an MA205 parameter set and
 * return an MA205, while ShowWindow takes only a show flag.
 */
using Soldetia.PC7000.Model.PlanProcessModel.Allgemein;
using System.Windows;


namespace Soldetia.PC7000.UIService.Interface
{
    public interface IShowExtendedParamsDialogService
    {
        /// <summary>
        /// Open the extended params dialog.
        /// </summary>
        MA205 OpenDialog(MA205 setupParam, Window owner = null);
        MA205 CreateWindow(MA205 setupParam, Window owner = null);
        MA205 OpenWindow(MA205 param, Window owner = null);
        void ShowWindow(bool show);
    }
}
