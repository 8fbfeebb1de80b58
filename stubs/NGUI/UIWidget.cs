// Stands in for NGUI's UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel and UIFont: what each widget shows, kept for display.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
	// the alpha shown: this one times that of the widget or panel above
	public float finalAlpha { get { var p = NGUITools.FindInParents<UIRect>(transform.parent != null ? transform.parent.gameObject : null); return alpha * (p != null ? p.finalAlpha : 1f); } }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color f_color = new Color(1f, 1f, 1f, 1f);
	public int depth;
	public int width = 100, height = 100;
	public Pivot pivot = Pivot.Center;
	public UIDrawCall.OnRenderCallback onRender;

	public Color color { get => f_color; set { if (f_color != value) { f_color = value; MarkAsChanged(); } } }
	public override float alpha { get => f_color.a; set { var c = f_color; c.a = value; color = c; } }
	public virtual Material material { get; set; }
	public UIPanel panel => NGUITools.FindInParents<UIPanel>(gameObject);
	public bool isVisible => NGUITools.GetActive(this) && finalAlpha > 0.001f;

	public void SetDimensions(int w, int h) { width = w; height = h; MarkAsChanged(); }
	// geometry would be rebuilt for the next draw; with no renderer there is nothing to rebuild
	public virtual void MarkAsChanged() { }

	// the draw of a visible widget hands its material to onRender, as NGUI's draw call does before rendering
	void LateUpdate() { if (onRender != null && isVisible) onRender(material); }

	// corners in local space from pivot and size: x0, y0, x1, y1
	internal Vector4 LocalRect()
	{
		int p = (int)pivot;
		float px = p % 3 * 0.5f, py = 1f - p / 3 * 0.5f;
		return new Vector4(-px * width, -py * height, (1f - px) * width, (1f - py) * height);
	}
}

public abstract class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;

	public override Material material { get => atlas != null ? atlas.spriteMaterial : null; set { } }
}

public class UITexture : UIBasicSprite
{
	Texture f_texture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public override Material material { get; set; }
	public Texture mainTexture { get => f_texture != null ? f_texture : material != null ? material.mainTexture : null; set { f_texture = value; MarkAsChanged(); } }
}

public class UIFont : MonoBehaviour
{
	public Material material;
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	string f_text = "";
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public int fontSize = 16;
	public UIFont bitmapFont;
	public bool supportEncoding = true;

	public string text { get => f_text; set { if (f_text != value) { f_text = value ?? ""; MarkAsChanged(); } } }
	public override Material material { get => bitmapFont != null ? bitmapFont.material : null; set { } }
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public class UIDrawCall : MonoBehaviour
{
	public delegate void OnRenderCallback(Material mat);
	// frees the draw calls no panel uses; this stand-in creates none, so none are left over
	public static void ReleaseInactive() { }
}
