/*
 * Keeps pinhole parameters (position, hole size, blur, mask texture and mask size) in fields and
 * syncs them with a material through dirty flags. Each property setter stores its value and marks
 * it changed, and ReflectPropertyToMaterial writes only the marked values and clears their flags,
 * so it can be called every frame at little cost. Enabling, disabling or ReflectColorToMaterial
 * raise flags that force every value to be written on the next sync. ReflectPropertyFromMaterial
 * goes the other way, copying whichever properties the material has into the fields without
 * marking anything changed.
 */
using UnityEngine;

namespace Evlelia
{
  /// <summary>
  /// ピンホールシェーダ.
  /// </summary>
  public class PinHoleShader : Object
  {
    // シェーダの xy 座標のプロパティ名
    protected const string PIN_HOLE_PROPERTY_POSITION_X = "_HolePosX";
    /// <summary>
    /// These names must match the shader's property names exactly; a name the material lacks is
    /// skipped by the HasProperty checks in both directions.
    /// </summary>
    protected const string PIN_HOLE_PROPERTY_POSITION_Y = "_HolePosY";
    protected const string PIN_HOLE_PROPERTY_HOLE_SIZE = "_HoleSize";
    protected const string PIN_HOLE_PROPERTY_BLUR_THICK = "_BlurThick";
    protected const string PIN_HOLE_PROPERTY_MASK_TEXTURE = "_MaskTex";
    protected const string PIN_HOLE_PROPERTY_MASK_SIZE = "_MaskSize";

    /// <summary>
    /// ピンホールの内部管理データ.
    /// </summary>
    private float f_positionX;
    private float f_positionY;
    private float f_size;
    private float f_blurThick;
    private Texture f_maskTexture;
    private float f_maskSize;
 
    /// <summary>
    /// 変更フラグ.
    /// </summary>
    private bool f_changedPositionX = false;
    private bool f_changedPositionY = false;
    private bool f_changedSize = false;
    private bool f_changedBlurThick = false;
    private bool f_changedMaskTexture = false;
    private bool f_changedMaskSize = false;
    /// <summary>
    /// The activity and color flags are not tied to one value: while either is set,
    /// ReflectPropertyToMaterial writes every value, and both are cleared at the end of that call.
    /// </summary>
    private bool f_changedActivity = false;
    private bool f_changedColor = false;

    /// <summary>
    /// 無効化
    /// </summary>
    protected override void OnDisable()
    {
      // Marks a full resend, so the next ReflectPropertyToMaterial writes every current value.
      f_changedActivity = true;
    }

    /// <summary>
    /// 有効化 
    /// </summary>
    protected override void OnEnable()
    {
      // Same as on disable: the next sync writes all values, not only those changed since the last
      // one.
      f_changedActivity = true;
    }

    /// <summary>
    /// 大きさ.
    /// </summary>
    public float size
    {
      get
      {
        return f_size;
      }

      set
      {
        // The setter only stores the value and flags it; the material is not touched until
        // ReflectPropertyToMaterial runs. The other setters follow the same pattern.
        f_size = value;
        f_changedSize = true;
      }
    }

    /// <summary>
    /// ボカシ.
    /// </summary>
    public float blurThick
    {
      get
      {
        return f_blurThick;
      }

      set
      {
        f_blurThick = value;
        f_changedBlurThick = true;
      }
    }

    /// <summary>
    /// 位置x.
    /// </summary>
    public float positionX
    {
      get
      {
        return f_positionX;
      }

      set
      {
        f_positionX = value;
        f_changedPositionX = true;
      }
    }

    /// <summary>
    /// 位置y.
    /// </summary>
    public float positionY
    {
      get
      {
        return f_positionY;
      }

      set
      {
        f_positionY = value;
        f_changedPositionY = true;
      }
    }

    /// <summary>
    /// マスク.
    /// </summary>
    public Texture maskTexture
    {
      set
      {
        // A null texture is stored and flagged like any other value and is passed as is to
        // SetTexture on the next sync.
        f_maskTexture = value;
        f_changedMaskTexture = true;
      }

      get
      {
        return f_maskTexture;
      }
    }

    /// <summary>
    /// マスクサイズ.
    /// </summary>
    public float maskSize
    {
      set
      {
        f_maskSize = value;
        f_changedMaskSize = true;
      }

      get
      {
        return f_maskSize;
      }
    }    

    /// <summary>
    /// 色をマテリアルに反映する.
    /// </summary>
    public void ReflectColorToMaterial()
    {
      // Only raises a flag; the values reach the material on the next ReflectPropertyToMaterial
      // call that gets a material.
      f_changedColor = true;
    }
  
