// The host's part, which Unity plays on the phone: it builds the scene that the scripts find by tag, runs the frames,
// and takes typed commands for touches (shared/JOBS.md): type TAG TEXT, click NAME, key escape, show TAG.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player {

	static string[] input_tags = { "mqtt_server_ip_txt", "mqtt_server_port_txt", "mqtt_user_txt", "mqtt_psw_txt",
		"in_topic_normal", "in_topic_command", "out_topic_normal", "out_topic_command",
		"normal_publish_command", "subscribe_normal", "subscribe_command" };

	static void Main (string[] args) {
		build_scene(args);
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			run_command(line);
		}
	}

	// the dashboard, or with "watermeter HOST" the water meter's screen; then the first frame
	public static void build_scene (params string[] args) {
		Host.Drop();
		if (args.Length > 1 && args[0] == "watermeter") {
			new GameObject("water_count", "water_count").AddComponent<Text>();
			new GameObject("cost", "cost").AddComponent<Text>();
			foreach (string name in new string[] { "clear", "start", "refresh" }) {
				new GameObject(name, name).AddComponent<Button>();
			}
			new GameObject("mqttScript").AddComponent<mqttScript>().broker_host = args[1];
		} else {
			new GameObject("home", "home");
			new GameObject("dash_normal", "dash_normal").transform.position.x = 1800;
			new GameObject("dash_command", "dash_command").transform.position.x = 1800;
			foreach (string tag in input_tags.Concat(Enumerable.Range(1, 13).Select(i => "publish_command" + i))) {
				new GameObject(tag, tag).AddComponent<InputField>();
			}
			// a button for each button script
			foreach (Type script in typeof(Mqtt_dash_Script).Assembly.GetTypes()) {
				if (script.IsSubclassOf(typeof(MonoBehaviour)) && script != typeof(mqttScript)) {
					GameObject obj = new GameObject(script.Name);
					if (script != typeof(Mqtt_dash_Script) && script != typeof(StartAppBackPlugin) && script != typeof(AdsScript))
						obj.AddComponent<Button>();
					obj.AddComponent(script);
				}
			}
		}
		Host.Frame();
	}

	// one command, then one frame
	public static void run_command (string line) {
		string[] words = line.Split(' ', 3);
		if (words[0] == "type") {
			GameObject.FindGameObjectWithTag(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
		} else if (words[0] == "click") {
			GameObject.Find(words[1]).GetComponent<Button>().onClick.Invoke();
		} else if (words[0] == "key" && words[1] == "escape") {
			Host.Press(KeyCode.Escape);
		} else if (words[0] == "show") {
			GameObject obj = GameObject.FindGameObjectWithTag(words[1]);
			Console.WriteLine(obj.GetComponent<InputField>()?.text ?? obj.GetComponent<Text>()?.text ?? obj.transform.position.x.ToString());
		}
		Host.Frame();
	}
}
