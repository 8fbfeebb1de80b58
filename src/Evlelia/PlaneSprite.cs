/*
 * Draws a textured rectangle. A child GameObject named "plane" carries a MeshFilter and a
 * MeshRenderer that use a material built on Awake from a custom sprite shader. SetData creates or
 * rebuilds that child, registers it as the sprite's part, and reapplies the stored size, colour,
 * alpha and texture. SetSize rebuilds a four-vertex quad centred on the child, optionally scaled
 * by the display's screen scale. Setters that need the child create it on demand through SetData.
 */
using System;
using UnityEngine;

namespace Evlelia
{
	public class PlaneSprite : Sprite
	{
		private const string SHADER_NAME = "Custom/Sprites/Default";
		private MeshFilter f_meshFilter;
		private MeshRenderer f_meshRenderer;
		private Texture f_texture;
		private Material f_material;
		/// <summary>
		/// When true, SetSize multiplies the stored size by the display's screen scale before
		/// building vertices; the toggles below rebuild the mesh.
		/// </summary>
		private bool f_autoAdjustedScale = true;
		/// <summary>
		/// Size defaults to 1 by 1. One material is created here and assigned to every renderer
		/// that SetData builds.
		/// </summary>
		public override void OnAwake()
		{
			base.OnAwake();
			base.SetName("PlaneSprite");
			this.f_size.x = 1f;
			this.f_size.y = 1f;
			this.f_material = new Material(this.GetShader());
		}
		public virtual void SetData()
		{
			this.SetData(this.f_size.x, this.f_size.y);
		}
		/// <summary>
		/// The file name is ignored; the plane is rebuilt from the stored size.
		/// </summary>
		public override void SetData(string fileName)
		{
			this.SetData(this.f_size.x, this.f_size.y);
		}
		/// <summary>
		/// The first call creates the child at identity transform. Later calls keep its local
		/// transform, remove all parts, destroy the old mesh and child, then rebuild. Size, colour,
		/// alpha and texture are reapplied after AddPartsInfo, so colour changes find the new
		/// renderer.
		/// </summary>
		public void SetData(float width, float height)
		{
			if (this.f_gameObject == null)
			{
				this.f_gameObject = new GameObject("plane");
				this.f_gameObject.transform.parent = base.transform;
				this.f_gameObject.transform.localPosition = Vector3.zero;
				this.f_gameObject.transform.localScale = Vector3.one;
				this.f_gameObject.transform.localRotation = Quaternion.identity;
				this.f_gameObject.layer = base.gameObject.layer;
			}
			else
			{
				Vector3 localPosition = this.f_gameObject.transform.localPosition;
				Vector3 localScale = this.f_gameObject.transform.localScale;
				Quaternion localRotation = this.f_gameObject.transform.localRotation;
				this.RemovePartsInfoAll();
				UnityEngine.Object.Destroy(this.f_meshFilter.sharedMesh);
				UnityEngine.Object.Destroy(this.f_gameObject);
				this.f_meshFilter = null;
				this.f_meshRenderer = null;
				this.f_gameObject = null;
				this.f_gameObject = new GameObject("plane");
				this.f_gameObject.transform.parent = base.transform;
				this.f_gameObject.transform.localPosition = localPosition;
				this.f_gameObject.transform.localScale = localScale;
				this.f_gameObject.transform.localRotation = localRotation;
				this.f_gameObject.layer = base.gameObject.layer;
			}
			this.f_meshFilter = this.f_gameObject.AddComponent<MeshFilter>();
			this.f_meshFilter.mesh = new Mesh();
			this.f_meshRenderer = this.f_gameObject.AddComponent<MeshRenderer>();
			this.f_meshRenderer.material = this.f_material;
			this.AddPartsInfo(this.f_gameObject, true);
			this.SetSize(width, height);
			this.SetColor(this.f_color);
			this.SetAlpha(this.f_color.a);
			this.SetTexture(this.f_texture);
		}
		protected Shader GetShader()
		{
			return Shader.Find(SHADER_NAME);
		}
		public Material FindDefaultSpriteMaterial()
		{
			Debug.Log("FindDefaultSpriteMaterial ################################");
			Debug.Log("Resources.GetBuiltinResource<Material>");
			return Resources.GetBuiltinResource<Material>("Sprites-Default.mat");
		}
		/// <summary>
		/// The unscaled size is stored so the scale toggles can recompute it. Without a mesh,
		/// SetData builds one, calling back into SetSize, and the quad is then rebuilt here again.
		/// Example: width 200 at screen scale 1.5 gives 300, so vertices sit at x ±150. Triangles
		/// 0-1-2 and 2-3-0 cover the quad. The UVs map the full texture with (0,1) at the top-left
		/// vertex, which resets any UV window set earlier.
		/// </summary>
		public override void SetSize(float width, float height)
		{
			this.f_size.x = width;
			this.f_size.y = height;
			if (this.f_meshFilter == null || this.f_meshFilter.mesh == null)
			{
				this.SetData(width, height);
			}
			if (this.f_meshFilter.mesh != null)
			{
				if (this.f_autoAdjustedScale)
				{
					width *= base.display.GetScreenScale();
					height *= base.display.GetScreenScale();
				}
				float halfWidth = width / 2f;
				float halfHeight = height / 2f;
				Mesh sharedMesh = this.f_meshFilter.sharedMesh;
				sharedMesh.name = "plane";
				sharedMesh.vertices = new Vector3[]
				{
					new Vector3(-halfWidth, halfHeight, 0f),
					new Vector3(halfWidth, halfHeight, 0f),
					new Vector3(halfWidth, -halfHeight, 0f),
					new Vector3(-halfWidth, -halfHeight, 0f)
				};
				sharedMesh.triangles = new int[]
				{
					0,
					1,
					2,
					2,
					3,
					0
				};
				sharedMesh.uv = new Vector2[]
				{
					new Vector2(0f, 1f),
					new Vector2(1f, 1f),
					new Vector2(1f, 0f),
					new Vector2(0f, 0f)
				};
				sharedMesh.RecalculateNormals();
				sharedMesh.RecalculateBounds();
				sharedMesh.Optimize();
			}
		}
		/// <summary>
		/// Returns the unscaled size passed to SetSize.
		/// </summary>
		public Vector2 GetSize()
		{
			return this.f_size;
		}
		public override void SetColor(float r, float g, float b)
		{
			if (this.f_gameObject == null)
			{
				this.SetData();
			}
			base.SetColor(r, g, b);
		}
		/// <summary>
		/// Seeds the part's colour from its renderer material when that material has the part's
		/// colour property, so later colour changes start from the material's colour.
		/// </summary>
		protected override void OnPartsInfoToListAdded(GraphicObject.PartsInfo partsInfo)
		{
			if (partsInfo != null)
			{
				MeshRenderer meshRenderer = partsInfo.gameObject.GetComponent<MeshRenderer>();
				if (meshRenderer != null && meshRenderer.material != null)
				{
					Material material = meshRenderer.material;
					if (material.HasProperty(partsInfo.colorPropertyName))
					{
						partsInfo.color = material.GetColor(partsInfo.colorPropertyName);
					}
				}
			}
		}
		protected override void ReflectColorToObject(Color color, GraphicObject.PartsInfo partsInfo)
		{
			if (partsInfo != null)
			{
				MeshRenderer meshRenderer = partsInfo.gameObject.GetComponent<MeshRenderer>();
				if (meshRenderer != null && meshRenderer.material != null)
				{
					Material material = meshRenderer.material;
					if (material.HasProperty(partsInfo.colorPropertyName))
					{
						material.SetColor(partsInfo.colorPropertyName, color);
					}
				}
			}
		}
		/// <summary>
		/// The texture is stored so SetData reapplies it after a rebuild.
		/// </summary>
		public void SetTexture(Texture texture)
		{
			this.f_texture = texture;
			if (this.f_meshRenderer == null || this.f_meshRenderer.material == null)
			{
				this.SetData();
			}
			this.f_meshRenderer.material.mainTexture = this.f_texture;
		}
		public void EnableAutoAdjustScale()
		{
			this.f_autoAdjustedScale = true;
			this.SetSize(this.f_size.x, this.f_size.y);
		}
		public void DisableAutoAdjustScale()
		{
			this.f_autoAdjustedScale = false;
			this.SetSize(this.f_size.x, this.f_size.y);
		}
		/// <summary>
		/// Position is the lower-left corner and size the extent, both in UV space. Example:
		/// position (0.5,0) and size (0.5,0.5) show the bottom-right quarter of the texture.
		/// Without a mesh this does nothing, and the next SetSize restores the full texture.
		/// </summary>
		public void SetTextureUVPosition(Vector2 position, Vector2 size)
		{
			if (this.f_meshFilter != null && this.f_meshFilter.mesh != null)
			{
				this.f_meshFilter.mesh.uv = new Vector2[]
				{
					new Vector2(position.x, position.y + size.y),
					new Vector2(position.x + size.x, position.y + size.y),
					new Vector2(position.x + size.x, position.y),
					new Vector2(position.x, position.y)
				};
				this.f_meshFilter.mesh.RecalculateNormals();
				this.f_meshFilter.mesh.RecalculateBounds();
				this.f_meshFilter.mesh.Optimize();
			}
		}
	}
}
