#region Using directives

using System;
using System.Threading;

#endregion

namespace Soldetia.Shared.WPF.Lib.IPC
{
	/// <summary>
	/// Counts down a fixed number of sleeps; for example secs 3 and tps 2 give 500 ms steps and
	/// Times 6.
	/// </summary>
	internal class SleepTimer
	{
		#region Fields

		private bool _bFirstTime; //Sleep immediately first time
		private readonly TimeSpan _interval; //For instance, 250 ms
		protected long Times; //250ms => 4 msg/sec
		#endregion
		#region Constructions

		/// <summary>
		/// Zero or negative tps falls back to 2 per second; tps above 1000 gives a zero interval.
		/// </summary>
		public SleepTimer(long secs, int tps = 0) //For waiting at least secs
		{
			if (tps <= 0)
			{
				tps = 2; //500 ms is the default
			}
			_interval = new TimeSpan(0, 0, 0, 0, 1000 / tps);
			Times = secs * tps;
			_bFirstTime = true;
		}
		#endregion
		#region Methods

		/// <summary>
		/// The first call returns true at once without sleeping; after that each call decrements
		/// Times and returns false once it reaches zero.
		/// </summary>
		public bool Sleep()
		{
			if (_bFirstTime)
			{
				_bFirstTime = false;
				return true;
			}
			if (--Times <= 0)
			{
				return false;
			}
			Thread.Sleep(_interval);
			return true;
		}
		#endregion
	}
}
