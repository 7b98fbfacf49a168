/*
 * Checks that Trace hands each write's format and arguments to TraceListener only when its level
 * is at or below TraceLevel, and that a write with no listener doesn't throw.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Xunit;
using Trace = uPLibrary.Networking.M2Mqtt.Utility.Trace;

public class TraceTests {

	[Fact]
	public void only_levels_that_pass_reach_the_listener () {
		List<string> lines = new List<string>();
		Trace.TraceListener = null;
		Trace.TraceLevel = TraceLevel.Info;
		Trace.WriteLine(TraceLevel.Error, "no listener");

		Trace.TraceListener = (format, args) => lines.Add(string.Format(format, args));
		Trace.WriteLine(TraceLevel.Error, "{0} {1} {2}", "connect", 1883, true);
		Trace.WriteLine(TraceLevel.Warning, "{0}", "retry");
		// Verbose, 4, is above Info, 3, so it is dropped, while Error, 1, and Warning, 2, pass.
		Trace.WriteLine(TraceLevel.Verbose, "{0} {1}", "frame", 2);
		Assert.Equal(new string[] { "connect 1883 True", "retry" }, lines);
	}
}
