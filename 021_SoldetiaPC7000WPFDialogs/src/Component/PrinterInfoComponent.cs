/*
 * An element collection that can be saved as a file; resetting it to defaults does nothing.
 */
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.IO;

namespace Soldetia.PC7000.WPF.Dialogs.Component;

public class PrinterInfoComponent : ElementCollection, IFileBase
{
    public void SetDefault()
    {
       
    }
}
