// Stand-in for the Neodynamic ThermalLabel SDK (no registry serves it): the enumerations the
// label code uses. CommunicationType, ProgrammingLanguage and PrintOrientation fill combo boxes
// through Enum.GetNames, so they list the usual choices; the others hold the values in use.
namespace Neodynamic.SDK.Printing
{
    /// <summary>Length unit of a label and its items.</summary>
    public enum UnitType
    {
        Inch,
        Mm,
        Dot,
        Pica,
        Point
    }

    /// <summary>Unit of a font size.</summary>
    public enum FontUnit
    {
        Point,
        Dot
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    public enum BarcodeSymbology
    {
        Code128,
        QRCode
    }

    public enum BarcodeAlignment
    {
        BottomCenter,
        ShiftR2
    }

    public enum BarcodeTextAlignment
    {
        BottomCenter
    }

    /// <summary>How the printer is reached; the order is the tab order of the print job dialog.</summary>
    public enum CommunicationType
    {
        USB,
        Network,
        Serial,
        Parallel
    }

    /// <summary>Command language of the printer.</summary>
    public enum ProgrammingLanguage
    {
        ZPL,
        EPL,
        DPL,
        IPL
    }

    public enum PrintOrientation
    {
        Portrait,
        Landscape,
        Portrait180,
        Landscape180
    }
}
