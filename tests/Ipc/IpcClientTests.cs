/*
 * Runs the IPC console's non-public static Main through reflection against a peer serving on a
 * loopback listener. The console's input is fed from a string and its output captured through
 * redirected console streams, and the test then checks the printed reply.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Soldetia.Tests.Ipc
{
    public class IpcClientTests
    {
        [Fact]
        public void ConsoleSendsACommandAndPrintsTheReply()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint once
            // the listener has started.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // A background thread, so a peer still blocked on the socket cannot keep the test
            // process alive.
            new Thread(() => IpcPeer.IpcPeer.Serve(listener)) { IsBackground = true }.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;

            var main = Assembly.Load("Soldetia.Shared.WPF.Lib.IPC").GetType("Soldetia.Shared.WPF.Lib.IPC.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            var output = new StringWriter();
            var oldOut = Console.Out;
            var oldIn = Console.In;
            try
            {
                Console.SetOut(output);
                // Address, one command, then an empty command, which ends the console.
                Console.SetIn(new StringReader("127.0.0.1:" + port + "\nprint label\n\n"));
                // An empty array stands for no command-line arguments.
                main.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // Console streams are process-wide, so they are restored even if Main throws.
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
                listener.Stop();
            }

            Assert.Contains("Reply: ", output.ToString());
            Assert.Contains("<reply>print label</reply>", output.ToString());
        }
    }
}
