/*
 * Wraps a texture loaded from Resources: Load stores it in f_object and returns false when nothing
 * loads as a Texture, GetTexture casts it back, and Unload releases it with Resources.UnloadAsset
 * before the base cleanup.
 */
using UnityEngine;

namespace Evlelia
{
  /// <summary>
  /// テクスチャリソース.
  /// </summary>
  public class RsTexture : RsObject
  {
    /// <summary>
    /// テクスチャを取得.
    /// </summary>
    public Texture GetTexture()
    {
      return (Texture)f_object;
    }

    /// <summary>
    /// テクスチャのロード.
    /// </summary>
    public override bool Load( string fileName )
    {
      f_object = Resources.Load( fileName ) as Texture;
      return f_object != null;
    }

    /// <summary>
    /// テクスチャを解放する.
    /// </summary>
    public override void Unload()
    {
      if( f_object != null )
      {
        Resources.UnloadAsset( GetTexture() );
      }
      base.Unload();
    }
  }
}
