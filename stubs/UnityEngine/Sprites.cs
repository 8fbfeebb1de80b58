// Stand-in for Unity's Sprite asset and SpriteRenderer: the sprite, its local bounds and the tint are kept (no rendering).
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
		// the sprite's bounds in the world: moved and scaled with this object (no rotation)
		public override Bounds bounds => sprite == null ? base.bounds : new Bounds(transform.TransformPoint(sprite.bounds.center), Vector3.Scale(sprite.bounds.size, transform.lossyScale));
	}
}
