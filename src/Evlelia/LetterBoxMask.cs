/*
 * Builds black border planes around the game view: a dedicated camera drawing only the letterbox
 * layer, and four plane sprites parented to it, one per side. OnAwake must run first, since it
 * creates the camera, measures its viewport rect after display adjustment, and places each plane
 * one full camera size away from the centre. The remaining methods forward show, hide, colour,
 * texture, size and UV settings to one side or all four, and resizing re-anchors a plane through
 * UpdatePosition.
 */
using UnityEngine;

namespace Evlelia {
public class LetterBoxMask : Task
{
#region Define
    /// <summary>
    /// Values 0 to 3 index both arrays; None and Num fall outside that range and are rejected by
    /// the per-direction guards, with Num also serving as the array length.
    /// </summary>
    public enum Direction
    {
        None = -1,

        Top = 0,
        Bottom,
        Left,
        Right,

        Num
    }
#endregion // Define


#region Variable
    private Camera            f_camera;
    private PlaneSprite[]     f_planeSprites;
    private Vector3[]         f_positions;
    /// <summary>
    /// Width and height of the camera's viewport rect, measured in OnAwake; every plane's base
    /// position and default size derive from it.
    /// </summary>
    private Vector2           f_cameraSize = new Vector2(0.0f , 0.0f);
#endregion // Variable


#region Unity
    public override void OnAwake()
    {
        base.OnAwake();
        SetName("LetterBoxMask");

        // Create camera
        if (f_camera == null) {
            // The null checks make repeated OnAwake calls reuse the existing camera, positions and
            // sprites, while the adjustment and size measurement below run every time.
            f_camera      = graphic.AddCamera(this);
            f_camera.SetName("LetterBoxMaskCamera");
            // The highest possible depth makes this camera render after every other camera, so the
            // masks are drawn on top.
            f_camera.SetDepth((float)int.MaxValue);
            f_camera.ResetCullingMask();
            f_camera.SetCullingMask(systemConfig.layerDefaultLetterBoxMask);
        }

        display.Adjust(f_camera , systemConfig.resolution.x , systemConfig.resolution.y);

        // The size is read only after display.Adjust, so it reflects the adjusted rect rather than
        // the camera's initial one.
        UnityEngine.Camera camera   = f_camera.GetCameraOfUnityEngine();
        f_cameraSize.x              = camera.rect.width;
        f_cameraSize.y              = camera.rect.height;

        // Create position
        if (f_positions == null) {
            f_positions = new Vector3[(int)LetterBoxMask.Direction.Num];
            // Each side is shifted by one whole camera width or height: with a 1 x 0.8 rect, Top
            // sits at (0, 0.8), Bottom at (0, -0.8), Left at (-1, 0) and Right at (1, 0).
            f_positions[(int)Direction.Top].Set(0.0f , f_cameraSize.y , 0.0f);
            f_positions[(int)Direction.Bottom].Set(0.0f , -f_cameraSize.y , 0.0f);
            f_positions[(int)Direction.Left].Set(-f_cameraSize.x , 0.0f , 0.0f);
            f_positions[(int)Direction.Right].Set(f_cameraSize.x , 0.0f , 0.0f);
        }

        // Create plane sprite and set attribute.
        if (f_planeSprites == null) {
            f_planeSprites = new PlaneSprite[(int)LetterBoxMask.Direction.Num];
            for (int i = 0 ; i < (int)LetterBoxMask.Direction.Num ; i++) {
                // The loop index doubles as the Direction value, which also names each sprite, for
                // example MaskTop.
                f_planeSprites[i] = graphic.AddSprite(typeof(PlaneSprite) , this) as PlaneSprite;
                f_planeSprites[i].DisableAutoAdjustScale();
                f_planeSprites[i].SetRenderTarget(systemConfig.layerDefaultLetterBoxMask , true);
                f_planeSprites[i].SetName("Mask" + ((Direction)i).ToString());
                f_planeSprites[i].SetSize(f_cameraSize.x , f_cameraSize.y);
                // The camera created above must already exist here, since each plane is parented
                // to it.
                f_planeSprites[i].SetParent(f_camera);
                f_planeSprites[i].SetColor(Color.black);
                f_planeSprites[i].SetPosition(f_positions[i]);
            }
        }
        display.SetViewportSize(f_cameraSize.x , f_cameraSize.y);
    }
#endregion // Unity


#region Show & Hide
    public void Show()
    {
        for (int i = 0 ; i < (int)Direction.Num ; i++) {
            Show((Direction)i);
        }
    }

    public void Show(Direction direction)
    {
        // Rejects None, Num and any cast value outside 0 to 3, leaving all planes untouched.
        if (0 <= (int)direction && (int)direction < (int)Direction.Num) {
            f_planeSprites[(int)direction].Show();
        }
    }

