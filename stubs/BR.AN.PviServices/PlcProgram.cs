// Stand-in for the B&R PVI library (BR.AN.PviServices): the variables of the machine's PLC program
// that must hold a fixed type before the driver first writes or reads them. The real PLC types are
// not in the repository; these follow how the driver uses them: in block mode it writes a member
// only when its data type fits (flags as UINT8 0/255, page and command as unsigned numbers,
// setpoints as LREAL, the text as STRING), and it reads the message and counter arrays as bytes.
// Every other path takes the type of the first value stored there.
namespace BR.AN.PviServices
{
    internal static class PlcProgram
    {
        private const int CommandSlots = 10;
        private const int Setpoints = 6;

        /// <summary>
        /// Declares the program's variables in PlcImage; the caller holds PlcImage.Sync.
        /// </summary>
        internal static void Declare()
        {
            for (var slot = 0; slot < CommandSlots; slot++)
            {
                var command = "PCzurSPS.Befehl[" + slot + "]";
                PlcImage.Declare(command + ".geschrieben", (byte)0);
                PlcImage.Declare(command + ".gelesen", (byte)0);
                PlcImage.Declare(command + ".SeiteNr", 0u);
                PlcImage.Declare(command + ".was", 0u);
                for (var index = 0; index < Setpoints; index++)
                {
                    PlcImage.Declare(command + ".Sollwert[" + index + "]", 0.0);
                }
                PlcImage.Declare(command + ".Stringwert", "");
            }
            PlcImage.Declare("SPSzumPC.SpsMeldung", new byte[8]);
            PlcImage.Declare("SPSzumPC.DesktopSteuerpult.Counter7160bis7167", new byte[8]);
        }
    }
}
