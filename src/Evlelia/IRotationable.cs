using UnityEngine;

namespace Evlelia
{
    /// <summary>
    /// 回転を変えられるもの (GraphicObject の回転の関数)
    /// </summary>
    public interface IRotationable
    {
        /// <summary>
        /// Rotation is passed as a Vector3, not a Quaternion.
        /// </summary>
        void SetRotation(Vector3 rotation);
        Vector3 GetRotation();
    }
}
