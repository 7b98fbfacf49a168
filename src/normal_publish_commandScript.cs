/*
 * On click, hands the normal dashboard's payload text and its out_topic_normal topic to static
 * fields of Mqtt_dash_Script and sets publish_f to 1. Unlike the numbered command buttons, this
 * one stores nothing in PlayerPrefs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using Random = System.Random;

	public class normal_publish_commandScript : MonoBehaviour {
		
		private Button keybtn;

		// Use this for initialization
		void Start (){
		keybtn = GetComponent<Button>();
			
		keybtn.onClick.AddListener (() => {

			Mqtt_dash_Script.publish_data=GameObject.FindGameObjectWithTag("normal_publish_command").GetComponent<InputField>().text;

			Mqtt_dash_Script.publish_f=1;

			Mqtt_dash_Script.publish_topic=GameObject.FindGameObjectWithTag("out_topic_normal").GetComponent<InputField>().text;

		});

		}
		
		// Update is called once per frame
		void Update (){

		}
	
	}
