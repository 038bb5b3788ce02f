/*
 * Contract for a service that connects to a PVI target, writes command values, reads property
 * definitions to refresh observers, and converts millimetres to digit counts. It inherits the
 * ICommunicationEvents events, so callers subscribe to notifications on the same object.
 */
namespace Soldetia.PC7000.Driver.Interface
{
    using Soldetia.PC7000.Driver.Interface.Definitions;

    public interface ICommunicationService : ICommunicationEvents
    {
        bool IsPviConnected { get; }

        int WaitTimeout { get; }

        string ServiceInfo { get; }

        /// <summary>
        /// Only demoMode has a default (false); the other ten settings must be passed in order.
        /// </summary>
        void ConnectService(
            short port,
            string ipAddress,
            int waitPingTime,
            int readRefreshTime,
            bool eventNotification,
            int writeRefreshTime,
            bool checkValueWritten,
            bool writeCommandBlock,
            string configHardware,
            int waitTimeout,
            bool demoMode = false);

        void DisconnectService();

        void CheckConnection();

        void WriteValues(
            uint page,
            uint command,
            double value,
            double value1 = 0,
            double value2 = 0,
            double value3 = 0,
            double value4 = 0,
            double value5 = 0,
            string value6 = null);

        /// <summary>
        /// Same as the overload above but without the page argument. In both overloads the five
        /// extra numeric values default to 0 and the string to null, so callers pass only what a
        /// command needs.
        /// </summary>
        void WriteValues(
            uint command,
            double value,
            double value1 = 0,
            double value2 = 0,
            double value3 = 0,
            double value4 = 0,
            double value5 = 0,
            string value6 = null);

        void ReadAndUpdateObservers(PviBaseDefinition[] propertyDefinitions, bool refreshValue);

        int ConvertMmToDigits(
            double value,
            bool switchingPoint,
            bool referenceValue,
            double digitsPerResolution,
            double sawBladeDiameter,
            int overhangResolution,
            double overhangAxisDistance,
            double sawBladeDiameterCorrection = 0d);
    }
}
