// Stand-in for Unity's UI package (UnityEngine.UI): only what the game's scripts, the example and
// the tests call.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
		public int fontSize;
	}

	public class Image : Component {
		public Color color;
		public Sprite overrideSprite;
	}

	public class Button : Component {
		public Image image { get { return GetComponent<Image>(); } }
	}
}
