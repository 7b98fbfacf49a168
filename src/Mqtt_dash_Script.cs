/*
 * Drives an MQTT dashboard from Unity. Start fills topic and command input fields from
 * PlayerPrefs. Each Update frame acts on static request flags to connect, publish or subscribe
 * through the shared static MqttClient. Incoming messages arrive on the client's thread, are
 * queued in received_data, and are appended to both subscribe fields on the main thread during
 * Update. When a client that was connected drops, Update starts a background reconnect and uses
 * connect_status so that only one attempt runs at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using System;
using System.Collections.Concurrent;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public class Mqtt_dash_Script : MonoBehaviour {
	/// <summary>
	/// Shared by every instance and replaced on each connect request; the old client is
	/// disconnected first if it is still connected.
	/// </summary>
	public static MqttClient client;

	public static string mqtt_server_ip;
	public static int mqtt_server_port;
	public static string mqtt_user;
	public static string mqtt_psw;
	/// <summary>
	/// Connect request flag: Update acts when it equals 1 and sets it back to 0 first, so each
	/// request runs once.
	/// </summary>
	public static int mqtt_connect_f;

	public static string publish_data;
	/// <summary>
	/// Publish request flag, handled the same way; publish_topic and publish_data are read when
	/// Update sees it at 1.
	/// </summary>
	public static int publish_f;
	public static string publish_topic;

	public static string subscribe_topic;
	public static int subscribe_f;

	public static int screen=1;

	GameObject home;
	GameObject normal;
	GameObject command;
	/// <summary>
	/// 0 before any connect, 1 after a connect or a finished reconnect attempt, 2 while a reconnect
	/// attempt runs on the thread pool.
	/// </summary>
	int connect_status;
	/// <summary>
	/// Thread-safe hand-off from the MQTT receive thread to the main thread.
	/// </summary>
	ConcurrentQueue<string> received_data = new ConcurrentQueue<string>();

	// Use this for initialization
	void Start () {
		connect_status = 0;
		home = GameObject.FindGameObjectWithTag ("home");
		normal = GameObject.FindGameObjectWithTag ("dash_normal");
		command = GameObject.FindGameObjectWithTag ("dash_command");
		mqtt_connect_f = 0;

		// Both in-topic fields share one saved key, and both out-topic fields share another.
		load_text ("in_topic_normal", "in_topic");
		load_text ("in_topic_command", "in_topic");
		load_text ("out_topic_normal", "out_topic");
		load_text ("out_topic_command", "out_topic");
		// Fields publish_command1 to publish_command13 take keys command_1 to command_13.
		for (int i = 1; i <= 13; i++) {
			load_text ("publish_command" + i, "command_" + i);
		}
	}

	// a saved value, where there is one
	void load_text (string tag, string key) {
		InputField field = GameObject.FindGameObjectWithTag(tag).GetComponent<InputField>();
		// GetString returns the field's current text when the key was never saved, so the field
		// keeps its scene value.
		field.text = PlayerPrefs.GetString(key, field.text);
	}

	// Update is called once per frame
	void Update () {

		if(mqtt_connect_f == 1){
			mqtt_connect_f = 0;
			if(client != null && client.IsConnected){
				client.Disconnect();
			}
			// Host and port are read from the input fields at request time; int.Parse throws if
			// the port text is not a number.
			client = new MqttClient(GameObject.FindGameObjectWithTag("mqtt_server_ip_txt").GetComponent<InputField>().text, 
				int.Parse(GameObject.FindGameObjectWithTag("mqtt_server_port_txt").GetComponent<InputField>().text), 
				false, null);
			client.MqttMsgPublishReceived += client_MqttMsgPublishReceived;
			client.MqttMsgDisconnected += client_MqttMsgDisconnected;

			// A fresh GUID per connect gives each session a distinct client id.
			string clientId = Guid.NewGuid().ToString();

			// User text of three or more characters selects a credentialed connect; "ab" or empty
			// text connects without user and password.
			if (GameObject.FindGameObjectWithTag("mqtt_user_txt").GetComponent<InputField>().text.Length > 2) {
				client.Connect (clientId, 
					GameObject.FindGameObjectWithTag("mqtt_user_txt").GetComponent<InputField>().text, GameObject.FindGameObjectWithTag("mqtt_psw_txt").GetComponent<InputField>().text);
			} else {
				client.Connect (clientId);
			}
			client.Subscribe(new string[] { GameObject.FindGameObjectWithTag("in_topic_normal").GetComponent<InputField>().text }, 
				new byte[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE });

			// Moves the home and command panels to x 1800 and the normal panel to x 0.
			home.transform.position = new Vector3(1800,home.transform.position.y,home.transform.position.z);
			normal.transform.position = new Vector3(0,normal.transform.position.y,normal.transform.position.z);
			command.transform.position = new Vector3(1800,command.transform.position.y,command.transform.position.z);

			// Arms the reconnect check below.
			connect_status = 1;
		}

		if(publish_f == 1){
			publish_f=0;
			// Sends at QoS 2 with the retain flag set; nothing is sent when no client has been
			// created yet.
			client?.Publish(publish_topic, 
				System.Text.Encoding.UTF8.GetBytes(publish_data), 
				MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE, 
				true);
		}

		if(subscribe_f == 1){
			subscribe_f=0;
			client?.Subscribe(new string[] { subscribe_topic }, 
				new byte[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE });
		}

		// what arrived on the MQTT thread, shown on the main thread
		string message;
		// Every queued message is appended to both subscribe fields in arrival order, with no
		// separator.
		while(received_data.TryDequeue(out message)){
			GameObject.FindGameObjectWithTag("subscribe_normal").GetComponent<InputField>().text=GameObject.FindGameObjectWithTag("subscribe_normal").GetComponent<InputField>().text+message;
			GameObject.FindGameObjectWithTag("subscribe_command").GetComponent<InputField>().text=GameObject.FindGameObjectWithTag("subscribe_command").GetComponent<InputField>().text+message;
		}

		// Checked every frame; with connect_status at 0 (never connected) or 2 (attempt running),
		// nothing is started.
		if(client != null && client.IsConnected == false){
			if(connect_status == 1){
				// off the main thread, so the frames go on while the broker can't be reached; one try at a time
				connect_status = 2;
				MqttClient reconnect_client = client;
				// Unity objects are read here on the main thread; the worker sees only these
				// captured strings and the captured client.
				string user = GameObject.FindGameObjectWithTag("mqtt_user_txt").GetComponent<InputField>().text;
				string psw = GameObject.FindGameObjectWithTag("mqtt_psw_txt").GetComponent<InputField>().text;
				string topic = GameObject.FindGameObjectWithTag("in_topic_normal").GetComponent<InputField>().text;
				System.Threading.ThreadPool.QueueUserWorkItem(state => {
					try {
						string clientId = Guid.NewGuid().ToString();

						if (user.Length > 2) {
							reconnect_client.Connect (clientId, user, psw);
						} else {
							reconnect_client.Connect (clientId);
						}
						reconnect_client.Subscribe(new string[] { topic }, 
							new byte[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE });
					} catch (Exception ex) {
						Debug.Log ("Reconnect failed : " + ex.Message);
					}
					// Reset to 1 whether the attempt succeeded or threw, so the next frame retries
					// if the client is still disconnected.
					connect_status = 1;
				});
			}
		}

	}


	/// <summary>
	/// Runs on the client's thread, so it only logs and enqueues; Update shows the text later.
	/// </summary>
	void client_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e) {
		Debug.Log("Received: " + System.Text.Encoding.UTF8.GetString(e.Message));

		received_data.Enqueue(System.Text.Encoding.UTF8.GetString(e.Message));
	}


	/// <summary>
	/// Only logs; reconnection is driven by the IsConnected check in Update.
	/// </summary>
	void client_MqttMsgDisconnected(object sender, EventArgs e) {
		Debug.Log ("Disconnected : ");
	}

}
