/*
 * On click, passes the text of the field tagged publish_command9 to Mqtt_dash_Script as
 * publish_data, along with the command dashboard's out topic. It also sets publish_f to 1 and
 * keeps the text under the PlayerPrefs key command_9.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using Random = System.Random;

	public class publish_command9_Script : MonoBehaviour {
		
		private Button keybtn;
		 
		// Use this for initialization
		void Start (){
		keybtn = GetComponent<Button>();
			
		keybtn.onClick.AddListener (() => {

			Mqtt_dash_Script.publish_data=GameObject.FindGameObjectWithTag("publish_command9").GetComponent<InputField>().text;
			
			Mqtt_dash_Script.publish_f=1;
			
			Mqtt_dash_Script.publish_topic=GameObject.FindGameObjectWithTag("out_topic_command").GetComponent<InputField>().text;

			// The text is saved on every click, so the last text sent is the one stored.
			PlayerPrefs.SetString("command_9",GameObject.FindGameObjectWithTag("publish_command9").GetComponent<InputField>().text);
			PlayerPrefs.Save();

		});
		
		}
		
		// Update is called once per frame
		void Update (){
		}
		
	}
