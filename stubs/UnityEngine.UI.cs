// Stand-in for Unity's UI package: plain holders of what the game sets; nothing is drawn or clicked.
namespace UnityEngine.UI {
	public class Image : Component {
		public Sprite sprite;
	}

	public class RawImage : Component {
		public RenderTexture texture;
		public Color color;
	}

	public class Text : Behaviour {
		public string text;
	}

	public class Button : Component {
		public bool interactable = true;
	}

	public class Slider : Component {
		public float value;
	}
}

namespace UnityEngine.EventSystems {
	// The game only imports this namespace.
	public class EventSystem : Component {
	}
}
