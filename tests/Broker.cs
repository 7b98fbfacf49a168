using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Protocol;
using MQTTnet.Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the scripts share statics: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// MQTTnet.Server in-process on loopback: it plays the other devices (Send) and keeps what the app published
sealed class Broker : IDisposable {
	readonly MqttServer server;
	public readonly ConcurrentQueue<MqttApplicationMessage> published = new ConcurrentQueue<MqttApplicationMessage>();

	// with a user and password, only those are let in; a client that gives no user always is
	public Broker (int port, string user = null, string psw = null) {
		server = new MqttServerFactory().CreateMqttServer(new MqttServerOptionsBuilder().WithDefaultEndpoint().WithDefaultEndpointPort(port)
			.WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointBoundIPV6Address(IPAddress.IPv6Loopback).Build());
		server.ValidatingConnectionAsync += e => {
			if (user != null && !string.IsNullOrEmpty(e.UserName) && (e.UserName != user || e.Password != psw))
				e.ReasonCode = MqttConnectReasonCode.BadUserNameOrPassword;
			return Task.CompletedTask;
		};
		server.InterceptingPublishAsync += e => {
			published.Enqueue(e.ApplicationMessage);
			return Task.CompletedTask;
		};
		server.StartAsync().GetAwaiter().GetResult();
	}

	public void send (string topic, string payload, bool retain = false) {
		server.InjectApplicationMessage(new InjectedMqttApplicationMessage(new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(payload).WithRetainFlag(retain).Build())).GetAwaiter().GetResult();
	}

	// the last message published on the topic, as QoS, retain and payload
	public string last (string topic) {
		MqttApplicationMessage message = published.LastOrDefault(m => m.Topic == topic);
		return message == null ? null : $"{(int)message.QualityOfServiceLevel} {message.Retain} {message.ConvertPayloadToString()}";
	}

	public void Dispose () {
		server.StopAsync().GetAwaiter().GetResult();
		server.Dispose();
	}
}

// the example's scene, as the tests read and drive it
static class Scene {

	// the dashboard, connected to a broker on this machine
	public static void connect (int port, string in_topic, string user = "", string psw = "") {
		Player.build_scene();
		Player.run_command("type mqtt_server_ip_txt 127.0.0.1");
		Player.run_command("type mqtt_server_port_txt " + port);
		Player.run_command("type mqtt_user_txt " + user);
		Player.run_command("type mqtt_psw_txt " + psw);
		Player.run_command("type in_topic_normal " + in_topic);
		Player.run_command("click connect_btn_Script");
	}

	public static string text (string tag) {
		GameObject obj = GameObject.FindGameObjectWithTag(tag);
		return obj.GetComponent<InputField>()?.text ?? obj.GetComponent<Text>().text;
	}

	public static float x (string tag) {
		return GameObject.FindGameObjectWithTag(tag).transform.position.x;
	}

	// frames until what is waited for has come, five seconds at most
	public static void frames_until (Func<bool> done) {
		for (int i = 0; i < 250 && !done(); i++) {
			Thread.Sleep(20);
			Host.Frame();
		}
		Assert.True(done());
	}

	// what the app prints from here on
	public static StringWriter output () {
		StringWriter output = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(output));
		return output;
	}
}
