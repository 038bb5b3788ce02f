/*
 * Collects print job settings around a Neodynamic PrinterSettings instance, together with a copy
 * count, an orientation and a Test flag. The constructor presets ZPL over USB, one copy and
 * portrait orientation.
 */
using Neodynamic.SDK.Printing;

namespace Soldetia.Shared.UIService.Interface
{
    public class PrintJobSetupParam
    {
        #region Properties
        public PrinterSettings PrinterSettings
        {
            get
            {
                return _printerSettings;
            }
            set
            {
                _printerSettings = value;
            }
        }

        public int Copies { get; set; }
        public PrintOrientation PrintOrientation { get; set; }
        public bool Test { get; set; }
        #endregion

        #region Fields
        /// <summary>
        /// This is initialised here so that the object exists before the constructor body writes to
        /// it through the property.
        /// </summary>
        private PrinterSettings _printerSettings = new PrinterSettings();
        #endregion

        #region Constructors
        /// <summary>
        /// Assigning a new object to PrinterSettings later replaces the whole instance and discards
        /// these presets.
        /// </summary>
        public PrintJobSetupParam()
        {
            PrinterSettings.ProgrammingLanguage = ProgrammingLanguage.ZPL;
            PrinterSettings.Communication.CommunicationType = CommunicationType.USB;
            Copies = 1;
            PrintOrientation = PrintOrientation.Portrait;
        }
        #endregion
    }
}
