// A stand-in for the Unity engine's UI, not Unity: a text and a toggle hold only their value.
namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Toggle : Behaviour {
		public bool isOn;
	}
}
