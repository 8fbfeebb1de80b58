/*
 * Displays text through a SysFontText component by giving the Text base a SystemFontObject
 * adapter. OnAwake installs the adapter. Both SetString overloads fill in the configured system
 * font file name when none is given and mark the text as updated, a flag that OnLateUpdate clears
 * again. SystemFontObject caches the SysFontText component and its Renderer in BindObject. It then
 * maps each FontObject property onto the component's own fields and enums, returning fixed
 * defaults while nothing is bound.
 */
using UnityEngine;

namespace Evlelia
{
    /// <summary>
    /// システムフォントテキストクラス
    /// <para/>
    /// システムフォントを使って文字列を表示するクラスです。
    /// </summary>
    public class SystemFontText : Text
    {
        /// <summary>
        /// Set true by each SetString call and reset in the next OnLateUpdate. It stays true only
        /// between a string change and the following late update.
        /// </summary>
        protected bool f_textUpdated = false;

        public SystemFontText()
        {
        }

        // 起動直後の更新処理
        public override void OnAwake()
        {
            // f_fontObject becomes a fresh SystemFontObject, which routes the FontObject
            // properties to a SysFontText component.
            f_fontObject = new SystemFontObject();

            SetName("SystemFontText");
        }

        // 通常の更新後の最終更新処理
        public override void OnLateUpdate()
        {
            base.OnLateUpdate();

            // The flag is cleared only after the base late update has run for this frame.
            if (f_textUpdated == true)
            {
                f_textUpdated = false;
            }
        }

        /// <summary>
        /// 文字列情報の設定
        /// </summary>
        /// <param name="text">テキスト</param>
        /// <param name="fontName">フォント名</param>
        public override void SetString(string text, CenterPoint centerPoint = CenterPoint.LeftTop, string fontName = null)
        {
            // A null or empty font name is replaced with systemConfig.fontSystemFileName, so the
            // base receives the configured name instead.
            if (string.IsNullOrEmpty(fontName))
            {
                fontName = systemConfig.fontSystemFileName;
            }

            f_textUpdated = true;

            base.SetString(text, centerPoint, fontName);
        }

        /// <summary>
        /// 文字列情報の設定
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="lineNo">行番号</param>
        /// <param name="fontName">フォント名</param>
        public override void SetString(string fileName, int lineNo, CenterPoint centerPoint = CenterPoint.LeftTop, string fontName = null)
        {
            // The file-and-line form applies the same font fallback; fileName and lineNo are
            // passed on unchanged.
            if (string.IsNullOrEmpty(fontName))
            {
                fontName = systemConfig.fontSystemFileName;
            }

            f_textUpdated = true;

            base.SetString(fileName, lineNo, centerPoint, fontName);
        }

        /// <summary>
        /// SystemFontTextオブジェクトクラス
        /// </summary>
        public class SystemFontObject : FontObject
        {
            /// <summary>
            /// Null until BindObject finds a SysFontText on the bound object. Every property checks
            /// it and falls back to a default while it is null.
            /// </summary>
            protected SysFontText f_sysText;
            /// <summary>
            /// Set only when a SysFontText was found. The visible property needs both this and
            /// f_sysText.
            /// </summary>
            protected Renderer f_renderer;

            public SystemFontObject()
            {
            }

            public override void BindObject(GameObject gameObject)
            {
                // The component is looked up by its type name. If the object has none, f_sysText
                // becomes null and the adapter acts unbound, while f_renderer keeps whatever it
                // held before.
                f_sysText = gameObject.GetComponent("SysFontText") as SysFontText;
                if (f_sysText != null)
                {
                    f_renderer = f_sysText.GetComponent<Renderer>();
                }
            }

            // テキスト
            public override string text
            {
                get
                {
                    if (f_sysText != null)
                    {
                        return f_sysText.Text;
                    }
                    // An unbound adapter reports null text and ignores writes.
                    return null;
                }
                set
                {
                    if (f_sysText != null)
                    {
                        f_sysText.Text = value;
                    }
                }
            }

            // 色
            public override Color color
            {
                get
                {
                    if (f_sysText != null)
                    {
                        return f_sysText.FontColor;
                    }
                    // White is returned while unbound.
                    return Color.white;
                }
                set
                {
                    if (f_sysText != null)
                    {
                        f_sysText.FontColor = value;
                    }
                }
            }

            // スタイル
            public override FontStyle style
            {
                get
                {
                    if (f_sysText != null)
                    {
                        // The two flags map to four styles. For example, IsBold true and IsItalic
                        // false gives Bold.
                        if (f_sysText.IsBold == false && f_sysText.IsItalic == false)
                        {
                            return FontStyle.Normal;
                        }
                        else if (f_sysText.IsBold == true && f_sysText.IsItalic == false)
                        {
                            return FontStyle.Bold;
                        }
                        else if (f_sysText.IsBold == false && f_sysText.IsItalic == true)
                        {
                            return FontStyle.Italic;
                        }
                        else if (f_sysText.IsBold == true && f_sysText.IsItalic == true)
                        {
                            return FontStyle.BoldAndItalic;
                        }
                    }
                    return FontStyle.Normal;
                }
                set
                {
                    if (f_sysText != null)
                    {
                        // Values outside the four styles leave both flags unchanged.
                        switch (value)
                        {
                            case FontStyle.Normal:
                                f_sysText.IsBold = false;
                                f_sysText.IsItalic = false;
                                break;
                            case FontStyle.Bold:
                                f_sysText.IsBold = true;
                                f_sysText.IsItalic = false;
                                break;
                            case FontStyle.Italic:
                                f_sysText.IsBold = false;
                                f_sysText.IsItalic = true;
                                break;
                            case FontStyle.BoldAndItalic:
                                f_sysText.IsBold = true;
                                f_sysText.IsItalic = true;
                                break;
                        }
                    }
                }
            }

