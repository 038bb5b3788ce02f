using System.Collections.Generic;
using System.Xml.Serialization;
using Soldetia.PC7000.Service.Interface;
using Soldetia.Shared.Common.IO;

namespace Soldetia.PC7000.Service
{
    /// <summary>
    /// Klasse für PrintInfo-Datei mit Inhalt
    /// </summary>
    public class PrintInfoFile : FileBase<PrintInfos>
    {
        #region Ctors

        /// <summary>
        /// Standard-Konstruktor für eine neue Instanz
        /// </summary>
        public PrintInfoFile()
        {
            // Default file name and type used by the file handler to store print data while the
            // machine is offline.
            FileName = "Printinfo.xml";
            FileType = "PrintInfoFile";
        }

        /// <summary>
        /// Constructor for a PrintInfoFile Instance with informations to print
        /// </summary>
        /// <param name="printInfos"><see cref="IEnumerable{ComponentInfo}"/> with informations to print</param>
        /// <param name="test">flag for test print</param>
        /// <param name="programTyp">the actual program type (insert program) as string</param>
        /// <param name="programTypFileName">the actual program type (insert program) as filename</param>
        public PrintInfoFile(System.Collections.Generic.IEnumerable<ComponentInfo> printInfos, bool test, string programTyp, string programTypFileName)
        {
            // File name and file type are not set in this constructor.
            FileContent = new PrintInfos(printInfos, test, programTyp, programTypFileName);
        }

        #endregion Ctors
    }
}
