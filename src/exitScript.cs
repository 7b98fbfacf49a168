using UnityEngine;
using UnityEngine.UI;

	public class exitScript : MonoBehaviour {

		private Button keybtn;
		// Use this for initialization
		void Start (){
			keybtn = GetComponent<Button>();
			
			keybtn.onClick.AddListener (() => {
				Application.Quit ();
			});
		}
		
		// Update is called once per frame
		void Update (){
		}

	}