            // サイズ
            public override int size
            {
                get
                {
                    if (f_sysText != null)
                    {
                        return f_sysText.FontSize;
                    }
                    // Size reads as 0 while unbound.
                    return 0;
                }
                set
                {
                    if (f_sysText != null)
                    {
                        f_sysText.FontSize = value;
                    }
                }
            }

            // 行間
            public override float lineSpace
            {
                get
                {
                    // Line spacing isn't supported here: the getter returns 0 and the setter
                    // discards the value.
                    return 0.0f;
                }
                set
                {
                }
            }

            // 配置
            public override Alignment aligment
            {
                get
                {
                    if (f_sysText != null)
                    {
                        // SysFont alignments other than Left, Center and Right fall back to Left,
                        // as does an unbound adapter.
                        switch (f_sysText.Alignment)
                        {
                            case SysFont.Alignment.Left: return Alignment.Left;
                            case SysFont.Alignment.Center: return Alignment.Center;
                            case SysFont.Alignment.Right: return Alignment.Right;
                        }
                    }
                    return Alignment.Left;
                }
                set
                {
                    if (f_sysText != null)
                    {
                        // Alignment values outside the three handled cases leave the component
                        // unchanged.
                        switch (value)
                        {
                            case Alignment.Left:
                                f_sysText.Alignment = SysFont.Alignment.Left;
                                break;
                            case Alignment.Center:
                                f_sysText.Alignment = SysFont.Alignment.Center;
                                break;
                            case Alignment.Right:
                                f_sysText.Alignment = SysFont.Alignment.Right;
                                break;
                        }
                    }
                }
            }

            // 中央座標
            public override CenterPoint centerPoint
            {
                get
                {
                    if (f_sysText != null)
                    {
                        // Each of the nine pivot positions maps one-to-one onto a CenterPoint
                        // value. An unbound adapter or unmapped pivot gives LeftTop.
                        switch (f_sysText.Pivot)
                        {
                            case SysFontText.PivotAlignment.LeftTop: return CenterPoint.LeftTop;
                            case SysFontText.PivotAlignment.Top: return CenterPoint.Top;
                            case SysFontText.PivotAlignment.RightTop: return CenterPoint.RightTop;
                            case SysFontText.PivotAlignment.Left: return CenterPoint.Left;
                            case SysFontText.PivotAlignment.Center: return CenterPoint.Center;
                            case SysFontText.PivotAlignment.Right: return CenterPoint.Right;
                            case SysFontText.PivotAlignment.LeftBottom: return CenterPoint.LeftBottom;
                            case SysFontText.PivotAlignment.Bottom: return CenterPoint.Bottom;
                            case SysFontText.PivotAlignment.RightBottom: return CenterPoint.RightBottom;
                        }
                    }
                    return CenterPoint.LeftTop;
                }
                set
                {
                    if (f_sysText != null)
                    {
                        // Reverse of the getter. CenterPoint values not listed leave Pivot
                        // unchanged.
                        switch (value)
                        {
                            case CenterPoint.LeftTop:     f_sysText.Pivot = SysFontText.PivotAlignment.LeftTop; break;
                            case CenterPoint.Top:         f_sysText.Pivot = SysFontText.PivotAlignment.Top; break;
                            case CenterPoint.RightTop:    f_sysText.Pivot = SysFontText.PivotAlignment.RightTop; break;
                            case CenterPoint.Left:        f_sysText.Pivot = SysFontText.PivotAlignment.Left; break;
                            case CenterPoint.Center:      f_sysText.Pivot = SysFontText.PivotAlignment.Center; break;
                            case CenterPoint.Right:       f_sysText.Pivot = SysFontText.PivotAlignment.Right; break;
                            case CenterPoint.LeftBottom:  f_sysText.Pivot = SysFontText.PivotAlignment.LeftBottom; break;
                            case CenterPoint.Bottom:      f_sysText.Pivot = SysFontText.PivotAlignment.Bottom; break;
                            case CenterPoint.RightBottom: f_sysText.Pivot = SysFontText.PivotAlignment.RightBottom; break;
                        }
                    }
                }
            }

            // 表示状態
            public override bool visible
            {
                get
                {
                    if (f_sysText != null && f_renderer != null)
                    {
                        // Visibility is the Renderer's enabled flag, so hiding keeps the
                        // component's text and settings intact.
                        return f_renderer.enabled;
                    }
                    return false;
                }
                set
                {
                    if (f_sysText != null && f_renderer != null)
                    {
                        f_renderer.enabled = value;
                    }
                }
            }

            /// <summary>
            /// Forwards to SysFontText.ForceUpdate. Does nothing while unbound.
            /// </summary>
            public void ForceUpdate()
            {
                if (f_sysText != null)
                {
                    f_sysText.ForceUpdate();
                }
            }
        }
    }
}
