using FileHelpers;

namespace Soldetia.PC7000.Service.Interface
{
    /// <summary>
    /// Base of the plan file records (Components.MA*): each line starts with its record name
    /// (MA000, MA010, ...), the derived classes declare the fields after it. Lines of no known
    /// record are read as Base itself. Kept in this assembly, where ComponentFactory looks for
    /// the records labelled with FactoryLabel.
    /// </summary>
    [DelimitedRecord(";")]
    public class Base
    {
        public string RecordName;

        public Base()
        {
        }

        /// <summary>
        /// Converts the record's measures between millimetres and inches with adp decimal places;
        /// records without measures have nothing to convert.
        /// </summary>
        public virtual void Convert(int adp, bool convertToInch)
        {
        }
    }
}
