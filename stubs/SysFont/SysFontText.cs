// Stands in for the SysFont plugin (text drawn with the device's system font): SysFontText holds the text, colour, size, style, alignment and pivot it shows.
using UnityEngine;

public static class SysFont
{
	public enum Alignment { Left, Center, Right }
}

public class SysFontText : MonoBehaviour
{
	// this fork names the pivots as the framework's CenterPoint does
	public enum PivotAlignment { LeftTop, Top, RightTop, Left, Center, Right, LeftBottom, Bottom, RightBottom }

	public string Text = "";
	public Color FontColor = Color.white;
	public int FontSize;
	public bool IsBold;
	public bool IsItalic;
	public SysFont.Alignment Alignment = SysFont.Alignment.Left;
	public PivotAlignment Pivot = PivotAlignment.Center;

	// the plugin redraws its texture here at once; there is no texture to draw in this engine
	public void ForceUpdate()
	{
	}
}
