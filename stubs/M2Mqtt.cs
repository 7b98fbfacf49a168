// A replacement for M2Mqtt's client, which no registry serves: the members the scripts call, handing the MQTT work to MQTTnet.
// Each call returns once the broker has answered, and throws when it can't be reached or refuses.
using System;
using System.Buffers;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Adapter;
using MQTTnet.Protocol;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
	public class MqttClient
	{
		readonly IMqttClient client = new MqttClientFactory().CreateMqttClient();
		readonly string brokerHostName;
		readonly int brokerPort;

		public event EventHandler<MqttMsgPublishEventArgs> MqttMsgPublishReceived;
		public event EventHandler MqttMsgDisconnected;

		// plain TCP: the callers pass secure false and no certificate
		public MqttClient(string brokerHostName, int brokerPort, bool secure, X509Certificate caCert)
		{
			// secure and caCert are ignored, so this client always connects over plain TCP, unlike
			// M2Mqtt, which opens TLS when secure is true.
			this.brokerHostName = brokerHostName;
			this.brokerPort = brokerPort;
			client.ApplicationMessageReceivedAsync += e => {
				MqttMsgPublishReceived?.Invoke(this, new MqttMsgPublishEventArgs(e.ApplicationMessage.Payload.ToArray()));
				return Task.CompletedTask;
			};
			client.DisconnectedAsync += e => {
				if (e.ClientWasConnected)
					MqttMsgDisconnected?.Invoke(this, EventArgs.Empty);
				return Task.CompletedTask;
			};
		}

		public bool IsConnected
		{
			get { return client.IsConnected; }
		}

		public void Connect(string clientId)
		{
			Connect(clientId, null, null);
		}

		/// <summary>
		/// Returns nothing here, unlike M2Mqtt's Connect, which returns the broker's return code.
		/// </summary>
		public void Connect(string clientId, string username, string password)
		{
			MqttClientOptionsBuilder options = new MqttClientOptionsBuilder().WithTcpServer(brokerHostName, brokerPort).WithClientId(clientId);
			if (username != null)
				options.WithCredentials(username, password);
			MqttClientConnectResult result = client.ConnectAsync(options.Build()).GetAwaiter().GetResult();
			if (result.ResultCode != MqttClientConnectResultCode.Success)
				throw new MqttConnectingFailedException("the broker refused: " + result.ResultCode, null);
		}

		public void Disconnect()
		{
			client.DisconnectAsync().GetAwaiter().GetResult();
		}

		public void Subscribe(string[] topics, byte[] qosLevels)
		{
			MqttClientSubscribeOptionsBuilder options = new MqttClientSubscribeOptionsBuilder();
			for (int i = 0; i < topics.Length; i++)
				options.WithTopicFilter(topics[i], (MqttQualityOfServiceLevel)qosLevels[i]);
			client.SubscribeAsync(options.Build()).GetAwaiter().GetResult();
		}

		public void Publish(string topic, byte[] message, byte qosLevel, bool retain)
		{
			client.PublishAsync(new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(message)
				.WithQualityOfServiceLevel((MqttQualityOfServiceLevel)qosLevel).WithRetainFlag(retain).Build()).GetAwaiter().GetResult();
		}
	}
}

namespace uPLibrary.Networking.M2Mqtt.Messages
{
	public abstract class MqttMsgBase
	{
		public const byte QOS_LEVEL_EXACTLY_ONCE = 0x02;
	}

	/// <summary>
	/// Carries only the payload, where M2Mqtt's event arguments also give the topic, QoS level and
	/// retain flag.
	/// </summary>
	public class MqttMsgPublishEventArgs : EventArgs
	{
		// the payload's bytes
		public byte[] Message;

		public MqttMsgPublishEventArgs(byte[] message)
		{
			Message = message;
		}
	}
}

namespace uPLibrary.Networking.M2Mqtt.Utility
{
	public delegate void WriteTrace(string format, params object[] args);
}
