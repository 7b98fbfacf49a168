using UnityEngine;
using UnityEngine.UI;

public class connect_btn_Script : MonoBehaviour {

	private Button keybtn;

	// Use this for initialization
	void Start () {
		keybtn = GetComponent<Button>();

		keybtn.onClick.AddListener (() => {
			Mqtt_dash_Script.mqtt_connect_f = 1;
		});
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
