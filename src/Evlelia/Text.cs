/*
 * Shows a string as a Sprite by instantiating a font prefab, looked up through resource by font
 * name, as a child object and driving its TextMesh. The nested FontObject maps the framework's
 * FontStyle, Alignment and CenterPoint values to Unity's TextMesh and Renderer settings, and it
 * does nothing until it is bound to an object with a TextMesh. Each setter caches its value in a
 * field and pushes it to the FontObject. SetString reapplies all cached values whenever the text
 * changes, so styling carries over when a different font prefab replaces the old one. OnAwake must
 * run before any other call, since it creates the FontObject.
 */
using UnityEngine;

namespace Evlelia {
public class Text : Sprite {

	//-------------------------------------------
	/// FontObject
	//-------------------------------------------
	public class FontObject {
		//	variable
		protected TextMesh f_textMesh;
		protected Renderer f_renderer;

		//	function
		public FontObject() {
		}
		/// <summary>
		/// The Renderer is taken from the TextMesh's own GameObject. If the object has no TextMesh,
		/// f_textMesh becomes null and all accessors fall back to their defaults.
		/// </summary>
		public virtual void BindObject(GameObject gameObject) {
			f_textMesh = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
			if(f_textMesh != null) {
				f_renderer = f_textMesh.GetComponent(typeof(Renderer)) as Renderer;
			}
		}
		public virtual string text {
			get{
				if(f_textMesh != null) {
					return f_textMesh.text;
				}
				return null;
			}
			set{
				if(f_textMesh != null) {
					f_textMesh.text = value;
				}
			}
		}
		/// <summary>
		/// Color goes through the renderer's material rather than the TextMesh; in Unity,
		/// Renderer.material gives that renderer its own material instance.
		/// </summary>
		public virtual Color color {
			get{
				if(f_textMesh != null && f_renderer != null) {
					return f_renderer.material.color;
				}
				return Color.white;
			}
			set{
				if(f_textMesh != null && f_renderer != null) {
					f_renderer.material.color = value;
				}
			}
		}
		/// <summary>
		/// Unqualified FontStyle here is the nested Text.FontStyle, and each of its four values
		/// maps one-to-one to UnityEngine.FontStyle.
		/// </summary>
		public virtual FontStyle style {
			get{
				if(f_textMesh != null) {
					switch(f_textMesh.fontStyle) {
					case UnityEngine.FontStyle.Normal: 
						return FontStyle.Normal;
					case UnityEngine.FontStyle.Bold:   
						return FontStyle.Bold;
					case UnityEngine.FontStyle.Italic: 
						return FontStyle.Italic;
					case UnityEngine.FontStyle.BoldAndItalic: 
						return FontStyle.BoldAndItalic;
					}
				}
				return FontStyle.Normal;
			}
			set{
				if(f_textMesh != null) {
					switch(value) {
					case FontStyle.Normal:
						f_textMesh.fontStyle = UnityEngine.FontStyle.Normal;
						break;
					case FontStyle.Bold:
						f_textMesh.fontStyle = UnityEngine.FontStyle.Bold;
						break;
					case FontStyle.Italic:
						f_textMesh.fontStyle = UnityEngine.FontStyle.Italic;
						break;
					case FontStyle.BoldAndItalic:
						f_textMesh.fontStyle = UnityEngine.FontStyle.BoldAndItalic;
						break;
					}
				}
			}
		}
		public virtual int size {
			get{
				if(f_textMesh != null) {
					return f_textMesh.fontSize;
				}
				return 0;
			}
			set{
				if(f_textMesh != null) {
					f_textMesh.fontSize = value;
				}
			}
		}
		public virtual float lineSpace {
			get{
				if(f_textMesh != null) {
					return f_textMesh.lineSpacing;
				}
				return 0.0f;
			}
			set{
				if(f_textMesh != null) {
					f_textMesh.lineSpacing = value;
				}
			}
		}
		public virtual Alignment aligment {
			get{
				if(f_textMesh != null) {
					switch(f_textMesh.alignment) {
					case TextAlignment.Left: 
						return Alignment.Left;
					case TextAlignment.Center: 
						return Alignment.Center;
					case TextAlignment.Right: 
						return Alignment.Right;
					}
				}
				return Alignment.Left;
			}
			set{
				if(f_textMesh != null) {
					switch(value) {
					case Alignment.Left:
						f_textMesh.alignment = TextAlignment.Left;
						break;
					case Alignment.Center:
						f_textMesh.alignment = TextAlignment.Center;
						break;
					case Alignment.Right:
						f_textMesh.alignment = TextAlignment.Right;
						break;
					}
				}
			}
		}
		/// <summary>
		/// Maps the nine CenterPoint values onto the TextAnchor grid. Top and Bottom in the name
		/// pick the Upper or Lower row, Left and Right pick the column, and plain Center is
		/// MiddleCenter.
		/// </summary>
		public virtual CenterPoint centerPoint {
			get{
				if(f_textMesh != null) {
					switch(f_textMesh.anchor) {
					case TextAnchor.UpperLeft: 
						return CenterPoint.LeftTop;
					case TextAnchor.UpperCenter: 
						return CenterPoint.Top;
					case TextAnchor.UpperRight: 
						return CenterPoint.RightTop;
					case TextAnchor.MiddleLeft: 
						return CenterPoint.Left;
					case TextAnchor.MiddleCenter: 
						return CenterPoint.Center;
					case TextAnchor.MiddleRight: 
						return CenterPoint.Right;
					case TextAnchor.LowerLeft: 
						return CenterPoint.LeftBottom;
					case TextAnchor.LowerCenter: 
						return CenterPoint.Bottom;
					case TextAnchor.LowerRight: 
						return CenterPoint.RightBottom;
					}
				}
				return CenterPoint.LeftTop;
			}
			set{
				if(f_textMesh != null) {
					switch(value) {
					case CenterPoint.LeftTop:
						f_textMesh.anchor = TextAnchor.UpperLeft;
						break;
					case CenterPoint.Top:
						f_textMesh.anchor = TextAnchor.UpperCenter;
						break;
					case CenterPoint.RightTop:
						f_textMesh.anchor = TextAnchor.UpperRight;
						break;
					case CenterPoint.Left:
						f_textMesh.anchor = TextAnchor.MiddleLeft;
						break;
					case CenterPoint.Center:
						f_textMesh.anchor = TextAnchor.MiddleCenter;
						break;
					case CenterPoint.Right:
						f_textMesh.anchor = TextAnchor.MiddleRight;
						break;
					case CenterPoint.LeftBottom:
						f_textMesh.anchor = TextAnchor.LowerLeft;
						break;
					case CenterPoint.Bottom:
						f_textMesh.anchor = TextAnchor.LowerCenter;
						break;
					case CenterPoint.RightBottom:
						f_textMesh.anchor = TextAnchor.LowerRight;
						break;
					}
				}
			}
		}
		/// <summary>
		/// Visibility is the renderer's enabled flag, so hiding keeps the TextMesh and its text.
		/// </summary>
		public virtual bool visible {
			get{
				if(f_textMesh != null && f_renderer != null) {
					return f_renderer.enabled;
				}
				return false;
			}
			set{
				if(f_textMesh != null && f_renderer != null) {
					f_renderer.enabled = value;
				}
			}
		}
	}

