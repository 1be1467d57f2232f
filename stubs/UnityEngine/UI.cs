// Stand-in for Unity's UI (UnityEngine.UI): Text, Button, Image and ScrollRect hold what the scripts set; nothing
// is drawn. A button's click is what the host calls when the player taps it.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		string value = string.Empty;
		public Font font;

		// Null is kept as an empty text, as Unity's Text does.
		public string text {
			get { return value; }
			set { this.value = value ?? string.Empty; }
		}
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public class ButtonClickedEvent {
			internal readonly List<Action> calls = new List<Action> ();

			public void AddListener (Action call) {
				calls.Add (call);
			}

			public void Invoke () {
				foreach (Action call in calls.ToArray ()) {
					call ();
				}
			}
		}
	}

	public class Image : Behaviour {
		public Color color;
		public float fillAmount;
	}

	public class ScrollRect : Behaviour {
		public RectTransform content;
		public Vector2 velocity;
	}
}
