// Stand-in for Unity's Sprite asset and SpriteRenderer: the sprite and tint are kept (no rendering).
namespace UnityEngine
{
	public partial class Sprite : Object { }

	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