	//	Variable
	protected TextMesh f_textMesh;
	/// <summary>
	/// These cached values are pushed to the FontObject again on every text change. f_fontSize is
	/// stored before the container fit rate is applied.
	/// </summary>
	protected Text.FontStyle f_fontStyle;
	protected Text.Alignment f_alignment;
	protected Text.FontObject f_fontObject;
	protected string f_fontName = string.Empty;
	protected float f_fontSize = 32.0f;
	protected string f_text = string.Empty;
	protected float f_lineSpace = 1.0f;
	protected Vector2 f_textAreaSize = new Vector2(0,0);

	//	enum
	public enum FontStyle {
		Normal = 0,
		Bold,
		Italic,
		BoldAndItalic,
	}
	public enum Alignment {
		Left = 0,
		Center,
		Right,
	}
	
	//	function
	public override void OnAwake() {
		base.OnAwake();
		SetName("Text");
		// Until this runs, f_fontObject is null, so SetString, GetString and the setters would
		// throw NullReferenceException.
		f_fontObject = new Text.FontObject();
	}

	public virtual void SetString(string text, CenterPoint centerPoint = CenterPoint.LeftTop, string fontName = null) {
		// A null or empty font name falls back to the configured default font file.
		if(string.IsNullOrEmpty(fontName)) {
			fontName = systemConfig.fontDefaultFileName;
		}

		bool update = false;
		// With no instance yet, the prefab for fontName is loaded; with a different font name, the
		// current instance is destroyed first. If the prefab is missing, a warning is logged,
		// f_gameObject stays null and f_fontName keeps its old value, so a later call with the
		// same name tries again.
		if(f_gameObject == null) {
			RsPrefab rsPrefab = resource.GetRsPrefab(fontName);
			GameObject prefab = (rsPrefab != null) ? rsPrefab.GetGameObject() : null;
			if(prefab != null) {
				f_fontName = fontName;
				f_gameObject = Instantiate(prefab, this.transform.localPosition, this.transform.rotation) as GameObject;
				// Parenting makes the text instance move with this Text.
				f_gameObject.transform.parent = transform;
				update = true;
			} else if(!string.IsNullOrEmpty(fontName)) {
				DebugWarning("[WARNING] File is not loaded! <"+fontName+">");
			}
		} else if(f_fontName != fontName) {
			Destroy(f_gameObject);
			f_gameObject = null;
			RsPrefab rsPrefab = resource.GetRsPrefab(fontName);
			GameObject prefab = (rsPrefab != null) ? rsPrefab.GetGameObject() : null;
			if(prefab != null) {
				f_fontName = fontName;
				f_gameObject = Instantiate(prefab, this.transform.localPosition, this.transform.rotation) as GameObject;
				f_gameObject.transform.parent = transform;
				update = true;
			} else if(!string.IsNullOrEmpty(fontName)) {
				DebugWarning("[WARNING] File is not loaded! <"+fontName+">");
			}
		}

		// Only a newly created instance needs binding, renaming, and the stored render target
		// passed again to SetRenderTarget.
		if(update) {
			f_fontObject.BindObject(f_gameObject);

			f_gameObject.name = f_fontName;
			SetRenderTarget(f_renderTarget, true);
		}

		// Styling is reapplied only when the text differs from what the TextMesh shows. Calling
		// SetString("Hi") twice skips everything on the second call, including the centerPoint
		// argument. With no TextMesh bound, GetString is null, so a null text also skips.
		if(GetString() != text) {
			f_text = text;
			f_fontObject.text = text;
			SetColor(f_color);
			SetAlpha(f_color.a);
			SetFontSize(f_fontSize);
			SetFontStyle(f_fontStyle);
			SetAlignment(f_alignment);
			SetLineSpace(f_lineSpace);
			SetCenterPoint(centerPoint);
			// Re-applies the current shown state through Show or Hide after the text is rebuilt.
			if(IsShown()) {
				Show();
			} else {
				Hide();
			}
		}
	}

