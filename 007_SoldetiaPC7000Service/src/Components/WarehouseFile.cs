/*
 * Maps a semicolon-delimited line to two required text fields, skipping a file's first line;
 * ToString joins both with a comma.
 */
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    // records without observer

    [IgnoreFirst, DelimitedRecord(";")]
    public class WarehouseFile
    {
        [FieldNotEmpty]
        public string Location; /* Mellavio: Lagerplatz */

        [FieldNotEmpty]
        public string HelpText; /* Mellavio: Etikettenbezeichnung */

        public override string ToString()
        {
            return string.Format("{0}, {1}", this.Location, this.HelpText);
        }
    }
}
