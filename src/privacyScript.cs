using UnityEngine;
using UnityEngine.UI;

	public class privacyScript : MonoBehaviour {

		private Button keybtn;
		// Use this for initialization
		void Start (){
			keybtn = GetComponent<Button>();
			
			keybtn.onClick.AddListener (() => {
				Application.OpenURL("http://www.vendor.example/privacy/privacypolicy_MQTTDashBoard.html");
			});
		}
		
		// Update is called once per frame
		void Update (){
		}

	}
