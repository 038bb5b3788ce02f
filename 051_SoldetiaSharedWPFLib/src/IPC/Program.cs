/*
 * A console tool that sends IPC commands through TcpClient2Cowin. With two or more arguments it
 * sends args[1] once to the endpoint in args[0], with no reply handler attached, so no reply is
 * read. Otherwise it asks for a port, 22222 if left blank, and then loops: a command is sent only
 * after the previous reply has set _bPreviousReplied, and the loop ends when five seconds pass
 * without one.
 */
using System;
using System.Threading;
namespace Soldetia.Shared.WPF.Lib.IPC
{
    class Program
    {
        private static bool _bPreviousReplied = true;
        static void Main(string[] args)
        {
            if (args.Length > 1)
            {
                var tcp = new TcpClient2Cowin(args[0]);
                tcp.SendCmd(args[1]);
            }
            else
            {
                Console.WriteLine("Usage: [IPAddress:]Port \"IPC command\"\r\nOr enter arguments here:");
                Console.Write(@"Port (default=22222): ");
                var aParam = Console.ReadLine();
                if (string.IsNullOrEmpty(aParam))
                {
                    aParam = "22222";
                }
                var tcp = new TcpClient2Cowin(aParam);
                tcp.OnDataReceived += TCP_OnDataReceived;
                int iTimes = 0;
                // The flag starts true, so the first prompt comes at once.
                while (WaitForReplied())
                {
                    _bPreviousReplied = false;
                    Console.Write(@"Enter IPC command: ");
                    var aCmd = Console.ReadLine();
                    iTimes++;
                    // An empty command or a failed connection makes SendCmd return false and ends
                    // the loop.
                    if (!tcp.SendCmd(aCmd))
                    {
                        break;
                    }
                }
            }
        }

        private static bool WaitForReplied(int secs = 5)
        {
            var dtWaitForReplied = DateTime.Now + new TimeSpan(0, 0, secs);
            while (!_bPreviousReplied && dtWaitForReplied > DateTime.Now)
            {
                Thread.Sleep(500);
            }
            return _bPreviousReplied;
        }

        private static void TCP_OnDataReceived(object sender, EventArgs e)
        {
            var data = e as StringEventArgs;
            if (data == null)
            {
                return;
            }
            _bPreviousReplied = true;
            Console.WriteLine(@"Reply: " + data.Data);
        }
    }
}
