namespace Soldetia.PC7000.Driver.Interface
{
    /// <summary>
    /// Cutout mode commands as the cutouts workflow names them: Cutout moves to the cut position
    /// and cuts the product out (the mode's set point command), Parameters sends the sawblade
    /// diameter.
    /// </summary>
    public enum PLCCommands : uint
    {
        Cutout = CutoutCommands.MaterialSlideSetPoint,
        Parameters = CutoutCommands.SawbladeDiameter,
    }

    /// <summary>
    /// The command echoed to the controller when a cutout cut has finished; like the cut-finished
    /// echo of the other modes it is code 201.
    /// </summary>
    public enum PLCCommandsCutout : uint
    {
        IncrementCutCounterEndIgnoreMeasuringJaw = 201,
    }

    /// <summary>
    /// Value sent with <see cref="PLCCommandsCutout.IncrementCutCounterEndIgnoreMeasuringJaw"/>;
    /// the other modes send -1 with their cut-finished echo.
    /// </summary>
    public enum PLCCommandsIncrementCutCounterEndIgnoreMeasuringJaw
    {
        Cutout = -1,
    }
}
