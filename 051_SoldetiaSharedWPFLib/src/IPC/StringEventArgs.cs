/*
 * Event arguments carrying one settable string, used to pass received TCP text to OnDataReceived
 * handlers.
 */
#region Using directives

using System;

#endregion

namespace Soldetia.Shared.WPF.Lib.IPC
{
	public class StringEventArgs : EventArgs
	{
		#region Constructors

		public StringEventArgs(string data)
		{
			Data = data;
		}
		#endregion
		#region Properties

		public string Data { get; set; }
		#endregion
	}
}
