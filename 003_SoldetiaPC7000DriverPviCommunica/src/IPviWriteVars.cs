/*
 * Declares the write side of the PVI connection: a connection event, a disconnect, and a per-page
 * command write with numeric and text values.
 */
using System;

namespace Soldetia.PC7000.Driver.PviCommunication
{
    public interface IPviWriteVars
    {
        event EventHandler ConnectionEvent;
        void Disconnect();
        void WriteCommand(uint pageNr, uint cmd, double value0, double value1, double value2, double value3, double value4, double value5, string value6 = null);
    }
}
