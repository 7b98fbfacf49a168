// A plain stand-in for Unity's UI components and events: only the members the scripts in src/ call, and Invoke for the host's click.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		List<Action> listeners = new List<Action>();

		public void AddListener(Action call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			// as in Unity, a listener's exception is printed and the others still run
			foreach (Action call in listeners) {
				try {
					call();
				} catch (Exception e) {
					Console.WriteLine(e.GetType().Name + ": " + e.Message);
				}
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}
}
