using System.Collections.ObjectModel;

using Soldetia.Shared.Common.IO;
using Soldetia.PC7000.Service.Interface;

namespace Soldetia.PC7000.Service
{
    /// <summary>
    /// OfflinePrinter data class of print informations
    /// </summary>
    public class PrintInfos : IFileBase
    {
        #region Properties

        public bool Test { get; set; }
        public string ProgramTyp { get; set; }
        public string ProgramTypFileName { get; set; }
        public Collection<ComponentInfo> Infos { get; set; }

        #endregion Properties
        
        /// <summary>
        /// Standard-Ctor für eine neue Instanz
        /// </summary>
        public PrintInfos()
        {
            Infos = new Collection<ComponentInfo>();
        }
        /// <summary>
        /// Konstruktor für eine neue Instanz
        /// </summary>
        /// <param name="printInfos"><see cref="IEnumerable{ComponentInfo}"/> with informations to print</param>
        /// <param name="test">flag for test print</param>
        /// <param name="programTyp">the actual program type (insert program) as string</param>
        /// <param name="programTypFileName">the actual program type (insert program) as filename</param>
        public PrintInfos(System.Collections.Generic.IEnumerable<ComponentInfo> printInfos, bool test, string programTyp, string programTypFileName)
        {
            Test = test;
            ProgramTyp = programTyp;
            ProgramTypFileName = programTypFileName;
            Infos = new Collection<ComponentInfo>();

            // Each part is copied, so the stored print data does not change the caller's objects.
            foreach (var printInfo in printInfos)
            {
                var clone = new ComponentInfo(printInfo);
                // Every copy is set to a quantity of one, whatever the quantity in the source.
                clone.TargetQuantity = 1;
                Infos.Add(clone);
            }
        }

        public void SetDefault()
        {
            // Nothing to do!
        }
    }
}
