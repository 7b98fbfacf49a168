/*
 * Drives the dashboard scene through Player's commands against an in-process Broker, each test on
 * its own loopback port. It checks screen positions (0 is the screen shown, 1800 is moved aside),
 * field texts, published messages and PlayerPrefs values. Each test starts from a fresh scene,
 * while PlayerPrefs and the scripts' statics carry over. Broker messages arrive asynchronously, so
 * tests wait for them with Scene.frames_until.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class DashboardTests {

	[Fact]
	public void connect_and_receive () {
		using Broker broker = new Broker(18831);
		Scene.connect(18831, "receive/in");
		// Connecting switches to the normal dashboard: home goes from 0 to 1800 and dash_normal
		// from 1800 to 0.
		Assert.Equal(new float[] { 1800, 0, 1800 }, new float[] { Scene.x("home"), Scene.x("dash_normal"), Scene.x("dash_command") });

		broker.send("receive/in", "12.5");
		broker.send("receive/in", ";ok");
		// The payloads are joined in arrival order, 12.5 then ;ok giving 12.5;ok, and both
		// subscribe fields get the same text.
		Scene.frames_until(() => Scene.text("subscribe_command") == "12.5;ok");
		Assert.Equal("12.5;ok", Scene.text("subscribe_normal"));
	}

	[Fact]
	public void user_and_password_only_from_three_characters () {
		using Broker broker = new Broker(18832, "dash", "secret");
		Scene.connect(18832, "login/in", "dash", "wrong");
		// The broker answers the wrong password with BadUserNameOrPassword, so the view stays on
		// home.
		Assert.Equal(0, Scene.x("home"));

		Scene.connect(18832, "login/in", "dash", "secret");
		Assert.Equal(1800, Scene.x("home"));

		// a user of two characters is not sent, so the broker lets it in whatever the password
		Scene.connect(18832, "login/in", "da", "wrong");
		// Scene.connect rebuilt the scene with home at 0, so this 1800 comes from the new
		// connection, not the last one.
		Assert.Equal(1800, Scene.x("home"));
	}

	[Fact]
	public void reconnects_and_subscribes_again () {
		Broker broker = new Broker(18833);
		Scene.connect(18833, "reconnect/in");
		broker.Dispose();
		Scene.frames_until(() => !Mqtt_dash_Script.client.IsConnected);
		// frames_until stops as soon as the client reports the disconnection, possibly before any
		// frame has run after it, so one runs here.
		Host.Frame();

		// one that takes the connection and never answers: the frames go on meanwhile
		TcpListener silent = new TcpListener(IPAddress.Loopback, 18833);
		silent.Start();
		Stopwatch watch = Stopwatch.StartNew();
		Scene.frames_until(() => silent.Pending());
		Host.Frame();
		// Had a frame waited on the silent connection, the loop or the frame above would have held
		// the thread past 5000 ms.
		Assert.InRange(watch.ElapsedMilliseconds, 0, 5000);
		silent.Stop();

		using Broker again = new Broker(18833);
		Scene.frames_until(() => Mqtt_dash_Script.client.IsConnected);
		// Retained, so it reaches a subscription made after the send; seeing it shows the app
		// reconnected and subscribed again.
		again.send("reconnect/in", "back", true);
		Scene.frames_until(() => Scene.text("subscribe_normal") == "back");
	}

	[Fact]
	public void publish_and_copy_out_topics () {
		using Broker broker = new Broker(18834);
		Scene.connect(18834, "publish/in");
		Player.run_command("type out_topic_normal normal/out");
		Player.run_command("type normal_publish_command on 1");
		Player.run_command("click normal_publish_commandScript");
		// Split's limit of three keeps on 1 whole; last reads as QoS 2, retain True, payload on 1.
		Assert.Equal("2 True on 1", broker.last("normal/out"));

		Player.run_command("click normal_publish_refreshScript");
		Assert.Equal("normal/out", Scene.text("out_topic_command"));
		// Refresh copies the out-topic to the other dashboard's field and keeps it under
		// out_topic, as the command side does below.
		Assert.Equal("normal/out", PlayerPrefs.GetString("out_topic", null));

		Player.run_command("type out_topic_command command/out");
		Player.run_command("click publish_command_refreshScript");
		Assert.Equal("command/out", Scene.text("out_topic_normal"));
		Assert.Equal("command/out", PlayerPrefs.GetString("out_topic", null));
	}

	[Fact]
	public void clear_buttons_empty_their_fields () {
		Player.build_scene();
		foreach (string tag in new string[] { "normal_publish_command", "subscribe_normal", "subscribe_command" }) {
			Player.run_command("type " + tag + " text");
		}
		Player.run_command("click normal_publish_clearScript");
		Assert.Equal(new string[] { "", "text", "text" }, new string[] { Scene.text("normal_publish_command"), Scene.text("subscribe_normal"), Scene.text("subscribe_command") });
		Player.run_command("click normal_subscribe_clearScript");
		Assert.Equal("", Scene.text("subscribe_normal"));
		Assert.Equal("text", Scene.text("subscribe_command"));
		Player.run_command("click command_subscribe_clearScript");
		Assert.Equal("", Scene.text("subscribe_command"));
	}

	[Fact]
	public void change_in_topic_from_either_dashboard () {
		using Broker broker = new Broker(18835);
		Scene.connect(18835, "subscribe/old");

		Player.run_command("type in_topic_normal normal/in");
		Player.run_command("click normal_subscribe_refreshScript");
		Assert.Equal("normal/in", Scene.text("in_topic_command"));
		Assert.Equal("normal/in", PlayerPrefs.GetString("in_topic", null));
		broker.send("normal/in", "a");
		Scene.frames_until(() => Scene.text("subscribe_normal") == "a");

		Player.run_command("type in_topic_command command/in");
		Player.run_command("click command_subscribe_refreshScript");
		Assert.Equal("command/in", Scene.text("in_topic_normal"));
		Assert.Equal("command/in", PlayerPrefs.GetString("in_topic", null));
		broker.send("command/in", "b");
		// subscribe_command already holds a from the earlier message, so appending b makes ab.
		Scene.frames_until(() => Scene.text("subscribe_command") == "ab");
	}

	[Fact]
	public void thirteen_commands_publish_their_own_field () {
		using Broker broker = new Broker(18836);
		Scene.connect(18836, "commands/in");
		Player.run_command("type out_topic_command commands/out");
		for (int n = 1; n <= 13; n++) {
			Player.run_command("type publish_command" + n + " command " + n);
			Player.run_command("click publish_command" + n + "_Script");
			// For example, clicking publish_command7_Script sends command 7 to the command
			// out-topic with QoS 2 and retain, and stores it as command_7.
			Assert.Equal("2 True command " + n, broker.last("commands/out"));
			Assert.Equal("command " + n, PlayerPrefs.GetString("command_" + n, null));
		}
	}

	[Fact]
	public void screens_switch_with_an_ad () {
		Player.build_scene();
		StringWriter output = Scene.output();
		foreach (var (button, home, normal, command) in new (string, float, float, float)[] {
			("normal_btn_Script", 1800, 0, 1800), ("command_btn_Script", 1800, 1800, 0), ("back_btn_Script", 0, 1800, 1800) }) {
			Player.run_command("click " + button);
			Assert.Equal(new float[] { home, normal, command }, new float[] { Scene.x("home"), Scene.x("dash_normal"), Scene.x("dash_command") });
			// Each command's frame lets AdsScript.Update show the ad and reset the flag to 0, so
			// three clicks print showAd three times.
			Assert.Equal(0, AdsScript.ads_f);
		}
		Assert.Equal(3, output.ToString().Split("StartAppWrapper.showAd").Length - 1);
	}

	[Fact]
	public void exit_privacy_page_and_back_key () {
		Player.build_scene();
		StringWriter output = Scene.output();
		Player.run_command("click privacyScript");
		Assert.Contains("Application.OpenURL: http://www.vendor.example/privacy/privacypolicy_MQTTDashBoard.html", output.ToString());
		Assert.False(Host.quit);
		Player.run_command("click exitScript");
		Assert.True(Host.quit);

		// Rebuilding resets Host.quit to false, so the true below comes from the escape key.
		Player.build_scene();
		Player.run_command("key escape");
		Assert.Contains("StartAppWrapper.onBackPressed", output.ToString());
		// The stub's onBackPressed always returns false, and the back key is then expected to
		// quit.
		Assert.True(Host.quit);
	}

	[Fact]
	public void saved_topics_and_commands_come_back () {
		Player.build_scene();
		Player.run_command("type out_topic_normal saved/out");
		Player.run_command("click normal_publish_refreshScript");
		Player.run_command("type in_topic_normal saved/in");
		Player.run_command("click normal_subscribe_refreshScript");
		Player.run_command("type publish_command13 saved command");
		Player.run_command("click publish_command13_Script");

		// The rebuilt fields start empty; the build's first frame runs the scripts' Start, which
		// is expected to fill them from the values kept above.
		Player.build_scene();
		Assert.Equal(new string[] { "saved/in", "saved/in", "saved/out", "saved/out", "saved command" }, new string[] { Scene.text("in_topic_normal"),
			Scene.text("in_topic_command"), Scene.text("out_topic_normal"), Scene.text("out_topic_command"), Scene.text("publish_command13") });
	}
}
