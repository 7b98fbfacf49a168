using UnityEngine;
using UnityEngine.UI;

	public class command_subscribe_clearScript : MonoBehaviour {

		private Button keybtn;
		// Use this for initialization
		void Start (){
		keybtn = GetComponent<Button>();
			
		keybtn.onClick.AddListener (() => {
		GameObject.FindGameObjectWithTag("subscribe_command").GetComponent<InputField>().text=string.Empty;
		});
		}
		
		// Update is called once per frame
		void Update (){
		}

	}
