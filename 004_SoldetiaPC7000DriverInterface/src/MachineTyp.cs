namespace Soldetia.PC7000.Driver.Interface
{
    /// <summary>
    /// First value of a feed control record (command 113) for the automatic feed: the records
    /// of one feed are numbered down (3, 2, ...) and this one closes them.
    /// </summary>
    public enum MachineTyp
    {
        MachineAutofeed = 1,
    }
}
