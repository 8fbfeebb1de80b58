// Stands in for 2D Toolkit's sprite, sprite collection and sprite definition (with this fork's SetTexture, GetClipSize, GetCenterPoint, SetUVPositionFromPixelCoords).
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name;
	public Vector2 clipSize;  // the sprite's region in the texture, in pixels
	public Vector2 center;    // the centre of its bounds from the pivot, in local units
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public float invOrthoSize = 1f;
	public float halfTargetHeight = 1f;

	public int GetSpriteIdByName(string name)
	{
		return Array.FindIndex(spriteDefinitions, d => d != null && d.name == name);
	}
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public Texture texture;     // the texture set over the collection's one
	public Vector2 uvPosition;  // top-left pixel of the shown region

	public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; } }
	public bool FlipX { get { return scale.x < 0f; } set { scale.x = value ? -Math.Abs(scale.x) : Math.Abs(scale.x); } }
	public bool FlipY { get { return scale.y < 0f; } set { scale.y = value ? -Math.Abs(scale.y) : Math.Abs(scale.y); } }

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return (collection != null && spriteId >= 0 && spriteId < collection.spriteDefinitions.Length) ? collection.spriteDefinitions[spriteId] : null; }
	}

	public void SetSprite(string spriteName) { SetSprite(collection, spriteName); }
	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		spriteId = newSpriteId;
	}
	public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		int id = newCollection != null ? newCollection.GetSpriteIdByName(spriteName) : -1;
		if (id < 0) { Debug.LogError("tk2dSprite: no sprite \"" + spriteName + "\" in the collection"); return; }
		SetSprite(newCollection, id);
	}

	public void SetTexture(Texture newTexture)
	{
		texture = newTexture;
		Renderer r = GetComponent<Renderer>();
		if (r != null && r.material != null) r.material.mainTexture = newTexture;
	}

	public void SetUVPositionFromPixelCoords(Vector2 position) { uvPosition = position; }

	public Vector2 GetClipSize()
	{
		tk2dSpriteDefinition d = CurrentSprite;
		return d != null ? d.clipSize : Vector2.zero;
	}

	public Vector2 GetCenterPoint()
	{
		tk2dSpriteDefinition d = CurrentSprite;
		return d != null ? new Vector2(d.center.x * scale.x, d.center.y * scale.y) : Vector2.zero;
	}

	// a box over the sprite's bounds, for the camera's raycasts
	public void CreateCollider()
	{
		tk2dSpriteDefinition d = CurrentSprite;
		if (d == null) return;
		float pixelsPerUnit = collection.invOrthoSize * collection.halfTargetHeight;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) box = gameObject.AddComponent<BoxCollider>();
		box.center = GetCenterPoint();
		box.size = new Vector3(Math.Abs(d.clipSize.x * scale.x / pixelsPerUnit), Math.Abs(d.clipSize.y * scale.y / pixelsPerUnit), 0.2f);
	}
}
