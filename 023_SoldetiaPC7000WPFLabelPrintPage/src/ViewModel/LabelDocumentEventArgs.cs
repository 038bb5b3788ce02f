/*
 * Event args in which a handler returns a ThermalLabel to the event's raiser.
 */
using Neodynamic.SDK.Printing;
using System;

namespace Soldetia.PC7000.WPF.LabelPrintPage.ViewModel
{
    public class LabelDocumentEventArgs : EventArgs
    {
        public ThermalLabel ThermalLabel { get; set; }
    }
}
