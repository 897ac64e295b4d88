// Stands in for Unity's UI: a Text and an Image keep what the scripts set; nothing is drawn.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color = Color.white;
	}
	public class Image : Behaviour {
		public Color color = Color.white;
	}
}
