/*
 * Wraps an NGUI prefab instance and gives name-based control over its buttons, sliders, scroll
 * views, digit displays, labels, panels and Animator animations. SetData loads the prefab through
 * the resource lookup, instantiates it under this transform and registers its parts.
 * OnPartsInfoToListAdded files each part into a per-kind list by a fragment of its GameObject
 * name, and also registers Animators and UIPanels. Many controls come as overloads for all
 * elements, for one element found by name and optional parent name, or for an info object.
 * OnUpdate snapshots button clicks and replays animation requests queued just after SetData.
 * OnPause disables input and animators, and per-element flags restore the caller's own state on
 * resume.
 */
namespace Evlelia {
    using System.Collections.Generic;
    using UnityEngine;

    public class MenuSprite : Sprite {
        public UIButtonMessage.Trigger[] UIButtonMeesageTrigger = {
                UIButtonMessage.Trigger.OnClick,
                UIButtonMessage.Trigger.OnPress,
                UIButtonMessage.Trigger.OnRelease,
                UIButtonMessage.Trigger.OnDoubleClick
        };
        // 関連付いているスライダーのコライダーの数
        private const int SLIDER_COLLIDER_NUM = 2; 

        // ------------------------------------------------------------------------
        //  ButtonInfo
        // ------------------------------------------------------------------------
        public class ButtonInfo {
            // インスタンス
            public UIButton[] uiButtons;
            /// <summary>
            /// Listener on the outer "button_" object, not on the child with the UIButtons. The
            /// child's UIEventTrigger forwards every input event to it, and OnUpdate polls it once
            /// a frame.
            /// </summary>
            public UIButtonListener uiButtonListener;
            /// <summary>
            /// The listener enable state the caller asked for. On resume from a pause, PauseButton
            /// re-enables the listener only when this is true, so a button disabled before the
            /// pause stays disabled after it.
            /// </summary>
            public bool uiButtonListenerEnabled;
            /// <summary>
            /// The object whose name matched, which is the outer "button_" object or, for sliders,
            /// the child holding the UISlider. Name lookups compare against this object's name.
            /// </summary>
            public GameObject buttonObject;
            /// <summary>
            /// The first direct child of buttonObject that carries at least one UIButton.
            /// EnableButton and DisableButton fetch its UIButtonOffset on each call.
            /// </summary>
            public GameObject uiButtonObject;
            /// <summary>
            /// Collider of uiButtonObject, possibly null. Enabling and disabling it is what turns
            /// input on and off for the button.
            /// </summary>
            public BoxCollider boxCollider;
            public UIButtonOffset buttonOffset;
            // 色(各ステータスの)
            public Color[] defaultColors;
            /// <summary>
            /// These four arrays run parallel to uiButtons and are filled from each UIButton at
            /// registration. ResetButtonColor writes them back, so they hold the prefab's authored
            /// colours, not colours set later.
            /// </summary>
            public Color[] disabledColors;
            public Color[] hoverColors;
            public Color[] pressedColors;
            // アニメーションコントローラ
            public ButtonAnimationController animationController;
            // 他
            public bool clicked;
            /// <summary>
            /// Set by SetButtonStatus(Invalided) and cleared by every other status it handles.
            /// While it is true, EnableButton returns at once, so the plain enable calls cannot
            /// revive an invalidated button.
            /// </summary>
            public bool invalided;
            /// <summary>
            /// The collider state the caller wants. It starts from the collider's enabled flag at
            /// registration, and PauseButton restores the collider to it on resume.
            /// </summary>
            public bool actived = true;
        }

        // ------------------------------------------------------------------------
        //  SliderInfo
        // ------------------------------------------------------------------------
        public class SliderInfo {
            public UISlider uiSlider;
            public UISliderListener uiSliderListener;
            /// <summary>
            /// The outer "slider_" object, used for name lookups. The UISlider itself sits on one
            /// of its direct children.
            /// </summary>
            public GameObject sliderObject;
            /// <summary>
            /// Always two slots: index 0 is the collider on the UISlider child and index 1 the
            /// collider on that child's "Thumb" child. Either may be null, and the loops up to
            /// SLIDER_COLLIDER_NUM skip nulls.
            /// </summary>
            public BoxCollider[] boxColliders;
            /// <summary>
            /// The caller-requested collider state, which PauseSlider restores on resume. It starts
            /// from the slider collider's enabled flag.
            /// </summary>
            public bool actived = true;
        }

        // ------------------------------------------------------------------------
        //  ScrollInfo
        // ------------------------------------------------------------------------
        public class ScrollInfo {
            /// <summary>
            /// Scroll view found on the "scroll_" object itself. uiPanel is taken from it, so when
            /// there is no scroll view the clip-range, softness and offset methods skip this entry.
            /// </summary>
            public UIScrollView uiScrollView;
            /// <summary>
            /// uiGrid, uiTable and uiCenterOnChild each come from the first direct child that has
            /// one, so they may come from different children.
            /// </summary>
            public UIGrid uiGrid;
            public UITable uiTable;

            public UIPanel uiPanel;
            public GameObject scrollObject;
            /// <summary>
            /// Items checked by IsTouchedScrollItem. A null list counts as no item touched.
            /// </summary>
            public List<UIScrollListener> uiScrollListenerList; // アイテム
            public UICenterOnChild uiCenterOnChild;

            /// <summary>
            /// The caller-requested enable state, restored by PauseScroll on resume. It starts from
            /// the scroll view's enabled flag.
            /// </summary>
            public bool actived = true;
        }

        // ------------------------------------------------------------------------
        //  UISpriteInfo
        // ------------------------------------------------------------------------
        public class UISpriteInfo {
            /// <summary>
            /// Digit position parsed from the child's name. After sorting, index 0 holds the ones
            /// digit and index 1 the tens, because UpdateNumberSprite writes volume % 10 to slot 0
            /// and divides by 10 for each following slot.
            /// </summary>
            public int index;
            
            // ウィジット
            public UISprite uiSprite;
            
            // 描画オブジェクト
            public GameObject gameObject;
        }

        // ------------------------------------------------------------------------
        //  NumberInfo
        // ------------------------------------------------------------------------
        public class NumberInfo {
            public GameObject numberObject;
            /// <summary>
            /// The value shown. It starts at 0 and every setter clamps it to 0..volumeMax before
            /// drawing.
            /// </summary>
            public long volume;
            /// <summary>
            /// Largest value the digit sprites can show, 10^count − 1. With three digit sprites it
            /// is 999.
            /// </summary>
            public long volumeMax;
            /// <summary>
            /// The X of the highest-index digit sprite, while rightPoint is the X of digit 0.
            /// Alignment spaces the digits evenly between these two authored positions.
            /// </summary>
            public float leftPoint;
            public float rightPoint;
            /// <summary>
            /// The localScale.x of the last child enumerated, not a measured pixel width.
            /// totalWidth is this value times the number of digits.
            /// </summary>
            public float width;
            public float totalWidth;
            /// <summary>
            /// With None, UpdateNumberSprite leaves each digit where it was authored. Left, Center
            /// and Right make it move every shown digit along X.
            /// </summary>
            public AlignmentType alignmentType = AlignmentType.None;
            /// <summary>
            /// When true, every digit sprite is shown, including leading zeros, and alignment
            /// treats all slots as used.
            /// </summary>
            public bool numberDigitFixed;
            public List<UISpriteInfo> uiSpriteInfos = new List<UISpriteInfo>();
        }
        
        // ------------------------------------------------------------------------
        //  TextInfo
        // ------------------------------------------------------------------------
        public class TextInfo {
            /// <summary>
            /// Set only when the object has no SysFontText. In that case a UILabel is found or
            /// added, so one of uiLabel and sysFontText is the text target.
            /// </summary>
            public UILabel uiLabel;
            /// <summary>
            /// The colour written into the text's colour tag by SetText. It is copied from the
            /// widget's authored colour on first use, unless SetTextColor set it first.
            /// </summary>
            public Color defaultColor = new Color(0.0f, 0.0f, 0.0f);
            /// <summary>
            /// Once true, SetText stops copying the widget colour into defaultColor. SetTextColor
            /// also sets it.
            /// </summary>
            public bool savedColor = false;
            public GameObject textObject;
            public SysFontText sysFontText;
        }

        // ------------------------------------------------------------------------
        //  AnimationInfo
        // ------------------------------------------------------------------------
        public class AnimationInfo {
            public Animator animator;
            public GameObject animationObject;
            /// <summary>
            /// Found on the animated object, or added to it at registration when missing. This way
            /// every registered animator has a listener for GetAnimationListener to return.
            /// </summary>
            public AnimationListener animationListener;
        }

        // ------------------------------------------------------------------------
        //  AnimationSaveInfo
        // ------------------------------------------------------------------------
        public class AnimationSaveInfo {
            /// <summary>
            /// A PlayAnimation request recorded while f_dataSetting is true. OnUpdate replays it
            /// with the same animation name, restart flag and part name.
            /// </summary>
            public string animationName;
            public string partsName;
            public bool restart = true;
        }

        // ------------------------------------------------------------------------
        //  PanelInfo
        // ------------------------------------------------------------------------
        public class PanelInfo {
            public UIPanel uiPanel;
            public GameObject panelObject;
            /// <summary>
            /// The panel's authored depth, kept as a fixed offset. SetDepthInChild sets the panel
            /// to this offset plus a new base depth. It stays 0 for the instance root's panel.
            /// </summary>
            public int differenceDepth;
            /// <summary>
            /// The nearest ancestor object holding a UIPanel, searched no higher than this sprite's
            /// own transform. It is null for the root panel and for panels with no panel above
            /// them.
            /// </summary>
            public GameObject parentPanelObject;
        }

        
        // ------------------------------------------------------------------------
        //  member
        // ------------------------------------------------------------------------
        private UISprite f_sprite;
        /// <summary>
        /// Whole-sprite pause state, set by PlayAnimation and PauseAnimation calls that name no
        /// part. When OnPause resumes, every registered animator stays disabled while this is true.
        /// </summary>
        private bool f_animationPaused;
        /// <summary>
        /// Button states used by the setters and queries below, each of which handles only some of
        /// them. GetButtonStatus never yields Repeated or Invalided. Num is the last member, so its
        /// value is 8.
        /// </summary>
        public enum ButtonStatus {
            Normal, // 通常
            Downed,
            Decided, // 決定
            DoubleClicked,
            Touched,
            Canceled, // キャンセル
            Repeated, // リピート
            Invalided, // 無効
            Num,
        }

        /// <summary>
        /// Cast by number to and from UIProgressBar.FillDirection, so each value must equal the
        /// FillDirection member of the same meaning. None (−1) is what the getters return when no
        /// slider is found.
        /// </summary>
        public enum SliderDirection {
            None = -1,
            LeftToRight = 0,
            RightToLeft = 1,
            TopToBottom = 3,
            BottomToTop = 2,
        }

        /// <summary>
        /// Cast by number to UnityEngine.FilterMode, whose Point, Bilinear and Trilinear are 0, 1
        /// and 2.
        /// </summary>
        public enum TextFilterMode {
            Bilinear = 1,
            Trilinear = 2,
            Point = 0,
        }

        /// <summary>
        /// Cast by number to UILabel.Overflow in SetTextOverflowType, so the values follow that
        /// enum's order.
        /// </summary>
        public enum TextOverflowType {
            ShrinkContent = 0,
            ClampContent = 1,
            ResizeFreely = 2,
            ResizeHeight = 3,
        }

        /// <summary>
        /// Used for digit layout and for label alignment. None keeps authored digit positions and
        /// is ignored by SetTextAlignment.
        /// </summary>
        public enum AlignmentType {
            None = -1,
            Left = 0,
            Center = 1,
            Right = 2,
        }

        /// <summary>
        /// Per-kind registries filled while parts are registered. Lookups scan them in registration
        /// order and return the first match, so duplicate names resolve to the part registered
        /// first.
        /// </summary>
        private List<ButtonInfo> f_buttonInfos = new List<ButtonInfo>();
        private List<SliderInfo> f_sliderInfos = new List<SliderInfo>();
        private List<ScrollInfo> f_scrollInfos = new List<ScrollInfo>();
        private List<NumberInfo> f_numberInfos = new List<NumberInfo>();
        private List<TextInfo> f_textInfos = new List<TextInfo>();
        private List<AnimationInfo> f_animationInfos = new List<AnimationInfo>();
        private List<PanelInfo> f_panelInfos = new List<PanelInfo>();
        /// <summary>
        /// Root animator speed, recorded by SetAnimationSpeed when no part is named.
        /// </summary>
        private float f_animationSpeed = 1.0f;
        private List<AnimationSaveInfo> f_animationSaveInfos = new List<AnimationSaveInfo>();
        /// <summary>
        /// True from the end of SetData until the next OnUpdate. During that window PlayAnimation
        /// records requests in f_animationSaveInfos, and OnUpdate replays them after clearing this
        /// flag.
        /// </summary>
        private bool f_dataSetting;                     // データがセットされたか

        // 元データ
        private Animator f_animator;
        /// <summary>
        /// Root animator and root listener. f_animator comes from the instantiated root, and
        /// f_animationListener is read only after the parts are registered. The animation methods
        /// use these when no part name is given.
        /// </summary>
        private AnimationListener f_animationListener;

        /// <summary>
        /// The last depth passed to SetDepth without a part, kept so that SetData can apply it to a
        /// rebuilt prefab. f_depthChanged says whether such a depth was ever set, and
        /// f_depthSetInChild stores the inChild flag it came with.
        /// </summary>
        private int f_depth;
        private bool f_depthChanged;
        private bool f_depthSetInChild;

        /// <summary>
        /// Stored by SetTextFilterMode and applied to the bitmap font texture on each SetText that
        /// reaches a UILabel.
        /// </summary>
        private TextFilterMode f_textFilterMode = TextFilterMode.Bilinear; // Unityのデフォルト

        // ------------------------------------------------------------------------
        //  Awake
        // ------------------------------------------------------------------------
        public override void OnAwake() {
            base.OnAwake();
            SetName("MenuSprite");
        }

        // ------------------------------------------------------------------------
        //  初期化
        // ------------------------------------------------------------------------
        public override void OnStart() {
            base.OnStart();
        }

        // ------------------------------------------------------------------------
        //  OnDestroy
        // ------------------------------------------------------------------------
        public override void OnDestroy() {
            // Drops every registry entry and cached reference before the base class tears down.
            // This method itself does not destroy the prefab instance.
            f_buttonInfos.Clear();
            f_sliderInfos.Clear();
            f_scrollInfos.Clear();
            f_numberInfos.Clear();
            f_textInfos.Clear();
            f_animationInfos.Clear();
            f_panelInfos.Clear();
            f_animationSaveInfos.Clear();

            f_animator = null;
            f_animationListener = null;
            f_sprite = null;
            base.OnDestroy();
        }

