/*
 * Four notifications for connection, connection errors, property updates and errors, all typed as
 * plain EventHandler.
 */
using System;

namespace Soldetia.PC7000.Driver.Interface
{
   public interface ICommunicationEvents
    {
        event EventHandler ConnectionEvent;

        event EventHandler ConnectionErrorEvent;

        event EventHandler UpdatePropertyEvent;

        event EventHandler ErrorEvent;
    }
}
