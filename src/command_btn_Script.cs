/*
 * Wires this object's Button so that a click moves the command dash panel to x = 0 and the home
 * and normal panels to x = 1800, keeping each panel's y and z. The click then sets AdsScript.ads_f
 * to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class command_btn_Script : MonoBehaviour {

	private Button keybtn;
	private GameObject home,normal,command;

	// Use this for initialization
	void Start () {
		keybtn = GetComponent<Button>();

		// The panels are found only once, at Start, so any later re-tagging is not seen.
		home = GameObject.FindGameObjectWithTag ("home");
		normal = GameObject.FindGameObjectWithTag ("dash_normal");
		command = GameObject.FindGameObjectWithTag ("dash_command");

		keybtn.onClick.AddListener (() => {
			home.transform.position = new Vector3(1800,home.transform.position.y,home.transform.position.z);
			normal.transform.position = new Vector3(1800,normal.transform.position.y,normal.transform.position.z);
			command.transform.position = new Vector3(0,command.transform.position.y,command.transform.position.z);
			AdsScript.ads_f = 1;
		});

	}
	
	// Update is called once per frame
	void Update () {
	}
}
