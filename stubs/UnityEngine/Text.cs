// Plain stand-in of the Unity engine: the screen-space GUIText and GUITexture and the in-world TextMesh, which hold what they would draw.
namespace UnityEngine
{
	public class GUIElement : Behaviour { }

	public sealed class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public float lineSpacing { get; set; } = 1f;
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
	}

	// A Component, not a Behaviour, in Unity 4.
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
