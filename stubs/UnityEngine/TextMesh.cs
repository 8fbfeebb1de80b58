// Stand-in for Unity's TextMesh and its text enums: the text settings are kept (no rendering).
namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	[RequireComponent(typeof(MeshRenderer))]
	public partial class TextMesh : Component
	{
		public string text = "";
		public FontStyle fontStyle;
		public int fontSize;
		public float lineSpacing = 1f;
		public TextAlignment alignment;
		public TextAnchor anchor;
	}
}
