using UnityEngine;

namespace Evlelia
{
    /// <summary>
    /// 拡縮を変えられるもの (GraphicObject の拡縮の関数)
    /// </summary>
    public interface IScalable
    {
        /// <summary>
        /// Scale is per axis, as a Vector3.
        /// </summary>
        void SetScale(Vector3 scale);
        Vector3 GetScale();
    }
}
