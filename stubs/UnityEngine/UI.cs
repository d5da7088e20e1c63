// Stand-in for the game engine's UI components (UnityEngine.UI) and Canvas: plain holders of
// the values the game sets, which the host's screen prints.
using UnityEngine;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
