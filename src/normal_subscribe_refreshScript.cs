/*
 * On click, copies the normal dashboard's subscribe topic into the command dashboard's field and
 * stores it under the PlayerPrefs key in_topic. It then passes the topic to Mqtt_dash_Script and
 * sets subscribe_f to 1.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using Random = System.Random;

	public class normal_subscribe_refreshScript : MonoBehaviour {
		
		private Button keybtn;
		 
		// Use this for initialization
		void Start (){
		keybtn = GetComponent<Button>();
			
		keybtn.onClick.AddListener (() => {

			GameObject.FindGameObjectWithTag("in_topic_command").GetComponent<InputField>().text=GameObject.FindGameObjectWithTag("in_topic_normal").GetComponent<InputField>().text;
			PlayerPrefs.SetString("in_topic",GameObject.FindGameObjectWithTag("in_topic_normal").GetComponent<InputField>().text);
				// Save writes the preferences to disk at once, so the topic survives an abrupt
				// quit.
				PlayerPrefs.Save();

			Mqtt_dash_Script.subscribe_topic=GameObject.FindGameObjectWithTag("in_topic_normal").GetComponent<InputField>().text;
			Mqtt_dash_Script.subscribe_f=1;
		});
		}

		// Update is called once per frame
		void Update (){

		}
	
	}
