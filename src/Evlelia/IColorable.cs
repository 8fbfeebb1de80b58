using UnityEngine;

namespace Evlelia
{
    /// <summary>
    /// 色を変えられるもの (GraphicObject の色の関数)
    /// </summary>
    public interface IColorable
    {
        /// <summary>
        /// Sets or reads the color of a GraphicObject.
        /// </summary>
        void SetColor(Color color);
        Color GetColor();
    }
}
