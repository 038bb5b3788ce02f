using Neodynamic.Windows.ThermalLabelEditor;
using System;

namespace Soldetia.PC7000.WPF.LabelPrintPage.ViewModel
{
    /// <summary>
    /// This carries the chosen drawing order of the selected items to the view, which applies it
    /// in the editor.
    /// </summary>
    public class ItemOrderEventArgs : EventArgs
    {
        public ItemOrder Order { get; set; }
    }
}
