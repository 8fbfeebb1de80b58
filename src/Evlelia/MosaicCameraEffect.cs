/*
 * Pixelates the camera image: the base class builds a material from the mosaic shader in Awake and
 * blits through it every frame, and UpdateMaterial pushes the size field to the shader before each
 * blit, so Inspector edits show at once, in edit mode too.
 */
using UnityEngine;

namespace Evlelia
{
  /// <summary>
  /// モザイクカメラエフェクト.
  /// </summary>
  [ExecuteInEditMode()]
  public class MosaicCameraEffect : BaseCameraEffect
  {
    private const string SHADER_NAME = "Custom/ImageEffect/Mosaic";

    private int f_propertyIDSize;

    /// <summary>
    /// サイズ.
    /// </summary>
    [Range( 0, 100 ), SerializeField()]
    public float size;

    /// <summary>
    /// モザイクシェーダを返す.
    /// </summary>
    protected override Shader GetShader()
    {
      return Shader.Find( SHADER_NAME );
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    protected override void Awake()
    {
      base.Awake();

      // Resolved after base.Awake and reused on each frame, so SetFloat takes an integer ID
      // instead of the property name.
      f_propertyIDSize = Shader.PropertyToID( "_Size" );
    }

    /// <summary>
    /// モザイクカメラエフェクトのマテリアルを更新.
    /// </summary>
    protected override void UpdateMaterial()
    {
      if( this.f_material != null )
      {
        this.f_material.SetFloat( this.f_propertyIDSize, this.size );
      }
    }
  }
}