    public void Hide()
    {
        for (int i = 0 ; i < (int)Direction.Num ; i++) {
            Hide((Direction)i);
        }
    }

    public void Hide(Direction direction)
    {
        if (0 <= (int)direction && (int)direction < (int)Direction.Num) {
            f_planeSprites[(int)direction].Hide();
        }
    }
#endregion // Show & Hide


#region Accessor
    public void UpdatePosition()
    {
        for (int i = 0 ; i < (int)Direction.Num ; i++) {
            UpdatePosition((Direction)i);
        }
    }

    /// <summary>
    /// Moves a plane from its base position by half the difference between the camera size and its
    /// own size, along the axis that faces the centre. Example: camera width 1 and a Left plane of
    /// width 0.6 give x = -1 + (1 - 0.6) / 2 = -0.8; at full width the offset is zero and the base
    /// position is restored.
    /// </summary>
    public void UpdatePosition(Direction direction)
    {
        Vector2 size        = f_planeSprites[(int)direction].GetSize();
        float   x           = f_positions[(int)direction].x;
        float   y           = f_positions[(int)direction].y;

        switch(direction) {
        case Direction.Left:   { x += (f_cameraSize.x - size.x) / 2 ; } break;
        case Direction.Right:  { x += -((f_cameraSize.x - size.x) / 2) ; } break;
        // Signs mirror each side so that a plane smaller than the camera shifts toward the centre:
        // Top and Right move negative, Bottom and Left positive.
        case Direction.Top:    { y += -((f_cameraSize.y - size.y) / 2); } break;
        case Direction.Bottom: { y += (f_cameraSize.y - size.y) / 2; } break;
        default:                break;
        }

        f_planeSprites[(int)direction].SetPosition(x , y , f_positions[(int)direction].z);
    }

    public void SetColor(Color color)
    {
        for (int i = 0 ; i < (int)Direction.Num ; i++) {
            SetColor(color , (Direction)i);
        }
    }


    public void SetColor(Color color , Direction direction)
    {
        if (0 <= (int)direction && (int)direction < (int)Direction.Num) {
            f_planeSprites[(int)direction].SetColor(color);
        }
    }

    /// <summary>
    /// An unknown name or a resource without a texture leaves every plane unchanged instead of
    /// clearing their textures.
    /// </summary>
    public void SetTexture(string textureName)
    {
        RsTexture rsTexture = resource.GetRsTexture(textureName);
        Texture texture     = rsTexture != null ? rsTexture.GetTexture() : null;
        if (texture != null) {
            for (int i = 0 ; i < (int)Direction.Num ; i++) {
                SetTexture(texture , (Direction)i);
            }
        }
    }

    public void SetTexture(Texture texture)
    {
        for (int i = 0 ; i < (int)Direction.Num ; i++) {
            SetTexture(texture , (Direction)i);
        }
    }

    public void SetTexture(string textureName , Direction direction)
    {
        if (0 <= (int)direction && (int)direction < (int)Direction.Num) {
            RsTexture rsTexture = resource.GetRsTexture(textureName);
            Texture texture     = rsTexture != null ? rsTexture.GetTexture() : null;
            if (texture != null) {
                f_planeSprites[(int)direction].SetTexture(texture);
            }
        }
    }

    public void SetTexture(Texture texture , Direction direction)
    {
        if (0 <= (int)direction && (int)direction < (int)Direction.Num) {
            f_planeSprites[(int)direction].SetTexture(texture);
        }
    }

    public void SetSize(Vector2 size)
    {
        for (int i = 0 ; i < (int)Direction.Num ; i++) {
            SetSize(size , (Direction)i);
        }
    }

    public void SetSize(Vector2 size , Direction direction)
    {
        if (0 <= (int)direction && (int)direction < (int)Direction.Num) {
            f_planeSprites[(int)direction].SetSize(size.x , size.y);
            // Re-anchors after resizing, since the position offset depends on the new size.
            UpdatePosition(direction);
        }
    }

    public Vector2 GetSize(Direction direction)
    {
        if (0 <= (int)direction && (int)direction < (int)Direction.Num) {
            return f_planeSprites[(int)direction].GetSize();
        }

        // Out-of-range directions report a zero size rather than throwing.
        return Vector2.zero;
    }

    public void SetTextureUVPosition(Vector2 position , Vector2 size)
    {
        for (int i = 0 ; i < (int)Direction.Num ; i++) {
            SetTextureUVPosition(position , size , (Direction)i);
        }
    }

    public void SetTextureUVPosition(Vector2 position , Vector2 size , Direction direction)
    {
        if (0 <= (int)direction && (int)direction < (int)Direction.Num) {
            f_planeSprites[(int)direction].SetTextureUVPosition(position , size);
        }
    }
#endregion // Accessor
}
} // namespace Evlelia
