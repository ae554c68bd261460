using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends a named message to every component that observes that name.
/// </summary>
public class NotificationCenter : MonoBehaviour {
	private static NotificationCenter defaultCenter;

	public static NotificationCenter DefaultCenter {
		get { return defaultCenter; }
	}

	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>> ();

	void Awake () {
		defaultCenter = this;
	}

	public void AddObserver (Component observer, string name) {
		List<Component> list;
		if (!observers.TryGetValue (name, out list)) {
			list = new List<Component> ();
			observers[name] = list;
		}
		if (!list.Contains (observer)) {
			list.Add (observer);
		}
	}

	public void RemoveObserver (Component observer, string name) {
		List<Component> list;
		if (observers.TryGetValue (name, out list)) {
			list.Remove (observer);
		}
	}

	public void PostNotification (Component sender, string name) {
		List<Component> list;
		if (!observers.TryGetValue (name, out list)) {
			return;
		}
		// A copy, as an observer may remove itself while it is told.
		foreach (Component observer in new List<Component> (list)) {
			if (observer) {
				observer.SendMessage (name);
			}
		}
	}
}
