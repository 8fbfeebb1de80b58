// Stands in for NGUI's UIPanel, UIAtlas, UISpriteData and NGUITools: panel depth and clip region, atlas sprites by name, activity checks.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	float f_alpha = 1f;
	public int depth;
	public Vector4 baseClipRegion;  // centre x, y and size x, y in the panel's space
	public Vector2 clipOffset;
	public Vector2 clipSoftness;

	public override float alpha { get => f_alpha; set => f_alpha = Mathf.Clamp01(value); }
	public float width => baseClipRegion.z > 0f ? baseClipRegion.z : Screen.width;
	public float height => baseClipRegion.w > 0f ? baseClipRegion.w : Screen.height;
	// the visible area's centre in the panel's space
	public Vector2 clipCenter => new Vector2(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y);

	// how far content spanning min..max must move to sit inside the clip area (content larger than it: stay covering it)
	internal Vector3 ConstrainOffset(Vector3 min, Vector3 max)
	{
		Vector2 c = clipCenter;
		float hw = width * 0.5f - clipSoftness.x, hh = height * 0.5f - clipSoftness.y;
		return new Vector3(Axis(min.x, max.x, c.x - hw, c.x + hw), Axis(min.y, max.y, c.y - hh, c.y + hh), 0f);
	}
	static float Axis(float lo, float hi, float areaLo, float areaHi)
	{
		float extra = (hi - lo) - (areaHi - areaLo);
		if (extra > 0f) { areaLo -= extra; areaHi += extra; }
		float d = 0f;
		if (lo < areaLo) d += areaLo - lo;
		if (hi > areaHi) d -= hi - areaHi;
		return d;
	}
}

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (!string.IsNullOrEmpty(name)) foreach (var s in spriteList) if (s != null && s.name == name) return s;
		return null;
	}
}

public static class NGUITools
{
	public static bool GetActive(GameObject go) => go && go.activeInHierarchy;
	public static bool GetActive(Behaviour mb) => mb && mb.enabled && mb.gameObject.activeInHierarchy;
	// the component on go or its nearest ancestor
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (var t = go != null ? go.transform : null; t != null; t = t.parent) { var c = t.GetComponent<T>(); if (c != null) return c; }
		return null;
	}
	// a point of from's local space in root's space (from must lie under root)
	internal static Vector3 PointIn(Transform root, Transform from, Vector3 p)
	{
		for (var t = from; t != null && t != root; t = t.parent) p = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
		return p;
	}
	// the box around the visible widgets under t, in root's space; false if there is none
	internal static bool WidgetBounds(Transform root, Transform t, ref Vector3 min, ref Vector3 max, bool any = false)
	{
		if (!t.gameObject.activeInHierarchy) return any;
		var w = t.GetComponent<UIWidget>();
		if (w != null && w.enabled)
		{
			var r = w.LocalRect();
			foreach (var c in new[] { new Vector3(r.x, r.y, 0f), new Vector3(r.z, r.w, 0f), new Vector3(r.x, r.w, 0f), new Vector3(r.z, r.y, 0f) })
			{
				var p = PointIn(root, t, c);
				if (!any) { min = max = p; any = true; }
				else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
			}
		}
		foreach (Transform c in t) any = WidgetBounds(root, c, ref min, ref max, any);
		return any;
	}
}
