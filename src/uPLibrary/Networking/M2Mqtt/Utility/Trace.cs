/*
 * Routes library trace messages to one WriteTrace callback. WriteLine filters messages against the
 * static TraceLevel flags, while Debug applies only in DEBUG builds.
 */
using System.Diagnostics;

namespace uPLibrary.Networking.M2Mqtt.Utility
{
	/// <summary>
	/// Trace class
	/// </summary>
	public static class Trace
	{
		/// <summary>
		/// WriteLine emits only when the bitwise AND of its level and this value is above
		/// TraceLevel.Off, so levels act as flags.
		/// </summary>
		public static TraceLevel TraceLevel;
    /// <summary>
    /// While this is null, no method produces output.
    /// </summary>
    public static WriteTrace TraceListener;

		/// <summary>
		/// Calls are compiled in only where DEBUG is defined, and this path ignores TraceLevel.
		/// </summary>
		[Conditional("DEBUG")]
		public static void Debug(string format, params object[] args)
		{
      if (TraceListener != null) TraceListener(format, args);
		}
	 
		public static void WriteLine(TraceLevel level, string format)
		{
			// Each overload packs its arguments into an array for the listener; this one passes an
			// empty array.
			if ((TraceListener != null) && ((level & TraceLevel) > TraceLevel.Off))
				TraceListener(format, new object[0]);
		}
	 
		public static void WriteLine(TraceLevel level, string format, object arg1)
		{
			if ((TraceListener != null) && ((level & TraceLevel) > TraceLevel.Off))
				TraceListener(format, new object[] { arg1 });
		}
	 
		public static void WriteLine(TraceLevel level, string format, object arg1, object arg2)
		{
			if ((TraceListener != null) && ((level & TraceLevel) > TraceLevel.Off))
				TraceListener(format, new object[] { arg1, arg2 });
		}
	 
		public static void WriteLine(TraceLevel level, string format, object arg1, object arg2, object arg3)
		{
			if ((TraceListener != null) && ((level & TraceLevel) > TraceLevel.Off))
				TraceListener(format, new object[] { arg1, arg2, arg3 });
		}
	}
}
