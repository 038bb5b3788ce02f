using Soldetia.Shared.Common.IO;

namespace Soldetia.PC7000.Service
{
    /// <summary>
    /// Handler class printinfo
    /// </summary>
    public class PrintInfoFileHandler : FileHandler<PrintInfoFile, PrintInfos>
    {
        /// <summary>
        /// Standard-Konstruktor für eine neue Instanz
        /// </summary>
        /// <param name="dataPath"> path for data file </param>
        public PrintInfoFileHandler(string dataPath)
        {
            // An empty application folder name, so the file goes under dataPath as given.
            ApplicationFolderName = string.Empty;
            ApplicationDataPath = dataPath;
        }
    }
}
