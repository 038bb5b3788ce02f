namespace Soldetia.PC7000.Service.Interface
{
    using System.ComponentModel;

    /// <summary>
    /// Feed of a plan (MA205 column 1 and the stack place); the names are the plan file text.
    /// </summary>
    public enum FeedTyp
    {
        [Description(nameof(Sauger))] Sauger,
        [Description(nameof(Einzug))] Einzug,
        [Description(nameof(ContinuousFeeder))] ContinuousFeeder,
        [Description(nameof(Hubtisch))] Hubtisch,
        [Description(nameof(Externer))] Externer,
        [Description(nameof(Vakuumabhebevorrichtung))] Vakuumabhebevorrichtung,
        [Description(nameof(AngleFeed))] AngleFeed,
        // FrontLoading and Warehouse are the names the code also uses for Einzug (the front feed the
        // phase dialog writes) and for the vacuum lifting place.
        [Description(nameof(FrontLoading))] FrontLoading = Einzug,
        [Description(nameof(NormalFeed))] NormalFeed = 8,
        [Description(nameof(Warehouse))] Warehouse = Vakuumabhebevorrichtung
    }

    /// <summary>
    /// Tool of a phase; sent to the PLC as its number.
    /// </summary>
    public enum CutterTyp
    {
        Standard,
        Saw,
        Facer
    }

    /// <summary>
    /// Feed unit reported by the PLC ("Beschickung Art"), with the codes of
    /// Driver.Interface.FeedType.
    /// </summary>
    public enum FeedType
    {
        [Description(nameof(VacuumFeed))] VacuumFeed = 8,
        [Description(nameof(VacuumRack))] VacuumRack = 9,
        [Description(nameof(LiftingTable))] LiftingTable = 10
    }

    /// <summary>
    /// Kind of an entry in a selection list.
    /// </summary>
    public enum ListItemType
    {
        File,
        Button
    }
}