    /// <summary>
    /// マテリアルのプロパティを内部データに反映する.
    /// </summary>
    public void ReflectPropertyFromMaterial( Material material )
    {
      // A null material leaves every field unchanged.
      if( material != null )
      {
        // 場所.
        if( material.HasProperty( PIN_HOLE_PROPERTY_POSITION_X ) == true )
        {
          // Writes the backing fields directly instead of using the setters, so values read from
          // the material are not marked dirty and are not written back on the next sync.
          f_positionX = material.GetFloat( PIN_HOLE_PROPERTY_POSITION_X );
        }
        if( material.HasProperty( PIN_HOLE_PROPERTY_POSITION_Y ) == true )
        {
          f_positionY = material.GetFloat( PIN_HOLE_PROPERTY_POSITION_Y );
        }

        // 大きさ.
        if( material.HasProperty( PIN_HOLE_PROPERTY_HOLE_SIZE ) == true )
        {
          f_size = material.GetFloat( PIN_HOLE_PROPERTY_HOLE_SIZE );
        }

        // ボカシ.
        if( material.HasProperty( PIN_HOLE_PROPERTY_BLUR_THICK ) == true )
        {
          f_blurThick =material.GetFloat( PIN_HOLE_PROPERTY_BLUR_THICK );
        }

        // マスクテクスチャ.
        if( material.HasProperty( PIN_HOLE_PROPERTY_MASK_TEXTURE ) == true )
        {
          f_maskTexture = material.GetTexture( PIN_HOLE_PROPERTY_MASK_TEXTURE );
        }

        // マスクサイズ.
        if( material.HasProperty( PIN_HOLE_PROPERTY_MASK_SIZE ) == true )
        {
          f_maskSize = material.GetFloat( PIN_HOLE_PROPERTY_MASK_SIZE );
        }
      }
    }

    /// <summary>
    /// 内部データのプロパティをマテリアルに反映する.
    /// </summary>
    public void ReflectPropertyToMaterial( Material material )
    {
      // With a null material nothing is written and no flag is cleared, so pending changes wait
      // for a later call with a material.
      if( material != null )
      {
        // 場所.
        if( f_changedPositionX == true || f_changedActivity == true || f_changedColor == true )
        {
          // Example: after only positionX = 0.5, this is the only block that runs and it sends
          // 0.5; after OnEnable, every block runs and all six values are sent. The flag is cleared
          // even when the material lacks the property, so that value is not tried again.
          if( material.HasProperty( PIN_HOLE_PROPERTY_POSITION_X ) == true )
          {
            material.SetFloat( PIN_HOLE_PROPERTY_POSITION_X, f_positionX );
          }

          f_changedPositionX = false;
        }
        if( f_changedPositionY == true || f_changedActivity == true || f_changedColor == true )
        {
          if( material.HasProperty( PIN_HOLE_PROPERTY_POSITION_Y ) == true )
          {
            material.SetFloat( PIN_HOLE_PROPERTY_POSITION_Y, f_positionY );
          }

          f_changedPositionY = false;
        }

        // 大きさ.
        if( f_changedSize == true || f_changedActivity == true || f_changedColor == true )
        {
          if( material.HasProperty( PIN_HOLE_PROPERTY_HOLE_SIZE ) == true )
          {
            material.SetFloat( PIN_HOLE_PROPERTY_HOLE_SIZE, f_size );
          }

          f_changedSize = false;
        }

        // ボカシ.
        if( f_changedBlurThick == true || f_changedActivity == true || f_changedColor == true )
        {
          if( material.HasProperty( PIN_HOLE_PROPERTY_BLUR_THICK ) == true )
          {
            material.SetFloat( PIN_HOLE_PROPERTY_BLUR_THICK, f_blurThick );
          }

          f_changedBlurThick = false;
        }

        // マスクテクスチャ.
        if( f_changedMaskTexture == true || f_changedActivity == true || f_changedColor == true )
        {
          if( material.HasProperty( PIN_HOLE_PROPERTY_MASK_TEXTURE ) == true )
          {
            material.SetTexture( PIN_HOLE_PROPERTY_MASK_TEXTURE, f_maskTexture );
          }

          f_changedMaskTexture = false;
        }

        // マスクサイズ.
        if( f_changedMaskSize == true || f_changedActivity == true || f_changedColor == true )
        {
          if( material.HasProperty( PIN_HOLE_PROPERTY_MASK_SIZE ) == true )
          {
            material.SetFloat( PIN_HOLE_PROPERTY_MASK_SIZE, f_maskSize );
          }

          f_changedMaskSize = false;
        }

        // Cleared only after all blocks, so the forced resend reaches every property in the same
        // call.
        f_changedActivity = false;
        f_changedColor = false;
      }
    }
  }
}
