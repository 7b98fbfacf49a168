/*
 * On click, copies the normal dashboard's outgoing topic into the command dashboard's field and
 * saves it under the PlayerPrefs key out_topic. This keeps both dashboards on one topic across
 * restarts.
 */
using UnityEngine;
using UnityEngine.UI;

	public class normal_publish_refreshScript : MonoBehaviour {
		
		private Button keybtn;
		// Use this for initialization
		void Start (){
		keybtn = GetComponent<Button>();
			
		keybtn.onClick.AddListener (() => {
			GameObject.FindGameObjectWithTag("out_topic_command").GetComponent<InputField>().text=GameObject.FindGameObjectWithTag("out_topic_normal").GetComponent<InputField>().text;
			PlayerPrefs.SetString("out_topic",GameObject.FindGameObjectWithTag("out_topic_normal").GetComponent<InputField>().text);
			PlayerPrefs.Save();
				});
		}
		
		// Update is called once per frame
		void Update (){
		}

	}
