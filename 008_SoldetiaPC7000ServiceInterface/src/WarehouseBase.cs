namespace Soldetia.PC7000.Service.Interface
{
    using FileHelpers;

    /// <summary>
    /// One line of the warehouse transfer file; lines with more fields are WarehouseFile records.
    /// </summary>
    [DelimitedRecord(";")]
    public class WarehouseBase
    {
        public string Content;

        public WarehouseBase()
        {
        }

        public WarehouseBase(string content)
        {
            Content = content;
        }
    }
}
