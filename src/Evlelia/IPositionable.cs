using UnityEngine;

namespace Evlelia
{
    /// <summary>
    /// 座標を変えられるもの (GraphicObject の座標の関数)
    /// </summary>
    public interface IPositionable
    {
        /// <summary>
        /// Sets or reads the position of a GraphicObject.
        /// </summary>
        void SetPosition(Vector3 position);
        Vector3 GetPosition();
    }
}
