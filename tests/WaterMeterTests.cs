/*
 * Runs the water meter screen against a broker on port 1883, checks its readout and the payloads
 * its buttons publish, then checks that escape quits.
 */
using UnityEngine;
using Xunit;

public class WaterMeterTests {

	[Fact]
	public void readout_and_commands () {
		// the port the script names
		using Broker broker = new Broker(1883);
		Player.build_scene("watermeter", "127.0.0.1");
		broker.send("watermeter_outTopic", "20500");
		// 20500 shows as 20.500 L.
		Scene.frames_until(() => Scene.text("water_count") == "20.500 L");
		Assert.Equal("Rs : 1", Scene.text("cost"));

		foreach (var (button, payload) in new (string, string)[] { ("clear", "0"), ("start", "1"), ("refresh", "2") }) {
			Player.run_command("click " + button);
			Assert.Equal("2 True " + payload, broker.last("watermeter_inTopic"));
		}
		Player.run_command("key escape");
		Assert.True(Host.quit);
	}
}
