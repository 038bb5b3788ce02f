/*
 * Follows the same polling pattern as MailslotServer, but reads messages as text lines from the
 * base class's FStream through a StreamReader. Start(true) wraps the stream, sets ReadingTask and
 * starts a fresh thread. Start(false) closes the reader, clears the flag and waits up to a second
 * before aborting the thread. Log entries go under the MailslotServer logger.
 */
#region Using directives

using System;
using System.IO;
using System.Text;
using System.Threading;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
#endregion

namespace Soldetia.Shared.WPF.Lib.IPC
{
	public class MailslotServerFileStream : MailSlotFileStream
	{
		#region Constructors
		public MailslotServerFileStream(string name, int sleepTime) : base(name)
		{
			_sleepTime = sleepTime;
			Initialize();
		}
		#endregion

		#region Fields
		private Thread _threadReading;
		private StreamReader _reader;
		private readonly int _sleepTime;
		#endregion

		#region Properties
		public bool ReadingTask { private get; set; }
		#endregion

		#region Events
		public event EventHandler UpdatePropertyEvent;
		#endregion

		#region Methods
		private void Initialize()
		{
			_threadReading = new Thread(Read)
			{
				IsBackground = true,
				Priority = ThreadPriority.Normal
			};
		}

		private void Read()
		{
			while (ReadingTask)
			{
				try
				{
					int messageSize = IsMessageInSlot;
					if (messageSize > 0)
					{
                        var readList = new StringBuilder();
                        for (int i = 0; i < messageSize; i++)
						{
							// Each ReadLine consumes one line, so the count from IsMessageInSlot
							// is treated as a line count.
							string msg = _reader.ReadLine();
							if (!msg.IsNullOrEmpty()) // We don't need an empty message
							{
								readList.Append(msg);
							}
						}

						UpdatePropertyEvent.RaiseWith(this, new DataEventArgs<StringBuilder>(readList));
						Loggers.GetLoggerFor(typeof(MailslotServer)).Info.Write($"Read from {Filename}", readList.ToString());
					}
				}
				catch (Exception ex)
				{
					Loggers.GetLoggerFor(typeof(MailslotServer)).Error.Write("Error", ex);
				}
				Thread.Sleep(_sleepTime);
			}
		}

		public void Start(bool reading)
		{
			if (_threadReading == null)
			{
				return;
			}
			if (reading)
			{
				if (ReadingTask)
				{
					return;
				}
				// Reads UTF-8 with byte order mark detection and a 1024-byte buffer; the last
				// argument leaves FStream open when the reader closes, so a later Start(true) can
				// wrap it again.
				_reader = new StreamReader(FStream, Encoding.UTF8, true, 1024, true);
				ReadingTask = true;
				// A Thread cannot be restarted, so a new one is created after a Start(false).
				if ((_threadReading.ThreadState & ThreadState.Unstarted) == 0)
				{
					// Initialize only replaces _threadReading, so here it just makes a fresh,
					// unstarted thread.
					Initialize();
				}
				_threadReading.Start();
			}
			else
			{
				if (!ReadingTask)
				{
					return;
				}
				// The reader is closed before the flag is cleared; the file stream is left open so
				// reading can start again.
				if (_reader != null)
				{
					_reader.Close();
					_reader.Dispose();
					_reader = null;
				}
				ReadingTask = false;
				if (_threadReading.IsAlive)
				{
					_threadReading.Join(1000);
				}
				if (_threadReading.IsAlive)
				{
					_threadReading.Abort();
				}
			}
		}
		#endregion
	}
}
