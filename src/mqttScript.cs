/*
 * Connects to an MQTT broker on port 1883 without TLS and subscribes to watermeter_outTopic at QoS
 * 2. Each numeric reading is shown as litres plus a cost. Three tagged buttons publish the
 * retained payloads "0", "1" and "2" to watermeter_inTopic. The receive handler only stores the
 * latest whole-number text in received_count, and Update converts and renders that value every
 * frame.
 */
using UnityEngine;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using System;
using UnityEngine.UI;

public class mqttScript : MonoBehaviour {

	public string broker_host = "test.mosquitto.org";

	MqttClient client;
	Text count_text;
	string received_count;
	Button clear_btn,start_btn,refresh_btn;

	void Start ()
	{
		count_text = GameObject.FindGameObjectWithTag ("water_count").GetComponent<Text> ();
		clear_btn = GameObject.FindGameObjectWithTag ("clear").GetComponent<Button>();
		start_btn = GameObject.FindGameObjectWithTag ("start").GetComponent<Button>();
		refresh_btn = GameObject.FindGameObjectWithTag ("refresh").GetComponent<Button>();

		clear_btn.onClick.AddListener (() => {
			client.Publish("watermeter_inTopic", System.Text.Encoding.UTF8.GetBytes("0"), MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE, true);
		});

		start_btn.onClick.AddListener (() => {
			client.Publish("watermeter_inTopic", System.Text.Encoding.UTF8.GetBytes("1"), MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE, true);
		});

		refresh_btn.onClick.AddListener (() => {
			client.Publish("watermeter_inTopic", System.Text.Encoding.UTF8.GetBytes("2"), MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE, true);
		});

		// create client instance 
		client = new MqttClient(broker_host, 1883, false, null); 
		client.MqttMsgPublishReceived += client_MqttMsgPublishReceived; 		

		// A fresh GUID on each run gives the connection a distinct client id.
		string clientId = Guid.NewGuid().ToString(); 
		client.Connect(clientId);

		// subscribe to the topic "watermeter_outTopic" with QoS 2 
		client.Subscribe(new string[] { "watermeter_outTopic" }, new byte[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE }); 

	}

	void client_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e)
	{
		Debug.Log ("Received: " + System.Text.Encoding.UTF8.GetString(e.Message));
		// a reading is a whole number; anything else leaves the last one shown
		long reading;
		if (long.TryParse(System.Text.Encoding.UTF8.GetString(e.Message), out reading))
			received_count = System.Text.Encoding.UTF8.GetString(e.Message);
	}

	void Update ()
	{
		// Convert.ToInt64 returns 0 for null, so until a reading arrives the display shows 0.000 L
		// and Rs : 0.
		long count=Convert.ToInt64(received_count);
		// Example: a count of 12345 gives millilitres 345 and litres 12, shown as 12.345 L. The
		// litres value comes from integer division before it is widened to double.
		double millilitres=count%1000;
		double litres=count/1000;
		
		count_text.text=litres.ToString()+"."+millilitres.ToString("000")+" L";

		// The cost counts whole litres only: 12345 gives 12 * 0.05 = 0.6.
		double cost=(count/1000)*0.05;
		GameObject.FindGameObjectWithTag("cost").GetComponent<Text>().text="Rs : "+cost.ToString();
	
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}

	}

}