        // ------------------------------------------------------------------------
        //  更新
        // ------------------------------------------------------------------------
        public override void OnUpdate() {
            // The base update runs first, then pending animation requests are replayed and button
            // listeners are polled.
            base.OnUpdate();

            if (f_dataSetting == true) {
                // Cleared before the replay so each PlayAnimation call below takes the direct
                // path. If it were still true, each call would append to the list being
                // enumerated, and the foreach would throw.
                f_dataSetting = false;

                foreach (AnimationSaveInfo info in f_animationSaveInfos) {
                    PlayAnimation(info.animationName, info.restart, info.partsName);
                }

                // Each queued request is played once and then dropped.
                f_animationSaveInfos.Clear();
            }
            
            // ボタン監視
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    if (info == null || info.uiButtons == null) {
                        continue;
                    }

                    UIButtonListener listener = info.uiButtonListener;

                    if (listener != null) {
                        // clicked is read before UpdateListener runs, so ButtonInfo.clicked holds
                        // the click state as it was before this frame's listener update.
                        info.clicked = listener.IsClicked();
                        listener.UpdateListener();
                    }
                }
            }
        }

        // ------------------------------------------------------------------------
        //  OnPause
        // ------------------------------------------------------------------------
        public override void OnPause(bool paused) {
            base.OnPause(paused);
            
            // Buttons, sliders and scroll views lose input while paused, and every registered
            // animator stops. Each resume path restores the caller's own state from the actived
            // flags or f_animationPaused, rather than enabling everything.
            PauseButton(paused);
            PauseSlider(paused);
            PauseScroll(paused);
            PauseAnimationAll(paused);
        }

        // ------------------------------------------------------------------------
        //  データセット
        // ------------------------------------------------------------------------
        public override void SetData(string fileName) {
            // The one-argument form plays at once: animator and tweens are left running after
            // loading.
            SetData(fileName, true);
        }

        /// <summary>
        /// Loads the prefab named fileName. The instance is rebuilt only when none exists or the
        /// existing one has another name; for the same name it only replays tweens. With
        /// immediatelyPlayback false, the root animator and root tweens are stopped after loading,
        /// and PlayAnimation can start them later. Example: SetData("menuA") twice keeps one
        /// instance, SetData("menuB") then destroys it and builds menuB, and SetData(null) destroys
        /// it and leaves nothing shown.
        /// </summary>
        public void SetData(string fileName, bool immediatelyPlayback) {
            // fileNameがnullの場合は表示データがセットされていない扱いとする
            if (string.IsNullOrEmpty(fileName) == true) {
                // An empty name destroys the instance and clears every registry, so every name
                // lookup fails until new data is set. The early return leaves f_dataSetting
                // unchanged.
                if (f_gameObject != null) {
                    GameObject.Destroy(f_gameObject);
                    f_gameObject = null;
                    f_animator = null;
                    f_animationListener = null;

                    f_buttonInfos.Clear();
                    f_sliderInfos.Clear();
                    f_scrollInfos.Clear();
                    f_numberInfos.Clear();
                    f_textInfos.Clear();
                    f_animationInfos.Clear();
                    f_panelInfos.Clear();

                    // The base-class part and collider records are dropped as well, so they match
                    // the cleared registries.
                    RemovePartsInfoAll();
                    RemoveColliderInfoAll();
                }
                return;
            }

            // プレハブ取得
            RsPrefab rsPrefab = resource.GetRsPrefab(fileName);
            // A missing resource gives a null prefab. The branches below then log a warning and
            // leave no instance.
            GameObject prefab = (rsPrefab != null) ? rsPrefab.GetGameObject() : null;

            bool newDataFlag = false;

            // プレハブを生成するか
            // 未生成、又は名前がfileNameと一致しなければ作成する
            if (f_gameObject == null) {
                // First load: cached animator references and the base-class part and collider
                // records are reset before the prefab is instantiated.
                f_animator = null;
                f_animationListener = null;

                RemovePartsInfoAll();
                RemoveColliderInfoAll();

                // プレハブからインスタンスを生成
                if (prefab != null) {
                    // The instance is created at this transform's local position and rotation, and
                    // then parented. The prefab's own local position, rotation and scale are
                    // copied after parenting, so the instance sits where the prefab was authored
                    // relative to this object.
                    f_gameObject = (GameObject)Instantiate(prefab, transform.localPosition, transform.rotation);
                    f_gameObject.transform.parent = transform;

                    f_gameObject.transform.localPosition = prefab.transform.localPosition;
                    f_gameObject.transform.localRotation = prefab.transform.localRotation;
                    f_gameObject.transform.localScale = prefab.transform.localScale;

                    // f_sprite is what SetSize resizes. It stays null when the prefab root has no
                    // UISprite.
                    f_sprite = f_gameObject.GetComponent(typeof(UISprite)) as UISprite;
                    f_animator = f_gameObject.GetComponent(typeof(Animator)) as Animator;

                    newDataFlag = true; // データを再生成したよフラグを立てる
                } else {
                    if (string.IsNullOrEmpty(fileName) == false) {
                        DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
                    }
                }
            } else if (f_gameObject.name != fileName) {
                // A different prefab: every registry and the base-class part records are cleared
                // before the old instance is destroyed. This way no entry is left pointing at
                // destroyed objects.
                f_animator = null;
                f_animationListener = null;

                f_buttonInfos.Clear();
                f_sliderInfos.Clear();
                f_scrollInfos.Clear();
                f_numberInfos.Clear();
                f_textInfos.Clear();
                f_animationInfos.Clear();
                f_panelInfos.Clear();

                RemovePartsInfoAll();
                RemoveColliderInfoAll();

                if (f_gameObject != null) {
                    GameObject.Destroy(f_gameObject);
                }
                
                f_gameObject = null;

                if (prefab != null) {
                    f_gameObject = (GameObject)Instantiate(prefab, transform.localPosition, transform.rotation);
                    f_gameObject.transform.parent = transform;

                    f_gameObject.transform.localPosition = prefab.transform.localPosition;
                    f_gameObject.transform.localRotation = prefab.transform.localRotation;
                    f_gameObject.transform.localScale = prefab.transform.localScale;

                    f_sprite = f_gameObject.GetComponent(typeof(UISprite)) as UISprite;
                    f_animator = f_gameObject.GetComponent(typeof(Animator)) as Animator;

                    newDataFlag = true; // データを再生成したよフラグを立てる
                } else {
                    if (string.IsNullOrEmpty(fileName) == false) {
                        DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
                    }
                }
            } else {
                // The same prefab is already loaded, so nothing is rebuilt. For immediate
                // playback, every part's UITweener components restart from the beginning.
                if (immediatelyPlayback == true) {
                    foreach (PartsInfo info in f_partsList) {
                        PlayTweenAnimation(info);
                    }
                }
            }

            // データを再生成したなら、各パーツのコライダー、テキストオブジェクト、テキストの色を
            // リストに取得しておく
            if (newDataFlag == true) {
                // Unity names an instantiated copy with a "(Clone)" suffix. Renaming it to
                // fileName lets the next SetData with the same name reach the reuse branch.
                f_gameObject.name = fileName;
                // Must run before the colour, listener and depth steps below, which work through
                // the registered parts and panels.
                AddPartsInfo(f_gameObject, true);
                // ルートのAnimationListenerはAddPartsInfoで追加されることがあるので、その後で取得する
                f_animationListener = f_gameObject.GetComponent(typeof(AnimationListener)) as AnimationListener;

                // 色、アルファ値をセット
                SetRenderTarget(f_renderTarget, true);
                // The new instance takes the render target, colour and alpha already stored on
                // this sprite, so a reload does not lose them.
                SetColor(f_color);
                SetAlpha(f_color.a);

                // A depth set earlier is applied to the new instance, with its recorded inChild
                // choice.
                if (f_depthChanged == true) {
                    SetDepth(f_depth, f_depthSetInChild);
                }
            }

            // 即時再生しない場合は、アニメーションを停止
            if (immediatelyPlayback == false) {
                // Disables the root animator and marks the whole sprite paused, and stops the
                // root's own tweens. Playback then waits for an explicit PlayAnimation or
                // PlayTweenAnimation.
                StopAnimation();
                StopTweenAnimation();
            }

            // Opens the queueing window. This also happens after a reuse or a failed load, and
            // PlayAnimation calls made before the next OnUpdate are recorded and replayed then.
            f_dataSetting = true;
        }

        /// <summary>
        /// Per-part hook. It records the widget's authored colour and checks the part for an
        /// Animator and a UIPanel. It then files the part under at most one kind, chosen by the
        /// first name fragment found, tested in the order button, slider, scroll, number, text. The
        /// test is a substring search, so "menu_button_ok" is a button and "button_text" is a
        /// button, not a text.
        /// </summary>
        protected override void OnPartsInfoToListAdded(PartsInfo partsInfo) {
            if (partsInfo == null || partsInfo.gameObject == null) {
                return;
            }
            
            GameObject gameObject = partsInfo.gameObject;
            
            // カラー
            if (partsInfo.uiWidget != null) {
                // The widget colour at registration is kept on the part record.
                // ReflectColorToObject writes later colours back to the same widget.
                partsInfo.color = partsInfo.uiWidget.color;
            }
            
            AddAnimationInfo(gameObject);

            // ボタン
            if (gameObject.name.IndexOf("button_") >= 0) {
                AddButtonObject(gameObject);
            }
            // スライダー
            else if (gameObject.name.IndexOf("slider_") >= 0) {
                AddSliderObject(gameObject);
            }
            // スクロール
            else if (gameObject.name.IndexOf("scroll_") >= 0) {
                AddScrollObject(gameObject);
            }
            // 数
            else if (gameObject.name.IndexOf("number_") >= 0) {
                AddNumberObject(gameObject);
                // A new digit display shows 0 at once. Its alignment is None, so only sprite names
                // and visibility change, not positions.
                SetNumberVolume(0, gameObject.name);
            }
            // テキスト
            else if (gameObject.name.IndexOf("text_") >= 0) {
                AddTextObject(gameObject);
            }
            // パネル
            AddPanelInfo(gameObject);
        }
        
        /// <summary>
        /// Parts without a widget are ignored. Otherwise the colour replaces the widget's colour
        /// directly.
        /// </summary>
        protected override void ReflectColorToObject(Color color, PartsInfo partsInfo) {
            if (partsInfo == null || partsInfo.uiWidget == null) {
                return;
            }
            
            partsInfo.uiWidget.color = color;
        }

        // ------------------------------------------------------------------------
        //  アニメーション情報追加
        // ------------------------------------------------------------------------
        private void AddAnimationInfo(GameObject animationObject) {
            // Only objects with an Animator are registered here. Parts without one are addressed
            // through the root animator only when no part name is given.
            Animator animator = animationObject.GetComponent(typeof(Animator)) as Animator;
            if (animator != null) {
                AnimationInfo animationInfo = new AnimationInfo();

                animationInfo.animationObject = animationObject;
                animationInfo.animator = animator;

                animationInfo.animationListener = animationObject.GetComponent(typeof(AnimationListener)) as AnimationListener;
                if (animationInfo.animationListener == null) {
                    animationInfo.animationListener = animationObject.AddComponent(typeof(AnimationListener)) as AnimationListener;
                }

                f_animationInfos.Add(animationInfo);
            }
        }

        // ------------------------------------------------------------------------
        //  アニメーション情報取得
        // ------------------------------------------------------------------------
        protected AnimationInfo GetAnimationInfo(string animationObject) {
            // Returns the first registered match by name, with no parent filter.
            return f_animationInfos.Find(c => c.animationObject.name == animationObject);
        }

        /// <summary>
        /// Scans in registration order. With a parent name, a name match counts only when
        /// Object.FindParentObject(parentName, object) holds; without one, the first name match
        /// wins. Returns null when nothing matches.
        /// </summary>
        protected AnimationInfo GetAnimationInfo(string animationObject, string parentName) {
            bool disableParent = string.IsNullOrEmpty(parentName);

            foreach (AnimationInfo info in f_animationInfos) {
                if (info.animationObject.name == animationObject) {
                    if (disableParent == true || (disableParent == false && Object.FindParentObject(parentName, info.animationObject))) {
                        return info;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A null info means the root animator. A caller can therefore pass the result of a failed
        /// info lookup and still reach the root.
        /// </summary>
        protected Animator GetAnimator(AnimationInfo animationInfo) {
            if (animationInfo != null) {
                return animationInfo.animator;
            }

            return f_animator;
        }

        /// <summary>
        /// An empty part name selects the root animator. A named part that is not found gives null,
        /// not the root, so callers then do nothing.
        /// </summary>
        protected Animator GetAnimator(string animationObject = null, string parentName = null) {
            if (string.IsNullOrEmpty(animationObject) == false) {
                AnimationInfo animationInfo = GetAnimationInfo(animationObject, parentName);
                if (animationInfo != null) {
                    return animationInfo.animator;
                }
            } else {
                return f_animator;
            }

            return null;
        }

        /// <summary>
        /// A null info falls back to the root listener.
        /// </summary>
        protected AnimationListener GetAnimationListener(AnimationInfo animationInfo) {
            if (animationInfo != null) {
                return animationInfo.animationListener;
            }

            return f_animationListener;
        }

        /// <summary>
        /// Same selection rule as GetAnimator(string, string): an empty name means the root, and an
        /// unknown name means null.
        /// </summary>
        protected AnimationListener GetAnimationListener(string animationObject = null, string parentName = null) {
            if (string.IsNullOrEmpty(animationObject) == false) {
                AnimationInfo animationInfo = GetAnimationInfo(animationObject, parentName);
                if (animationInfo != null) {
                    return animationInfo.animationListener;
                }
            } else {
                return f_animationListener;
            }

            return null;
        }
        
        // ------------------------------------------------------------------------
        //  ボタン
        // ------------------------------------------------------------------------
        private void AddButtonObject(GameObject gameObject) {
            // Registers a button from a "button_" object or a slider child. The first direct child
            // carrying UIButton components becomes the clickable object, its UIEventTrigger
            // forwards input to a UIButtonListener on the outer object, and the authored button
            // colours are captured. Without such a child no ButtonInfo is created, but the
            // listener added below stays on the object.
            GameObject uiButtonObject = null;

            bool buttonFound = false;
            UIButton[] uiButtons = null;
            BoxCollider boxCollider = null;
            UIEventTrigger uiEventTrigger = null;
            ButtonAnimationController animationController = null;
            Animator animator = null;

            // ボタンが貼り付けられているオブジェクト探索
            UIButtonListener uiButtonListener = (UIButtonListener)gameObject.GetComponent(typeof(UIButtonListener));
            // The listener lives on the outer object, so lookups by the outer name reach it.
            if (uiButtonListener == null) {
                uiButtonListener = (UIButtonListener)gameObject.AddComponent(typeof(UIButtonListener));
            }

            // Only direct children are searched, and the loop stops at the first one with a
            // UIButton. Deeper or later buttons are not registered.
            foreach (Transform childObject in gameObject.transform) {
                uiButtons = childObject.gameObject.GetComponents<UIButton>();
                if (uiButtons != null && uiButtons.Length > 0) {
                    uiButtonObject = childObject.gameObject;
                    buttonFound = true;

                    boxCollider = childObject.gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;

                    // UIイベントトリガー
                    uiEventTrigger = uiButtonObject.GetComponent(typeof(UIEventTrigger)) as UIEventTrigger;
                    // The trigger is added when missing, so the event wiring below always has a
                    // source.
                    if (uiEventTrigger == null) {
                        uiEventTrigger = uiButtonObject.AddComponent(typeof(UIEventTrigger)) as UIEventTrigger;
                    }

                    // ボタンアニメーション
                    animationController = uiButtonObject.GetComponent(typeof(ButtonAnimationController)) as ButtonAnimationController;

                    // ボタンコントローラ
                    animator = uiButtonObject.GetComponent(typeof(Animator)) as Animator;
                    // Turning root motion off keeps the button animation from moving the object by
                    // itself. CullUpdateTransforms lets Unity skip transform writes while the
                    // object's renderers are not visible.
                    if (animator != null) {
                        animator.applyRootMotion = false;
                        animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
                    }

                    // 情報をリスナーに更新しておく
                    uiButtonListener.SetAnimator(animator);
                    uiButtonListener.SetButtonAnimationController(animationController);

                    break;
                }
            }

            if (buttonFound == true && uiButtonObject != null) {
                ButtonInfo buttonInfo = new ButtonInfo();

                buttonInfo.uiButtonListener = uiButtonListener;
                buttonInfo.uiButtons = uiButtons;
                buttonInfo.boxCollider = boxCollider;
                if (uiButtonListener != null) {
                    // The starting listener and collider states become the caller-requested states
                    // that PauseButton restores.
                    buttonInfo.uiButtonListenerEnabled = uiButtonListener.IsEnabled();
                }
                if (boxCollider != null) {
                    buttonInfo.actived = boxCollider.enabled;
                }

                if (uiButtons != null) {
                    // Each UIEventTrigger event is forwarded to the listener method for the same
                    // event.
                    EventDelegate.Add(uiEventTrigger.onClick, uiButtonListener.OnClick);
                    EventDelegate.Add(uiEventTrigger.onPress, uiButtonListener.OnPress);
                    EventDelegate.Add(uiEventTrigger.onRelease, uiButtonListener.OnRelease);
                    EventDelegate.Add(uiEventTrigger.onSelect, uiButtonListener.OnSelect);
                    EventDelegate.Add(uiEventTrigger.onDeselect, uiButtonListener.OnDeselect);
                    EventDelegate.Add(uiEventTrigger.onDoubleClick, uiButtonListener.OnDoubleClick);
                    EventDelegate.Add(uiEventTrigger.onDragStart, uiButtonListener.OnDragStart);
                    EventDelegate.Add(uiEventTrigger.onDragEnd, uiButtonListener.OnDragEnd);
                    EventDelegate.Add(uiEventTrigger.onDragOver, uiButtonListener.OnDragOver);
                    EventDelegate.Add(uiEventTrigger.onDragOut, uiButtonListener.OnDragOut);
                    EventDelegate.Add(uiEventTrigger.onDrag, uiButtonListener.OnDrag);

                    // The Ex events are bound by method name through EventDelegate(target, name),
                    // so the listener methods must keep the exact names OnPressEx, OnReleaseEx and
                    // OnClickEx.
                    EventDelegate.Add(uiEventTrigger.onPressEx, new EventDelegate(uiButtonListener, "OnPressEx"));
                    EventDelegate.Add(uiEventTrigger.onReleaseEx, new EventDelegate(uiButtonListener, "OnReleaseEx"));
                    EventDelegate.Add(uiEventTrigger.onClickEx, new EventDelegate(uiButtonListener, "OnClickEx"));

                    if (uiButtons.Length > 0) {
                        int uiButtonsLength = uiButtons.Length;

                        // The colour arrays are sized to uiButtons, so index i in ResetButtonColor
                        // refers to the same UIButton.
                        buttonInfo.defaultColors = new Color[uiButtonsLength];
                        buttonInfo.disabledColors = new Color[uiButtonsLength];
                        buttonInfo.hoverColors = new Color[uiButtonsLength];
                        buttonInfo.pressedColors = new Color[uiButtonsLength];
                    }

                    for (int buttonNo = 0; buttonNo < uiButtons.Length; ++buttonNo) {
                        if (uiButtons[buttonNo] != null) {
                            // A null entry leaves that slot at the default Color, all zero.
                            buttonInfo.defaultColors[buttonNo] = uiButtons[buttonNo].defaultColor;
                            buttonInfo.disabledColors[buttonNo] = uiButtons[buttonNo].disabledColor;
                            buttonInfo.hoverColors[buttonNo] = uiButtons[buttonNo].hover;
                            buttonInfo.pressedColors[buttonNo] = uiButtons[buttonNo].pressed;
                        }
                    }
                }

                // buttonObject is the outer object that name lookups use; uiButtonObject is the
                // child holding the UIButtons.
                buttonInfo.buttonObject = gameObject;
                buttonInfo.uiButtonObject = uiButtonObject;

                f_buttonInfos.Add(buttonInfo);
            }
        }

        protected ButtonInfo GetButtonInfo(string buttonName) {
            // Returns the first registered button with this name, with no parent filter.
            return f_buttonInfos.Find(c => c.buttonObject.name == buttonName);
        }

        /// <summary>
        /// Same matching rule as GetAnimationInfo(name, parent), applied to the button registry.
        /// </summary>
        protected ButtonInfo GetButtonInfo(string buttonName, string parentName) {
            bool disableParent = string.IsNullOrEmpty(parentName);

            foreach (ButtonInfo info in f_buttonInfos) {
                if (info.buttonObject.name == buttonName)
                {
                    if (disableParent == true || (disableParent == false && Object.FindParentObject(parentName, info.buttonObject)))
                    {
                        return info;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the live registry list itself, not a copy, so changing the list changes what
        /// this sprite controls.
        /// </summary>
        public List<ButtonInfo> GetButtonInfoAll() {
            return f_buttonInfos;
        }

        // ------------------------------------------------------------------------
        //  スライダー
        // ------------------------------------------------------------------------
        private void AddSliderObject(GameObject gameObject) {
            // Registers a slider from a "slider_" object. The first direct child with a UISlider
            // is the slider, and it gets a UISliderListener and a UIEventTrigger. That child's own
            // child named exactly "Thumb" supplies the second collider.
            GameObject sliderObj = null;
            UISlider sliderWidget = null;
            UISliderListener sliderListener = null;
            GameObject thumbObj = null;

            foreach (Transform childObj in gameObject.transform) {
                sliderWidget = childObj.gameObject.GetComponent("UISlider") as UISlider;
                if (sliderWidget != null) {
                    sliderObj = childObj.gameObject;

                    // ボタンリスナーをスライダーオブジェクトに貼り付けておく
                    sliderListener = (UISliderListener)sliderObj.GetComponent("UISliderListener");
                    if (sliderListener == null) {
                        sliderListener = (UISliderListener)sliderObj.AddComponent(typeof(UISliderListener));
                    }

                    UIEventTrigger uiEventTrigger = sliderObj.GetComponent(typeof(UIEventTrigger)) as UIEventTrigger;
                    if (uiEventTrigger == null) {
                        uiEventTrigger = sliderObj.AddComponent(typeof(UIEventTrigger)) as UIEventTrigger;
                    }

                    // Only the direct children of the UISlider object are checked for the exact
                    // name "Thumb".
                    foreach (Transform childChildObj in childObj) {
                        if (childChildObj.gameObject.name == "Thumb") {
                            thumbObj = childChildObj.gameObject;
                            break;
                        }
                    }

                    break;
                }
            }

            // スライダーが見つからなければ登録しない
            if (sliderObj == null) {
                return;
            }

            SliderInfo sliderInfo = new SliderInfo();

            sliderInfo.uiSlider = sliderWidget;
            sliderInfo.uiSliderListener = sliderListener;
            // Lookups by slider name use the outer object, not the child that carries the
            // UISlider.
            sliderInfo.sliderObject = gameObject;
            sliderInfo.boxColliders = new BoxCollider[SLIDER_COLLIDER_NUM];

            sliderInfo.boxColliders[0] = sliderObj.GetComponent(typeof(BoxCollider)) as BoxCollider;
            if (sliderInfo.boxColliders[0] != null) {
                // The starting collider state becomes the caller-requested state.
                sliderInfo.actived = sliderInfo.boxColliders[0].enabled;
            }
            
            if (thumbObj != null) {
                sliderInfo.boxColliders[1] = thumbObj.GetComponent(typeof(BoxCollider)) as BoxCollider;
                if (sliderInfo.boxColliders[1] != null) {
                    // The thumb collider is set to match the slider collider, so both start in the
                    // same state.
                    sliderInfo.boxColliders[1].enabled = sliderInfo.boxColliders[0].enabled;
                }
            }

            // After the slider is recorded, the UISlider child is also passed to AddButtonObject.
            // When it has a child with a UIButton, it is registered as a button under the child's
            // name, and button queries then see presses on the slider.
            f_sliderInfos.Add(sliderInfo);

            // スライダーもボタン反応してもらう
            AddButtonObject(sliderObj);
        }

        /// <summary>
        /// Returns the first registered slider with this name, with no parent filter.
        /// </summary>
        protected SliderInfo GetSliderInfo(string sliderName) {
            return f_sliderInfos.Find(c => c.sliderObject.name == sliderName);
        }

        protected SliderInfo GetSliderInfo(string sliderName, string parentName) {
            bool disableParent = string.IsNullOrEmpty(parentName);

            foreach (SliderInfo info in f_sliderInfos) {
                if (info.sliderObject.name == sliderName)
                {
                    if (disableParent == true || (disableParent == false && Object.FindParentObject(parentName, info.sliderObject)))
                    {
                        return info;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the live registry list, not a copy.
        /// </summary>
        public List<SliderInfo> GetSliderInfoAll() {
            return f_sliderInfos;
        }

        // ------------------------------------------------------------------------
        //  スクロール
        // ------------------------------------------------------------------------
        private void AddScrollObject(GameObject gameObject) {
            // Registers a "scroll_" object. The scroll view and its panel come from the object
            // itself; the grid, table and center-on-child helpers come from its direct children.
            // It is registered even without a UIScrollView, in which case the view-based methods
            // skip it.
            ScrollInfo scrollInfo = new ScrollInfo();

            scrollInfo.scrollObject = gameObject;

            scrollInfo.uiScrollView = gameObject.GetComponent("UIScrollView") as UIScrollView;
            if (scrollInfo.uiScrollView != null) {
                // The starting enabled state becomes the caller-requested state for PauseScroll.
                scrollInfo.actived = scrollInfo.uiScrollView.enabled;

                scrollInfo.uiPanel = scrollInfo.uiScrollView.panel;
            }

            foreach (Transform childObject in gameObject.transform) {
                // Each helper keeps the first child that has it, so a later child cannot replace
                // it.
                if (scrollInfo.uiGrid == null) {
                    scrollInfo.uiGrid = childObject.gameObject.GetComponent(typeof(UIGrid)) as UIGrid;
                }

                if (scrollInfo.uiTable == null) {
                    scrollInfo.uiTable = childObject.gameObject.GetComponent(typeof(UITable)) as UITable;
                }

                if (scrollInfo.uiCenterOnChild == null) {
                    scrollInfo.uiCenterOnChild = childObject.gameObject.GetComponent(typeof(UICenterOnChild)) as UICenterOnChild;
                }
            }

            f_scrollInfos.Add(scrollInfo);
        }

        protected ScrollInfo GetScrollInfo(string scrollName) {
            return f_scrollInfos.Find(c => c.scrollObject.name == scrollName);
        }

        protected ScrollInfo GetScrollInfo(string scrollName, string parentName) {
            bool disableParent = string.IsNullOrEmpty(parentName);

            foreach (ScrollInfo info in f_scrollInfos) {
                if (info.scrollObject.name == scrollName) {
                    if (disableParent == true || (disableParent == false && Object.FindParentObject(parentName, info.scrollObject))) {
                        return info;
                    }
                }
            }

            return null;
        }

        public List<ScrollInfo> GetScrollInfoAll() {
            return f_scrollInfos;
        }
        
        // ------------------------------------------------------------------------
        //  数
        // ------------------------------------------------------------------------
        private void AddNumberObject(GameObject gameObject) {
            // Builds a digit display. Each direct child must be named by its digit index ("0",
            // "1", …), because int.Parse turns the name into UISpriteInfo.index and throws on any
            // other name. At least one child is needed, since the bounds below are read from the
            // first and last sorted entries.
            float sizeX = 0.0f;
            UISpriteInfo uiSpriteInfo = null;

            NumberInfo numberInfo = new NumberInfo();

            numberInfo.numberObject = gameObject;
            numberInfo.volume = 0;
            numberInfo.alignmentType = AlignmentType.None;   // デフォルト
            
            foreach (Transform childObject in gameObject.transform) {
                uiSpriteInfo = new UISpriteInfo();
                
                uiSpriteInfo.gameObject = childObject.gameObject;
                
                // 幅取得
                sizeX = uiSpriteInfo.gameObject.transform.localScale.x;
                
                uiSpriteInfo.uiSprite = childObject.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                uiSpriteInfo.index = int.Parse(childObject.gameObject.name);
                numberInfo.uiSpriteInfos.Add(uiSpriteInfo);
                // Only the ones digit starts visible. UpdateNumberSprite shows higher digits as
                // the value needs them.
                uiSpriteInfo.gameObject.SetActive(uiSpriteInfo.index == 0);
            }
            
            // インデックス順に昇順で並び変える
            numberInfo.uiSpriteInfos.Sort(delegate(UISpriteInfo a, UISpriteInfo b) {
                // Ascending order makes the list position equal the digit position, which
                // UpdateNumberSprite relies on when it walks slot 0 upward.
                return a.index - b.index;
            });

            // 最大【 10 ^ (数字ウィジットの個数) -1 】
            numberInfo.volumeMax = (long)UnityEngine.Mathf.Pow(10.0f, numberInfo.uiSpriteInfos.Count) - 1;

            // With four digit sprites, volumeMax above is 10^4 − 1 = 9999. leftPoint is taken from
            // the highest digit and rightPoint from the ones digit.
            numberInfo.leftPoint = numberInfo.uiSpriteInfos[numberInfo.uiSpriteInfos.Count - 1].gameObject.transform.localPosition.x;
            numberInfo.rightPoint = numberInfo.uiSpriteInfos[0].gameObject.transform.localPosition.x;
            // Uses the localScale.x kept from the last child enumerated, whichever digit that was.
            numberInfo.totalWidth = numberInfo.uiSpriteInfos.Count * sizeX;
            numberInfo.width = sizeX;
            numberInfo.numberDigitFixed = false;

            f_numberInfos.Add(numberInfo);
        }

        protected NumberInfo GetNumberInfo(string numberName) {
            return GetNumberInfo(numberName, null);
        }

        protected NumberInfo GetNumberInfo(string numberName, string parentName) {
            bool disableParent = string.IsNullOrEmpty(parentName);

            foreach (NumberInfo info in f_numberInfos) {
                if (info.numberObject.name == numberName) {
                    if (disableParent == true || (disableParent == false && Object.FindParentObject(parentName, info.numberObject))) {
                        return info;
                    }
                }
            }

            return null;
        }
        
        // ------------------------------------------------------------------------
        //  テキスト
        // ------------------------------------------------------------------------
        private void AddTextObject(GameObject gameObject) {
            // A SysFontText takes priority. Only when there is none is a UILabel used, and one is
            // added if missing, so each "text_" object gets a text target.
            TextInfo textInfo = new TextInfo();

            textInfo.textObject = gameObject;

            textInfo.sysFontText = gameObject.GetComponent(typeof(SysFontText)) as SysFontText;
            if (textInfo.sysFontText == null) {
                textInfo.uiLabel = gameObject.GetComponent(typeof(UILabel)) as UILabel;
                if (textInfo.uiLabel == null) {
                    textInfo.uiLabel = gameObject.AddComponent(typeof(UILabel)) as UILabel;
                }
            }

            f_textInfos.Add(textInfo);
        }

        protected TextInfo GetTextInfo(string textName) {
            return GetTextInfo(textName, null);
        }

        protected TextInfo GetTextInfo(string textName, string parentName) {
            bool disableParent = string.IsNullOrEmpty(parentName);

            foreach (TextInfo info in f_textInfos) {
                if (info.textObject.name == textName) {
                    if (disableParent == true || (disableParent == false && Object.FindParentObject(parentName, info.textObject))) {
                        return info;
                    }
                }
            }

            return null;
        }
        
        // ------------------------------------------------------------------------
        //  パネル
        // ------------------------------------------------------------------------
        private void AddPanelInfo(GameObject partsObject) {
            // Records every registered part that has a UIPanel. For panels other than the instance
            // root, the authored depth is kept as an offset and the nearest panel above is
            // remembered. SetDepthInChild uses both to move nested panels relative to a new base
            // depth.
            UIPanel uiPanel = partsObject.GetComponent(typeof(UIPanel)) as UIPanel;
            if (uiPanel != null) {
                PanelInfo info = new PanelInfo();

                info.panelObject = partsObject;
                info.uiPanel = uiPanel;

                // 親にUIPanelを貼り付けておく
                if (f_gameObject != partsObject) {
                    UIPanel parentPanel = SearchParentPanelObject(partsObject);

                    // The depth authored in the prefab, read before any SetDepth call, becomes the
                    // fixed offset.
                    info.differenceDepth = uiPanel.depth;

                    if (parentPanel != null) {
                        info.parentPanelObject = parentPanel.gameObject;
                    }
                }

                f_panelInfos.Add(info);
            }
        }

        // 親のUIパネルを探索
        private UIPanel SearchParentPanelObject(GameObject gameObject) {
            // Walks up one parent at a time and returns the first parent that has a UIPanel. The
            // climb stops after testing the parent of the instance root, which is this sprite's
            // own transform, so panels above this sprite are never returned.
            if (gameObject != null && gameObject.transform.parent != null) {
                UIPanel uiPanel = gameObject.transform.parent.GetComponent(typeof(UIPanel)) as UIPanel;
                if (uiPanel != null) return uiPanel;

                // Recursion continues only while the current object is below the instance root.
                if (gameObject != f_gameObject) {
                    return SearchParentPanelObject(gameObject.transform.parent.gameObject);
                }
            }

            return null;
        }

        protected PanelInfo GetPanelInfo(string panelName) {
            return GetPanelInfo(panelName, null);
        }

        protected PanelInfo GetPanelInfo(string panelName, string parentName) {
            bool disableParent = string.IsNullOrEmpty(parentName);

            foreach (PanelInfo info in f_panelInfos) {
                if (info.panelObject.name == panelName) {
                    if (disableParent == true || (disableParent == false && Object.FindParentObject(parentName, info.panelObject))) {
                        return info;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Matches by object identity rather than by name, so duplicate names do not affect depth
        /// handling of a specific object.
        /// </summary>
        protected PanelInfo GetPanelInfo(GameObject panelObject) {
            if (panelObject != null) {
                foreach (PanelInfo info in f_panelInfos) {
                    if (info.panelObject == panelObject) {
                        return info;
                    }
                }
            }

            return null;
        }
        #region スプライト制御
        // ------------------------------------------------------------------------
        //  スプライト設定
        // ------------------------------------------------------------------------
        public void SetSprite(string spriteName) {
            // Applies to every registered part. The per-part overload skips parts without a
            // UISprite.
            if (f_partsList != null) {
                foreach (PartsInfo info in f_partsList) {
                    SetSprite(spriteName, info);
                }
            }
        }

        /// <summary>
        /// Swaps the part's sprite name. When the part's direct parent has a UIButton whose
        /// tweenTarget is this part, it also replaces any of the button's normal, pressed, hover
        /// and disabled sprite names that equalled the old name, so a state change does not switch
        /// back to the old sprite. Example: old "btn_a", with normalSprite "btn_a" and
        /// pressedSprite "btn_a_on", renames only normalSprite.
        /// </summary>
        protected void SetSprite(string spriteName, PartsInfo partsInfo) {
            UISprite uiSprite = null;
            UIButton uiButton = null;

            GameObject partsObject = null;
            string beforeSpriteName = string.Empty;

            if (partsInfo != null && partsInfo.gameObject != null) {
                partsObject = partsInfo.gameObject;

                uiSprite = partsInfo.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                if (uiSprite != null) {
                    // スプライト名を変更前にバックアップしておく
                    beforeSpriteName = uiSprite.spriteName;

                    // スプライト名を変更
                    uiSprite.spriteName = spriteName;

                    // ボタンならボタンコンポーネント内の変数も更新しておく
                    if (f_gameObject != null && f_gameObject.transform.parent != null) {
                        // Only the part's direct parent is checked for a UIButton.
                        if (partsInfo.gameObject.transform.parent != null) {
                            uiButton = partsInfo.gameObject.transform.parent.GetComponent(typeof(UIButton)) as UIButton;
                        }

                        if (uiButton != null) {
                            if (uiButton.tweenTarget == partsObject) {
                                if (string.IsNullOrEmpty(uiButton.normalSprite) == false &&
                                    uiButton.normalSprite.Equals(beforeSpriteName)) {
                                    uiButton.normalSprite = spriteName;
                                }

                                if (string.IsNullOrEmpty(uiButton.pressedSprite) == false &&
                                    uiButton.pressedSprite.Equals(beforeSpriteName)) {
                                    uiButton.pressedSprite = spriteName;
                                }

                                if (string.IsNullOrEmpty(uiButton.hoverSprite) == false &&
                                    uiButton.hoverSprite.Equals(beforeSpriteName)) {
                                    uiButton.hoverSprite = spriteName;
                                }

                                if (string.IsNullOrEmpty(uiButton.disabledSprite) == false &&
                                    uiButton.disabledSprite.Equals(beforeSpriteName)) {
                                    uiButton.disabledSprite = spriteName;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty part name applies the sprite to every part. Otherwise only the part found by
        /// name and parent is changed, and nothing happens when none is found.
        /// </summary>
        public void SetSprite(string spriteName, string partsName, string parentName = null) {
            if (string.IsNullOrEmpty(partsName) == false) {
                SetSprite(spriteName, GetPartsInfo(partsName, parentName));
            } else {
                SetSprite(spriteName);
            }
        }

        public void ChangeSprite(string spriteName, PartsInfo partsInfo, bool buttonChanged = true) {
            SetSprite(spriteName, partsInfo);
        }

        public void ChangeSprite(string spriteName, string partsName = null, string parentName = null, bool buttonChanged = true) {
            SetSprite(spriteName, partsName, parentName);
        }

        // ------------------------------------------------------------------------
        //  テクスチャセット
        // ------------------------------------------------------------------------
        public void SetTexture(Texture texture) {
            // Every part with a UITexture gets this texture; other parts are left alone.
            if (f_partsList != null) {
                foreach (PartsInfo info in f_partsList) {
                    SetTexture(texture, info);
                }
            }
        }

        /// <summary>
        /// A null or empty name clears the texture on every part. A name with no loaded resource
        /// only logs a warning and changes nothing.
        /// </summary>
        public void SetTexture(string textureName) {
            if (f_partsList != null) {
                if (string.IsNullOrEmpty(textureName) == false) {
                    RsTexture rsTexture = resource.GetRsTexture(textureName);
                    if (rsTexture != null) {
                        SetTexture(rsTexture.GetTexture());
                    } else {
                        DebugWarning("[WARNING] File is not loaded! <" + textureName + ">");
                    }
                } else {
                    SetTexture((Texture)null);
                }
            }
        }

        // 個別セット
        protected void SetTexture(Texture texture, PartsInfo partsInfo) {
            UITexture uiTexture = null;

            if (partsInfo != null) {
                uiTexture = partsInfo.gameObject.GetComponent(typeof(UITexture)) as UITexture;
                if (uiTexture != null) {
                    uiTexture.mainTexture = texture;
                }
            }
        }

        /// <summary>
        /// An empty part name means every part.
        /// </summary>
        public void SetTexture(Texture texture, string partsName, string parentName = null) {
            if (string.IsNullOrEmpty(partsName) == false) {
                SetTexture(texture, GetPartsInfo(partsName, parentName));
            } else {
                SetTexture(texture);
            }
        }

        /// <summary>
        /// The texture is resolved by name first. An empty name clears the texture on the chosen
        /// parts, and an unknown name logs a warning and leaves them unchanged.
        /// </summary>
        public void SetTexture(string textureName, string partsName, string parentName = null) {
            if (string.IsNullOrEmpty(textureName) == false) {
                RsTexture rsTexture = resource.GetRsTexture(textureName);
                if (rsTexture != null) {
                    SetTexture(rsTexture.GetTexture(), partsName, parentName);
                } else {
                    DebugWarning("[WARNING] File is not loaded! <" + textureName + ">");
                }
            } else {
                SetTexture((Texture)null, partsName, parentName);
            }
        }

        // ------------------------------------------------------------------------
        //  マスクテクスチャセット
        // ------------------------------------------------------------------------
        public void SetTextureMask(Texture texture) {
            // Each part's UITexture material receives the mask under the property
            // TEXTURE_PROPERTY_DEFAULT_MASK.
            if (f_partsList != null) {
                foreach (PartsInfo info in f_partsList) {
                    SetTextureMask(texture, info, TEXTURE_PROPERTY_DEFAULT_MASK);
                }
            }
        }

        public void SetTextureMask(string textureName) {
            if (f_partsList != null) {
                if (string.IsNullOrEmpty(textureName) == false) {
                    RsTexture rsTexture = resource.GetRsTexture(textureName);
                    if (rsTexture != null) {
                        SetTextureMask(rsTexture.GetTexture());
                    } else {
                        DebugWarning("[WARNING] File is not loaded! <" + textureName + ">");
                    }
                } else {
                    SetTextureMask((Texture)null);
                }
            }
        }

        // 個別セット
        protected void SetTextureMask(Texture texture, PartsInfo partsInfo, string propertyName = TEXTURE_PROPERTY_DEFAULT_MASK) {
            UITexture uiTexture = null;

            if (partsInfo != null) {
                uiTexture = partsInfo.gameObject.GetComponent(typeof(UITexture)) as UITexture;
                if (uiTexture != null) {
                    // Only a material that declares the property receives the texture, so parts
                    // whose shader lacks it keep their material unchanged.
                    Material material = uiTexture.material;
                    if (material.HasProperty(propertyName)) {
                        material.SetTexture(propertyName, texture);
                    }
                }
            }
        }

        public void SetTextureMask(Texture texture, string partsName, string parentName = null, string propertyName = TEXTURE_PROPERTY_DEFAULT_MASK) {
            if (string.IsNullOrEmpty(partsName) == false) {
                SetTextureMask(texture, GetPartsInfo(partsName, parentName), propertyName);
            } else {
                if (f_partsList != null) {
                    foreach (PartsInfo info in f_partsList) {
                        SetTextureMask(texture, info, propertyName);
                    }
                }
            }
        }

        public void SetTextureMask(string textureName, string partsName, string parentName = null, string propertyName = TEXTURE_PROPERTY_DEFAULT_MASK) {
            if (string.IsNullOrEmpty(textureName) == false) {
                RsTexture rsTexture = resource.GetRsTexture(textureName);
                if (rsTexture != null) {
                    SetTextureMask(rsTexture.GetTexture(), partsName, parentName, propertyName);
                } else {
                    DebugWarning("[WARNING] File is not loaded! <" + textureName + ">");
                }
            } else {
                SetTextureMask((Texture)null, partsName, parentName, propertyName);
            }
        }
        #endregion

        #region アトラス制御
        // ------------------------------------------------------------------------
        //  アトラスセット
        // ------------------------------------------------------------------------
        public void SetAtlas(UIAtlas uiAtlas) {
            // Parts without a UISprite are skipped.
            if (f_partsList != null) {
                foreach (PartsInfo info in f_partsList) {
                    SetAtlas(uiAtlas, info);
                }
            }
        }

        /// <summary>
        /// Same name rules as SetTexture(string): empty clears the atlas on every part, and unknown
        /// only warns.
        /// </summary>
        public void SetAtlas(string atlasName) {
            if (f_partsList != null) {
                if (string.IsNullOrEmpty(atlasName) == false) {
                    RsAtlas rsAtlas = resource.GetRsAtlas(atlasName);
                    if (rsAtlas != null) {
                        SetAtlas(rsAtlas.GetAtlas());
                    } else {
                        DebugWarning("[WARNING] File is not loaded! <" + atlasName + ">");
                    }
                } else {
                    SetAtlas((UIAtlas)null);
                }
            }
        }


        // 個別セット
        protected void SetAtlas(UIAtlas uiAtlas, PartsInfo partsInfo) {
            UISprite uiSprite = null;

            if (partsInfo != null) {
                uiSprite = partsInfo.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                if (uiSprite != null) {
                    uiSprite.atlas = uiAtlas;
                }
            }
        }

        public void SetAtlas(UIAtlas uiAtlas, string partsName, string parentName = null) {
            if (string.IsNullOrEmpty(partsName) == false) {
                SetAtlas(uiAtlas, GetPartsInfo(partsName, parentName));
            } else {
                SetAtlas(uiAtlas);
            }
        }

        public void SetAtlas(string atlasName, string partsName, string parentName = null) {
            if (string.IsNullOrEmpty(atlasName) == false) {
                RsAtlas rsAtlas = resource.GetRsAtlas(atlasName);
                if (rsAtlas != null) {
                    SetAtlas(rsAtlas.GetAtlas(), partsName, parentName);
                } else {
                    DebugWarning("[WARNING] File is not loaded! <" + atlasName + ">");
                }
            } else {
                SetAtlas((UIAtlas)null, partsName, parentName);
            }
        }
        #endregion

        #region ボタン制御
        // 有効状態
        public bool IsButtonEnabled() {
            // True only when every registered button has all its UIButton components enabled. With
            // no buttons it returns true.
            foreach (ButtonInfo info in f_buttonInfos) {
                if (IsButtonEnabled(info) == false) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An empty name checks all buttons. An unknown name gives false, because the lookup passes
        /// null on.
        /// </summary>
        public bool IsButtonEnabled(string buttonName, string parentName = null) {
            if (string.IsNullOrEmpty(buttonName)) {
                return IsButtonEnabled();
            } else {
                return IsButtonEnabled(GetButtonInfo(buttonName, parentName));
            }
        }

        /// <summary>
        /// A null info or a missing UIButton array counts as disabled. Otherwise a single disabled
        /// UIButton is enough to report false.
        /// </summary>
        public bool IsButtonEnabled(ButtonInfo buttonInfo) {
            if (buttonInfo != null && buttonInfo.uiButtons != null) {
                for (int i = 0; i < buttonInfo.uiButtons.Length; ++i) {
                    if (buttonInfo.uiButtons[i].enabled == false) {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        // 有効化
        public void EnableButton() {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    EnableButton(info);
                }
            }
        }

        /// <summary>
        /// A name that matches no button does nothing.
        /// </summary>
        public void EnableButton(string buttonName, string parentName = null) {
            EnableButton(GetButtonInfo(buttonName, parentName));
        }

        /// <summary>
        /// Makes a button usable again. It enables the UIButtons and resets them to Normal at once,
        /// resets the listener, enables the collider and UIButtonOffset, and sets both caller-state
        /// flags. It returns early for a button marked invalided, which only SetButtonStatus with
        /// another status clears.
        /// </summary>
        public void EnableButton(ButtonInfo buttonInfo) {
            if (buttonInfo != null && buttonInfo.uiButtons != null) {
                if (buttonInfo.invalided) {
                    return;
                }

                for (int i = 0; i < buttonInfo.uiButtons.Length; ++i) {
                    buttonInfo.uiButtons[i].enabled = true;

                    if (!buttonInfo.invalided)
                    {
                        buttonInfo.uiButtons[i].SetState(UIButtonColor.State.Normal, true);
                    }
                }

                ResetButtonListener(buttonInfo.buttonObject.name);

                // コライダ有効化
                if (buttonInfo.boxCollider != null) {
                    buttonInfo.boxCollider.enabled = true;
                }

                // The UIButtonOffset is fetched on each call rather than cached in ButtonInfo.
                UIButtonOffset buttonOffset = buttonInfo.uiButtonObject.GetComponent(typeof(UIButtonOffset)) as UIButtonOffset;
                if (buttonOffset != null) {
                    buttonOffset.enabled = true;
                }

                buttonInfo.actived = true;

                if (buttonInfo.uiButtonListener != null) {
                    buttonInfo.uiButtonListener.Enable();
                    buttonInfo.uiButtonListenerEnabled = true;
                }
            }
        }


        // 無効化
        public void DisableButton() {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    DisableButton(info);
                }
            }
        }

        public void DisableButton(string buttonName, string parentName = null) {
            DisableButton(GetButtonInfo(buttonName, parentName));
        }

        /// <summary>
        /// Turns a button off for input. It resets the listener, disables every UIButton, the
        /// collider and the UIButtonOffset, and clears both caller-state flags so a later resume
        /// from pause keeps it off. It ignores the invalided flag.
        /// </summary>
        public void DisableButton(ButtonInfo buttonInfo) {
            if (buttonInfo != null && buttonInfo.uiButtons != null) {
                ResetButtonListener(buttonInfo.buttonObject.name);

                for (int i = 0; i < buttonInfo.uiButtons.Length; ++i) {
                    buttonInfo.uiButtons[i].enabled = false;
                }

                // コライダ無効化
                if (buttonInfo.boxCollider != null) {
                    buttonInfo.boxCollider.enabled = false;
                }

                UIButtonOffset buttonOffset = buttonInfo.uiButtonObject.GetComponent(typeof(UIButtonOffset)) as UIButtonOffset;
                if (buttonOffset != null) {
                    buttonOffset.enabled = false;
                }

                buttonInfo.actived = false;

                if (buttonInfo.uiButtonListener != null) {
                    buttonInfo.uiButtonListener.Disable();
                    buttonInfo.uiButtonListenerEnabled = false;
                }
            }
        }

        /// <summary>
        /// Logs a notice and forwards to EnableButton.
        /// </summary>
        public void EnableButtonAll() {
            DebugWarning("<color=green>[WARNING]Please change it | EnableButtonAll() ->> EnableButton()</color>");
            EnableButton();
        }

        public void DisableButtonAll() {
            DebugWarning("<color=green>[WARNING]Please change it | DisableButtonAll() ->> DisableButton()</color>");
            DisableButton();
        }

        private void PauseButton(bool paused) {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    PauseButton(paused, info);
                }
            }
        }

        /// <summary>
        /// Pause only touches the collider and the listener, never the UIButton components or the
        /// caller-state flags. Resume sets the collider to actived and enables the listener only
        /// when uiButtonListenerEnabled is true, so buttons disabled before the pause stay
        /// disabled.
        /// </summary>
        private void PauseButton(bool paused, ButtonInfo buttonInfo) {
            if (paused) {
                if (buttonInfo != null && buttonInfo.uiButtons != null) {
                    // イベントリスナーのリセット
                    if (buttonInfo.buttonObject != null) {
                        ResetButtonListener(buttonInfo.buttonObject.name);
                    }

                    // コライダ無効化
                    if (buttonInfo.boxCollider != null) {
                        buttonInfo.boxCollider.enabled = false;
                    }

                    // ボタンリスナー無効
                    if (buttonInfo.uiButtonListener != null) {
                        buttonInfo.uiButtonListener.Disable();
                    }
                }
            } else {
                if (buttonInfo != null && buttonInfo.uiButtons != null) {
                    // イベントリスナーのリセット
                    if (buttonInfo.buttonObject != null) {
                        ResetButtonListener(buttonInfo.buttonObject.name);
                    }

                    // コライダ有効化
                    if (buttonInfo.boxCollider != null) {
                        buttonInfo.boxCollider.enabled = buttonInfo.actived;
                    }

                    if (buttonInfo.uiButtonListener != null) {
                        if (buttonInfo.uiButtonListenerEnabled) {
                            buttonInfo.uiButtonListener.Enable();
                        }
                    }
                }
            }
        }

        private void PauseButton(bool paused, string buttonName, string parentName = null) {
            ButtonInfo info = GetButtonInfo(buttonName, parentName);
            if (info != null) {
                PauseButton(paused, info);
            }
        }


        // 色の変更
        public void SetButtonColor(Color color, ButtonStatus buttonStatus) {
            foreach (ButtonInfo info in f_buttonInfos) {
                SetButtonColor(color, buttonStatus, info);
            }
        }

        /// <summary>
        /// An empty name colours every button.
        /// </summary>
        public void SetButtonColor(Color color, ButtonStatus buttonStatus, string buttonName, string parentName = null) {
            if (string.IsNullOrEmpty(buttonName)) {
                SetButtonColor(color, buttonStatus);
            } else {
                SetButtonColor(color, buttonStatus, GetButtonInfo(buttonName, parentName));
            }
        }

        /// <summary>
        /// Normal sets both the default and hover colours, Touched the pressed colour, and
        /// Invalided the disabled colour. Other statuses change no colour but still refresh it. A
        /// disabled UIButton is enabled only around the UpdateColor call and disabled again
        /// afterwards, and isEnabled is left true.
        /// </summary>
        protected void SetButtonColor(Color color, ButtonStatus buttonStatus, ButtonInfo buttonInfo) {
            if (buttonInfo != null && buttonInfo.uiButtons != null) {
                bool enabled = true;

                for (int i = 0; i < buttonInfo.uiButtons.Length; ++i) {
                    enabled = buttonInfo.uiButtons[i].enabled;

                    if (enabled == false) {
                        buttonInfo.uiButtons[i].enabled = true;
                    }

                    switch (buttonStatus) {
                    case ButtonStatus.Normal:
                        buttonInfo.uiButtons[i].defaultColor = color;
                        buttonInfo.uiButtons[i].hover = color;
                        break;
                    case ButtonStatus.Touched:
                        buttonInfo.uiButtons[i].pressed = color;
                        break;
                    case ButtonStatus.Invalided:
                        buttonInfo.uiButtons[i].disabledColor = color;
                        break;
                    case ButtonStatus.Downed:
                    case ButtonStatus.Decided:
                    case ButtonStatus.DoubleClicked:
                    case ButtonStatus.Repeated:
                        break;
                    }

                    buttonInfo.uiButtons[i].isEnabled = true;
                    buttonInfo.uiButtons[i].UpdateColor(true);

                    if (enabled == false) {
                        buttonInfo.uiButtons[i].enabled = enabled;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first non-white colour among the buttons, in registration order. White means
        /// every button's colour for this status is white, or there are no buttons.
        /// </summary>
        public Color GetButtonColor(ButtonStatus buttonStatus) {
            Color color = Color.white;
            foreach (ButtonInfo info in f_buttonInfos) {
                color = GetButtonColor(buttonStatus, info);
                if (color != Color.white) {
                    break;
                }
            }

            return color;
        }

        public Color GetButtonColor(ButtonStatus buttonStatus, string buttonName, string parentName = null) {
            if (string.IsNullOrEmpty(buttonName)) {
                return GetButtonColor(buttonStatus);
            } else {
                return GetButtonColor(buttonStatus, GetButtonInfo(buttonName, parentName));
            }
        }

        /// <summary>
        /// Each UIButton overwrites the result, so the colour of the last UIButton on the button is
        /// returned. Decided and DoubleClicked read the default colour; Downed, Touched and
        /// Repeated the pressed colour; Invalided the disabled colour. Normal reads the default
        /// colour too, and Canceled gives white.
        /// </summary>
        protected Color GetButtonColor(ButtonStatus buttonStatus, ButtonInfo buttonInfo) {
            Color color = Color.white;

            if (buttonInfo != null && buttonInfo.uiButtons != null) {
                for (int i = 0; i < buttonInfo.uiButtons.Length; ++i) {
                    switch (buttonStatus) {
                    case ButtonStatus.Normal:
                    case ButtonStatus.Decided:
                    case ButtonStatus.DoubleClicked:
                        if (color != buttonInfo.uiButtons[i].defaultColor) {
                            color = buttonInfo.uiButtons[i].defaultColor;
                        }
                        break;
                    case ButtonStatus.Downed:
                    case ButtonStatus.Touched:
                    case ButtonStatus.Repeated:
                        if (color != buttonInfo.uiButtons[i].pressed) {
                            color = buttonInfo.uiButtons[i].pressed;
                        }
                        break;
                    case ButtonStatus.Invalided:
                        if (color != buttonInfo.uiButtons[i].disabledColor) {
                            color = buttonInfo.uiButtons[i].disabledColor;
                        }
                        break;
                    }
                }
            }

            return color;
        }

        // 初期化
        public void ResetButtonColor() {
            foreach (ButtonInfo info in f_buttonInfos) {
                ResetButtonColor(info);
            }
        }

        public void ResetButtonColor(string buttonName, string parentName = null) {
            if (string.IsNullOrEmpty(buttonName)) {
                ResetButtonColor();
            } else {
                ResetButtonColor(GetButtonInfo(buttonName, parentName));
            }
        }

        /// <summary>
        /// Writes back the colours captured at registration, index by index. A disabled UIButton is
        /// enabled around UpdateColor the same way as in SetButtonColor.
        /// </summary>
        protected void ResetButtonColor(ButtonInfo buttonInfo) {
            if (buttonInfo != null && buttonInfo.uiButtons != null) {
                bool enabled = true;
                Color color = Color.white;

                // 色情報は初期状態時に記憶しておる
                for (int i = 0; i < buttonInfo.uiButtons.Length; ++i) {
                    enabled = buttonInfo.uiButtons[i].enabled;

                    if (enabled == false) {
                        buttonInfo.uiButtons[i].enabled = true;
                    }

                    buttonInfo.uiButtons[i].defaultColor = buttonInfo.defaultColors[i];
                    buttonInfo.uiButtons[i].hover = buttonInfo.hoverColors[i];
                    buttonInfo.uiButtons[i].pressed = buttonInfo.pressedColors[i];
                    buttonInfo.uiButtons[i].disabledColor = buttonInfo.disabledColors[i];

                    buttonInfo.uiButtons[i].isEnabled = true;
                    buttonInfo.uiButtons[i].UpdateColor(true);

                    if (enabled == false) {
                        buttonInfo.uiButtons[i].enabled = enabled;
                    }
                }
            }
        }

        // ボタンリスナー情報を取得(ボタンは1つのスプライトにつき1つ)
        protected UIButtonListener GetButtonListener() {
            // Returns the first non-null listener in registration order, or null when there are no
            // buttons.
            UIButtonListener uiButtonListener = null;

            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    uiButtonListener = GetButtonListener(info);
                    if (uiButtonListener != null) {
                        break;
                    }
                }
            }

            return uiButtonListener;
        }

        // ボタンリスナー情報を取得，ボタン名指定
        protected UIButtonListener GetButtonListener(string buttonName, string parentName = null) {
            ButtonInfo buttonInfo = GetButtonInfo(buttonName, parentName);
            return GetButtonListener(buttonInfo);
        }

        protected UIButtonListener GetButtonListener(ButtonInfo buttonInfo) {
            if (buttonInfo != null) {
                return buttonInfo.uiButtonListener;
            }

            return null;
        }

        // ボタンが触られているか2
        public bool IsButtonDowned() {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    if (IsButtonDowned(info)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsButtonDowned(string buttonName, string parentName = null) {
            return IsButtonDowned(GetButtonInfo(buttonName, parentName));
        }

        /// <summary>
        /// A button disabled through DisableButton or SetButtonStatus(Invalided) reports false
        /// here, whatever its listener holds. Every per-button query below applies the same
        /// IsButtonEnabled gate.
        /// </summary>
        public bool IsButtonDowned(ButtonInfo buttonInfo) {
            UIButtonListener uiButtonListener = GetButtonListener(buttonInfo);

            if (uiButtonListener != null && IsButtonEnabled(buttonInfo)) {
                return uiButtonListener.IsDowned();
            }

            return false;
        }

        // ボタンが決定されているらしい2
        public bool IsButtonDecided() {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    if (IsButtonDecided(info)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsButtonDecided(string buttonName, string parentName = null) {
            return IsButtonDecided(GetButtonInfo(buttonName, parentName));
        }

        /// <summary>
        /// Decided means the listener reports a click.
        /// </summary>
        public bool IsButtonDecided(ButtonInfo buttonInfo) {
            UIButtonListener uiButtonListener = GetButtonListener(buttonInfo);

            if (uiButtonListener != null && IsButtonEnabled(buttonInfo)) {
                return uiButtonListener.IsClicked();
            }

            return false;
        }

        // ボタンがダブルクリックされているか
        public bool IsButtonDoubleClicked() {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    if (IsButtonDoubleClicked(info)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsButtonDoubleClicked(string buttonName, string parentName = null) {
            return IsButtonDoubleClicked(GetButtonInfo(buttonName, parentName));
        }

        public bool IsButtonDoubleClicked(ButtonInfo buttonInfo) {
            UIButtonListener uiButtonListener = GetButtonListener(buttonInfo);

            if (uiButtonListener != null && IsButtonEnabled(buttonInfo)) {
                return uiButtonListener.IsDoubleClicked();
            }

            return false;
        }

        // ボタンが押されているらしい
        public bool IsButtonTouched() {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    if (IsButtonTouched(info)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsButtonTouched(string buttonName, string parentName = null) {
            return IsButtonTouched(GetButtonInfo(buttonName, parentName));
        }

        /// <summary>
        /// Touched reads the listener's pressed state, not its downed state.
        /// </summary>
        public bool IsButtonTouched(ButtonInfo buttonInfo) {
            UIButtonListener uiButtonListener = GetButtonListener(buttonInfo);

            if (uiButtonListener != null && IsButtonEnabled(buttonInfo)) {
                return uiButtonListener.IsPressed();
            }

            return false;
        }

        // ボタンが離されているらしい
        public bool IsButtonReleased() {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    if (IsButtonReleased(info)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsButtonReleased(string buttonName, string parentName = null) {
            return IsButtonReleased(GetButtonInfo(buttonName, parentName));
        }

        public bool IsButtonReleased(ButtonInfo buttonInfo) {
            UIButtonListener uiButtonListener = GetButtonListener(buttonInfo);

            if (uiButtonListener != null && IsButtonEnabled(buttonInfo)) {
                return uiButtonListener.IsReleased();
            }

            return false;
        }
        
        // ボタンがキャンセルされているらしい
        public bool IsButtonCanceled() {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    if (IsButtonCanceled(info)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsButtonCanceled(string buttonName, string parentName = null) {
            return IsButtonCanceled(GetButtonInfo(buttonName, parentName));
        }

        public bool IsButtonCanceled(ButtonInfo buttonInfo) {
            UIButtonListener uiButtonListener = GetButtonListener(buttonInfo);

            if (uiButtonListener != null && IsButtonEnabled(buttonInfo)) {
                return uiButtonListener.IsCanceled();
            }

            return false;
        }

        // ボタンがリピートしているらしい
        public bool IsButtonRepeated() {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    if (IsButtonRepeated(info)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsButtonRepeated(string buttonName, string parentName = null) {
            return IsButtonRepeated(GetButtonInfo(buttonName, parentName));
        }

        public bool IsButtonRepeated(ButtonInfo buttonInfo) {
            UIButtonListener uiButtonListener = GetButtonListener(buttonInfo);

            if (uiButtonListener != null && IsButtonEnabled(buttonInfo)) {
                return uiButtonListener.IsRepeated();
            }

            return false;
        }

        // ボタンリスナーのリセット
        public void ResetButtonListener() {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    ResetButtonListener(info);
                }
            }
        }

        /// <summary>
        /// A name that matches no button does nothing.
        /// </summary>
        public void ResetButtonListener(string buttonName, string parentName = null) {
            UIButtonListener uiButtonListener = GetButtonListener(buttonName, parentName);

            if (uiButtonListener != null) {
                uiButtonListener.Reset();
            }
        }

        protected void ResetButtonListener(ButtonInfo buttonInfo) {
            UIButtonListener uiButtonListener = GetButtonListener(buttonInfo);

            if (uiButtonListener != null) {
                uiButtonListener.Reset();
            }
        }

        // 状態の強制的変更2(アニメーション同時にはしない)
        public void SetButtonStatus(ButtonStatus buttonStatus) {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    SetButtonStatus(buttonStatus, info);
                }
            }
        }

        public void SetButtonStatus(ButtonStatus buttonStatus, string buttonName, string parentName = null) {
            SetButtonStatus(buttonStatus, GetButtonInfo(buttonName, parentName));
        }

        /// <summary>
        /// Forces a visible state on each UIButton. Every handled status except Invalided clears
        /// invalided and re-enables a disabled button before setting the state. Invalided marks the
        /// button, disables it and shows Disabled. Num is matched by no case and changes nothing.
        /// </summary>
        public void SetButtonStatus(ButtonStatus buttonStatus, ButtonInfo buttonInfo) {
            if (buttonInfo.uiButtons != null) {
                foreach (UIButton uiButton in buttonInfo.uiButtons) {
                    switch (buttonStatus) {
                    case ButtonStatus.Normal:
                        buttonInfo.invalided = false;
                        // 無効状態なら強制的に有効
                        if (IsButtonEnabled(buttonInfo) == false) {
                            EnableButton(buttonInfo);
                        }
                        uiButton.SetState(UIButtonColor.State.Normal, true);
                        break;
                    case ButtonStatus.Decided:
                    case ButtonStatus.DoubleClicked:
                    case ButtonStatus.Canceled:
                        buttonInfo.invalided = false;
                        // 無効状態なら強制的に有効
                        if (IsButtonEnabled(buttonInfo) == false) {
                            EnableButton(buttonInfo);
                        }
                        // Pressed is applied instantly, then Normal is set without the instant
                        // flag, so the button is shown pressed and then goes back to normal.
                        uiButton.SetState(UIButtonColor.State.Pressed, true);
                        uiButton.SetState(UIButtonColor.State.Normal, false);
                        break;
                    case ButtonStatus.Downed:
                    case ButtonStatus.Touched:
                    case ButtonStatus.Repeated:
                        buttonInfo.invalided = false;
                        // 無効状態なら強制的に有効
                        if (IsButtonEnabled(buttonInfo) == false) {
                            EnableButton(buttonInfo);
                        }
                        uiButton.SetState(UIButtonColor.State.Pressed, true);
                        break;
                    case ButtonStatus.Invalided:
                        buttonInfo.invalided = true;
                        // 無効状態にする
                        if (IsButtonEnabled(buttonInfo)) {
                            DisableButton(buttonInfo);
                        }
                        uiButton.SetState(UIButtonColor.State.Disabled, true);
                        break;
                    }
                }
            }

            // もしもボタンが使用されていれば、ボタンリスナーの状態もここで更新しておく
            UIButtonListener uiButtonListener = GetButtonListener(buttonInfo);

            // Invalided has already disabled every UIButton, so the gate here fails and the
            // listener is told only about the other statuses.
            if (uiButtonListener != null && IsButtonEnabled(buttonInfo)) {
                uiButtonListener.SetStatus(buttonStatus);
            }
        }

        // ボタンステータスの取得，何も触られていなかったら、Normal通常
        public ButtonStatus GetButtonStatus() {
            // The first button whose status is not Normal decides the result. With no buttons it
            // is Normal.
            ButtonStatus buttonStatus = ButtonStatus.Normal;

            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    buttonStatus = GetButtonStatus(info);
                    if (buttonStatus != ButtonStatus.Normal) {
                        return buttonStatus;
                    }
                }
            }

            return buttonStatus;
        }

        // ボタン設定内容
        public ButtonStatus GetButtonStatus(ButtonInfo buttonInfo) {
            // Checks in a fixed priority: click (Decided), downed, pressed (Touched), double
            // click, then release, which is reported as Canceled. A button that reports both a
            // click and a press gives Decided. Disabled buttons and null infos give Normal.
            UIButtonListener uiButtonListener = GetButtonListener(buttonInfo);

            if (uiButtonListener != null && IsButtonEnabled(buttonInfo)) {
                if (uiButtonListener.IsClicked()) {
                    return ButtonStatus.Decided;
                }

                if (uiButtonListener.IsDowned()) {
                    return ButtonStatus.Downed;
                }

                if (uiButtonListener.IsPressed()) {
                    return ButtonStatus.Touched;
                }

                if ( uiButtonListener.IsDoubleClicked() ) {
                    return ButtonStatus.DoubleClicked;
                }

                if (uiButtonListener.IsReleased()) {
                    return ButtonStatus.Canceled;
                }
            }

            return ButtonStatus.Normal;
        }

        public ButtonStatus GetButtonStatus(string buttonName, string parentName = null) {
            return GetButtonStatus(GetButtonInfo(buttonName, parentName));
        }

        // ボタン音設定
        public void SetButtonSound(string soundName, ButtonStatus buttonStatus = ButtonStatus.Decided, string buttonName = null) {
            // スプライト内の全てのボタンに設定する場合
            if (string.IsNullOrEmpty(buttonName) == true) {
                // No name given: every registered button's listener gets the sound.
                foreach (ButtonInfo info in f_buttonInfos) {
                    // 制作用の隙間用オブジェクトは弾く
                    if (info != null && info != null && info.uiButtons != null) {
                        SetButtonSoundToListener(info.uiButtonListener, soundName, buttonStatus);
                    }
                }
            }
            // スプライト内の指定したボタンに設定する場合
            else {
                // A named button is looked up without a parent name.
                UIButtonListener uiButtonListener = GetButtonListener(buttonName);
                SetButtonSoundToListener(uiButtonListener, soundName, buttonStatus);
            }
        }

        /// <summary>
        /// Downed and Touched share the pressed sound, and Canceled sets the released sound. Normal
        /// and Invalided are matched by no case and change nothing.
        /// </summary>
        private void SetButtonSoundToListener(UIButtonListener listener, string soundName, ButtonStatus buttonStatus = ButtonStatus.Decided) {
            if (listener != null) {
                switch (buttonStatus) {
                case ButtonStatus.Decided:
                    listener.SetClickedSound(soundName);
                    break;
                case ButtonStatus.DoubleClicked:
                    listener.SetDoubleClickedSound(soundName);
                    break;
                case ButtonStatus.Downed:
                    listener.SetPressedSound(soundName);
                    break;
                case ButtonStatus.Touched:
                    listener.SetPressedSound(soundName);
                    break;
                case ButtonStatus.Canceled:
                    listener.SetReleasedSound(soundName);
                    break;
                case ButtonStatus.Repeated:
                    listener.SetRepeatedSound(soundName);
                    break;
                }
            }
        }

        // ボタン項目 コールバック設定2
        public void SetButtonCallback(UIButtonListener.ProcessCallback onDecided) {
            if (f_buttonInfos != null) {
                foreach (ButtonInfo info in f_buttonInfos) {
                    SetButtonCallback(onDecided, info);
                }
            }
        }

        public void SetButtonCallback(UIButtonListener.ProcessCallback onDecided, string buttonName, string parentName = null) {
            SetButtonCallback(onDecided, GetButtonInfo(buttonName, parentName));
        }

        /// <summary>
        /// Only the decided callback is set. A null info does nothing.
        /// </summary>
        public void SetButtonCallback(UIButtonListener.ProcessCallback onDecided, ButtonInfo buttonInfo) {
            if (buttonInfo != null) {
                buttonInfo.uiButtonListener.SetDecidedCallback(onDecided);
            }
        }
        #endregion

        #region スライダー制御
        // 値取得
        public float GetSliderValue() {
            // Returns the value of the first registered slider only, or 0 when there are none.
            if (f_sliderInfos != null) {
                foreach (SliderInfo info in f_sliderInfos) {
                    return GetSliderValue(info);
                }
            }

            return 0.0f;
        }

        public float GetSliderValue(string sliderName, string parentName = null) {
            return GetSliderValue(GetSliderInfo(sliderName, parentName));
        }

        public float GetSliderValue(SliderInfo sliderInfo) {
            if (sliderInfo != null) {
                UISlider uiSlider = sliderInfo.uiSlider;
                if (uiSlider != null) {
                    return uiSlider.value;
                }
            }

            return 0.0f;
        }

        // 値設定
        public void SetSliderValue(float value) {
            if (f_sliderInfos != null) {
                foreach (SliderInfo info in f_sliderInfos) {
                    SetSliderValue(value, info);
                }
            }
        }

        public void SetSliderValue(float value, SliderInfo sliderInfo) {
            if (sliderInfo != null) {
                UISlider uiSlider = sliderInfo.uiSlider;
                if (uiSlider != null) {
                    uiSlider.value = value;
                }
            }
        }

        public void SetSliderValue(float value, string sliderName, string parentName = null) {
            SliderInfo info = GetSliderInfo(sliderName, parentName);
            if (info != null) {
                SetSliderValue(value, info);
            }
        }

        // シャフト数取得
        public int GetSliderSteps() {
            // Returns the step count of the first registered slider, or 0 when there are none.
            if (f_sliderInfos != null) {
                foreach (SliderInfo info in f_sliderInfos) {
                    return GetSliderSteps(info);
                }
            }

            return 0;
        }

        public int GetSliderSteps(SliderInfo sliderInfo) {
            if (sliderInfo != null) {
                UISlider uiSlider = sliderInfo.uiSlider;
                if (uiSlider != null) {
                    return uiSlider.numberOfSteps;
                }
            }
            return 0;
        }

        public int GetSliderSteps(string sliderName, string parentName = null) {
            SliderInfo info = GetSliderInfo(sliderName, parentName);
            if (info != null) {
                return GetSliderSteps(info);
            }

            return 0;
        }

        // シャフト数設定
        public void SetSliderSteps(int steps) {
            if (f_sliderInfos != null) {
                foreach (SliderInfo info in f_sliderInfos) {
                    SetSliderSteps(steps, info);
                }
            }
        }

        public void SetSliderSteps(int steps, SliderInfo sliderInfo) {
            if (sliderInfo != null) {
                UISlider uiSlider = sliderInfo.uiSlider;
                if (uiSlider != null) {
                    uiSlider.numberOfSteps = steps;
                }
            }
        }

        public void SetSliderSteps(int steps, string sliderName, string parentName = null) {
            SliderInfo info = GetSliderInfo(sliderName, parentName);
            if (info != null) {
                SetSliderSteps(steps, info);
            }
        }

        // スライダ方向設定
        public void SetSliderDirection(SliderDirection direction) {
            if (f_sliderInfos != null) {
                foreach (SliderInfo info in f_sliderInfos) {
                    SetSliderDirection(direction, info);
                }
            }
        }

        public void SetSliderDirection(SliderDirection direction, SliderInfo sliderInfo) {
            if (sliderInfo != null) {
                UISlider uiSlider = sliderInfo.uiSlider;
                if (uiSlider != null) {
                    uiSlider.fillDirection = (UIProgressBar.FillDirection)direction;
                }
            }
        }

        public void SetSliderDirection(SliderDirection direction, string sliderName, string parentName = null) {
            SliderInfo info = GetSliderInfo(sliderName, parentName);
            if (info != null) {
                SetSliderDirection(direction, info);
            }
        }

        // スライダ方向取得
        public SliderDirection GetSliderDirection() {
            // Returns the first direction other than None, or None when no slider has a UISlider.
            if (f_sliderInfos != null) {
                SliderDirection direction = SliderDirection.None;
                foreach (SliderInfo info in f_sliderInfos) {
                    direction = GetSliderDirection(info);

                    if (direction != SliderDirection.None) {
                        break;
                    }
                }
                return direction;
            }
            return SliderDirection.None;
        }

        public SliderDirection GetSliderDirection(SliderInfo sliderInfo) {
            if (sliderInfo != null) {
                UISlider uiSlider = sliderInfo.uiSlider;
                if (uiSlider != null) {
                    return (SliderDirection)uiSlider.fillDirection;
                }
            }

            return SliderDirection.None;
        }

        public SliderDirection GetSliderDirection(string sliderName, string parentName = null) {
            SliderInfo info = GetSliderInfo(sliderName, parentName);
            if (info != null) {
                return GetSliderDirection(info);
            }

            return SliderDirection.None;
        }

        // 値が変更されたか
        public bool IsSliderVolumeChanged() {
            if (f_sliderInfos != null) {
                foreach (SliderInfo info in f_sliderInfos) {
                    if (IsSliderVolumeChanged(info)) {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsSliderVolumeChanged(string sliderName, string parentName = null) {
            SliderInfo info = GetSliderInfo(sliderName, parentName);
            if (info != null) {
                return IsSliderVolumeChanged(info);
            }

            return false;
        }

        /// <summary>
        /// The change state comes from the UISliderListener attached at registration.
        /// </summary>
        public bool IsSliderVolumeChanged(SliderInfo sliderInfo) {
            if (sliderInfo != null) {
                UISliderListener uiSliderListener = sliderInfo.uiSliderListener;

                if (uiSliderListener != null) {
                    return uiSliderListener.IsVolumeChanged();
                }
            }

            return false;
        }

        // スライダー有効化
        public void EnableSlider() {
            if (f_sliderInfos != null) {
                foreach (SliderInfo info in f_sliderInfos) {
                    EnableSlider(info);
                }
            }
        }

        /// <summary>
        /// Enables both colliders, skipping nulls. It marks the slider active for pause handling
        /// and enables the UISlider component.
        /// </summary>
        public void EnableSlider(SliderInfo sliderInfo) {
            if (sliderInfo != null && sliderInfo.boxColliders != null) {
                for (int i = 0; i < SLIDER_COLLIDER_NUM; ++i) {
                    if (sliderInfo.boxColliders[i] != null) {
                        sliderInfo.boxColliders[i].enabled = true;
                    }
                }

                sliderInfo.actived = true;

                sliderInfo.uiSlider.enabled = true;
            }
        }

        public void EnableSlider(string sliderName, string parentName = null) {
            SliderInfo info = GetSliderInfo(sliderName, parentName);
            if (info != null) {
                EnableSlider(info);
            }
        }

        // スライダー無効化
        public void DisableSlider() {
            if (f_sliderInfos != null) {
                foreach (SliderInfo info in f_sliderInfos) {
                    DisableSlider(info);
                }
            }
        }

        /// <summary>
        /// Disables both colliders and the UISlider component, and records the slider as inactive
        /// so resume from a pause keeps it off.
        /// </summary>
        public void DisableSlider(SliderInfo sliderInfo) {
            if (sliderInfo != null && sliderInfo.boxColliders != null) {
                for (int i = 0; i < SLIDER_COLLIDER_NUM; ++i) {
                    if (sliderInfo.boxColliders[i] != null) {
                        sliderInfo.boxColliders[i].enabled = false;
                    }
                }

                sliderInfo.actived = false;

                sliderInfo.uiSlider.enabled = false;
            }
        }

        public void DisableSlider(string sliderName, string parentName = null) {
            SliderInfo info = GetSliderInfo(sliderName, parentName);
            if (info != null) {
                DisableSlider(info);
            }
        }

        public void EnableSliderAll() {
            DebugWarning("<color=green>[WARNING]Please change it | EnableSliderAll() ->> EnableSlider()</color>");
            EnableSlider();
        }

        public void DisableSliderAll() {
            DebugWarning("<color=green>[WARNING]Please change it | DisableSliderAll() ->> DisableSlider()</color>");
            DisableSlider();
        }

        private void PauseSlider(bool paused) {
            if (f_sliderInfos != null) {
                foreach (SliderInfo info in f_sliderInfos) {
                    PauseSlider(paused, info);
                }
            }
        }

        /// <summary>
        /// Pause disables the colliders only, and resume sets them back to actived. The UISlider
        /// component is left as it is in both cases.
        /// </summary>
        private void PauseSlider(bool paused, SliderInfo sliderInfo) {
            if (sliderInfo != null && sliderInfo.boxColliders != null) {
                for (int i = 0; i < SLIDER_COLLIDER_NUM; ++i) {
                    if (sliderInfo.boxColliders[i] != null) {
                        if (paused) {
                            sliderInfo.boxColliders[i].enabled = false;
                        } else {
                            sliderInfo.boxColliders[i].enabled = sliderInfo.actived ? true : false;
                        }
                    }
                }
            }
        }

        private void PauseSlider(bool paused, string sliderName, string parentName = null) {
            SliderInfo info = GetSliderInfo(sliderName, parentName);
            if (info != null) {
                PauseSlider(paused, info);
            }
        }
        #endregion

        #region スクロール制御
        // スクロール有効化
        public void EnableScroll() {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    EnableScroll(info);
                }
            }
        }

        /// <summary>
        /// Enables the scroll view and any attached scroll bars, and records the state for
        /// PauseScroll.
        /// </summary>
        public void EnableScroll(ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                scrollInfo.uiScrollView.enabled = true;
                scrollInfo.actived = true;
                
                if (scrollInfo.uiScrollView.horizontalScrollBar != null) {
                    scrollInfo.uiScrollView.horizontalScrollBar.enabled = true;
                }

                if (scrollInfo.uiScrollView.verticalScrollBar != null) {
                    scrollInfo.uiScrollView.verticalScrollBar.enabled = true;
                }
            }
        }

        public void EnableScroll(string scrollName, string parentName = null) {
            EnableScroll(GetScrollInfo(scrollName, parentName));
        }

        // スクロール無効化
        public void DisableScroll() {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    DisableScroll(info);
                }
            }
        }

        public void DisableScroll(ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                scrollInfo.uiScrollView.enabled = false;
                scrollInfo.actived = false;

                if (scrollInfo.uiScrollView.horizontalScrollBar != null) {
                    scrollInfo.uiScrollView.horizontalScrollBar.enabled = false;
                }
                if (scrollInfo.uiScrollView.verticalScrollBar != null) {
                    scrollInfo.uiScrollView.verticalScrollBar.enabled = false;
                }
            }
        }

        public void DisableScroll(string scrollName, string parentName = null) {
            DisableScroll(GetScrollInfo(scrollName, parentName));
        }

        private void PauseScroll(bool paused) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    PauseScroll(paused, info);
                }
            }
        }

        /// <summary>
        /// Only the scroll view's enabled flag is toggled. Scroll bars keep their state across a
        /// pause.
        /// </summary>
        private void PauseScroll(bool paused, ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                if (paused)
                {
                    scrollInfo.uiScrollView.enabled = false;
                }
                else
                {
                    scrollInfo.uiScrollView.enabled = scrollInfo.actived ? true : false;
                }
            }
        }

        private void PauseScroll(bool paused, string scrollName, string parentName = null) {
            PauseScroll(paused, GetScrollInfo(scrollName, parentName));
        }

        // スクロール停止
        public void DisableScrollSpring() {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    DisableScrollSpring(info);
                }
            }
        }

        /// <summary>
        /// Clears the momentum and disables the spring, so the view stops where it is.
        /// </summary>
        public void DisableScrollSpring(ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                scrollInfo.uiScrollView.currentMomentum = Vector3.zero;
                scrollInfo.uiScrollView.DisableSpring();
            }
        }

        public void DisableScrollSpring(string scrollName, string parentName = null) {
            DisableScrollSpring(GetScrollInfo(scrollName, parentName));
        }
        
        // クリッピング位置設定
        public void SetScrollClipRange(Vector4 clipRange) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollClipRange(clipRange, info);
                }
            }
        }

        /// <summary>
        /// Writes the panel's base clip region directly. Scroll infos without a panel are left
        /// alone.
        /// </summary>
        public void SetScrollClipRange(Vector4 clipRange, ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiPanel != null) {
                scrollInfo.uiPanel.baseClipRegion = clipRange;
            }
        }

        public void SetScrollClipRange(Vector4 clipRange, string scrollName, string parentName = null) {
            SetScrollClipRange(clipRange, GetScrollInfo(scrollName, parentName));
        }

        public void RestrictWithinBounds(bool instant = false, bool horizontal = true, bool vertical = true) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    RestrictWithinBounds(info, instant, horizontal, vertical);
                }
            }
        }

        public void RestrictWithinBounds(ScrollInfo scrollInfo, bool instant = false, bool horizontal = true, bool vertical = true) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                scrollInfo.uiScrollView.RestrictWithinBounds(instant, horizontal, vertical);
            }
        }

        public void RestrictWithinBounds(string scrollName, bool instant = false, bool horizontal = true, bool vertical = true) {
            // This lookup uses the scroll name only, with no parent name.
            RestrictWithinBounds(GetScrollInfo(scrollName), instant, horizontal, vertical);
        }

        public void SetScrollClipRange(Vector2 clipPosition, Vector2 clipSize) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollClipRange(clipPosition, clipSize, info);
                }
            }
        }

        /// <summary>
        /// Packs the position into x and y and the size into z and w, which is how baseClipRegion
        /// is laid out.
        /// </summary>
        public void SetScrollClipRange(Vector2 clipPosition, Vector2 clipSize, ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiPanel != null) {
                scrollInfo.uiPanel.baseClipRegion = new Vector4(clipPosition.x, clipPosition.y, clipSize.x, clipSize.y);
            }
        }

        public void SetScrollClipRange(Vector2 clipPosition, Vector2 clipSize, string scrollName, string parentName = null) {
            SetScrollClipRange(clipPosition, clipSize, GetScrollInfo(scrollName, parentName));
        }

        /// <summary>
        /// Returns the clip range of the first registered scroll only, or a zero vector when there
        /// are none.
        /// </summary>
        public Vector4 GetScrollClipRange() {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    return GetScrollClipRange(info);
                }
            }

            return new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
        }

        public Vector4 GetScrollClipRange(ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiPanel != null) {
                return scrollInfo.uiPanel.baseClipRegion;
            }

            return new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
        }

        public Vector4 GetScrollClipRange(string scrollName, string parentName = null) {
            return GetScrollClipRange(GetScrollInfo(scrollName));
        }
        
        // クリッピング ソフトネス設定
        public void SetScrollClipSoftness(Vector2 clipSoftness) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollClipSoftness(clipSoftness, info);
                }
            }
        }

        public void SetScrollClipSoftness(Vector2 clipSoftness, ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiPanel != null) {
                scrollInfo.uiPanel.clipSoftness = clipSoftness;
            }
        }

        public void SetScrollClipSoftness(Vector2 clipSoftness, string scrollName, string parentName = null) {
            SetScrollClipSoftness(clipSoftness, GetScrollInfo(scrollName, parentName));
        }

        // クリッピング ソフトネス取得
        public Vector2 GetScrollClipSoftness() {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    return GetScrollClipSoftness(info);
                }
            }

            return new Vector2(0.0f, 0.0f);
        }
        public Vector2 GetScrollClipSoftness(ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiPanel != null) {
                return scrollInfo.uiPanel.clipSoftness;
            }

            return new Vector2(0.0f, 0.0f);
        }
        public Vector2 GetScrollClipSoftness(string scrollName, string parentName = null) {
            return GetScrollClipSoftness(GetScrollInfo(scrollName, parentName));
        }

        // クリッピング位置オフセット設定
        public void SetScrollClipOffset(Vector2 clipOffset) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollClipOffset(clipOffset, info);
                }
            }
        }

        public void SetScrollClipOffset(Vector2 clipOffset, ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiPanel != null) {
                scrollInfo.uiPanel.clipOffset = clipOffset;
            }
        }

        public void SetScrollClipOffset(Vector2 clipOffset, string scrollName, string parentName = null) {
            SetScrollClipOffset(clipOffset, GetScrollInfo(scrollName, parentName));
        }

        // クリッピング位置オフセット取得
        public Vector2 GetScrollClipOffset() {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    return GetScrollClipOffset(info);
                }
            }

            return new Vector2(0.0f, 0.0f);
        }

        public Vector2 GetScrollClipOffset(ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiPanel != null) {
                return scrollInfo.uiPanel.clipOffset;
            }

            return new Vector2(0.0f, 0.0f);
        }

        public Vector2 GetScrollClipOffset(string scrollName, string parentName = null) {
            return GetScrollClipOffset(GetScrollInfo(scrollName, parentName));
        }

        // スクロール要素が触られているか
        public bool IsTouchedScrollItem() {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    if (IsTouchedScrollItem(info)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsTouchedScrollItem(ScrollInfo scrollInfo) {
            // Any listener in the item list that reports pressed makes this true. A null list
            // gives false.
            if (scrollInfo != null && scrollInfo.uiScrollListenerList != null) {
                foreach (UIScrollListener uiScrollListener in scrollInfo.uiScrollListenerList) {
                    if (uiScrollListener.IsPressed()) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsTouchedScrollItem(string scrollName, string parentName = null) {
            return IsTouchedScrollItem(GetScrollInfo(scrollName, parentName));
        }

        // スクロール内容設定
        public void SetScrollDelta(float delta) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollDelta(delta, info);
                }
            }
        }

        public void SetScrollDelta(float delta, ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                scrollInfo.uiScrollView.Scroll(delta);
            }
        }

        public void SetScrollDelta(float delta, string scrollName, string parentName = null) {
            SetScrollDelta(delta, GetScrollInfo(scrollName, parentName));
        }

        // スクロールリポジショニング
        public void RepositionScroll(bool scrollReset = true) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    RepositionScroll(info, scrollReset);
                }
            }
        }

        /// <summary>
        /// Re-lays out the grid and the table if present, resets the view position when asked, and
        /// then refreshes the scroll bars.
        /// </summary>
        public void RepositionScroll(ScrollInfo scrollInfo, bool scrollReset = true) {
            if (scrollInfo != null) {
                // グリッド or テーブル
                if (scrollInfo.uiGrid != null) {
                    scrollInfo.uiGrid.Reposition();
                }
                if (scrollInfo.uiTable != null) {
                    scrollInfo.uiTable.Reposition();
                }

                if (scrollReset == true && scrollInfo.uiScrollView != null) {
                    scrollInfo.uiScrollView.ResetPosition();
                }

                scrollInfo.uiScrollView.UpdateScrollbars(true);
            }
        }

        public void RepositionScroll(string scrollName, bool scrollReset = true) {
            RepositionScroll(GetScrollInfo(scrollName), scrollReset);
        }

        // 位置合わせ対象をセンターにしておくか
        public void SetScrollCenterOnChild(Sprite sprite) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollCenterOnChild(sprite, info);
                }
            }
        }

        public void SetScrollCenterOnChild(Sprite sprite, ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiCenterOnChild != null) {
                scrollInfo.uiCenterOnChild.CenterOn(sprite.transform);
            }
        }

        public void SetScrollCenterOnChild(Sprite sprite, string scrollName, string parentName = null) {
            SetScrollCenterOnChild(sprite, GetScrollInfo(scrollName, parentName));
        }

        // アイテム付活して中央になっているのか
        public GameObject GetScrollCenteredObject() {
            GameObject centeredObject = null;

            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    centeredObject = GetScrollCenteredObject(info);
                    if (centeredObject != null) {
                        return centeredObject;
                    }
                }
            }

            return null;
        }

        public GameObject GetScrollCenteredObject(ScrollInfo scrollInfo) {
            // Null until the helper has centred an object.
            if (scrollInfo != null && scrollInfo.uiCenterOnChild != null && scrollInfo.uiCenterOnChild.centeredObject != null) {
                return scrollInfo.uiCenterOnChild.centeredObject;
            }

            return null;
        }

        public GameObject GetScrollCenteredObject(string scrollName, string parentName = null) {
            return GetScrollCenteredObject(GetScrollInfo(scrollName, parentName));
        }

        public void SetScrollPivot(CenterPoint centerPoint) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollPivot(centerPoint, info);
                }
            }
        }

        public void SetScrollPivot(CenterPoint centerPoint, ScrollInfo scrollInfo) {
            if (centerPoint != CenterPoint.None && scrollInfo != null && scrollInfo.uiGrid != null) {
                // The CenterPoint value minus one is used as the UIWidget.Pivot number, so the two
                // enums must stay offset by exactly one. None is excluded before the cast.
                scrollInfo.uiGrid.pivot = (UIWidget.Pivot)(centerPoint - 1);
            }
        }

        public void SetScrollPivot(CenterPoint centerPoint, string scrollName, string parentName = null) {
            SetScrollPivot(centerPoint, GetScrollInfo(scrollName, parentName));
        }

        // スクロールの通知設定
        public void SetScrollNotification(UIScrollView.OnDragNotification onDragStarted, UIScrollView.OnDragNotification onDragFinished, UIScrollView.OnDragNotification onMomentumMove, UIScrollView.OnDragNotification onStoppedMoving) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollNotification(onDragStarted, onDragFinished, onMomentumMove, onStoppedMoving, info);
                }
            }
        }

        public void SetScrollNotification(UIScrollView.OnDragNotification onDragStarted, UIScrollView.OnDragNotification onDragFinished, UIScrollView.OnDragNotification onMomentumMove, UIScrollView.OnDragNotification onStoppedMoving, string scrollName, string parentName = null) {
            SetScrollNotification(onDragStarted, onDragFinished, onMomentumMove, onStoppedMoving, GetScrollInfo(scrollName, parentName));
        }

        public void SetScrollNotification(UIScrollView.OnDragNotification onDragStarted, UIScrollView.OnDragNotification onDragFinished, UIScrollView.OnDragNotification onMomentumMove, UIScrollView.OnDragNotification onStoppedMoving, ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                // Each callback replaces the earlier one rather than being added to it, so passing
                // null clears it.
                scrollInfo.uiScrollView.onDragStarted = onDragStarted;
                scrollInfo.uiScrollView.onDragFinished = onDragFinished;
                scrollInfo.uiScrollView.onMomentumMove = onMomentumMove;
                scrollInfo.uiScrollView.onStoppedMoving = onStoppedMoving;
            }
        }

        // スクロールバーの通知設定
        public void SetScrollBarNotification(UIProgressBar.OnPressed onPressed, UIProgressBar.OnDrag onDrag, UIProgressBar.OnDragFinished onDragFinished) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollBarNotification(onPressed, onDrag, onDragFinished, info);
                }
            }
        }

        public void SetScrollBarNotification(UIProgressBar.OnPressed onPressed, UIProgressBar.OnDrag onDrag, UIProgressBar.OnDragFinished onDragFinished, string scrollName, string parentName = null) {
            SetScrollBarNotification(onPressed, onDrag, onDragFinished, GetScrollInfo(scrollName, parentName));
        }

        public void SetScrollBarNotification(UIProgressBar.OnPressed onPressed, UIProgressBar.OnDrag onDrag, UIProgressBar.OnDragFinished onDragFinished, ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                if (scrollInfo.uiScrollView.horizontalScrollBar != null) {
                    // Both bars get the same three callbacks, replacing earlier ones.
                    scrollInfo.uiScrollView.horizontalScrollBar.onPressed = onPressed;
                    scrollInfo.uiScrollView.horizontalScrollBar.onDrag = onDrag;
                    scrollInfo.uiScrollView.horizontalScrollBar.onDragFinished = onDragFinished;
                }
                if (scrollInfo.uiScrollView.verticalScrollBar != null) {
                    scrollInfo.uiScrollView.verticalScrollBar.onPressed = onPressed;
                    scrollInfo.uiScrollView.verticalScrollBar.onDrag = onDrag;
                    scrollInfo.uiScrollView.verticalScrollBar.onDragFinished = onDragFinished;
                }
            }
        }

        // 遷移通知設定
        public void SetCenteringNotification(SpringPanel.OnCentering onCentering, SpringPanel.OnFinished onFinished) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetCenteringNotification(onCentering, onFinished, info);
                }
            }
        }

        public void SetCenteringNotification(SpringPanel.OnCentering onCentering, SpringPanel.OnFinished onFinished, string scrollName, string parentName = null) {
            SetCenteringNotification(onCentering, onFinished, GetScrollInfo(scrollName, parentName));
        }

        public void SetCenteringNotification(SpringPanel.OnCentering onCentering, SpringPanel.OnFinished onFinished, ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiCenterOnChild != null) {
                // Replaces the centring callbacks, as with the other notification setters.
                scrollInfo.uiCenterOnChild.onCentering = onCentering;
                scrollInfo.uiCenterOnChild.onFinished = onFinished;
            }
        }

        // 現在の移動量
        public Vector3 GetScrollMomentum() {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    return GetScrollMomentum(info);
                }
            }

            return Vector3.zero;
        }

        public Vector3 GetScrollMomentum(ScrollInfo scrollInfo) {
            // Uses Unity's implicit bool conversion of the component, which is false when it is
            // null or destroyed.
            if (scrollInfo != null && scrollInfo.uiScrollView) {
                return scrollInfo.uiScrollView.currentMomentum;
            }

            return Vector3.zero;
        }

        public Vector3 GetScrollMomentum(string scrollName, string parentName = null) {
            return GetScrollMomentum(GetScrollInfo(scrollName, parentName));
        }

        // スクロールバーの位置情報
        public float GetScrollBarValue() {
            float value = 0.0f;

            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    value = GetScrollBarValue(info);
                    // Returns the first non-zero bar value. A bar sitting at exactly 0 is treated
                    // the same as having no bar.
                    if (value != 0.0) {
                        return value;
                    }
                }
            }

            return value;
        }

        public float GetScrollBarValue(ScrollInfo scrollInfo) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                // The horizontal bar is read when both bars exist.
                if (scrollInfo.uiScrollView.horizontalScrollBar != null) {
                    return scrollInfo.uiScrollView.horizontalScrollBar.value;
                } else if (scrollInfo.uiScrollView.verticalScrollBar != null) {
                    return scrollInfo.uiScrollView.verticalScrollBar.value;
                }
            }

            return 0.0f;
        }

        public float GetScrollBarValue(string scrollName, string parentName = null) {
            return GetScrollBarValue(GetScrollInfo(scrollName, parentName));
        }

        // ドラッグ移動で利用する水平スクロールバー
        public void SetScrollBarOfHorizontal(GameObject scrollBarObject) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollBarOfHorizontal(info, scrollBarObject);
                }
            }
        }

        public void SetScrollBarOfHorizontal(ScrollInfo scrollInfo, GameObject scrollBarObject) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                UIProgressBar uiProgressBar = scrollBarObject.GetComponent(typeof(UIProgressBar)) as UIProgressBar;
                if (uiProgressBar != null) {
                    // From now on the bar's onChange also drives the scroll view through
                    // OnScrollBar.
                    scrollInfo.uiScrollView.horizontalScrollBar = uiProgressBar;
                    EventDelegate.Add(uiProgressBar.onChange, scrollInfo.uiScrollView.OnScrollBar);
                }
            }
        }

        public void SetScrollBarOfHorizontal(string scrollName, GameObject scrollBarObject) {
            SetScrollBarOfHorizontal(GetScrollInfo(scrollName), scrollBarObject);
        }

        // ドラッグ移動で利用する垂直スクロールバー
        public void SetScrollBarOfVertical(GameObject scrollBarObject) {
            if (f_scrollInfos != null) {
                foreach (ScrollInfo info in f_scrollInfos) {
                    SetScrollBarOfVertical(info, scrollBarObject);
                }
            }
        }

        public void SetScrollBarOfVertical(ScrollInfo scrollInfo, GameObject scrollBarObject) {
            if (scrollInfo != null && scrollInfo.uiScrollView != null) {
                UIProgressBar uiProgressBar = scrollBarObject.GetComponent(typeof(UIProgressBar)) as UIProgressBar;
                if (uiProgressBar != null) {
                    scrollInfo.uiScrollView.verticalScrollBar = uiProgressBar;
                    EventDelegate.Add(uiProgressBar.onChange, scrollInfo.uiScrollView.OnScrollBar);
                }
            }
        }

        public void SetScrollBarOfVertical(string scrollName, GameObject scrollBarObject) {
            SetScrollBarOfVertical(GetScrollInfo(scrollName),scrollBarObject);
        }
        #endregion

        #region 数制御
        // 値設定
        public void SetNumberValue(int volume, AlignmentType alignmentType, bool numberDigitFixed) {
            if (f_numberInfos != null) {
                foreach (NumberInfo info in f_numberInfos) {
                    SetNumberValue(volume, alignmentType, numberDigitFixed, info);
                }
            }
        }

        /// <summary>
        /// The int overloads widen to long and share the long path.
        /// </summary>
        public void SetNumberValue(int volume, AlignmentType alignmentType, bool numberDigitFixed, string numberName, string parentName = null) {
            SetNumberValueOfLong(volume, alignmentType, numberDigitFixed, numberName, parentName);
        }

        public void SetNumberValue(int volume, AlignmentType alignmentType, bool numberDigitFixed, NumberInfo numberInfo) {
            SetNumberValueOfLong(volume, alignmentType, numberDigitFixed, numberInfo);
        }

        // 値設定 (ロングタイプ)
        public void SetNumberValueOfLong(long volume, AlignmentType alignmentType, bool numberDigitFixed) {
            if (f_numberInfos != null) {
                foreach (NumberInfo info in f_numberInfos) {
                    SetNumberValueOfLong(volume, alignmentType, numberDigitFixed, info);
                }
            }
        }

        public void SetNumberValueOfLong(long volume, AlignmentType alignmentType, bool numberDigitFixed, NumberInfo numberInfo) {
            if (numberInfo != null) {
                // The clamp keeps the value in 0..volumeMax. With four digits, 12345 shows 9999
                // and −5 shows 0.
                numberInfo.volume = Mathf.Clamp(volume, 0, numberInfo.volumeMax);
                numberInfo.alignmentType = alignmentType;
                numberInfo.numberDigitFixed = numberDigitFixed;

                UpdateNumberSprite(numberInfo);
            }
        }

        public void SetNumberValueOfLong(long volume, AlignmentType alignmentType, bool numberDigitFixed,
            string numberName, string parentName = null) {
            SetNumberValueOfLong(volume, alignmentType, numberDigitFixed, GetNumberInfo(numberName, parentName));
        }


        //
        // ボリューム値
        public void SetNumberVolume(int volume) {
            SetNumberVolumeOfLong((long)volume);
        }

        public void SetNumberVolume(int volume, NumberInfo numberInfo) {
            SetNumberVolumeOfLong((long)volume, numberInfo);
        }

        public void SetNumberVolume(int volume, string numberName, string parentName = null) {
            SetNumberVolumeOfLong((long)volume, numberName, parentName);
        }

        //
        // ボリューム値(ロングタイプ)
        public void SetNumberVolumeOfLong(long volume) {
            if (f_numberInfos != null) {
                foreach (NumberInfo info in f_numberInfos) {
                    SetNumberVolumeOfLong(volume, info);
                }
            }
        }

        public void SetNumberVolumeOfLong(long volume, NumberInfo numberInfo) {
            if (numberInfo != null) {
                // Same clamp as above. The alignment and fixed-digit settings stay as they were.
                numberInfo.volume = Mathf.Clamp(volume, 0, numberInfo.volumeMax);

                UpdateNumberSprite(numberInfo);
            }
        }

        public void SetNumberVolumeOfLong(long volume, string numberName, string parentName = null) {
            SetNumberVolumeOfLong(volume, GetNumberInfo(numberName, parentName));
        }
        

        // アライメント
        public void SetNumberAlignment(AlignmentType alignmentType) {
            if (f_numberInfos != null) {
                foreach (NumberInfo info in f_numberInfos) {
                    SetNumberAlignment(alignmentType, info);
                }
            }
        }

        public void SetNumberAlignment(AlignmentType alignmentType, NumberInfo numberInfo) {
            if (numberInfo != null) {
                numberInfo.alignmentType = alignmentType;

                UpdateNumberSprite(numberInfo);
            }
        }

        public void SetNumberAlignment(AlignmentType alignmentType, string numberName, string parentName = null) {
            SetNumberAlignment(alignmentType, GetNumberInfo(numberName, parentName));
        }

        // 固定表示フラグ
        public void SetNumberDigitFixed(bool numberDigitFixed) {
            if (f_numberInfos != null) {
                foreach (NumberInfo info in f_numberInfos) {
                    SetNumberDigitFixed(numberDigitFixed, info);
                }
            }
        }

        public void SetNumberDigitFixed(bool numberDigitFixed, NumberInfo numberInfo) {
            if (numberInfo != null) {
                numberInfo.numberDigitFixed = numberDigitFixed;

                UpdateNumberSprite(numberInfo);
            }
        }

        public void SetNumberDigitFixed(bool numberDigitFixed, string numberName, string parnetName = null) {
            SetNumberDigitFixed(numberDigitFixed, GetNumberInfo(numberName, parnetName));
        }

        //
        // 数の更新
        //
        private void UpdateNumberSprite() {
            if (f_numberInfos != null) {
                foreach (NumberInfo info in f_numberInfos) {
                    UpdateNumberSprite(info);
                }
            }
        }

        private void UpdateNumberSprite(string numberName, string parentName = null) {
            if (string.IsNullOrEmpty(numberName)) {
                UpdateNumberSprite();
            }
            UpdateNumberSprite(GetNumberInfo(numberName, parentName));
        }

        /// <summary>
        /// Writes one digit per sprite, with the ones digit in slot 0. Leading slots whose
        /// remaining value is zero are hidden unless digits are fixed. Unless alignment is None,
        /// each shown digit moves to point − digitSpacing × slot. Example: 305 with four slots
        /// shows 5, 0 and 3 and hides slot 3, since the remainder after three divisions by 10 is 0.
        /// </summary>
        private void UpdateNumberSprite(NumberInfo numberInfo) {
            if (numberInfo != null) {
                Vector3 localPos;
                // The slot index of the highest digit to show, taken as GetDigitNumber minus one.
                // The alignment cases place this slot.
                int digitNumber = Mathf.GetDigitNumber(numberInfo.volume) - 1;
                long restNumber = numberInfo.volume;
                // The full distance from the highest slot to slot 0, divided below into the step
                // between neighbouring slots.
                float digitSpacing = numberInfo.rightPoint - numberInfo.leftPoint;
                int uiSpriteListLength = numberInfo.uiSpriteInfos.Count - 1;
                float point = 0.0f;
                string sprintName = string.Empty;
                
                const string NUMBER = "number_";
                const string DEFAULT_NUMBER = "00_";
                int numberLength = NUMBER.Length;
                int defaultNumLength = DEFAULT_NUMBER.Length;
                int defIdx = 0;

                // X座標の差
                if (uiSpriteListLength != 0) {
                    // With four slots, leftPoint −30 and rightPoint 30, the step is 60 / 3 = 20. A
                    // single slot would give a zero divisor, so the undivided span is kept in that
                    // case.
                    digitSpacing /= uiSpriteListLength;
                }

                // 固定表示（位オーバー数分を計算）
                if (numberInfo.numberDigitFixed) {
                    // Fixed digits use every slot, so alignment treats the number as full width.
                    digitNumber = numberInfo.uiSpriteInfos.Count - 1;
                } 

                // 左、中央、右なら
                switch (numberInfo.alignmentType) {
                case AlignmentType.Left:
                    // Left: the highest shown slot lands on leftPoint. With step 20, leftPoint −30
                    // and two digits (digitNumber 1), point is −10, so the ones digit sits at −10
                    // and the tens at −30.
                    point = numberInfo.leftPoint + digitSpacing * digitNumber;
                    break;
                case AlignmentType.Center:
                    // Center: start from the middle of the span and shift right by half the used
                    // width. With the same numbers, the middle is 0 and 1 / 2 × 20 gives point 10,
                    // so the digits sit at 10 and −10, centred on 0.
                    point = numberInfo.leftPoint + (numberInfo.rightPoint - numberInfo.leftPoint) / 2;
                    point += digitNumber / 2.0f * digitSpacing;
                    break;
                case AlignmentType.Right:
                    // Right: the ones digit stays on rightPoint. With rightPoint 30 and step 20,
                    // three digits sit at 30, 10 and −10.
                    point = numberInfo.rightPoint;
                    break;
                case AlignmentType.None:
                    // 表示位置は自由なので、何も処理を行わない
                    break;
                }

                // 数
                for (int i = 0; i < numberInfo.uiSpriteInfos.Count; ++i) {
                    // 一桁は必ず表示、または数が0以上であったら
                    if (i == 0 || restNumber > 0 || numberInfo.numberDigitFixed) {
                        // This branch runs for slot 0, for any slot while a non-zero remainder is
                        // left, or for every slot when digits are fixed. Slot 0 therefore shows 0
                        // for a value of 0.
                        if (numberInfo.uiSpriteInfos[i].uiSprite.gameObject.activeSelf == false) {
                            numberInfo.uiSpriteInfos[i].uiSprite.gameObject.SetActive(true);
                        }

                        // スプライト名を変える
                        sprintName = numberInfo.numberObject.name + "_" + (restNumber % 10);
                        sprintName = sprintName.Remove(0, numberLength);
                        defIdx = sprintName.IndexOf("_");
                        // Everything up to and including the first remaining underscore is
                        // dropped, so with a longer name only its first segment goes: "number_a_b"
                        // with digit 7 ends as "number_b_7".
                        sprintName = sprintName.Remove(0, defIdx + 1);
                        sprintName = NUMBER + sprintName;

                        // 数を調べてプレファブに同名プレファブが存在しない場合は
                        // 「数_m」をセットする
                        if (numberInfo.uiSpriteInfos[i].uiSprite.atlas != null && numberInfo.uiSpriteInfos[i].uiSprite.atlas.GetSprite(sprintName) == null)
                        {
                            // When the atlas has no sprite of the first name, the same
                            // construction is repeated with an "_m" suffix, giving e.g.
                            // "number_5_m". With no atlas, the first name is used without a check.
                            var mark = "_m";
                            defIdx = 0;
                            sprintName = string.Empty;
                            sprintName = numberInfo.numberObject.name + "_" + (restNumber % 10) + mark;
                            sprintName = sprintName.Remove(0, numberLength);
                            defIdx = sprintName.IndexOf("_");
                            sprintName = sprintName.Remove(0, defIdx + 1);
                            sprintName = NUMBER + sprintName;

                        }

                        numberInfo.uiSpriteInfos[i].uiSprite.spriteName = sprintName;

                        // 数の表示位置
                        if (numberInfo.alignmentType != AlignmentType.None) {
                            localPos = numberInfo.uiSpriteInfos[i].gameObject.transform.localPosition;
                            // Only X moves; Y and Z keep their authored values.
                            numberInfo.uiSpriteInfos[i].gameObject.transform.localPosition = new Vector3(point - digitSpacing * i, localPos.y, localPos.z);
                        }
                    }
                    // 数表示不要
                    else {
                        // Hidden slots keep their last sprite name and position.
                        numberInfo.uiSpriteInfos[i].uiSprite.gameObject.SetActive(false);
                    }

                    // Integer division moves to the next digit: 305, then 30, then 3, then 0.
                    restNumber /= 10;
                }
            }
        }

        #endregion


        #region テキスト制御
        // テキストセット
        public void SetText(string text) {
            // Every registered text gets the same string, each in its own saved colour.
            if (f_textInfos != null) {
                foreach (TextInfo info in f_textInfos) {
                    SetText(text, info);
                }
            }
        }

        /// <summary>
        /// Uses line lineNo of the named text resource. An unknown resource sets empty text.
        /// </summary>
        public void SetText(string textName, int lineNo) {
            string text = string.Empty;
            if (resource.ExistsRsText(textName) == true) {
                text = resource.GetRsText(textName).GetText(lineNo);
            }
            SetText(text);
        }

        public void SetText(string textName, int lineNo, string partsName, string parentName = null) {
            string text = string.Empty;
            if (resource.ExistsRsText(textName) == true) {
                text = resource.GetRsText(textName).GetText(lineNo);
            }
            SetText(text, GetTextInfo(partsName, parentName));
        }

        /// <summary>
        /// On first use, the widget's authored colour is saved into defaultColor and the widget
        /// colour is set to white, so the colour is carried by the text's colour tag from then on.
        /// The text is then written with that saved colour.
        /// </summary>
        public void SetText(string text, TextInfo textInfo) {
            if (textInfo != null) {

                // テキストオブジェクトが表示されない対策のため文字色温存を1回のみ行う
                if (textInfo.uiLabel != null) {
                    if (textInfo.savedColor == false) {
                        textInfo.savedColor = true;
                        textInfo.defaultColor = textInfo.uiLabel.color;
                        textInfo.uiLabel.color = new Color(1.0f, 1.0f, 1.0f);
                    }
                    SetText(text, textInfo, textInfo.defaultColor);
                } else if (textInfo.sysFontText != null) {
                    if (textInfo.savedColor == false)
                    {
                        textInfo.savedColor = true;
                        textInfo.defaultColor = textInfo.sysFontText.FontColor;
                        textInfo.sysFontText.FontColor = new Color(1.0f, 1.0f, 1.0f);
                    }
                    SetText(text, textInfo, textInfo.defaultColor);
                }
                
            }
        }

        public void SetText(string text, TextInfo textInfo, Color color) {
            if (textInfo != null) {
                // Channels are scaled to 0..255 and truncated. Colour (1, 0.5, 0) gives 255, 127
                // and 0, so the opening tag below is "[FF7F00]", and "[-]" closes it.
                int red = (int)(color.r * 255);
                int green = (int)(color.g * 255);
                int blue = (int)(color.b * 255);

                string encodingTop = "[" + red.ToString("X2") + green.ToString("X2") + blue.ToString("X2") + "]";
                string encodingBottom = "[-]";
                string replaceString = string.Empty;

                if (string.IsNullOrEmpty(systemConfig.replaceStringToLineBreak) == true)
                {
                    replaceString = text;
                }
                else
                {
                    // Every occurrence of the configured marker becomes a line break. With no
                    // marker configured, the text is used as it is.
                    replaceString = text.Replace(systemConfig.replaceStringToLineBreak, "\n");
                }

                if (textInfo.uiLabel != null) {

                    if (textInfo.uiLabel.bitmapFont != null)
                    {
                        // The filter mode is set on the bitmap font's texture object, so it
                        // affects every label drawn with that font.
                        textInfo.uiLabel.bitmapFont.material.mainTexture.filterMode = (FilterMode)f_textFilterMode;
                    }
                    
                    // カラーコードを埋め込める状態であれば
                    if (textInfo.uiLabel.supportEncoding == true) {
                        // わざわざ入力側で白色を作るようにしたのは、
                        // フォント側の色も設定で変えられるようにするため
                        // 元々の状態だと、フォント側を指定するとスプライト側が劣性になり色味が変えられない
                        textInfo.uiLabel.color = new Color(1.0f, 1.0f, 1.0f);
                        // The label colour is white and the colour travels in the tag, so the
                        // label shows the tag colour unchanged.
                        textInfo.uiLabel.text = encodingTop + replaceString + encodingBottom;
                    }
                    // 埋め込めない状態だったら
                    else {
                        // Without encoding support, the colour goes to the label colour and the
                        // text stays plain.
                        textInfo.uiLabel.color = color;
                        textInfo.uiLabel.text = replaceString;
                    }
                } else if (textInfo.sysFontText != null) {
                    // カラーコードを埋め込める状態であれば
                    // わざわざ入力側で白色を作るようにしたのは、
                    // フォント側の色も設定で変えられるようにするため
                    // 元々の状態だと、フォント側を指定するとスプライト側が劣性になり色味が変えられない
                    textInfo.sysFontText.FontColor = new Color(1.0f, 1.0f, 1.0f);
                    // SysFontText always receives the tagged form, with its font colour set to
                    // white.
                    textInfo.sysFontText.Text = encodingTop + replaceString + encodingBottom;
                }
            }
        }

        public void SetText(string text, string partsName, string parentName = null) {
            SetText(text, GetTextInfo(partsName, parentName));
        }

        public void SetText(string text, string partsName, string parentName, Color color) {
            SetText(text, GetTextInfo(partsName, parentName), color);
        }

        //
        // フィルタモード
        //
        public void SetTextFilterMode(TextFilterMode filterMode)
        {
            // Only stored here. It is applied on the next SetText that reaches a UILabel with a
            // bitmap font.
            f_textFilterMode = filterMode;
        }

        //
        // アライメント
        //
        public void SetTextAlignment(AlignmentType alignmentType) {
            if (f_textInfos != null) {
                foreach (TextInfo info in f_textInfos) {
                    SetTextAlignment(alignmentType, info);
                }
            }
        }

        public void SetTextAlignment(AlignmentType alignmentType, TextInfo textInfo) {
            // None leaves the label's alignment unchanged, and SysFontText targets are skipped.
            if (textInfo != null && textInfo.uiLabel != null)
            {
                switch (alignmentType)
                {
                case AlignmentType.Center:
                    textInfo.uiLabel.alignment = NGUIText.Alignment.Center;
                    break;
                case AlignmentType.Left:
                    textInfo.uiLabel.alignment = NGUIText.Alignment.Left;
                    break;
                case AlignmentType.Right:
                    textInfo.uiLabel.alignment = NGUIText.Alignment.Right;
                    break;
                }
            }
        }

        public void SetTextAlignment(AlignmentType alignmentType, string partsName, string parentName = null) {
            SetTextAlignment(alignmentType, GetTextInfo(partsName, parentName));
        }

        //
        // カラー
        //
        public void SetTextColor(Color color) {
            if (f_textInfos != null) {
                foreach (TextInfo info in f_textInfos) {
                    SetTextColor(color, info);
                }
            }
        }

        /// <summary>
        /// Stores the colour as defaultColor and marks it as saved, so the next plain SetText uses
        /// this colour instead of the authored one.
        /// </summary>
        public void SetTextColor(Color color, TextInfo textInfo) {
            if (textInfo != null) {

                if (textInfo.uiLabel != null)
                {
                    textInfo.savedColor = true;
                    textInfo.defaultColor = color;
                    // The label colour takes the new colour now. A later SetText on a label with
                    // encoding support sets it back to white and carries the colour in the tag.
                    textInfo.uiLabel.color = color;
                }
                else if (textInfo.sysFontText != null)
                {
                    textInfo.savedColor = true;
                    textInfo.defaultColor = color;
                    // White is assigned before the real colour, so the font colour ends up as the
                    // given colour.
                    textInfo.sysFontText.FontColor = new Color(1.0f, 1.0f, 1.0f);
                    textInfo.sysFontText.FontColor = color;
                }
            }
        }

        public void SetTextColor(Color color, string partsName, string parentName = null) {
            SetTextColor(color, GetTextInfo(partsName, parentName));
        }
        //
        // オーバーフロータイプ
        //
        public void SetTextOverflowType(TextOverflowType overflowType) {
            if (f_textInfos != null) {
                foreach (TextInfo info in f_textInfos) {
                    SetTextOverflowType(overflowType, info);
                }
            }
        }

        public void SetTextOverflowType(TextOverflowType overflowType, TextInfo textInfo) {
            // Labels not yet under a panel are skipped.
            if (textInfo != null && textInfo.uiLabel != null && textInfo.uiLabel.panel != null) {
                textInfo.uiLabel.overflowMethod = (UILabel.Overflow)overflowType;
            }
        }

        public void SetTextOverflowType(TextOverflowType overflowType, string partsName, string parentName = null) {
            SetTextOverflowType(overflowType, GetTextInfo(partsName, parentName));
        }

        #endregion

        #region アニメーション関連
        //
        // アニメーション実行
        //
        public void PlayAnimation(string animationName = null, bool restart = true, string partsName = null, string parentName = null) {
            // Only a whole-sprite call clears f_animationPaused; a call for one part leaves it as
            // it is.
            if (string.IsNullOrEmpty(partsName)) {
                f_animationPaused = false;
            }

            // An empty part name targets the root. A part that cannot be found gives no animator,
            // and the call then does nothing.
            Animator animator = GetAnimator(partsName, parentName);
            AnimationListener animationListener = GetAnimationListener(partsName, parentName);
            
            bool receiveFlag = false;

            if (animator != null) {
                // Direct path, used outside the window that follows SetData.
                if (f_dataSetting == false) {
                    animator.enabled = true;

                    if (string.IsNullOrEmpty(animationName) == false) {
                        AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);

                        // With restart, the named state starts from normalized time 0 on layer 0.
                        // Without restart, the name is used as a trigger parameter, so the
                        // controller's transitions decide what plays.
                        if (restart) {
                            int nameHash = Animator.StringToHash(animationName);
                            animator.Play(nameHash, 0, 0.0f);
                            animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
                            receiveFlag = true;
                        } else {
                            animator.SetTrigger(animationName);
                        }
                    } else if (restart) {
                        // With no name but restart set, the current layer-0 state replays from its
                        // start. With no name and no restart, the animator is only enabled.
                        AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
                        animator.Play(animatorStateInfo.nameHash, 0, 0.0f);
                        receiveFlag = true;
                    }
                } else {
                    // Inside the SetData window, the request is recorded for OnUpdate and the
                    // animator is enabled now. The start notice is still sent here when a name or
                    // restart is given.
                    AnimationSaveInfo info = new AnimationSaveInfo();

                    info.animationName = animationName;
                    info.restart = restart;
                    info.partsName = partsName;

                    f_animationSaveInfos.Add(info);

                    animator.enabled = true;

                    if (string.IsNullOrEmpty(animationName) == false) {
                        receiveFlag = true;
                    }

                    if (restart == true) {
                        receiveFlag = true;
                    }
                }
                if (receiveFlag) {
                    // The start notice goes to the listener chosen by the same part name.
                    animationListener.OnAnimationStart();
                }
            }
        }

        //
        // アニメーション停止
        //
        public void StopAnimation(string partsName = null, string parentName = null) {
            // Stopping disables the animator, exactly like pausing. With no part name it also
            // marks the whole sprite paused, and a later PlayAnimation with no part clears that
            // and re-enables the animator.
            PauseAnimation(true, partsName);
        }

        //
        // アニメーション停止
        //
        public void PauseAnimation(bool paused, string partsName = null, string parentName = null) {
            // A whole-sprite pause also sets f_animationPaused, so OnPause's resume keeps the
            // animators stopped.
            if (string.IsNullOrEmpty(partsName)) {
                f_animationPaused = paused;
            }

            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                animator.enabled = paused ? false : true;
            }
        }

        /// <summary>
        /// Pause disables every registered animator. Resume looks only at the whole-sprite flag: it
        /// enables every registered animator when the flag is false and none of them when it is
        /// true.
        /// </summary>
        private void PauseAnimationAll(bool paused) {
            if (f_animationInfos != null) {
                if (paused) {
                    foreach (AnimationInfo info in f_animationInfos) {
                        if (info != null && info.animator != null) {
                            info.animator.enabled = false;
                        }
                    }
                } else {
                    foreach (AnimationInfo info in f_animationInfos) {
                        if (info != null && info.animator != null) {
                            info.animator.enabled = f_animationPaused ? false : true;
                        }
                    }
                }
            }
        }

        //
        // 指定アニメーションが再生されているか
        //
        public bool IsAnimating(string name, string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                // Compares only against the current state of layer 0.
                if (animator.GetCurrentAnimatorStateInfo(0).IsName(name) == true) {
                    return true;
                }
            }

            return false;
        }

        public bool IsAnimating(int nameHash = 0, string partsName = null, string parentName = null) {
            // A nameHash of 0 asks the listener whether anything is playing. Any other value is
            // compared with the layer-0 state hash, and a state hash of 0 never matches.
            if (nameHash == 0) {
                // とりあえず、デフォルトは名前にしておく
                AnimationListener animationListener = GetAnimationListener(partsName, parentName);
                if (animationListener != null) {
                    return animationListener.IsPlaying();
                }
            } else {
                // アニメータのステート状態からハッシュを取って比較
                Animator animator = GetAnimator(partsName, parentName);
                if (animator != null) {
                    AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
                    if (animatorStateInfo.nameHash != 0 && animatorStateInfo.nameHash == nameHash) {
                        return true;
                    }
                }
            }

            return false;
        }

        //    
        // アニメーションコントローラ
        //    
        public bool ExistsAnimationController(string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);

            if (animator != null) {
                return animator.runtimeAnimatorController != null;
            }

            return false;
        }

        //    
        // アニメーションの速度設定
        //    
        public void SetAnimationSpeed(float speed, string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                // Only a whole-sprite call updates f_animationSpeed.
                if (string.IsNullOrEmpty(partsName)) {
                    f_animationSpeed = speed;
                }

                animator.speed = speed;
            }
        }

        //
        // アニメーションの取得
        //
        public float GetAnimationSpeed(string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                return animator.speed;
            }

            return 0.0f;
        }

        //
        // アニメーションのフレーム設定 
        //
        public void SetAnimationFrame(float frame, string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                // ForceStateNormalizedTime takes a normalized time, so 0.5 means halfway through
                // the current state, not a frame number.
                animator.ForceStateNormalizedTime(frame);
            }
        }

        //
        // アニメーションのフレーム取得
        //
        public float GetAnimationFrame(string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                // The integer part of normalizedTime counts completed loops, so 2.25 means a
                // quarter of the way into the third loop.
                return animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
            }

            return 0.0f;
        }

        //
        // 受信パラメータの初期化
        //
        public virtual void ResetAnimationReceiveParam() {
            if (f_partsList != null) {
                foreach (AnimationInfo info in f_animationInfos) {
                    ResetAnimationReceiveParam(info);
                }
            }
        }

        protected virtual void ResetAnimationReceiveParam(AnimationInfo animationInfo) {
            if (animationInfo != null) {
                AnimationListener animationListener = GetAnimationListener(animationInfo);
                if (animationListener != null) {
                    animationListener.InitReceiveParam();
                }
            }
        }

        public virtual void ResetAnimationReceiveParam(string partsName, string parentName = null) {
            if (string.IsNullOrEmpty(partsName)) {
                ResetAnimationReceiveParam();
            } else {
                AnimationInfo info = GetAnimationInfo(partsName, parentName);
                if (info != null) {
                    ResetAnimationReceiveParam(info);
                }
            }
        }

        //
        // アニメーションからパラメータ受信
        //
        public virtual int GetAnimationReceiveParam() {
            // −1 means no parameter. The first registered animation whose listener reports another
            // value wins.
            int value = -1;

            if (f_animationInfos != null) {
                foreach (AnimationInfo info in f_animationInfos) {
                    value = GetAnimationReceiveParam(info);
                    if (value != -1) {
                        break;
                    }
                }
            }

            return value;
        }

        protected virtual int GetAnimationReceiveParam(AnimationInfo animationInfo) {
            if (animationInfo != null) {
                AnimationListener animationListener = GetAnimationListener(animationInfo);
                if (animationListener != null) {
                    return animationListener.GetReceiveParam();
                }
            }

            return -1;
        }

        public virtual int GetAnimationReceiveParam(string partsName, string parentName = null) {
            if (string.IsNullOrEmpty(partsName)) {
                return GetAnimationReceiveParam();
            }

            AnimationInfo info = GetAnimationInfo(partsName, parentName);
            if (info != null) {
                return GetAnimationReceiveParam(info);
            }

            return -1;
        }

        //
        // アニメーションコントロール変数(int)
        //
        public void SetAnimationConditionsOfInteger(string paramName, int value, string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                animator.SetInteger(paramName, value);
            }
        }

        public int GetAnimationConditionsOfInteger(string paramName, string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                return animator.GetInteger(paramName);
            }

            // The −1 returned when there is no animator cannot be told apart from a stored −1.
            return -1;
        }

        //
        // アニメーションコントロール変数(float)
        //
        public void SetAnimationConditionsOfFloat(string paramName, float value, string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                animator.SetFloat(paramName, value);
            }
        }

        public float GetAnimationConditionsOfFloat(string paramName, string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                return animator.GetFloat(paramName);
            }

            return 0.0f;
        }

        //
        // アニメーションコントロール変数(bool)
        //
        public void SetAnimationConditionsOfBool(string paramName, bool value, string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                animator.SetBool(paramName, value);
            }
        }

        public bool GetAnimationConditionsOfBool(string paramName, string partsName = null, string parentName = null) {
            Animator animator = GetAnimator(partsName, parentName);
            if (animator != null) {
                return animator.GetBool(paramName);
            }

            return false;
        }


        //
        // NGUIアニメーション
        //
        public void PlayTweenAnimation(string partsName = null, string parentName = null) {
            if (string.IsNullOrEmpty(partsName) == true && f_gameObject != null) {
                // Only tweeners on the root object itself are affected, not those on child parts.
                UITweener[] tweeners = f_gameObject.GetComponents<UITweener>();
                foreach (UITweener tweener in tweeners) {
                    tweener.enabled = true;
                    // Tweeners are enabled and rewound, so each one replays from its start values.
                    tweener.ResetToBeginning();
                }
            } else {
                PartsInfo info = GetPartsInfo(partsName, parentName);
                if (info != null) {
                    PlayTweenAnimation(info);
                }
            }
        }

        public void PlayTweenAnimation(PartsInfo partsInfo) {
            if (partsInfo != null && partsInfo.gameObject != null) {
                UITweener[] tweeners = partsInfo.gameObject.GetComponents<UITweener>();
                foreach (UITweener tweener in tweeners) {
                    tweener.enabled = true;
                    tweener.ResetToBeginning();
                }
            }
        }

        public void StopTweenAnimation(string partsName = null, string parentName = null) {
            if (string.IsNullOrEmpty(partsName) == true && f_gameObject != null) {
                UITweener[] tweeners = f_gameObject.GetComponents<UITweener>();
                foreach (UITweener tweener in tweeners) {
                    tweener.enabled = false;
                }
            } else {
                PartsInfo info = GetPartsInfo(partsName, parentName);
                if (info != null) {
                    StopTweenAnimation(info);
                }
            }
        }

        public void StopTweenAnimation(PartsInfo partsInfo) {
            if (partsInfo != null && partsInfo.gameObject != null) {
                UITweener[] tweeners = partsInfo.gameObject.GetComponents<UITweener>();
                foreach (UITweener tweener in tweeners) {
                    tweener.enabled = false;
                }
            }
        }

        public void PauseTweenAnimation(bool paused, string partsName = null, string parentName = null) {
            if (string.IsNullOrEmpty(partsName) == true && f_gameObject != null) {
                UITweener[] tweeners = f_gameObject.GetComponents<UITweener>();
                foreach (UITweener tweener in tweeners) {
                    // Pausing disables the tweeners, and resuming enables them again.
                    tweener.enabled = !paused;
                }
            } else {
                PartsInfo info = GetPartsInfo(partsName, parentName);
                if (info != null) {
                    PauseTweenAnimation(paused, info);
                }
            }
        }

        public void PauseTweenAnimation(bool paused, PartsInfo partsInfo) {
            if (partsInfo != null && partsInfo.gameObject != null) {
                UITweener[] tweeners = partsInfo.gameObject.GetComponents<UITweener>();
                foreach (UITweener tweener in tweeners) {
                    tweener.enabled = !paused;
                }
            }
        }
        #endregion

        #region サイズ制御
        public override void SetSize(float width, float height) {
            // The requested size is recorded even without a root sprite. GetSize returns this
            // record, not the sprite's actual dimensions.
            f_size.x = width;
            f_size.y = height;

            if (f_sprite != null) {
                // Dimensions are truncated to whole pixels, so 100.9 × 50.2 becomes 100 × 50.
                f_sprite.SetDimensions((int)width, (int)height);
            }
        }

        public override void SetSize(float width, float height, PartsInfo partsInfo) {
            if (partsInfo != null) {
                UISprite uiSprite = partsInfo.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                uiSprite.SetDimensions((int)width, (int)height);
            } else {
                SetSize(width, height);
            }
        }

        public Vector2 GetSize() {
            return f_size;
        }

        public Vector2 GetSize(string partsName, string parentName = null) {
            if (string.IsNullOrEmpty(partsName)) {
                return GetSize();
            } else {
                PartsInfo info = GetPartsInfo(partsName, parentName);
                if (info != null) {
                    return GetSize(info);
                }
            }
            return new Vector2(0.0f, 0.0f);
        }

        public Vector2 GetSize(PartsInfo partsInfo) {
            if (partsInfo != null) {
                UISprite uiSprite = partsInfo.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                return new Vector2(uiSprite.width, uiSprite.height);
            }

            return new Vector2(0.0f, 0.0f);
        }
        #endregion

        #region 深度制御
        // 指定パーツの深度を変える
        public void SetDepth(int depth, bool inChild = false) {
            // Recorded so that SetData applies the same depth to a rebuilt prefab.
            f_depth = depth;
            f_depthChanged = true;
            f_depthSetInChild = inChild;

            if (f_gameObject != null) {
                PanelInfo panelInfo = GetPanelInfo(f_gameObject);

                if (panelInfo != null) {
                    // A root panel takes the depth directly.
                    panelInfo.uiPanel.depth = depth;
                }

                if (inChild == true) {
                    // With inChild, nested panels are rebased on the new depth. Without a root
                    // panel, null selects the top-level panels, those with no panel above them.
                    SetDepthInChild(depth, (panelInfo == null) ? null : f_gameObject);
                } else {
                    // Without inChild, the root widget's own depth is set instead.
                    PartsInfo partsInfo = GetPartsInfo(f_gameObject);
                    if (partsInfo != null && partsInfo.uiWidget != null) {
                        partsInfo.uiWidget.depth = depth;
                    }
                }
            }
        }

        public void SetDepth(int depth, string partsName, string parentName = null, bool inChild = false) {
            if (string.IsNullOrEmpty(partsName)) {
                SetDepth(depth, inChild);
            } else {
                PartsInfo info = GetPartsInfo(partsName, parentName);
                if (info != null) {
                    SetDepth(depth, info, inChild);
                }
            }
        }

        /// <summary>
        /// For a part: without inChild, its widget depth changes. A panel on the part always takes
        /// the depth, and with inChild the panels nested under it are rebased as well. A null part
        /// falls back to the whole sprite.
        /// </summary>
        public void SetDepth(int depth, PartsInfo partsInfo, bool inChild = false) {
            if (partsInfo != null) {
                if (inChild == false && partsInfo.uiWidget != null) {
                    partsInfo.uiWidget.depth = depth;
                }

                PanelInfo panelInfo = GetPanelInfo(partsInfo.gameObject);
                if (panelInfo != null) {
                    panelInfo.uiPanel.depth = depth;

                    if (inChild == true) {
                        SetDepthInChild(depth, panelInfo.panelObject);
                    }
                }
            } else {
                SetDepth(depth, inChild);
            }
        }

        // 全体を変える
        public void SetDepthAll(int depth, bool inChild = false) {
            foreach (PartsInfo info in f_partsList) {
                SetDepth(depth, info, inChild);
            }
        }

        /// <summary>
        /// Recursively sets each panel whose nearest panel ancestor is parentPanelObject to its
        /// authored offset plus the base depth. The base is the same at every level: with base 10,
        /// a child panel authored at 2 gets 12, and its own child authored at 1 gets 11.
        /// </summary>
        private void SetDepthInChild(int depth, GameObject parentPanelObject) {
            List<PanelInfo> list = f_panelInfos.FindAll(x => x.parentPanelObject == parentPanelObject);

            for (int i = 0; i < list.Count; ++i) {
                list[i].uiPanel.depth = list[i].differenceDepth + depth;

                SetDepthInChild(depth, list[i].panelObject);
            }
        }

        // 相対値で変える
        public void IncrementDepth(int depth) {
            // Adds the delta to each of the root's panel, sprite, label and texture depths that
            // exist, so a −3 lowers all of them by 3.
            UIPanel uiPanel = f_gameObject.GetComponent(typeof(UIPanel)) as UIPanel;
            if (uiPanel != null) {
                uiPanel.depth += depth;
            }

            UISprite uiSprite = f_gameObject.GetComponent(typeof(UISprite)) as UISprite;
            if (uiSprite != null) {
                uiSprite.depth += depth;
            }

            UILabel uiLabel = f_gameObject.GetComponent(typeof(UILabel)) as UILabel;
            if (uiLabel != null) {
                uiLabel.depth += depth;
            }

            UITexture uiTexture = f_gameObject.GetComponent(typeof(UITexture)) as UITexture;
            if (uiTexture != null) {
                uiTexture.depth += depth;
            }
        }

        public void IncrementDepth(int depth, string partsName, string parentName = null) {
            if (string.IsNullOrEmpty(partsName)) {
                IncrementDepth(depth);
            } else {
                PartsInfo info = GetPartsInfo(partsName, parentName);
                if (info != null) {
                    IncrementDepth(depth, info);
                }
            }
        }

        public void IncrementDepth(int depth, PartsInfo partsInfo) {
            if (partsInfo != null) {
                UIPanel uiPanel = partsInfo.gameObject.GetComponent(typeof(UIPanel)) as UIPanel;
                if (uiPanel != null) {
                    uiPanel.depth += depth;
                }

                UISprite uiSprite = partsInfo.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                if (uiSprite != null) {
                    uiSprite.depth += depth;
                }

                UILabel uiLabel = partsInfo.gameObject.GetComponent(typeof(UILabel)) as UILabel;
                if (uiLabel != null) {
                    uiLabel.depth += depth;
                }

                UITexture uiTexture = partsInfo.gameObject.GetComponent(typeof(UITexture)) as UITexture;
                if (uiTexture != null) {
                    uiTexture.depth += depth;
                }
            } else {
                IncrementDepth(depth);
            }
        }

        public void IncrementDepthAll(int depth) {
            foreach (PartsInfo info in f_partsList) {
                IncrementDepth(depth, info);
            }
        }

        /// <summary>
        /// Reads the first depth found in the order panel, sprite, label, texture. It returns 0
        /// when the root has none of these or no instance exists.
        /// </summary>
        public int GetDepth() {
            if (f_gameObject != null) {
                UIPanel uiPanel = f_gameObject.GetComponent(typeof(UIPanel)) as UIPanel;
                if (uiPanel != null) {
                    return uiPanel.depth;
                }

                UISprite uiSprite = f_gameObject.GetComponent(typeof(UISprite)) as UISprite;
                if (uiSprite != null) {
                    return uiSprite.depth;
                }

                UILabel uiLabel = f_gameObject.GetComponent(typeof(UILabel)) as UILabel;
                if (uiLabel != null) {
                    return uiLabel.depth;
                }

                UITexture uiTexture = f_gameObject.GetComponent(typeof(UITexture)) as UITexture;
                if (uiTexture != null) {
                    return uiTexture.depth;
                }
            }

            return 0;
        }

        public int GetDepth(string partsName, string parentName = null) {
            if (string.IsNullOrEmpty(partsName)) {
                return GetDepth();
            } else {
                PartsInfo info = GetPartsInfo(partsName, parentName);
                if (info != null) {
                    return GetDepth(info);
                }
            }

            return 0;
        }

        /// <summary>
        /// A part with none of these components gives 0, and a null part falls back to the root.
        /// </summary>
        public int GetDepth(PartsInfo partsInfo) {
            if (partsInfo != null) {
                UIPanel uiPanel = partsInfo.gameObject.GetComponent(typeof(UIPanel)) as UIPanel;
                if (uiPanel != null) {
                    return uiPanel.depth;
                }

                UISprite uiSprite = partsInfo.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                if (uiSprite != null) {
                    return uiSprite.depth;
                }

                UILabel uiLabel = partsInfo.gameObject.GetComponent(typeof(UILabel)) as UILabel;
                if (uiLabel != null) {
                    return uiLabel.depth;
                }

                UITexture uiTexture = partsInfo.gameObject.GetComponent(typeof(UITexture)) as UITexture;
                if (uiTexture != null) {
                    return uiTexture.depth;
                }

                return 0;
            }

            return GetDepth();
        }
        #endregion

        /// <summary>
        /// Only a null part name means all parts, and then any visible widget returns true. An
        /// empty string goes to the name lookup.
        /// </summary>
        public bool IsWidgetShown(string partsName = null, string parentName = null) {
            if (partsName == null) {
                foreach (PartsInfo info in f_partsList) {
                    if (info != null && info.uiWidget != null && info.uiWidget.isVisible == true) {
                        return true;
                    }
                }
            } else {
                PartsInfo info = GetPartsInfo(partsName, parentName);
                if (info != null && info.uiWidget != null) {
                    return info.uiWidget.isVisible;
                }
            }

            return false;
        }

        #region マテリアル制御
        /// <summary>
        /// Copies the material's properties into the atlas sprite material of the root UISprite.
        /// That material belongs to the atlas, so every sprite drawn from the same atlas changes
        /// too.
        /// </summary>
        public override void SetMaterial(Material material) {
            if (f_gameObject != null && f_gameObject.gameObject != null) {
                UISprite uiSprite = f_gameObject.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                if (uiSprite != null) {
                    uiSprite.atlas.spriteMaterial.CopyPropertiesFromMaterial(material);
                }
            }
        }

        public override void SetMaterial(Material material, PartsInfo partsInfo) {
            if (partsInfo != null) {
                if (partsInfo.gameObject != null) {
                    UISprite uiSprite = partsInfo.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                    if (uiSprite != null) {
                        uiSprite.atlas.spriteMaterial.CopyPropertiesFromMaterial(material);
                    }
                }
            } else {
                SetMaterial(material);
            }
        }

        protected override Material GetMaterial() {
            if (f_gameObject != null && f_gameObject.gameObject != null) {
                UISprite uiSprite = f_gameObject.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                if (uiSprite != null) {
                    return uiSprite.material;
                }
            }

            return null;
        }

        protected override Material GetMaterial(PartsInfo partsInfo) {
            if (partsInfo != null) {
                if (partsInfo.gameObject != null) {
                    UISprite uiSprite = partsInfo.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                    if (uiSprite != null) {
                        return uiSprite.material;
                    }
                }
            } else {
                return GetMaterial();
            }

            return null;
        }

        /// <summary>
        /// A UISprite is preferred; a UITexture is returned only when the part has no UISprite.
        /// </summary>
        protected UIBasicSprite GetComponentOfUIBasicSprite(PartsInfo partsInfo) {
            if (partsInfo != null) {
                if (partsInfo.gameObject != null) {
                    UIBasicSprite uiBasicSprite = partsInfo.gameObject.GetComponent(typeof(UISprite)) as UISprite;
                    if (uiBasicSprite == null) {
                        uiBasicSprite = partsInfo.gameObject.GetComponent(typeof(UITexture)) as UITexture;
                    }

                    return uiBasicSprite;
                }
            }

            return null;
        }
        #endregion

        // アニメーション受信パラメータ初期化
        public void InitAnimationReceiveParam(string partsName = null, string parentName = null)
        {
            // Logs a notice and forwards to ResetAnimationReceiveParam.
            DebugWarning("InitAnimationReceiveParam => ResetAnimationReceiveParam");
            ResetAnimationReceiveParam(partsName, parentName);
        }
    }
}
