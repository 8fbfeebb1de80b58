// Stands in for NGUI's UIGrid and UITable: Reposition lays the active children out in cells or by their widgets' sizes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool hideInactive = true;

	/// <summary>
	/// Children are placed at once in Start; NGUI's grid can also move them smoothly
	/// (animateSmoothly) and calls onReposition afterwards, and this stub has neither.
	/// </summary>
	void Start() => Reposition();

	internal static List<Transform> Children(Transform t, bool hideInactive)
	{
		var l = new List<Transform>();
		foreach (Transform c in t) if (!hideInactive || c.gameObject.activeSelf) l.Add(c);
		return l;
	}

	// cells run along the arrangement, maxPerLine to a line (0: one line); then the block is shifted to the pivot
	public void Reposition()
	{
		var list = Children(transform, hideInactive);
		if (sorting == Sorting.Alphabetic) list = list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
		else if (sorting == Sorting.Horizontal) list = list.OrderBy(t => t.localPosition.x).ToList();
		else if (sorting == Sorting.Vertical) list = list.OrderByDescending(t => t.localPosition.y).ToList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (var t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			maxX = Mathf.Max(maxX, x); maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot == UIWidget.Pivot.TopLeft) return;
		int p = (int)pivot;
		float cols = arrangement == Arrangement.Horizontal ? maxX : maxY, rows = arrangement == Arrangement.Horizontal ? maxY : maxX;
		float fx = Mathf.Lerp(0f, cols * cellWidth, p % 3 * 0.5f), fy = Mathf.Lerp(-rows * cellHeight, 0f, 1f - p / 3 * 0.5f);
		foreach (var t in list) t.localPosition -= new Vector3(fx, fy, 0f);
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding;
	public bool sorted;
	public bool hideInactive = true;

	/// <summary>
	/// Like the grid, the table is laid out at once in Start with no onReposition callback, which
	/// NGUI's UITable offers.
	/// </summary>
	void Start() => Reposition();

	// children in rows of `columns` (0: one row); each column as wide and each row as tall as its largest child's widgets
	public void Reposition()
	{
		var list = UIGrid.Children(transform, hideInactive);
		if (sorted) list = list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
		int n = list.Count, cols = columns > 0 ? Mathf.Min(columns, n) : n;
		if (n == 0) return;
		var mins = new Vector3[n]; var maxs = new Vector3[n];
		var colW = new float[cols]; var rowH = new float[(n + cols - 1) / cols];
		for (int i = 0; i < n; i++)
		{
			NGUITools.WidgetBounds(list[i], list[i], ref mins[i], ref maxs[i]);
			colW[i % cols] = Mathf.Max(colW[i % cols], maxs[i].x - mins[i].x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], maxs[i].y - mins[i].y);
		}
		float px = 0f, py = 0f;
		for (int i = 0; i < n; i++)
		{
			int c = i % cols, r = i / cols;
			if (c == 0 && r > 0) { px = 0f; py += rowH[r - 1] + padding.y * 2f; }
			float top = direction == Direction.Down ? -py - padding.y : py + padding.y + (maxs[i].y - mins[i].y);
			list[i].localPosition = new Vector3(px + padding.x - mins[i].x, top - maxs[i].y, list[i].localPosition.z);
			px += colW[c] + padding.x * 2f;
		}
	}
}