	/// <summary>
	/// Reads line lineNo of the text resource fileName. If the file is not loaded, null is passed
	/// on as the text.
	/// </summary>
	public virtual void SetString(string fileName, int lineNo, CenterPoint centerPoint = CenterPoint.LeftTop, string fontName = null) {
		RsText rsText = resource.GetRsText(fileName);
		string text = (rsText != null) ? rsText.GetText(lineNo) : null;
		SetString(text, centerPoint, fontName);
	}

	/// <summary>
	/// Reads from the TextMesh, not f_text, so it is null while no font instance is bound.
	/// </summary>
	public string GetString() {
		return f_fontObject.text;
	}

	public override void SetColor(Color color) {
		f_color = color;
		f_fontObject.color = f_color;
	}

	public override Color GetColor() {
		return f_color;
	}

	public virtual void SetFontSize(float size) {
		f_fontSize = size;
		// The stored size is scaled by f_fitRateToContainer and floored: 32 at a rate of 0.75
		// gives 24, and at 0.9 gives 28 (28.8 floored). GetFontSize still returns 32.
		f_fontObject.size = (int)UnityEngine.Mathf.Floor(f_fontSize * f_fitRateToContainer);
	}

	public virtual float GetFontSize() {
		return f_fontSize;
	}

	public virtual void SetFontStyle(FontStyle style) {
		f_fontStyle = style;
		f_fontObject.style = f_fontStyle;
	}

	public virtual FontStyle GetFontStyle() {
		return f_fontStyle;
	}

	public virtual void SetAlignment(Alignment alignment) {
		f_alignment = alignment;
		f_fontObject.aligment = f_alignment;
	}

	public virtual Alignment GetAlignment() {
		return f_alignment;
	}

	public virtual void SetTextArea(float width, float height) {
		// Only stores the area, then re-sends the current center point to the TextMesh.
		f_textAreaSize.Set(width, height);
		SetCenterPoint(f_centerPoint);
	}

	public virtual void SetCenterPoint(CenterPoint centerPoint) {
		f_centerPoint = centerPoint;
		f_fontObject.centerPoint = centerPoint;
	}

	public virtual CenterPoint GetCenterPoint() {
		return f_centerPoint;
	}

	public virtual void SetLineSpace(float lineSpace) {
		f_lineSpace = lineSpace;
		f_fontObject.lineSpace = lineSpace;
	}

	public virtual float GetLineSpace() {
		return f_lineSpace;
	}

}
}
