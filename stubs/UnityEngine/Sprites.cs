// Stand-in for Unity's Sprite asset and SpriteRenderer: the sprite with its bounds about its pivot, and the tint, are kept (no rendering).
namespace UnityEngine
{
	public partial class Sprite : Object
	{
		public Bounds bounds;
	}

	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
