/*
 * Applies a raster scroll effect to the camera image: the base class creates the material from the
 * RasterScroll shader in Awake and blits through it every frame, and UpdateMaterial copies
 * frequency, power and speed into the shader before each blit, in edit mode as well.
 */
using UnityEngine;

namespace Evlelia
{
  /// <summary>
  /// ラスタースクロールカメラエフェクト.
  /// </summary>
  [ExecuteInEditMode()]
  public class RasterScrollCameraEffect : BaseCameraEffect
  {
    private const string SHADER_NAME = "Custom/ImageEffect/RasterScroll";

    private int f_propertyIDFreq;
    private int f_propertyIDPower;
    private int f_propertyIDSpeed;

    /// <summary>
    /// 頻度.
    /// </summary>
    [Range( 0, 100 ), SerializeField()]
    public float frequency;

    /// <summary>
    /// パワー.
    /// </summary>
    [Range( 0, 1 )]
    public float power;

    /// <summary>
    /// スピード.
    /// </summary>
    [Range( 0, 100 )]
    public float speed;

    /// <summary>
    /// ラスタースクロールシェーダを返す.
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

      // Resolved after base.Awake and reused on each frame; the names must match the shader's
      // properties.
      this.f_propertyIDFreq = Shader.PropertyToID( "_Frequency" );
      this.f_propertyIDPower = Shader.PropertyToID( "_Power" );
      this.f_propertyIDSpeed = Shader.PropertyToID( "_Speed" );
    }

    /// <summary>
    /// ラスタースクロールカメラエフェクトのマテリアルを更新.
    /// </summary>
    protected override void UpdateMaterial()
    {
      if( this.f_material != null )
      {
        // Values are sent unclamped; the Range attributes only limit the Inspector sliders.
        this.f_material.SetFloat( this.f_propertyIDFreq, this.frequency );
        this.f_material.SetFloat( this.f_propertyIDPower, this.power );
        this.f_material.SetFloat( this.f_propertyIDSpeed, this.speed );
      }
    }
  }
}
