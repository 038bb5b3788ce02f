/*
 * A TCP client that wraps a command in a small XML envelope, sends it to a host and port, and
 * reports replies as text through OnDataReceived. SendCmd connects on first use, writes the
 * envelope, and starts one background reader if a handler is attached. The reader raises the event
 * for each chunk until the peer closes the connection. Close, which the finalizer also runs,
 * aborts that reader and closes the client.
 */
#region Using directives

using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Linq.Expressions;
using Soldetia.Shared.Common.Extensions;

#endregion

namespace Soldetia.Shared.WPF.Lib.IPC
{
	public class TcpClient2Cowin
	{
		#region Fields

		private TcpClient _client;
		public string Hostname;
		public int Portnumber;
		private const bool bAsXML = true;
		private Thread _readthread;
		
		#endregion Fields

		#region Instance Members
		public string LastErrorMessage { get; set; }
		public event EventHandler OnDataReceived;
		#endregion Instance Members

		#region Constructors
		/// <summary>
		/// Accepts "host:port" or a bare port, which means 127.0.0.1. Empty input leaves Hostname
		/// null and Portnumber 0, so SendCmd returns false, and a non-numeric port throws
		/// FormatException.
		/// </summary>
		public TcpClient2Cowin(string ipaddress)
		{
			_client = new TcpClient();
			if (string.IsNullOrEmpty(ipaddress))
			{
				return;
			}
			if (ipaddress.IndexOf(':') >= 0)
			{
				var split = ipaddress.Split(':');
				Hostname = split[0];
				Portnumber = Convert.ToInt32(split[1]);
			}
			else
			{
				Portnumber = Convert.ToInt32(ipaddress);
				Hostname = "127.0.0.1";
			}
		}

		~TcpClient2Cowin()
		{
			Close();
		}
		#endregion
		#region Methods
		public void Close()
		{
			if (_readthread != null)
			{
				_readthread.Abort();
			}
			_client.Close();
		}

		/// <summary>
		/// Returns the name of the member the lambda reads, so () =&gt; id gives "id", which
		/// becomes the attribute name.
		/// </summary>
		public static string NameOf<T>(Expression<Func<T>> expression)
		{
			var me = expression.Body as MemberExpression;
			if (me == null)
				throw new ArgumentException(
					"'expression' should be a member expression");
			return me.Member.Name;
		}

		public bool Open()
		{
			if (_client == null)
			{
				return false;
			}
			if (!_client.Connected)
			{
				_client.Connect(Hostname, Portnumber);
			}
			return true;
		}

		public bool SendCmd(string cmd, string id = null)
		{
			try
			{
				// The checks short-circuit, so Open connects only once host, port and command are
				// all set; a failed connect is caught into LastErrorMessage.
				if (!string.IsNullOrEmpty(Hostname)
				    && Portnumber != 0
				    && !string.IsNullOrEmpty(cmd)
				    && Open()) // Here are some state checking
				{
					var ele = new XElement("command", cmd);
					if (!string.IsNullOrEmpty(id))
					{
						ele.SetAttributeValue(NameOf(() => id), id);
					}
					// For example cmd "start" and id "7" gives <sydevan><IPC><command
					// id="7">start</command></IPC></sydevan>.
					string xstr = new XElement("sydevan", new XElement("IPC", ele)).ToString();
					var ns = _client.GetStream();
					// The command is sent in the system default encoding, while replies are
					// decoded as UTF-8.
					var sendBytes = Encoding.Default.GetBytes(xstr);
					ns.Write(sendBytes, 0, sendBytes.Length);
					StartReading(ns);
					return true;
				}
			}
			catch (Exception ex)
			{
				LastErrorMessage = ex.ToString();
			}
			return false;
		}

		public static byte[] Combine(byte[] first, int firstl, byte[] second, int secondl)
		{
			// A null array counts as length 0, a negative length as the whole array, and a larger
			// length is cut to fit; first {1,2,3} with 2 and second {9} with -1 give {1,2,9}.
			firstl = first != null ? firstl < 0 ? first.Length : Math.Min(firstl, first.Length) : 0;
			secondl = second != null ? secondl < 0 ? second.Length : Math.Min(secondl, second.Length) : 0;
			byte[] ret = new byte[firstl + secondl];
			if (firstl > 0)
			{
				Buffer.BlockCopy(first, 0, ret, 0, firstl);
			}
			if (secondl > 0)
			{
				Buffer.BlockCopy(second, 0, ret, firstl, secondl);
			}
			return ret;
		}

		protected void Read()
		{
			while (_client.Connected)
			{
				var ns = _client.GetStream();
				if (ns.CanRead)
				{
					var readBytes = new byte[_client.ReceiveBufferSize];
					// One reply may arrive split or merged across reads, and each read raises its
					// own event; 0 bytes means the peer closed the connection, which ends the
					// thread.
					int numberOfBytesRead = ns.Read(readBytes, 0, readBytes.Length);
					if (numberOfBytesRead > 0)
					{
						string xstr = Encoding.UTF8.GetString(readBytes, 0, numberOfBytesRead);
						OnDataReceived?.Invoke(this, new StringEventArgs(xstr));
					}
					else
					{
						return;
					}
				}
			}
		}

		private static void Reading(object obj)
		{
			try
			{
				((TcpClient2Cowin)obj).Read();
			}
			catch (System.IO.IOException)
			{
				// Close, or the end of the process, aborted a read still waiting for a reply.
			}
		}

		private void StartReading(NetworkStream stream)
		{
			if (!_client.Connected || OnDataReceived == null || _readthread != null)
			{
				return;
			}
			// A background thread, so a read still waiting for a reply does not keep the process alive.
			_readthread = new Thread(Reading) { IsBackground = true };
			_readthread.Start(this);
		}
		#endregion
	}
}
