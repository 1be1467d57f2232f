// Stand-in for the phone's local notifications: prints what would be scheduled.
using UnityEngine;

public static class LocalNotification {
	public static void SendNotification (int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon) {
		Debug.Log ("notification " + id + " in " + delay + " s: " + title + ": " + message);
	}
}
