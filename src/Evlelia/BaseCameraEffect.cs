using UnityEngine;

namespace Evlelia
{
  /// <summary>
  /// カメラエフェクトのベースクラス.
  /// </summary>
  [RequireComponent(typeof(Camera))]
  public abstract class BaseCameraEffect : MonoBehaviour
  {
    /// <summary>
    /// マテリアル.
    /// </summary>
    protected Material f_material;

    /// <summary>
    /// マテリアル設定を更新.
    /// </summary>
    protected abstract void UpdateMaterial();

    /// <summary>
    /// カメラエフェクト用のシェーダを返す.
    /// </summary>
    protected abstract Shader GetShader();

    /// <summary>
    /// 初期化.
    /// </summary>
    protected virtual void Awake()
    {
      f_material = new Material( GetShader() );
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    protected virtual void OnDestroy()
    {
      // A material created in code is not freed with the component, so it is destroyed here.
      Destroy( f_material );
    }

    /// <summary>
    /// フレームバッファの描画開始時イベント.
    /// </summary>
    protected virtual void OnRenderImage( RenderTexture source, RenderTexture destination)
    {
      if( f_material )
      {
        // Runs for every rendered frame just before the blit, so subclasses can refresh material
        // parameters each frame.
        UpdateMaterial();
      }
      Graphics.Blit( source, destination, f_material );
    }
  }
}
