// Stand-in for the external label/optimiser program's TCP IPC port, which is not here. It is no
// part of that program: it only lets the project's IPC client (TcpClient2Cowin) and the IPC
// console run against this machine.
//
// Usage: IpcPeer.exe <port>   listens on 127.0.0.1:<port>.
//
// Each message received is <sydevan><IPC><command [id="…"]>text</command></IPC></sydevan>, sent
// without a terminator, in the sender's default encoding. The text may end in "\r\n@<file>": a
// signal file that the sender watches and that is deleted once the command is done. For each
// message the stand-in prints the command, deletes its signal file, and answers in UTF-8 with
// <sydevan><IPC><reply [id="…"]>text</reply></IPC></sydevan>, the command's text without the
// signal file line. The connection stays open for further commands until the sender closes it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace IpcPeer
{
    public static class IpcPeer
    {
        private const string EndTag = "</sydevan>";

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: IpcPeer <port>");
                return;
            }
            var listener = new TcpListener(IPAddress.Loopback, Convert.ToInt32(args[0]));
            listener.Start();
            Console.WriteLine("IPC stand-in listening on 127.0.0.1:" + args[0]);
            Serve(listener);
        }

        /// <summary>
        /// Accepts connections until the listener is stopped, each served on its own thread.
        /// </summary>
        public static void Serve(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                new Thread(() => ServeClient(client)) { IsBackground = true }.Start();
            }
        }

        private static void ServeClient(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var buffer = new byte[4096];
                var pending = new StringBuilder();
                try
                {
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        pending.Append(Encoding.Default.GetString(buffer, 0, read));
                        int end;
                        while ((end = pending.ToString().IndexOf(EndTag, StringComparison.Ordinal)) >= 0)
                        {
                            var message = pending.ToString(0, end + EndTag.Length);
                            pending.Remove(0, end + EndTag.Length);
                            var reply = Encoding.UTF8.GetBytes(Answer(message));
                            stream.Write(reply, 0, reply.Length);
                        }
                    }
                }
                catch (IOException)
                {
                    // The sender went away.
                }
            }
        }

        private static string Answer(string message)
        {
            var reply = new XElement("reply");
            XElement command;
            try
            {
                command = XElement.Parse(message).Element("IPC")?.Element("command");
            }
            catch (System.Xml.XmlException)
            {
                command = null;
            }
            if (command == null)
            {
                Console.WriteLine("Not an IPC command: " + message);
                reply.Value = "error: not an IPC command";
                return new XElement("sydevan", new XElement("IPC", reply)).ToString();
            }

            var text = command.Value;
            var signal = text.IndexOf("\r\n@", StringComparison.Ordinal);
            if (signal < 0)
            {
                signal = text.IndexOf("\n@", StringComparison.Ordinal);
            }
            if (signal >= 0)
            {
                var signalFile = text.Substring(text.IndexOf('@', signal) + 1).Trim();
                text = text.Substring(0, signal);
                if (File.Exists(signalFile))
                {
                    File.Delete(signalFile);
                }
            }
            Console.WriteLine("Command" + (command.Attribute("id") != null ? " " + command.Attribute("id").Value : "") + ": " + text);

            if (command.Attribute("id") != null)
            {
                reply.SetAttributeValue("id", command.Attribute("id").Value);
            }
            reply.Value = text;
            return new XElement("sydevan", new XElement("IPC", reply)).ToString();
        }
    }
}
