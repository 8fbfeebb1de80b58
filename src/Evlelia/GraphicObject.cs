/*
 * Wraps a Unity object and a list of its registered parts. It gives one set of calls to show,
 * hide, pause, place, rotate, scale, tint and fade either the whole object or a single part, found
 * by name and an optional parent name. Most operations come as families of overloads: the name
 * overload resolves the part through GetPartsInfo and forwards to the PartsInfo overload, and an
 * empty name or a null PartsInfo usually falls back to the whole-object version. State for the
 * whole object lives in the f_ fields and state for each part lives in its PartsInfo; the Set
 * methods rebuild a transform from the stored value plus its offset and correction. A timed Move
 * call hands its end value to the Tween helper together with handler names, and those handlers
 * feed UpdateTweenEvent, which clears moving flags and reads logical values back from the
 * transforms.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

namespace Evlelia
{
    /// <summary>
    /// Abstract base for displayable objects, built on the inherited Object members gameObject,
    /// transform, display, resource and SetName. Subclasses supply what this class leaves empty:
    /// applying materials, returning a part's material, and enabling or disabling colliders. Until
    /// a subclass overrides GetMaterial(PartsInfo), every material property setter and every color
    /// write in this class finds no material and changes nothing on screen.
    /// </summary>
    public abstract class GraphicObject : Object
    {
        /// <summary>
        /// Color型カラープロパティのデフォルト名
        /// </summary>
        protected const string COLOR_PROPERTY_DEFAULT_COLOR = "_Color";

        /// <summary>
        /// Texture型マスクプロパティのデフォルト名
        /// </summary>
        protected const string TEXTURE_PROPERTY_DEFAULT_MASK = "_MaskTex";

        // 補正モード
        public enum CorrectionMode
        {
            /// <summary>
            /// SetCorrectionMode maps each edge value to the matching display range getters. None
            /// and Center have no case of their own, so both fall to the switch default and produce
            /// a zero correction.
            /// </summary>
            None,               //!< なし
            LeftTop,            //!< 左上
            Top,                //!< 上
            RightTop,           //!< 右上
            Left,               //!< 左
            Center,             //!< 中央
            Right,              //!< 右
            LeftBottom,         //!< 左下
            Bottom,             //!< 下
            RightBottom,        //!< 右下
        }


        /// <summary>
        /// コライダータイプ
        /// </summary>
        public enum ColliderType
        {
            /// <summary>
            /// Box is pinned to 0, so Sphere, Capsule and Mesh take 1, 2 and 3 in declaration
            /// order; reordering the members changes these integer values.
            /// </summary>
            Box = 0,            //!< 直方体
            Sphere,             //!< 球
            Capsule,            //!< カプセル
            Mesh,               //!< メッシュ
        }

        /// <summary>
        /// Only stored and returned through SetOwner and GetOwner; no other method in this class
        /// reads it.
        /// </summary>
        protected Task f_owner;

        /// <summary>
        /// Updated only by Show and Hide when they are called without a part name. IsShown()
        /// returns this field rather than asking the GameObject, so activating the object any other
        /// way is not reflected here.
        /// </summary>
        protected bool f_visible = true;
        /// <summary>
        /// Records the last OnPause argument for IsPaused. Pausing the parts themselves is done
        /// separately, inside the OnPause loop.
        /// </summary>
        protected bool f_paused = false;   //!< ポーズ状態
        /// <summary>
        /// Logical whole-object position, before offset, correction and the fit rate are applied.
        /// GetPosition returns this value, and UpdateTweenEvent writes it back from the transform
        /// while a tween runs.
        /// </summary>
        protected Vector3 f_position = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Added to f_position on every write to the transform. SetPositionOffset changes it
        /// without moving the logical position.
        /// </summary>
        protected Vector3 f_positionOffset = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Derived from the display range by SetCorrectionMode. It is added after the offset in
        /// SetPosition, MovePosition and MovePositions, and subtracted again when UpdateTweenEvent
        /// reads a position back.
        /// </summary>
        protected Vector3 f_positionCorrection = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Logical Euler rotation; the transform receives this value plus f_rotationOffset.
        /// </summary>
        protected Vector3 f_rotation = new Vector3(0.0f, 0.0f, 0.0f);
        protected Vector3 f_rotationOffset = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Last whole-object scale passed to SetScale. GetScale returns this field, so the
        /// on-screen scale during a tween shows up here only once UpdateTweenEvent copies it back.
        /// </summary>
        protected Vector3 f_scale = new Vector3(1.0f, 1.0f, 1.0f);
        /// <summary>
        /// Object-wide tint and alpha. CalculationColor multiplies each part's own color by these
        /// channels, so for example an f_color alpha of 0.5 halves the alpha of every part.
        /// </summary>
        protected Color f_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        /// <summary>
        /// Layer last applied to the object itself; it is updated by SetRenderTarget but never read
        /// back in this class.
        /// </summary>
        protected int f_renderTarget; //!< 描画対象
        protected Vector2 f_size = new Vector2(0.0f, 0.0f);
        /// <summary>
        /// Multiplies the x and y of whole-object positions when they are written, and divides them
        /// when UpdateTweenEvent reads them back; z is never scaled. It stays 1.0 unless OnAwake
        /// finds a display. Per-part positions ignore it.
        /// </summary>
        protected float f_fitRateToContainer = 1.0f;

        /// <summary>
        /// Unity serializes this list with the component. Order matters, because GetPartsInfo
        /// returns the first entry that matches, and every "all parts" operation walks the list in
        /// this order.
        /// </summary>
        [SerializeField]
        protected List<PartsInfo> f_partsList = new List<PartsInfo>();

        /// <summary>
        /// Returned by the GetGameObject overloads. Show, Hide, Exit, SetRenderTarget and the
        /// whole-object tweens use the inherited gameObject instead.
        /// </summary>
        protected GameObject f_gameObject = null; //!< ゲームオブジェクト
        /// <summary>
        /// Each moving flag covers only the whole object. A timed whole-object Move sets it to
        /// true, and it is cleared by the matching Cancel or by UpdateTweenEvent on completion.
        /// Part moves are tracked through the part's tweenListener instead.
        /// </summary>
        protected bool f_isPositionMoving = false;      //!< 座標移動中か?
        protected bool f_isRotationMoving = false;      //!< 回転移動中か?
        protected bool f_isScaleMoving = false;      //!< 拡縮移動中か?
        protected bool f_isColorMoving = false;      //!< 加算移動中か?
        protected bool f_isAlphaMoving = false;      //!< アルファ値移動中か?

        /// <summary>
        /// SetCorrectionMode compares against this value so that it can skip recomputing when the
        /// mode has not changed and force is false.
        /// </summary>
        protected CorrectionMode f_correctionMode = CorrectionMode.None;

        /// <summary>
        /// Matches null entries for List.RemoveAll. It is kept in a static field, so every call
        /// reuses one delegate instance.
        /// </summary>
        private static System.Predicate<PartsInfo> RemoveAllFunc = (PartsInfo e) => { return (e == null); };

        // 移動種別
        public class MoveEventType
        {
            /// <summary>
            /// These are plain ints so they can be passed as the tween handlers' parameter and used
            /// as switch labels. The tween listener's StartTween, CancelTween and IsFinishedTween
            /// calls use the same codes.
            /// </summary>
            public const int POSITION = 0;          //!< 座標
            public const int ROTATION = 1;          //!< 回転
            public const int SCALE = 2;             //!< 拡縮
            public const int COLOR = 3;             //!< 加算
            public const int ALPHA = 4;             //!< α値
        };

        // 移動状態
        public enum MoveEventState
        {
            /// <summary>
            /// UpdateTweenEvent uses this state only to choose which On...Started, Updated or
            /// Completed hook to call; whether the move is finished comes from its separate
            /// completed argument.
            /// </summary>
            Start = 0,   //!< 開始
            Update,      //!< 更新
            Complete,    //!< 完了
        };

        /// <summary>
        /// 部品情報構造体
        /// </summary>
        [System.Serializable]
        public class PartsInfo
        {
            /// <summary>
            /// Part lookups compare this object's name, and also its parents when a parent name is
            /// given. Entries whose gameObject is null are skipped by both GetPartsInfo overloads.
            /// </summary>
            public GameObject gameObject = null;                          //!< ゲームオブジェクト
            /// <summary>
            /// Stays null until GetTweenListener adds the component on the first timed move of this
            /// part. Until then, IsPositionMoving, IsRotationMoving, IsScaleMoving, IsColorMoving
            /// and IsAlphaMoving all report false for the part.
            /// </summary>
            public UITweenListener tweenListener = null;                  //!< 遷移イベントリスナー
            /// <summary>
            /// Filled by AddPartsInfo(GameObject) from GetComponent, so it is null when the object
            /// has no UIWidget.
            /// </summary>
            public UIWidget uiWidget = null;                              //!< UIウィジット
            /// <summary>
            /// Logical part position. The part's localPosition is position + positionOffset +
            /// positionCorrection, with no fit rate, so a position of 10 with an offset of 2 puts
            /// the part at local 12.
            /// </summary>
            public Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);      //!< 座標値
            public Vector3 positionOffset = new Vector3(0.0f, 0.0f, 0.0f);//!< 座標補正値
            /// <summary>
            /// Set by the PartsInfo overload of SetCorrectionMode from the display range getters.
            /// </summary>
            public Vector3 positionCorrection = new Vector3(0.0f, 0.0f, 0.0f);       //!< 表示域を考慮した座標補正値
            /// <summary>
            /// Logical Euler rotation; the part's localRotation is built from rotation +
            /// rotationOffset.
            /// </summary>
            public Vector3 rotation = new Vector3(0.0f, 0.0f, 0.0f);      //!< 回転値
            public Vector3 rotationOffset = new Vector3(0.0f, 0.0f, 0.0f);//!< 回転補正値
            /// <summary>
            /// The part's own tint. The color actually written is this value multiplied channel by
            /// channel by the object's f_color, in CalculationColor.
            /// </summary>
            public Color color = Color.white;                             //!< 加算値
            /// <summary>
            /// Name of the material property that ReflectColorToObject writes the combined color
            /// to; SetColorPropertyName replaces it for one part or for all parts.
            /// </summary>
            public string colorPropertyName = COLOR_PROPERTY_DEFAULT_COLOR;//!<　色変化プロパティ名
        };

        // ネスト
        protected class MoveInfo
        {
            public bool processing;                             //!< 動作中か?
            public int targetFrameCount;                        //!< 対象フレーム数
            public int elapsedFrameCount;                       //!< 経過フレーム数
            public Mathf.InterpolationMode interpolationMode;   //!< 補完方法
            public Vector3 sv = new Vector3();                  //!< 始点値
            public Vector3 ev = new Vector3();                  //!< 終点値

            /// <summary>
            /// Because the constructor is private, only code inside MoveInfo can create an
            /// instance. It resets both vectors to zero, clears the counters and selects linear
            /// interpolation.
            /// </summary>
            private MoveInfo()
            {
                sv.Set(0.0f, 0.0f, 0.0f);
                ev.Set(0.0f, 0.0f, 0.0f);
                processing = false;
                targetFrameCount = 0;
                elapsedFrameCount = 0;
                interpolationMode = Mathf.InterpolationMode.Linear;
            }
        }


        /// <summary>
        /// Parallel to TweenKeyType: the enum value cast to int indexes this array, so
        /// (int)TweenKeyType.Delay is 9 and picks "delay". Any new key must be inserted at the same
        /// position in both lists.
        /// </summary>
        private static readonly string[] TweenKeyNames =
        {
            "x",
            "y",
            "z",
            "from",
            "to",
            "time",
            "islocal",
            "easetype",
            "looptype",
            "delay",
            "onstart",
            "onstartparams",
            "onupdate",
            "onupdateparams",
            "oncomplete",
            "oncompleteparams",
            "path",
            "orienttopath",
        };
        /// <summary>
        /// The order must match TweenKeyNames entry for entry; all 18 members line up with the 18
        /// strings.
        /// </summary>
        public enum TweenKeyType
        {
            X,
            Y,
            Z,
            FromValue,
            ToValue,
            Time,
            IsLocal,
            EaseType,
            LoopType,
            Delay,
            OnStartFunction,
            OnStartParam,
            OnUpdateFunction,
            OnUpdateParam,
            OnCompleteFunction,
            OnCompleteParam,
            Path,
            OrientToPath,
        };


        /// <summary>
        /// 3D時のスケール
        /// </summary>
        private static Vector3 f_baseScaleFor3D = Vector3.one;

        /// <summary>
        /// 2D時のスケール
        /// </summary>
        private static Vector3 f_baseScaleFor2D = Vector3.one;

        /// <summary>
        /// Backed by a static field, so a value set through one instance is seen by every
        /// GraphicObject; nothing in this class applies it to a transform.
        /// </summary>
        protected static Vector3 baseScaleFor3D
        {
            set { f_baseScaleFor3D = value; }
            get { return f_baseScaleFor3D; }
        }
        protected static Vector3 baseScaleFor2D
        {
            set { f_baseScaleFor2D = value; }
            get { return f_baseScaleFor2D; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void OnAwake()
        {
            // The base runs first, then the name is set, then display is read for the fit rate.
            base.OnAwake();

            SetName("GraphicObject");

            // Without a display the fit rate keeps its default of 1.0, so whole-object x and y are
            // written unscaled.
            if (display != null)
            {
                f_fitRateToContainer = display.GetPositionScale();
            }
        }

        public void SetOwner(Task owner)
        {
            f_owner = owner;
        }
        public Task GetOwner()
        {
            return f_owner;
        }

        public virtual void Exit()
        {
            // Destroys the inherited gameObject through Unity's Destroy, which takes effect at the
            // end of the current frame rather than immediately.
            GameObject.Destroy(gameObject);
        }

        public virtual void Show()
        {
            // A null part name routes to the whole-object branch of the overload below.
            Show(null);
        }
        public virtual void Show(string partsName, string parentName = null)
        {
            // With no part name the whole object is activated and f_visible is recorded. With a
            // name, only that part is activated and f_visible is left as it was; an unknown part
            // name does nothing.
            if (string.IsNullOrEmpty(partsName))
            {
                f_visible = true;
                gameObject.SetActive(f_visible);
            }
            else
            {
                GameObject partsObject = GetParts(partsName, parentName);
                if (partsObject != null)
                {
                    partsObject.SetActive(true);
                }
            }
        }
        public virtual void Hide()
        {
            Hide(null);
        }
        public virtual void Hide(string partsName, string parentName = null)
        {
            // Mirrors Show: the whole object is deactivated and f_visible is cleared, or else only
            // the named part is deactivated.
            if (string.IsNullOrEmpty(partsName))
            {
                f_visible = false;
                gameObject.SetActive(f_visible);
            }
            else
            {
                GameObject partsObject = GetParts(partsName, parentName);
                if (partsObject != null)
                {
                    partsObject.SetActive(false);
                }
            }
        }
        public virtual bool IsShown()
        {
            return IsShown(null);
        }
        public virtual bool IsShown(string partsName, string parentName = null)
        {
            // For a named part the result is activeSelf, which is the part's own flag and stays
            // true even when a parent is inactive. An unknown part returns false.
            if (string.IsNullOrEmpty(partsName))
            {
                return f_visible;
            }
            else
            {
                GameObject partsObject = GetParts(partsName, parentName);
                if (partsObject != null)
                {
                    return partsObject.activeSelf;
                }
            }
            return false;
        }

        public virtual void OnPause(bool paused)
        {
            // The flag is recorded first; then every registered part is paused or resumed. The
            // object's own GameObject is affected only if it was also registered as a part.
            f_paused = paused;

            foreach (PartsInfo tempPartsInfo in f_partsList)
            {
                PauseParticleSystem(paused, tempPartsInfo);
                PauseUITweener(paused, tempPartsInfo);
            }
        }
        public virtual bool IsPaused()
        {
            return f_paused;
        }

        public virtual GameObject GetGameObject()
        {
            return f_gameObject;
        }
        public virtual GameObject GetGameObject(string partsName, string parentName = null)
        {
            // An empty part name returns the f_gameObject field; an unknown part name returns
            // null.
            if (string.IsNullOrEmpty(partsName))
            {
                return f_gameObject;
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return GetGameObject(partsInfo);
                }
            }
            return null;
        }
        protected virtual GameObject GetGameObject(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                return GetParts(partsInfo);
            }
            return null;
        }

        /// <summary>
        /// パーティクルのポーズ
        /// </summary>
        /// <param name="paused">trueだとポーズし、falseだとポーズを解除</param>
        /// <param name="partsInfo">部品情報</param>
        protected void PauseParticleSystem(bool paused, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                GameObject gameObject = partsInfo.gameObject;
                if (gameObject != null)
                {
                    // Only the part's own GameObject is searched, but the true argument makes
                    // Pause and Play also cover particle systems on its children. Resuming calls
                    // Play, so a system found here is played after unpausing whether or not it was
                    // playing before.
                    ParticleSystem particleSystem = gameObject.GetComponent<ParticleSystem>();
                    if (particleSystem != null)
                    {
                        if (paused)
                        {
                            particleSystem.Pause(true);
                        }
                        else
                        {
                            particleSystem.Play(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// UITweenのポーズ
        /// </summary>
        /// <param name="paused">trueだとポーズし、falseだとポーズを解除</param>
        /// <param name="partsInfo">部品情報</param>
        protected void PauseUITweener(bool paused, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                GameObject gameObject = partsInfo.gameObject;
                if (gameObject != null)
                {
                    UITweener uiTweener = gameObject.GetComponent<UITweener>();
                    if (uiTweener != null)
                    {
                        // Pausing disables the UITweener component and resuming re-enables it;
                        // only the first UITweener on the part's object is affected.
                        uiTweener.enabled = !paused;
                    }
                }
            }
        }

        /// <summary>
        /// 描画対象を設定
        /// </summary>
        /// <param name="targetLayer">レイヤ</param>
        /// <param name="inChild">子階層も変更するか</param>
        public void SetRenderTarget(int targetLayer, bool inChild = true)
        {
            // Updates the stored layer and the object's own layer before descending, so the object
            // itself is changed even when inChild is false.
            f_renderTarget = targetLayer;
            gameObject.layer = targetLayer;

            if (inChild)
            {
                // Enumerating a Transform yields only direct children; the recursive overload
                // reaches each deeper level in turn.
                foreach (Transform childObject in gameObject.transform)
                {
                    GameObject childGameObject = childObject.gameObject;
                    SetRenderTarget(targetLayer, childGameObject, inChild);
                }
            }
        }

        /// <summary>
        /// 描画対象を設定
        /// </summary>
        /// <param name="targetLayer">レイヤ</param>
        /// <param name="targetObject">ターゲット</param>
        /// <param name="inChild">子階層も変更するか</param>
        public void SetRenderTarget(int targetLayer, GameObject targetObject, bool inChild = true)
        {
            // f_renderTarget is updated only when the recursion reaches the object's own
            // gameObject; descendants just have their layer changed. Passing a null targetObject
            // throws when its layer is set.
            if (gameObject == targetObject)
            {
                f_renderTarget = targetLayer;
            }
            targetObject.layer = targetLayer;

            if (inChild)
            {
                foreach (Transform childObject in targetObject.transform)
                {
                    GameObject childGameObject = childObject.gameObject;
                    SetRenderTarget(targetLayer, childGameObject, inChild);
                }
            }
        }

        /// <summary>
        /// パーツを取得
        /// </summary>
        /// <param name="partsName">パーツ名</param>
        /// <param name="parentName">親の名前</param>
        /// <returns>パーツのGameObject</returns>
        public GameObject GetParts(string partsName, string parentName = null)
        {
            // Returns null both when no part matches and when the matching entry has no
            // gameObject.
            return GetParts(GetPartsInfo(partsName, parentName));
        }
        protected GameObject GetParts(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                return partsInfo.gameObject;
            }
            return null;
        }
        /// <summary>
        /// パーツが存在するか確認
        /// </summary>
        /// <param name="partsName">パーツ名</param>
        /// <returns>確認結果</returns>
        public bool HaveParts(string partsName, string parentName = null)
        {
            return HaveParts(GetPartsInfo(partsName, parentName));
        }
        protected bool HaveParts(PartsInfo partsInfo)
        {
            // Uses Unity's implicit bool conversion on the GameObject, so a part whose object has
            // been destroyed counts as absent, just like an unknown name.
            return GetParts(partsInfo) ? true : false;
        }

        /// <summary>
        /// 子要素を含めたパーツ情報を登録
        /// </summary>
        /// <param name="partsInfo">パーツ情報</param>
        /// <param name="inChild">子要素を含めるか</param>
        virtual protected void AddPartsInfo(PartsInfo partsInfo, bool inChild = false)
        {
            // The hook runs before the entry is added to the list, so an override sees the part
            // before GetPartsInfo can find it. The base hook does nothing.
            OnPartsInfoToListAdded(partsInfo);

            // There is no duplicate check. Registering the same object twice gives two entries,
            // and name lookups then always return the earlier one.
            f_partsList.Add(partsInfo);

            if (inChild)
            {
                // Each child goes through the GameObject overload and gets a fresh PartsInfo, in
                // depth-first order with the parent first. For example, A with children B and C,
                // where C has a child D, is added as A, B, C, D. A null partsInfo.gameObject
                // throws here when inChild is true.
                foreach (Transform childObject in partsInfo.gameObject.transform)
                {
                    AddPartsInfo(childObject.gameObject, inChild);
                }
            }
        }

        /// <summary>
        /// ListにPartsInfoを保存する際に呼ばれる
        /// </summary>
        /// <param name="partsInfo"></param>
        protected virtual void OnPartsInfoToListAdded(PartsInfo partsInfo)
        {
        }

        /// <summary>
        /// 子要素を含めたパーツ情報を登録
        /// </summary>
        /// <param name="gameObject">ゲームオブジェクト</param>
        /// <param name="inChild">子要素を含めるか</param>
        virtual protected void AddPartsInfo(GameObject gameObject, bool inChild = false)
        {
            // The new entry takes the current localPosition as its logical position, with zero
            // offset and correction, so a later SetPosition with that value leaves the part where
            // it already is.
            PartsInfo partsInfo = new PartsInfo();
            partsInfo.gameObject = gameObject;
            partsInfo.position = gameObject.transform.localPosition;
            partsInfo.uiWidget = gameObject.GetComponent<UIWidget>();
            AddPartsInfo(partsInfo, inChild);
        }

        /// <summary>
        /// パーツ情報を取得
        /// </summary>
        /// <param name="partsName">パーツ名</param>
        /// <param name="parentName">親の名前</param>
        /// <returns>パーツ情報</returns>
        public PartsInfo GetPartsInfo(string partsName, string parentName = null)
        {
            // An empty parent name turns off the parent test, so the first part with a matching
            // name wins.
            bool disableParent = string.IsNullOrEmpty(parentName);

            foreach (PartsInfo tempPartsInfo in f_partsList)
            {
                // Entries are tested in list order, and the first match is returned without
                // looking further.
                if ((tempPartsInfo != null) &&
                    (tempPartsInfo.gameObject != null) &&
                    (tempPartsInfo.gameObject.name == partsName))
                {
                    // With a parent name, a same-named part is returned only if
                    // Object.FindParentObject succeeds for it. Otherwise the search continues, so
                    // two parts that share a name can be told apart by their parents.
                    if (disableParent || (!disableParent && Object.FindParentObject(parentName, tempPartsInfo.gameObject)))
                    {
                        return tempPartsInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// パーツ情報を取得
        /// </summary>
        /// <param name="partsObject">パーツオブジェクト</param>
        /// <returns>パーツ情報</returns>
        public PartsInfo GetPartsInfo(GameObject partsObject)
        {
            // Matching uses GameObject equality, so only an entry for that exact object is
            // returned; a null partsObject never matches because entries with a null gameObject
            // are skipped.
            foreach (PartsInfo tempPartsInfo in f_partsList)
            {
                if ((tempPartsInfo != null) &&
                    (tempPartsInfo.gameObject != null) &&
                    (tempPartsInfo.gameObject == partsObject))
                {
                    return tempPartsInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// パーツ情報を全て削除
        /// </summary>
        public void RemovePartsInfoAll()
        {
            // Clearing the list leaves any tween listeners that were added to the parts'
            // GameObjects in place; the parts simply can no longer be found by name.
            f_partsList.Clear();
            f_partsList.RemoveAll(RemoveAllFunc);
        }
        /// <summary>
        /// Empty in the base class; a subclass decides what enabling colliders on the whole object
        /// means.
        /// </summary>
        virtual public void EnableCollider()
        {
        }
        virtual public void EnableCollider(string partsName, string parentName = null)
        {
            // An empty name forwards to the whole-object overload, a found part goes to the
            // PartsInfo overload, and an unknown name does nothing. The DisableCollider family
            // follows the same routing.
            if (string.IsNullOrEmpty(partsName))
            {
                EnableCollider();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    EnableCollider(partsInfo);
                }
            }
        }
        /// <summary>
        /// Empty here; this is the per-part hook that a subclass overrides.
        /// </summary>
        virtual public void EnableCollider(PartsInfo partsInfo)
        {
        }
        virtual public void DisableCollider()
        {
        }
        virtual public void DisableCollider(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                DisableCollider();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    DisableCollider(partsInfo);
                }
            }
        }
        virtual public void DisableCollider(PartsInfo partsInfo)
        {
        }

        /// <summary>
        /// イベントリスナーを取得
        /// </summary>
        /// <param name="partsInfo">パーツ情報（nullの場合はリソースを元にしたオブジェクトを取得）</param>
        /// <returns>イベントリスナー</returns>
        virtual public UITweenListener GetTweenListener(PartsInfo partsInfo = null)
        {
            // A null partsInfo gets null back, so callers check the result before calling
            // StartTween.
            if (partsInfo != null)
            {
                if (partsInfo.tweenListener == null)
                {
                    // The listener is added only once per part and then cached. Initialized links
                    // it back to this object and to the part. A part whose gameObject is null
                    // throws here.
                    partsInfo.tweenListener = partsInfo.gameObject.AddComponent(typeof(UITweenListener)) as UITweenListener;
                    partsInfo.tweenListener.Initialized(this, partsInfo);
                }
                return partsInfo.tweenListener;
            }
            return null;
        }

        /// <summary>
        /// COLOR and ALPHA both map to the same StopValueTo call on the target object; an unknown
        /// code stops nothing.
        /// </summary>
        virtual protected void StopTween(GameObject targetObject, int moveEventType)
        {
            switch (moveEventType)
            {
                case MoveEventType.POSITION:
                    Tween.StopMoveTo(targetObject);
                    break;
                case MoveEventType.ROTATION:
                    Tween.StopRotateTo(targetObject);
                    break;
                case MoveEventType.SCALE:
                    Tween.StopScaleTo(targetObject);
                    break;
                case MoveEventType.COLOR:
                    Tween.StopValueTo(targetObject);
                    break;
                case MoveEventType.ALPHA:
                    Tween.StopValueTo(targetObject);
                    break;
            }
        }

        /// <summary>
        /// The handler names are given as strings naming the OnTweenEvent methods declared in this
        /// class, with POSITION as their parameter. Renaming those methods means changing these
        /// strings as well.
        /// </summary>
        virtual protected void PlayTweenPosition(GameObject targetObject, Vector3 toValue, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, bool localChanged)
        {
            Tween.TweenInfo info = new Tween.TweenInfo();
            info.SetParamOfMoveTo(toValue, time, mode, loopType, delay, localChanged, "OnTweenEventStart", MoveEventType.POSITION, "OnTweenEventUpdate", MoveEventType.POSITION, "OnTweenEventComplete", MoveEventType.POSITION);
            Tween.PlayMoveTo(targetObject, info);
        }
        /// <summary>
        /// Packs the three components into a Vector3 and defers to the overload above.
        /// </summary>
        virtual protected void PlayTweenPosition(GameObject targetObject, float toValueX, float toValueY, float toValueZ, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, bool localChanged)
        {
            PlayTweenPosition(targetObject, new Vector3(toValueX, toValueY, toValueZ), time, mode, loopType, delay, localChanged);
        }
        /// <summary>
        /// Path version: the array of way points goes to the tween in place of a single end value,
        /// and orientToPath is passed through unchanged.
        /// </summary>
        virtual protected void PlayTweenPosition(GameObject targetObject, Vector3[] toValues, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, bool localChanged, bool orientToPath)
        {
            Tween.TweenInfo info = new Tween.TweenInfo();
            info.SetParamOfMoveTo(toValues, time, mode, loopType, delay, localChanged, orientToPath, "OnTweenEventStart", MoveEventType.POSITION, "OnTweenEventUpdate", MoveEventType.POSITION, "OnTweenEventComplete", MoveEventType.POSITION);
            Tween.PlayMoveTo(targetObject, info);
        }

        /// <summary>
        /// Same pattern as the position tween, but tagged ROTATION, so UpdateTweenEvent reads the
        /// rotation back when the handlers fire.
        /// </summary>
        virtual protected void PlayTweenRotation(GameObject targetObject, Vector3 toValue, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, bool localChanged)
        {
            Tween.TweenInfo info = new Tween.TweenInfo();
            info.SetParamOfRotateTo(toValue, time, mode, loopType, delay, localChanged, "OnTweenEventStart", MoveEventType.ROTATION, "OnTweenEventUpdate", MoveEventType.ROTATION, "OnTweenEventComplete", MoveEventType.ROTATION);
            Tween.PlayRotateTo(targetObject, info);
        }
        virtual protected void PlayTweenRotation(GameObject targetObject, float toValueX, float toValueY, float toValueZ, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, bool localChanged)
        {
            PlayTweenRotation(targetObject, new Vector3(toValueX, toValueY, toValueZ), time, mode, loopType, delay, localChanged);
        }

        /// <summary>
        /// Tagged SCALE; the end value is passed on as given, with no offset added.
        /// </summary>
        virtual protected void PlayTweenScale(GameObject targetObject, Vector3 toValue, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, bool localChanged)
        {
            Tween.TweenInfo info = new Tween.TweenInfo();
            info.SetParamOfScaleTo(toValue, time, mode, loopType, delay, localChanged, "OnTweenEventStart", MoveEventType.SCALE, "OnTweenEventUpdate", MoveEventType.SCALE, "OnTweenEventComplete", MoveEventType.SCALE);
            Tween.PlayScaleTo(targetObject, info);
        }
        virtual protected void PlayTweenScale(GameObject targetObject, float toValueX, float toValueY, float toValueZ, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, bool localChanged)
        {
            PlayTweenScale(targetObject, new Vector3(toValueX, toValueY, toValueZ), time, mode, loopType, delay, localChanged);
        }

        /// <summary>
        /// The value call takes the end value before the start value. Start and completion go
        /// through the generic OnTweenEventStart and OnTweenEventComplete with COLOR, while updates
        /// go to OnTweenColorEventUpdate with a null parameter.
        /// </summary>
        virtual protected void PlayTweenColor(GameObject targetObject, Color fromValue, Color toValue, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay)
        {
            Tween.TweenInfo info = new Tween.TweenInfo();
            info.SetParamOfValueTo(toValue, fromValue, time, mode, loopType, delay, "OnTweenEventStart", MoveEventType.COLOR, "OnTweenColorEventUpdate", null, "OnTweenEventComplete", MoveEventType.COLOR);
            Tween.PlayValueTo(targetObject, info);
        }
        /// <summary>
        /// Same layout as the color tween, but with float endpoints; updates are routed to
        /// OnTweenAlphaEventUpdate.
        /// </summary>
        virtual protected void PlayTweenAlpha(GameObject targetObject, float fromValue, float toValue, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay)
        {
            Tween.TweenInfo info = new Tween.TweenInfo();
            info.SetParamOfValueTo(toValue, fromValue, time, mode, loopType, delay, "OnTweenEventStart", MoveEventType.ALPHA, "OnTweenAlphaEventUpdate", null, "OnTweenEventComplete", MoveEventType.ALPHA);
            Tween.PlayValueTo(targetObject, info);
        }

        /// <summary>
        /// 遷移開始時のイベント
        /// </summary>
        /// <param name="moveEventType">遷移対象</param>
        virtual public void OnTweenEventStart(int moveEventType)
        {
            // Start and Update pass completed as false, so the moving flag stays true; only
            // OnTweenEventComplete passes true and clears it.
            UpdateTweenEvent(MoveEventState.Start, moveEventType, false);
        }

        /// <summary>
        /// 遷移中のイベント
        /// </summary>
        /// <param name="moveEventType">遷移対象</param>
        virtual public void OnTweenEventUpdate(int moveEventType)
        {
            UpdateTweenEvent(MoveEventState.Update, moveEventType, false);
        }

        /// <summary>
        /// 遷移終了時のイベント
        /// </summary>
        /// <param name="moveEventType">遷移対象</param>
        virtual public void OnTweenEventComplete(int moveEventType)
        {
            UpdateTweenEvent(MoveEventState.Complete, moveEventType, true);
        }

        /// <summary>
        /// マテリアルを適用する
        /// </summary>
        /// <param name="material">マテリアル</param>
        public virtual void SetMaterial(Material material)
        {
            // Applies the material to each part in turn. The base per-part overload is empty, so
            // nothing changes unless a subclass overrides it.
            if (f_partsList != null)
            {
                foreach (PartsInfo partsInfo in f_partsList)
                {
                    SetMaterial(material, partsInfo);
                }
            }
        }
        /// <summary>
        /// マテリアルを適用する
        /// </summary>
        /// <param name="materialName">マテリアル名</param>
        public virtual void SetMaterial(string materialName)
        {
            // The material is resolved from resource by name once and then applied to every part.
            // An unknown name, a missing resource or a null material leaves every part unchanged.
            if (resource != null)
            {
                RsMaterial rsMaterial = resource.GetRsMaterial(materialName);
                if ((rsMaterial != null) && (rsMaterial.GetMaterial() != null))
                {
                    if (f_partsList != null)
                    {
                        foreach (PartsInfo partsInfo in f_partsList)
                        {
                            SetMaterial(rsMaterial.GetMaterial(), partsInfo);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Empty in the base class; this per-part overload is where a subclass actually assigns the
        /// material.
        /// </summary>
        public virtual void SetMaterial(Material material, PartsInfo partsInfo)
        {
        }
        /// <summary>
        /// The per-part form of the name lookup; it does nothing when the lookup fails or partsInfo
        /// is null.
        /// </summary>
        protected virtual void SetMaterial(string materialName, PartsInfo partsInfo)
        {
            if (resource != null)
            {
                RsMaterial rsMaterial = resource.GetRsMaterial(materialName);
                if ((rsMaterial != null) && (rsMaterial.GetMaterial() != null))
                {
                    if (partsInfo != null)
                    {
                        SetMaterial(rsMaterial.GetMaterial(), partsInfo);
                    }
                }
            }
        }
        /// <summary>
        /// An empty part name applies the material to every part; an unknown name changes nothing.
        /// </summary>
        public virtual void SetMaterial(Material material, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetMaterial(material);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetMaterial(material, partsInfo);
                }
            }
        }
        public virtual void SetMaterial(string materialName, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetMaterial(materialName);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetMaterial(materialName, partsInfo);
                }
            }
        }

        /// <summary>
        /// マテリアルを取得
        /// </summary>
        /// <returns>マテリアル</returns>
        protected virtual Material GetMaterial()
        {
            // Returns the first non-null material in list order. Since the base
            // GetMaterial(PartsInfo) returns null, this returns null unless a subclass overrides
            // it.
            if (f_partsList != null)
            {
                foreach (var partsInfo in f_partsList)
                {
                    var result = GetMaterial(partsInfo);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Base returns null. Every material property setter and ReflectColorToObject depend on the
        /// override of this method to reach a real material.
        /// </summary>
        protected virtual Material GetMaterial(PartsInfo partsInfo)
        {
            return null;
        }
        protected virtual Material GetMaterial(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return GetMaterial();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return GetMaterial(partsInfo);
                }
            }
            return null;
        }

        /// <summary>
        /// マテリアルプロパティを設定
        /// </summary>
        public virtual void SetMaterialProperty(string propertyName, Texture texture)
        {
            // Applies the texture to every registered part; parts whose material lacks the
            // property are skipped one by one.
            if (f_partsList != null)
            {
                foreach (PartsInfo partsInfo in f_partsList)
                {
                    SetMaterialProperty(propertyName, texture, partsInfo);
                }
            }
        }
        protected virtual void SetMaterialProperty(string propertyName, Texture texture, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                Material material = GetMaterial(partsInfo);
                // HasProperty guards the write, so a property name that the part's material lacks
                // is silently ignored.
                if (material != null && material.HasProperty(propertyName))
                {
                    material.SetTexture(propertyName, texture);
                }
            }
        }
        public virtual void SetMaterialProperty(string propertyName, Texture texture, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetMaterialProperty(propertyName, texture);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                // An unknown part name yields a null partsInfo, which the protected overload
                // ignores. Unlike the position setters, nothing falls back to the whole object
                // here.
                SetMaterialProperty(propertyName, texture, partsInfo);
            }
        }
        /// <summary>
        /// マテリアルプロパティを設定
        /// </summary>
        public virtual void SetMaterialProperty(string propertyName, int value)
        {
            if (f_partsList != null)
            {
                foreach (PartsInfo partsInfo in f_partsList)
                {
                    SetMaterialProperty(propertyName, value, partsInfo);
                }
            }
        }
        protected virtual void SetMaterialProperty(string propertyName, int value, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                Material material = GetMaterial(partsInfo);
                if (material != null && material.HasProperty(propertyName))
                {
                    // Same guard as the texture setter, writing an integer value.
                    material.SetInt(propertyName, value);
                }
            }
        }
        public virtual void SetMaterialProperty(string propertyName, int value, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetMaterialProperty(propertyName, value);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                SetMaterialProperty(propertyName, value, partsInfo);
            }
        }
        /// <summary>
        /// マテリアルプロパティを設定
        /// </summary>
        public virtual void SetMaterialProperty(string propertyName, float value)
        {
            if (f_partsList != null)
            {
                foreach (PartsInfo partsInfo in f_partsList)
                {
                    SetMaterialProperty(propertyName, value, partsInfo);
                }
            }
        }
        protected virtual void SetMaterialProperty(string propertyName, float value, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                Material material = GetMaterial(partsInfo);
                if (material != null && material.HasProperty(propertyName))
                {
                    // Same guard, writing a float value.
                    material.SetFloat(propertyName, value);
                }
            }
        }
        public virtual void SetMaterialProperty(string propertyName, float value, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetMaterialProperty(propertyName, value);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                SetMaterialProperty(propertyName, value, partsInfo);
            }
        }
        /// <summary>
        /// マテリアルプロパティを設定
        /// </summary>
        public virtual void SetMaterialProperty(string propertyName, Color color)
        {
            if (f_partsList != null)
            {
                foreach (PartsInfo partsInfo in f_partsList)
                {
                    SetMaterialProperty(propertyName, color, partsInfo);
                }
            }
        }
        protected virtual void SetMaterialProperty(string propertyName, Color color, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                Material material = GetMaterial(partsInfo);
                if (material != null && material.HasProperty(propertyName))
                {
                    // The color is passed through Color's implicit conversion to Vector4 and
                    // written with SetVector. ReflectColorToObject, by contrast, uses SetColor.
                    material.SetVector(propertyName, color);
                }
            }
        }
        public virtual void SetMaterialProperty(string propertyName, Color color, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetMaterialProperty(propertyName, color);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                SetMaterialProperty(propertyName, color, partsInfo);
            }
        }
        /// <summary>
        /// マテリアルプロパティを設定
        /// </summary>
        public virtual void SetMaterialProperty(string propertyName, Vector4 vector)
        {
            if (f_partsList != null)
            {
                foreach (PartsInfo partsInfo in f_partsList)
                {
                    SetMaterialProperty(propertyName, vector, partsInfo);
                }
            }
        }
        protected virtual void SetMaterialProperty(string propertyName, Vector4 vector, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                Material material = GetMaterial(partsInfo);
                if (material != null && material.HasProperty(propertyName))
                {
                    // Same guard as the other setters, writing the raw Vector4.
                    material.SetVector(propertyName, vector);
                }
            }
        }
        public virtual void SetMaterialProperty(string propertyName, Vector4 vector, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetMaterialProperty(propertyName, vector);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                SetMaterialProperty(propertyName, vector, partsInfo);
            }
        }

        public virtual void SetPosition(Vector3 position)
        {
            // Splits the vector and uses the float overload, which stores the value and rebuilds
            // the transform.
            SetPosition(position.x, position.y, position.z);
        }
        public virtual void SetPosition(Vector3 position, string partsName, string parentName = null)
        {
            SetPosition(position.x, position.y, position.z, partsName, parentName);
        }
        public virtual void SetPosition(Vector3 position, PartsInfo partsInfo)
        {
            SetPosition(position.x, position.y, position.z, partsInfo);
        }
        public virtual void SetPosition(float x, float y, float z)
        {
            // The logical value is stored first; the transform is then rebuilt from it, so later
            // offset or correction changes can be reapplied without losing it.
            f_position.Set(x, y, z);

            Vector3 position = transform.localPosition;
            // x and y are (position + offset + correction) times the fit rate. For example, x =
            // 10, offset 5, correction -100 and a rate of 0.5 give (10 + 5 - 100) × 0.5 = -42.5.
            position.x = (f_position.x + f_positionOffset.x + f_positionCorrection.x) * f_fitRateToContainer;
            position.y = (f_position.y + f_positionOffset.y + f_positionCorrection.y) * f_fitRateToContainer;
            // z gets the offset and correction but is not multiplied by the fit rate.
            position.z = (f_position.z + f_positionOffset.z + f_positionCorrection.z);
            // localPosition returns a copy of the struct, so the edited vector must be assigned
            // back to take effect.
            transform.localPosition = position;
        }
        public virtual void SetPosition(float x, float y, float z, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                // An empty name places the whole object; an unknown part name leaves everything
                // unchanged.
                SetPosition(x, y, z);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetPosition(x, y, z, partsInfo);
                }
            }
        }
        public virtual void SetPosition(float x, float y, float z, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // Part placement stores the logical value and writes position + offset +
                // correction straight to localPosition, with no fit rate. A part whose gameObject
                // is null throws here.
                partsInfo.position.Set(x, y, z);

                Vector3 position = partsInfo.gameObject.transform.localPosition;
                position.x = partsInfo.position.x + partsInfo.positionOffset.x + partsInfo.positionCorrection.x;
                position.y = partsInfo.position.y + partsInfo.positionOffset.y + partsInfo.positionCorrection.y;
                position.z = partsInfo.position.z + partsInfo.positionOffset.z + partsInfo.positionCorrection.z;
                partsInfo.gameObject.transform.localPosition = position;
            }
            else
            {
                // A null partsInfo places the whole object instead.
                SetPosition(x, y, z);
            }
        }
        public virtual Vector3 GetPosition()
        {
            // Returns a copy of the stored logical value. During a tween it changes only when
            // UpdateTweenEvent writes the transform back, not every time the transform moves.
            return new Vector3(f_position.x, f_position.y, f_position.z);
        }
        public virtual Vector3 GetPosition(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return GetPosition();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return GetPosition(partsInfo);
                }
            }
            // An unknown part name returns the zero vector; a null partsInfo, by contrast, returns
            // the whole-object position.
            return Vector3.zero;
        }
        public virtual Vector3 GetPosition(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);

                // A part's position is read live from its transform minus offset and correction,
                // so during a tween it shows the current point, not the stored position field.
                Vector3 localPosition = partsInfo.gameObject.transform.localPosition;
                position.x = localPosition.x - (partsInfo.positionOffset.x + partsInfo.positionCorrection.x);
                position.y = localPosition.y - (partsInfo.positionOffset.y + partsInfo.positionCorrection.y);
                position.z = localPosition.z - (partsInfo.positionOffset.z + partsInfo.positionCorrection.z);
                return position;
            }
            return GetPosition();
        }
        public virtual void SetPositionOffset(Vector3 positionOffset)
        {
            SetPositionOffset(positionOffset.x, positionOffset.y, positionOffset.z);
        }
        public virtual void SetPositionOffset(Vector3 positionOffset, string partsName, string parentName = null)
        {
            SetPositionOffset(positionOffset.x, positionOffset.y, positionOffset.z, partsName, parentName);
        }
        public virtual void SetPositionOffset(Vector3 positionOffset, PartsInfo partsInfo)
        {
            SetPositionOffset(positionOffset.x, positionOffset.y, positionOffset.z, partsInfo);
        }
        public virtual void SetPositionOffset(float x, float y, float z)
        {
            // The logical position is read before the offset changes and written back after it, so
            // only the on-screen position moves. For example, position x = 10 with the offset
            // changed from 0 to 5 keeps GetPosition at 10 and puts local x at 15 times the fit
            // rate.
            Vector3 currentPosition = GetPosition();
            f_positionOffset.Set(x, y, z);
            SetPosition(currentPosition);
        }
        public virtual void SetPositionOffset(float x, float y, float z, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetPositionOffset(x, y, z);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetPositionOffset(x, y, z, partsInfo);
                }
            }
        }
        public virtual void SetPositionOffset(float x, float y, float z, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // Same order for a part: take its current logical position, swap the offset, then
                // re-place it so the part shifts by the difference in offset.
                Vector3 currentPosition = GetPosition(partsInfo);
                partsInfo.positionOffset.Set(x, y, z);
                SetPosition(currentPosition, partsInfo);
            }
            else
            {
                SetPositionOffset(x, y, z);
            }
        }
        public virtual Vector3 GetPositionOffset()
        {
            return new Vector3(f_positionOffset.x, f_positionOffset.y, f_positionOffset.z);
        }
        /// <summary>
        /// This overload takes no parent name, so it always returns the offset of the first part
        /// with that name.
        /// </summary>
        public virtual Vector3 GetPositionOffset(string partsName)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return GetPositionOffset();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName);
                if (partsInfo != null)
                {
                    return GetPositionOffset(partsInfo);
                }
            }
            return Vector3.zero;
        }
        public virtual Vector3 GetPositionOffset(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // Returns a copy, so editing the result does not change the part.
                return new Vector3(partsInfo.positionOffset.x, partsInfo.positionOffset.y, partsInfo.positionOffset.z);
            }
            return GetPositionOffset();
        }
        public virtual void SetCorrectionMode(CorrectionMode correctionMode, bool force = false)
        {
            // Nothing happens when the mode is unchanged unless force is set; force recomputes
            // from the current display range values even when the mode is the same.
            if ((f_correctionMode != correctionMode) || force)
            {
                f_correctionMode = correctionMode;
                switch (f_correctionMode)
                {
                    case CorrectionMode.Top:
                        // Top and Bottom set only y, Left and Right set only x, and the corner
                        // modes set both. z is always zero.
                        f_positionCorrection.Set(0.0f, display.GetRangeTop(), 0.0f);
                        break;
                    case CorrectionMode.Bottom:
                        f_positionCorrection.Set(0.0f, display.GetRangeBottom(), 0.0f);
                        break;
                    case CorrectionMode.LeftTop:
                        f_positionCorrection.Set(display.GetRangeLeft(), display.GetRangeTop(), 0.0f);
                        break;
                    case CorrectionMode.Left:
                        f_positionCorrection.Set(display.GetRangeLeft(), 0.0f, 0.0f);
                        break;
                    case CorrectionMode.LeftBottom:
                        f_positionCorrection.Set(display.GetRangeLeft(), display.GetRangeBottom(), 0.0f);
                        break;
                    case CorrectionMode.RightTop:
                        f_positionCorrection.Set(display.GetRangeRight(), display.GetRangeTop(), 0.0f);
                        break;
                    case CorrectionMode.Right:
                        f_positionCorrection.Set(display.GetRangeRight(), 0.0f, 0.0f);
                        break;
                    case CorrectionMode.RightBottom:
                        f_positionCorrection.Set(display.GetRangeRight(), display.GetRangeBottom(), 0.0f);
                        break;
                    default:
                        f_positionCorrection.Set(0.0f, 0.0f, 0.0f);
                        break;
                }
                // Reapplies the stored logical position so the new correction takes effect at
                // once; f_position itself is unchanged.
                SetPosition(GetPosition());
            }
        }
        public virtual void SetCorrectionMode(CorrectionMode correctionMode, bool force, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetCorrectionMode(correctionMode, force);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetCorrectionMode(correctionMode, force, partsInfo);
                }
            }
        }
        public virtual void SetCorrectionMode(CorrectionMode correctionMode, bool force, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // The part's position is read before the correction changes and restored after it.
                // This overload ignores force, always recomputes, and keeps no record of the mode
                // per part.
                Vector3 currentPosition = GetPosition(partsInfo);
                switch (correctionMode)
                {
                    case CorrectionMode.Top:
                        partsInfo.positionCorrection.Set(0.0f, display.GetRangeTop(), 0.0f);
                        break;
                    case CorrectionMode.Bottom:
                        partsInfo.positionCorrection.Set(0.0f, display.GetRangeBottom(), 0.0f);
                        break;
                    case CorrectionMode.LeftTop:
                        partsInfo.positionCorrection.Set(display.GetRangeLeft(), display.GetRangeTop(), 0.0f);
                        break;
                    case CorrectionMode.Left:
                        partsInfo.positionCorrection.Set(display.GetRangeLeft(), 0.0f, 0.0f);
                        break;
                    case CorrectionMode.LeftBottom:
                        partsInfo.positionCorrection.Set(display.GetRangeLeft(), display.GetRangeBottom(), 0.0f);
                        break;
                    case CorrectionMode.RightTop:
                        partsInfo.positionCorrection.Set(display.GetRangeRight(), display.GetRangeTop(), 0.0f);
                        break;
                    case CorrectionMode.Right:
                        partsInfo.positionCorrection.Set(display.GetRangeRight(), 0.0f, 0.0f);
                        break;
                    case CorrectionMode.RightBottom:
                        partsInfo.positionCorrection.Set(display.GetRangeRight(), display.GetRangeBottom(), 0.0f);
                        break;
                    default:
                        partsInfo.positionCorrection.Set(0.0f, 0.0f, 0.0f);
                        break;
                }
                SetPosition(currentPosition, partsInfo);
            }
            else
            {
                // A null partsInfo applies the mode to the whole object, where force is honoured.
                SetCorrectionMode(correctionMode, force);
            }
        }
        public Vector3 GetPositionCorrection()
        {
            // Returns a copy of the current whole-object correction vector.
            return new Vector3(f_positionCorrection.x, f_positionCorrection.y, f_positionCorrection.z);
        }
        public virtual Vector3 GetPositionCorrection(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return GetPositionCorrection();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return GetPositionCorrection(partsInfo);
                }
            }
            return Vector3.zero;
        }
        public virtual Vector3 GetPositionCorrection(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                return new Vector3(partsInfo.positionCorrection.x, partsInfo.positionCorrection.y, partsInfo.positionCorrection.z);
            }
            return GetPositionCorrection();
        }
        public virtual void MovePosition(Vector3 position, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0)
        {
            MovePosition(position.x, position.y, position.z, time, mode, loopType, delay);
        }
        public virtual void MovePosition(float x, float y, float z, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0)
        {
            // A time of zero or less skips the tween and places the object at once, so the moving
            // flag is not set.
            if (time <= 0)
            {
                SetPosition(x, y, z);
            }
            else
            {
                // The end point is computed exactly as SetPosition would write it, including the
                // fit rate on x and y, because the tween moves the raw localPosition.
                Vector3 toValue = new Vector3((x + f_positionOffset.x + f_positionCorrection.x) * f_fitRateToContainer, (y + f_positionOffset.y + f_positionCorrection.y) * f_fitRateToContainer, z + f_positionOffset.z + f_positionCorrection.z);
                // The flag is raised before the tween starts; UpdateTweenEvent clears it when the
                // completion handler passes completed.
                f_isPositionMoving = true;
                PlayTweenPosition(gameObject, toValue, time, mode, loopType, delay, true);
            }
        }

        public virtual void MovePosition(Vector3 position, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
        {
            MovePosition(position.x, position.y, position.z, time, mode, loopType, delay, partsName, parentName);
        }
        public virtual void MovePosition(float x, float y, float z, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                MovePosition(x, y, z, time, mode, loopType, delay);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    MovePosition(x, y, z, time, mode, loopType, delay, partsInfo);
                }
            }
        }
        public virtual void MovePosition(Vector3 position, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, PartsInfo partsInfo)
        {
            MovePosition(position.x, position.y, position.z, time, mode, loopType, delay, partsInfo);
        }
        public virtual void MovePosition(float x, float y, float z, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                MovePosition(x, y, z, time, mode, loopType, delay);
            }
            else
            {
                // An instant part move goes through SetPosition, so the part's stored position is
                // updated directly.
                if (time <= 0)
                {
                    SetPosition(x, y, z, partsInfo);
                }
                else
                {
                    // A part's end point has no fit rate, matching SetPosition for parts.
                    Vector3 toValue = new Vector3(x + partsInfo.positionOffset.x + partsInfo.positionCorrection.x, y + partsInfo.positionOffset.y + partsInfo.positionCorrection.y, z + partsInfo.positionOffset.z + partsInfo.positionCorrection.z);
                    // Getting the listener creates it on the first call, and StartTween registers
                    // the POSITION move before the tween begins, so IsPositionMoving(partsInfo)
                    // can report it.
                    UITweenListener eventListener = GetTweenListener(partsInfo);
                    if (eventListener != null)
                    {
                        eventListener.StartTween(MoveEventType.POSITION);
                    }
                    PlayTweenPosition(partsInfo.gameObject, toValue, time, mode, loopType, delay, true);
                }
            }
        }
        public virtual void MovePositions(Vector3[] positions, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0, bool orientToPath = false)
        {
            // An empty array does nothing, and a null array throws when its Length is read.
            int count = positions.Length;
            if (count > 0)
            {
                if (time <= 0)
                {
                    // With no time the object jumps straight to the last point of the path.
                    SetPosition(positions[count - 1]);
                }
                else
                {
                    Vector3[] targetPositions = new Vector3[count];
                    for (int i = 0; i < count; i++)
                    {
                        // Every way point is converted to local coordinates, with offset,
                        // correction and the fit rate applied, before the path is handed to the
                        // tween.
                        float x = (positions[i].x + f_positionOffset.x + f_positionCorrection.x) * f_fitRateToContainer;
                        float y = (positions[i].y + f_positionOffset.y + f_positionCorrection.y) * f_fitRateToContainer;
                        float z = (positions[i].z + f_positionOffset.z + f_positionCorrection.z);
                        targetPositions[i].Set(x, y, z);
                    }
                    f_isPositionMoving = true;
                    PlayTweenPosition(gameObject, targetPositions, time, mode, loopType, delay, true, orientToPath);
                }
            }
        }
        public virtual void MovePositions(Vector3[] positions, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, bool orientToPath, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                MovePositions(positions, time, mode, loopType, delay, orientToPath);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    MovePositions(positions, time, mode, loopType, delay, orientToPath, partsInfo);
                }
            }
        }
        public virtual void MovePositions(Vector3[] positions, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, bool orientToPath, PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                MovePositions(positions, time, mode, loopType, delay, orientToPath);
            }
            else
            {
                int count = positions.Length;
                if (count > 0)
                {
                    if (time <= 0)
                    {
                        // An instant part path move jumps to the last point through the part's
                        // SetPosition.
                        SetPosition(positions[count - 1], partsInfo);
                    }
                    else
                    {
                        Vector3[] targetPositions = new Vector3[count];
                        for (int i = 0; i < count; i++)
                        {
                            // Part way points get offset and correction only, with no fit rate, as
                            // in the part SetPosition.
                            float x = positions[i].x + partsInfo.positionOffset.x + partsInfo.positionCorrection.x;
                            float y = positions[i].y + partsInfo.positionOffset.y + partsInfo.positionCorrection.y;
                            float z = (positions[i].z + partsInfo.positionOffset.z + partsInfo.positionCorrection.z);
                            targetPositions[i].Set(x, y, z);
                        }
                        UITweenListener eventListener = GetTweenListener(partsInfo);
                        if (eventListener != null)
                        {
                            eventListener.StartTween(MoveEventType.POSITION);
                        }
                        PlayTweenPosition(partsInfo.gameObject, targetPositions, time, mode, loopType, delay, true, orientToPath);
                    }
                }
            }
        }
        public virtual bool IsPositionMoving()
        {
            return f_isPositionMoving;
        }
        public virtual bool IsPositionMoving(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return IsPositionMoving();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return IsPositionMoving(partsInfo);
                }
            }
            // An unknown part name reports false.
            return false;
        }
        public virtual bool IsPositionMoving(PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                return IsPositionMoving();
            }
            else
            {
                // A part that has never had a timed move has no listener and is reported as not
                // moving.
                if (partsInfo.tweenListener != null)
                {
                    // Inverts the listener's finished state for POSITION, so true means the part's
                    // position tween has not finished.
                    return (partsInfo.tweenListener.IsFinishedTween(MoveEventType.POSITION) ? false : true);
                }
            }
            return false;
        }
        public virtual void CancelMovePosition()
        {
            // Stops the tween and clears the flag directly, without calling UpdateTweenEvent, so
            // no Completed hook fires and f_position keeps the last value written back.
            StopTween(gameObject, MoveEventType.POSITION);
            f_isPositionMoving = false;
        }
        public virtual void CancelMovePosition(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                CancelMovePosition();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    CancelMovePosition(partsInfo);
                }
            }
        }
        public virtual void CancelMovePosition(PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                CancelMovePosition();
            }
            else
            {
                if (partsInfo.tweenListener != null)
                {
                    // Part cancellation goes through the listener only; a part with no listener
                    // has nothing to cancel.
                    partsInfo.tweenListener.CancelTween(MoveEventType.POSITION);
                }
            }
        }
        /// <summary>
        /// Called from UpdateTweenEvent with the logical position read back from the transform, and
        /// only for whole-object moves; part moves never call these hooks.
        /// </summary>
        public virtual void OnPositionMoveStarted(Vector3 position)
        {
        }
        public virtual void OnPositionMoveUpdated(Vector3 position)
        {
        }
        public virtual void OnPositionMoveCompleted(Vector3 position)
        {
        }

        public virtual void SetRotation(float x, float y, float z)
        {
            f_rotation.Set(x, y, z);
            // The transform gets the Euler angles of rotation plus offset, while f_rotation keeps
            // the value without the offset.
            transform.localRotation = Quaternion.Euler(x + f_rotationOffset.x, y + f_rotationOffset.y, z + f_rotationOffset.z);
        }
        public virtual void SetRotation(float x, float y, float z, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetRotation(x, y, z);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetRotation(x, y, z, partsInfo);
                }
            }
        }
        public virtual void SetRotation(float x, float y, float z, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                partsInfo.rotation.Set(x, y, z);
                // A part rotation stores the logical value and applies value plus rotationOffset
                // to localRotation.
                partsInfo.gameObject.transform.localRotation = Quaternion.Euler(partsInfo.rotation.x + partsInfo.rotationOffset.x, partsInfo.rotation.y + partsInfo.rotationOffset.y, partsInfo.rotation.z + partsInfo.rotationOffset.z);
            }
            else
            {
                SetRotation(x, y, z);
            }
        }
        public virtual void SetRotation(Vector3 rotation)
        {
            SetRotation(rotation.x, rotation.y, rotation.z);
        }
        public virtual void SetRotation(Vector3 rotation, string partsName, string parentName = null)
        {
            SetRotation(rotation.x, rotation.y, rotation.z, partsName, parentName);
        }
        public virtual void SetRotation(Vector3 rotation, PartsInfo partsInfo)
        {
            SetRotation(rotation.x, rotation.y, rotation.z, partsInfo);
        }
        public Vector3 GetRotation()
        {
            // Returns the stored logical rotation, not a value read from the transform.
            return new Vector3(f_rotation.x, f_rotation.y, f_rotation.z);
        }
        public Vector3 GetRotation(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return GetRotation();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return GetRotation(partsInfo);
                }
            }
            // An unknown part name returns the zero vector.
            return Vector3.zero;
        }
        public Vector3 GetRotation(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // Read back from localEulerAngles, which Unity reports in the 0 to 360 range. With
                // a zero offset, a part set to -30 reads back as 330.
                return new Vector3(partsInfo.gameObject.transform.localEulerAngles.x - partsInfo.rotationOffset.x, partsInfo.gameObject.transform.localEulerAngles.y - partsInfo.rotationOffset.y, partsInfo.gameObject.transform.localEulerAngles.z - partsInfo.rotationOffset.z);
            }
            return GetRotation();
        }
        public virtual void SetRotationOffset(Vector3 rotationOffset)
        {
            SetRotationOffset(rotationOffset.x, rotationOffset.y, rotationOffset.z);
        }
        public virtual void SetRotationOffset(Vector3 rotationOffset, string partsName, string parentName = null)
        {
            SetRotationOffset(rotationOffset.x, rotationOffset.y, rotationOffset.z, partsName, parentName);
        }
        public virtual void SetRotationOffset(Vector3 rotationOffset, PartsInfo partsInfo)
        {
            SetRotationOffset(rotationOffset.x, rotationOffset.y, rotationOffset.z, partsInfo);
        }
        public virtual void SetRotationOffset(float x, float y, float z)
        {
            // Same order as SetPositionOffset: read the logical rotation, change the offset, and
            // reapply so only the on-screen rotation shifts.
            Vector3 currentRotation = GetRotation();
            f_rotationOffset.Set(x, y, z);
            SetRotation(currentRotation);
        }
        public virtual void SetRotationOffset(float x, float y, float z, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetRotationOffset(x, y, z);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetRotationOffset(x, y, z, partsInfo);
                }
            }
        }
        public virtual void SetRotationOffset(float x, float y, float z, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // For a part, the current rotation is read from the transform before the new
                // offset is stored, so it is subject to the 0 to 360 form of localEulerAngles.
                Vector3 currentRotation = GetRotation(partsInfo);
                partsInfo.rotationOffset.Set(x, y, z);
                SetRotation(currentRotation, partsInfo);
            }
            else
            {
                SetRotationOffset(x, y, z);
            }
        }
        public virtual Vector3 GetRotationOffset()
        {
            return new Vector3(f_rotationOffset.x, f_rotationOffset.y, f_rotationOffset.z);
        }
        public virtual Vector3 GetRotationOffset(string partsName)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return GetRotationOffset();
            }
            else
            {
                // Looks up by name only, so the first part with that name wins.
                PartsInfo partsInfo = GetPartsInfo(partsName);
                if (partsInfo != null)
                {
                    return GetRotationOffset(partsInfo);
                }
            }
            return Vector3.zero;
        }
        public virtual Vector3 GetRotationOffset(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                return new Vector3(partsInfo.rotationOffset.x, partsInfo.rotationOffset.y, partsInfo.rotationOffset.z);
            }
            return GetRotationOffset();
        }
        public virtual void MoveRotation(Vector3 rotation, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0)
        {
            MoveRotation(rotation.x, rotation.y, rotation.z, time, mode, loopType, delay);
        }
        public virtual void MoveRotation(float x, float y, float z, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0)
        {
            // A time of zero or less rotates at once and does not set the moving flag.
            if (time <= 0)
            {
                SetRotation(x, y, z);
            }
            else
            {
                // The tween target includes the rotation offset, because the tween drives the raw
                // transform.
                Vector3 toValue = new Vector3(x + f_rotationOffset.x, y + f_rotationOffset.y, z + f_rotationOffset.z);
                PlayTweenRotation(gameObject, toValue, time, mode, loopType, delay, true);
                // Here the flag is raised after the tween is requested, while MovePosition raises
                // its flag before.
                f_isRotationMoving = true;
            }
        }
        public virtual void MoveRotation(Vector3 rotation, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
        {
            MoveRotation(rotation.x, rotation.y, rotation.z, time, mode, loopType, delay, partsName, parentName);
        }
        public virtual void MoveRotation(float x, float y, float z, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                MoveRotation(x, y, z, time, mode, loopType, delay);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    MoveRotation(x, y, z, time, mode, loopType, delay, partsInfo);
                }
            }
        }
        public virtual void MoveRotation(Vector3 rotation, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, PartsInfo partsInfo)
        {
            MoveRotation(rotation.x, rotation.y, rotation.z, time, mode, loopType, delay, partsInfo);
        }
        public virtual void MoveRotation(float x, float y, float z, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                MoveRotation(x, y, z, time, mode, loopType, delay);
            }
            else
            {
                if (time <= 0)
                {
                    // An instant part rotation goes through the part SetRotation and updates
                    // partsInfo.rotation.
                    SetRotation(x, y, z, partsInfo);
                }
                else
                {
                    // A part's target adds its rotationOffset; the listener then registers the
                    // ROTATION move before the tween starts.
                    Vector3 toValue = new Vector3(x + partsInfo.rotationOffset.x, y + partsInfo.rotationOffset.y, z + partsInfo.rotationOffset.z);
                    UITweenListener eventListener = GetTweenListener(partsInfo);
                    if (eventListener != null)
                    {
                        eventListener.StartTween(MoveEventType.ROTATION);
                    }
                    PlayTweenRotation(partsInfo.gameObject, toValue, time, mode, loopType, delay, true);
                }
            }
        }
        public virtual bool IsRotationMoving()
        {
            return f_isRotationMoving;
        }
        public virtual bool IsRotationMoving(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return IsRotationMoving();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return IsRotationMoving(partsInfo);
                }
            }
            return false;
        }
        public virtual bool IsRotationMoving(PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                return IsRotationMoving();
            }
            else
            {
                if (partsInfo.tweenListener != null)
                {
                    // True while the listener reports the ROTATION tween as unfinished.
                    return (partsInfo.tweenListener.IsFinishedTween(MoveEventType.ROTATION) ? false : true);
                }
            }
            return false;
        }
        public virtual void CancelMoveRotation()
        {
            // Stops the rotation tween and clears the flag directly, so no Completed hook fires.
            StopTween(gameObject, MoveEventType.ROTATION);
            f_isRotationMoving = false;
        }
        public virtual void CancelMoveRotation(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                CancelMoveRotation();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    CancelMoveRotation(partsInfo);
                }
            }
        }
        public virtual void CancelMoveRotation(PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                CancelMoveRotation();
            }
            else
            {
                if (partsInfo.tweenListener != null)
                {
                    // Cancels only through the part's listener; a part with no listener is left
                    // alone.
                    partsInfo.tweenListener.CancelTween(MoveEventType.ROTATION);
                }
            }
        }
        /// <summary>
        /// Receives the logical rotation read back from localEulerAngles during a whole-object
        /// move.
        /// </summary>
        public virtual void OnRotationMoveStarted(Vector3 rotation)
        {
        }
        public virtual void OnRotationMoveUpdated(Vector3 rotation)
        {
        }
        public virtual void OnRotationMoveCompleted(Vector3 rotation)
        {
        }

        public virtual void SetScale(float x, float y, float z)
        {
            // The value is stored and written to the transform as is; unlike position, scale has
            // no offset, correction or fit rate.
            f_scale.Set(x, y, z);
            Vector3 localScale = transform.localScale;
            localScale.Set(f_scale.x, f_scale.y, f_scale.z);
            transform.localScale = localScale;
        }
        public virtual void SetScale(float x, float y, float z, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetScale(x, y, z);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetScale(x, y, z, partsInfo);
                }
            }
        }
        public virtual void SetScale(float x, float y, float z, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // Part scale goes straight to the transform and is not stored in the PartsInfo;
                // GetScale(partsInfo) reads it back from the transform.
                Vector3 localScale = partsInfo.gameObject.transform.localScale;
                localScale.Set(x, y, z);
                partsInfo.gameObject.transform.localScale = localScale;
            }
            else
            {
                SetScale(x, y, z);
            }
        }
        public virtual void SetScale(Vector3 scale)
        {
            SetScale(scale.x, scale.y, scale.z);
        }
        public virtual void SetScale(Vector3 scale, string partsName, string parentName = null)
        {
            SetScale(scale.x, scale.y, scale.z, partsName, parentName);
        }
        public virtual void SetScale(Vector3 scale, PartsInfo partsInfo)
        {
            SetScale(scale.x, scale.y, scale.z, partsInfo);
        }
        public Vector3 GetScale()
        {
            // Returns the stored whole-object scale, which can differ from the transform during a
            // tween until UpdateTweenEvent copies it back.
            return new Vector3(f_scale.x, f_scale.y, f_scale.z);
        }
        public Vector3 GetScale(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return GetScale();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return GetScale(partsInfo);
                }
            }
            // An unknown part name returns the zero vector, not a unit scale.
            return Vector3.zero;
        }
        public Vector3 GetScale(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // A part's scale is read live from its transform.
                return new Vector3(partsInfo.gameObject.transform.localScale.x, partsInfo.gameObject.transform.localScale.y, partsInfo.gameObject.transform.localScale.z);
            }
            return GetScale();
        }
        public virtual void MoveScale(Vector3 scale, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0)
        {
            MoveScale(scale.x, scale.y, scale.z, time, mode, loopType, delay);
        }
        public virtual void MoveScale(float x, float y, float z, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0)
        {
            // A time of zero or less scales at once and does not set the moving flag.
            if (time <= 0)
            {
                SetScale(x, y, z);
            }
            else
            {
                // The end scale is passed to the tween unchanged, since scale has no offset.
                PlayTweenScale(gameObject, new Vector3(x, y, z), time, mode, loopType, delay, true);
                f_isScaleMoving = true;
            }
        }
        public virtual void MoveScale(Vector3 scale, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
        {
            MoveScale(scale.x, scale.y, scale.z, time, mode, loopType, delay, partsName, parentName);
        }
        public virtual void MoveScale(float x, float y, float z, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                MoveScale(x, y, z, time, mode, loopType, delay);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    MoveScale(x, y, z, time, mode, loopType, delay, partsInfo);
                }
            }
        }
        public virtual void MoveScale(Vector3 scale, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, PartsInfo partsInfo)
        {
            MoveScale(scale.x, scale.y, scale.z, time, mode, loopType, delay, partsInfo);
        }
        public virtual void MoveScale(float x, float y, float z, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                MoveScale(x, y, z, time, mode, loopType, delay);
            }
            else
            {
                if (time <= 0)
                {
                    // An instant part scale goes straight to the part's transform.
                    SetScale(x, y, z, partsInfo);
                }
                else
                {
                    // The part target is the raw scale; the listener registers the SCALE move
                    // before the tween starts.
                    Vector3 toValue = new Vector3(x, y, z);
                    UITweenListener eventListener = GetTweenListener(partsInfo);
                    if (eventListener != null)
                    {
                        eventListener.StartTween(MoveEventType.SCALE);
                    }
                    PlayTweenScale(partsInfo.gameObject, toValue, time, mode, loopType, delay, true);
                }
            }
        }
        public virtual bool IsScaleMoving()
        {
            return f_isScaleMoving;
        }
        public virtual bool IsScaleMoving(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return IsScaleMoving();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return IsScaleMoving(partsInfo);
                }
            }
            return false;
        }
        public virtual bool IsScaleMoving(PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                return IsScaleMoving();
            }
            else
            {
                if (partsInfo.tweenListener != null)
                {
                    // True while the listener reports the part's SCALE tween as unfinished.
                    return (partsInfo.tweenListener.IsFinishedTween(MoveEventType.SCALE) ? false : true);
                }
            }
            return false;
        }
        public virtual void CancelMoveScale()
        {
            // Stops the scale tween and clears the flag without firing the Completed hook.
            StopTween(gameObject, MoveEventType.SCALE);
            f_isScaleMoving = false;
        }
        public virtual void CancelMoveScale(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                CancelMoveScale();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    CancelMoveScale(partsInfo);
                }
            }
        }
        public virtual void CancelMoveScale(PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                CancelMoveScale();
            }
            else
            {
                if (partsInfo.tweenListener != null)
                {
                    // Cancels the part's scale tween through its listener, if it has one.
                    partsInfo.tweenListener.CancelTween(MoveEventType.SCALE);
                }
            }
        }
        /// <summary>
        /// Called from UpdateTweenEvent with the scale copied from the transform, for whole-object
        /// moves only.
        /// </summary>
        public virtual void OnScaleMoveStarted(Vector3 scale)
        {
        }
        public virtual void OnScaleMoveUpdated(Vector3 scale)
        {
        }
        public virtual void OnScaleMoveCompleted(Vector3 scale)
        {
        }

        /// <summary>
        /// 色情報をセット
        /// </summary>
        /// <param name="color">色</param>
        protected virtual void ReflectColorToObject(Color color, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                Material material = GetMaterial(partsInfo);
                // The write happens only when a material exists and has the part's
                // colorPropertyName; otherwise the color is dropped without error.
                if (material != null && material.HasProperty(partsInfo.colorPropertyName))
                {
                    material.SetColor(partsInfo.colorPropertyName, color);
                }
            }
        }

        /// <summary>
        /// パーツに色を適用
        /// </summary>
        virtual protected void CalculationColor(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // The written color is the product of the part color and the object color, channel
                // by channel. For example, a part color of (1, 0.5, 1, 1) and an object color of
                // (0.8, 1, 1, 0.5) give (0.8, 0.5, 1, 0.5).
                Color color = Color.white;
                color.r = partsInfo.color.r * f_color.r;
                color.g = partsInfo.color.g * f_color.g;
                color.b = partsInfo.color.b * f_color.b;
                color.a = partsInfo.color.a * f_color.a;
                ReflectColorToObject(color, partsInfo);
            }
        }

        /// <summary>
        /// Only the property name is changed; no color is written until the next SetColor, SetAlpha
        /// or tween update recomputes the part.
        /// </summary>
        public virtual void SetColorPropertyName(string propertyName)
        {
            if (f_partsList != null)
            {
                foreach (PartsInfo partsInfo in f_partsList)
                {
                    SetColorPropertyName(propertyName, partsInfo);
                }
            }
        }
        protected virtual void SetColorPropertyName(string propertyName, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                partsInfo.colorPropertyName = propertyName;
            }
        }
        public virtual void SetColorPropertyName(string propertyName, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetColorPropertyName(propertyName);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                // An unknown part name gives null, which the protected overload ignores, so
                // nothing falls back to all parts.
                SetColorPropertyName(propertyName, partsInfo);
            }
        }
        public virtual void SetColor(Color color)
        {
            // Only r, g and b are taken; the alpha of the argument is ignored and f_color.a stays
            // as it was.
            SetColor(color.r, color.g, color.b);
        }
        public virtual void SetColor(float r, float g, float b)
        {
            f_color.r = r;
            f_color.g = g;
            f_color.b = b;

            // After the object color changes, every part is recomputed, because each part's final
            // color depends on f_color.
            foreach (PartsInfo partsInfo in f_partsList)
            {
                CalculationColor(partsInfo);
            }
        }
        public virtual void SetColor(int r, int g, int b)
        {
            // The int channels are multiplied by this constant, so 255 becomes about 1.0 and 128
            // about 0.502; values above 255 give channels above 1.
            SetColor((float) (r * 0.00392156862745), (float) (g * 0.00392156862745), (float) (b * 0.00392156862745));
        }
        public virtual void SetColor(Color color, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                // With no part name, the Color is split into r, g and b, so its alpha is again
                // ignored.
                SetColor(color.r, color.g, color.b);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetColor(color.r, color.g, color.b, partsInfo);
                }
            }
        }
        public virtual void SetColor(float r, float g, float b, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetColor(r, g, b);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetColor(r, g, b, partsInfo);
                }
            }
        }
        public virtual void SetColor(int r, int g, int b, string partsName, string parentName = null)
        {
            SetColor((float) (r * 0.00392156862745), (float) (g * 0.00392156862745), (float) (b * 0.00392156862745), partsName, parentName);
        }
        public virtual void SetColor(Color color, PartsInfo partsInfo)
        {
            SetColor(color.r, color.g, color.b, partsInfo);
        }
        public virtual void SetColor(float r, float g, float b, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // Changes only the part's own rgb and recomputes just that part; the part's alpha
                // and the object color stay as they were.
                partsInfo.color.r = r;
                partsInfo.color.g = g;
                partsInfo.color.b = b;
                CalculationColor(partsInfo);
            }
            else
            {
                SetColor(r, g, b);
            }
        }
        public virtual void SetColor(int r, int g, int b, PartsInfo partsInfo)
        {
            SetColor((float) (r * 0.00392156862745), (float) (g * 0.00392156862745), (float) (b * 0.00392156862745), partsInfo);
        }
        public virtual Color GetColor()
        {
            // Returns the object-wide color, which is also the multiplier applied to the parts,
            // not any part's final color.
            return f_color;
        }
        public virtual Color GetColor(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return GetColor();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return GetColor(partsInfo);
                }
            }
            // An unknown part name returns white.
            return Color.white;
        }
        public virtual Color GetColor(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // Returns the part's own color before multiplication by f_color, not the color
                // written to the material.
                return partsInfo.color;
            }
            return Color.white;
        }
        public virtual void MoveColor(Color color, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0)
        {
            MoveColor(color.r, color.g, color.b, time, mode, loopType, delay);
        }
        public virtual void MoveColor(float r, float g, float b, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0)
        {
            if (time <= 0)
            {
                SetColor(r, g, b);
            }
            else
            {
                // The current color is reapplied first so that every part shows the start value,
                // and the tween starts from it. The end color keeps the current object alpha, so
                // only rgb changes.
                SetColor(GetColor());
                Color endColor = new Color(r, g, b, f_color.a);
                PlayTweenColor(gameObject, GetColor(), endColor, time, mode, loopType, delay);
                // The flag is raised after the tween is requested and is cleared by the completion
                // handler or by CancelMoveColor.
                f_isColorMoving = true;
            }
        }
        public virtual void MoveColor(int r, int g, int b, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0)
        {
            MoveColor((float) (r * 0.00392156862745), (float) (g * 0.00392156862745), (float) (b * 0.00392156862745), time, mode, loopType, delay);
        }
        public virtual void MoveColor(Color color, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
        {
            MoveColor(color.r, color.g, color.b, time, mode, loopType, delay, partsName, parentName);
        }
        public virtual void MoveColor(float r, float g, float b, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                MoveColor(r, g, b, time, mode, loopType, delay);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    MoveColor(r, g, b, time, mode, loopType, delay, partsInfo);
                }
            }
        }
        public virtual void MoveColor(int r, int g, int b, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
        {
            MoveColor((float) (r * 0.00392156862745), (float) (g * 0.00392156862745), (float) (b * 0.00392156862745), time, mode, loopType, delay, partsName, parentName);
        }
        public virtual void MoveColor(Color color, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, PartsInfo partsInfo)
        {
            MoveColor(color.r, color.g, color.b, time, mode, loopType, delay, partsInfo);
        }
        public virtual void MoveColor(float r, float g, float b, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                MoveColor(r, g, b, time, mode, loopType, delay);
            }
            else
            {
                if (time <= 0)
                {
                    // An instant part color change goes through the part SetColor, which
                    // recomputes only that part.
                    SetColor(r, g, b, partsInfo);
                }
                else
                {
                    // The listener registers the COLOR move first; the part's current color is
                    // then reapplied, and the tween runs from it to the new rgb, keeping the
                    // part's alpha.
                    UITweenListener eventListener = GetTweenListener(partsInfo);
                    if (eventListener != null)
                    {
                        eventListener.StartTween(MoveEventType.COLOR);
                    }
                    SetColor(GetColor(partsInfo), partsInfo);
                    Color endColor = new Color(r, g, b, GetAlpha(partsInfo));
                    PlayTweenColor(partsInfo.gameObject, GetColor(partsInfo), endColor, time, mode, loopType, delay);
                }
            }
        }
        public virtual void MoveColor(int r, int g, int b, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, PartsInfo partsInfo)
        {
            MoveColor((float) (r * 0.00392156862745), (float) (g * 0.00392156862745), (float) (b * 0.00392156862745), time, mode, loopType, delay, partsInfo);
        }
        public virtual bool IsColorMoving()
        {
            return f_isColorMoving;
        }
        public virtual bool IsColorMoving(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return IsColorMoving();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return IsColorMoving(partsInfo);
                }
            }
            return false;
        }
        public virtual bool IsColorMoving(PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                return IsColorMoving();
            }
            else
            {
                if (partsInfo.tweenListener != null)
                {
                    // True while the listener reports the part's COLOR tween as unfinished.
                    return (partsInfo.tweenListener.IsFinishedTween(MoveEventType.COLOR) ? false : true);
                }
            }
            return false;
        }
        public virtual void CancelMoveColor()
        {
            // Stops the value tween on the object; ALPHA uses the same StopValueTo call.
            StopTween(gameObject, MoveEventType.COLOR);
            f_isColorMoving = false;
        }
        public virtual void CancelMoveColor(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                CancelMoveColor();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    CancelMoveColor(partsInfo);
                }
            }
        }
        public virtual void CancelMoveColor(PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                CancelMoveColor();
            }
            else
            {
                if (partsInfo.tweenListener != null)
                {
                    partsInfo.tweenListener.CancelTween(MoveEventType.COLOR);
                }
            }
        }
        /// <summary>
        /// Called from UpdateTweenEvent with the object color after the handler has applied the
        /// tween value.
        /// </summary>
        public virtual void OnColorMoveStarted(Color color)
        {
        }
        public virtual void OnColorMoveUpdated(Color color)
        {
        }
        public virtual void OnColorMoveCompleted(Color color)
        {
        }

        public virtual void SetAlpha(float alpha)
        {
            // Only the alpha changes, and every part is recomputed because each part's alpha is
            // multiplied by this value.
            f_color.a = alpha;
            foreach (PartsInfo partsInfo in f_partsList)
            {
                CalculationColor(partsInfo);
            }
        }
        public virtual void SetAlpha(int alpha)
        {
            // Uses the same 0 to 255 scaling as the int color overloads, so 128 gives about 0.502.
            SetAlpha((float) (alpha * 0.00392156862745));
        }
        public virtual void SetAlpha(float alpha, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetAlpha(alpha);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetAlpha(alpha, partsInfo);
                }
            }
        }
        public virtual void SetAlpha(int alpha, string partsName, string parentName = null)
        {
            SetAlpha((float) (alpha * 0.00392156862745), partsName, parentName);
        }
        public virtual void SetAlpha(float alpha, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // Sets the part's own alpha; the alpha written out is this value times the object
                // alpha.
                partsInfo.color.a = alpha;
                CalculationColor(partsInfo);
            }
            else
            {
                SetAlpha(alpha);
            }
        }
        public virtual void SetAlpha(int alpha, PartsInfo partsInfo)
        {
            SetAlpha((float) (alpha * 0.00392156862745), partsInfo);
        }
        public virtual float GetAlpha()
        {
            // Returns the object-wide alpha, which multiplies every part's alpha.
            return f_color.a;
        }
        public virtual float GetAlpha(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return GetAlpha();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return GetAlpha(partsInfo);
                }
            }
            // An unknown part name returns 0, while a null partsInfo returns 1 in the overload
            // below.
            return 0.0f;
        }
        public virtual float GetAlpha(PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                return partsInfo.color.a;
            }
            // A null part gives 1.0, which is also the alpha of a new PartsInfo.
            return 1.0f;
        }

        public virtual void SetGlobalAlpha(float alpha)
        {
            // Routes to SetAlpha, so the global and plain alpha calls write the same f_color.a.
            SetAlpha(alpha);
        }
        public virtual void SetGlobalAlpha(int alpha)
        {
            SetGlobalAlpha((float) (alpha * 0.00392156862745));
        }
        public virtual void SetGlobalAlpha(float alpha, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                SetGlobalAlpha(alpha);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    SetGlobalAlpha(alpha, partsInfo);
                }
            }
        }
        public virtual void SetGlobalAlpha(int alpha, string partsName, string parentName = null)
        {
            SetGlobalAlpha((float) (alpha * 0.00392156862745), partsName, parentName);
        }
        public virtual void SetGlobalAlpha(float alpha, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // A part's global alpha is its own alpha, set through the part SetAlpha.
                SetAlpha(alpha, partsInfo);
            }
            else
            {
                SetGlobalAlpha(alpha);
            }
        }
        public virtual void SetGlobalAlpha(int alpha, PartsInfo partsInfo)
        {
            SetGlobalAlpha((float) (alpha * 0.00392156862745), partsInfo);
        }
        public virtual float GetGlobalAlpha()
        {
            return f_color.a;
        }
        public virtual float GetGlobalAlpha(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return GetGlobalAlpha();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return GetGlobalAlpha(partsInfo);
                }
            }
            // An unknown part name returns 0.
            return 0.0f;
        }
        public virtual float GetGlobalAlpha(PartsInfo partsInfo)
        {
            // Reads the part's own alpha; with null this is the alpha of the white that GetColor
            // returns, 1.
            return GetColor(partsInfo).a;
        }
        public virtual void MoveAlpha(float alpha, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.Once, int delay = 0)
        {
            // A time of zero or less sets the alpha at once and does not set the moving flag.
            if (time <= 0)
            {
                SetAlpha(alpha);
            }
            else
            {
                // The current alpha is reapplied to every part before the tween starts from it.
                SetAlpha(GetAlpha());
                PlayTweenAlpha(gameObject, GetAlpha(), alpha, time, mode, loopType, delay);
                f_isAlphaMoving = true;
            }
        }
        public virtual void MoveAlpha(float alpha, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                MoveAlpha(alpha, time, mode, loopType, delay);
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    MoveAlpha(alpha, time, mode, loopType, delay, partsInfo);
                }
            }
        }
        public virtual void MoveAlpha(float alpha, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay, PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                MoveAlpha(alpha, time, mode, loopType, delay);
            }
            else
            {
                if (time <= 0)
                {
                    // An instant part fade goes through the part SetAlpha.
                    SetAlpha(alpha, partsInfo);
                }
                else
                {
                    UITweenListener eventListener = GetTweenListener(partsInfo);
                    if (eventListener != null)
                    {
                        eventListener.StartTween(MoveEventType.ALPHA);
                    }
                    // After the listener registers the ALPHA move, the part's current alpha is
                    // reapplied and the tween runs from it to the requested alpha.
                    SetAlpha(GetAlpha(partsInfo), partsInfo);
                    PlayTweenAlpha(partsInfo.gameObject, GetAlpha(partsInfo), alpha, time, mode, loopType, delay);
                }
            }
        }
        public virtual bool IsAlphaMoving()
        {
            return f_isAlphaMoving;
        }
        public virtual bool IsAlphaMoving(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                return IsAlphaMoving();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    return IsAlphaMoving(partsInfo);
                }
            }
            return false;
        }
        public virtual bool IsAlphaMoving(PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                return IsAlphaMoving();
            }
            else
            {
                if (partsInfo.tweenListener != null)
                {
                    // True while the listener reports the part's ALPHA tween as unfinished.
                    return (partsInfo.tweenListener.IsFinishedTween(MoveEventType.ALPHA) ? false : true);
                }
            }
            return false;
        }
        public virtual void CancelMoveAlpha()
        {
            // Unlike the other Cancel methods, this one stops the tween only when the flag says a
            // fade is running; StopTween is shared with color, so both end in the same StopValueTo
            // call.
            if (IsAlphaMoving())
            {
                StopTween(gameObject, MoveEventType.ALPHA);
                f_isAlphaMoving = false;
            }
        }
        public virtual void CancelMoveAlpha(string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName))
            {
                CancelMoveAlpha();
            }
            else
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                if (partsInfo != null)
                {
                    CancelMoveAlpha(partsInfo);
                }
            }
        }
        public virtual void CancelMoveAlpha(PartsInfo partsInfo)
        {
            if (partsInfo == null)
            {
                CancelMoveAlpha();
            }
            else
            {
                // The part's fade is cancelled only when it has a listener and that listener
                // reports the ALPHA tween as unfinished.
                if ((partsInfo.tweenListener != null) && IsAlphaMoving(partsInfo))
                {
                    partsInfo.tweenListener.CancelTween(MoveEventType.ALPHA);
                }
            }
        }
        /// <summary>
        /// Called from UpdateTweenEvent with the object alpha after the handler has applied the
        /// tween value.
        /// </summary>
        public virtual void OnAlphaMoveStarted(float alpha)
        {
        }
        public virtual void OnAlphaMoveUpdated(float alpha)
        {
        }
        public virtual void OnAlphaMoveCompleted(float alpha)
        {
        }

        public virtual void OnTweenColorEventStart(Color value)
        {
            // The tween value is applied first, so the hooks called from UpdateTweenEvent see the
            // new color; SetColor takes only rgb from it.
            SetColor(value);
            UpdateTweenEvent(MoveEventState.Start, MoveEventType.COLOR, false);
        }
        /// <summary>
        /// The part forms apply the value to that part only. UpdateTweenEvent does nothing for
        /// COLOR when a part is given, so part color tweens fire no Color hooks and change no
        /// flags.
        /// </summary>
        public virtual void OnTweenColorEventStart(Color value, PartsInfo partsInfo)
        {
            SetColor(value, partsInfo);
            UpdateTweenEvent(MoveEventState.Start, MoveEventType.COLOR, false, partsInfo);
        }

        public virtual void OnTweenColorEventUpdate(Color value)
        {
            SetColor(value);
            UpdateTweenEvent(MoveEventState.Update, MoveEventType.COLOR, false);
        }
        public virtual void OnTweenColorEventUpdate(Color value, PartsInfo partsInfo)
        {
            SetColor(value, partsInfo);
            UpdateTweenEvent(MoveEventState.Update, MoveEventType.COLOR, false, partsInfo);
        }

        public virtual void OnTweenColorEventComplete(Color value)
        {
            // Completion applies the final value and passes completed as true, which clears
            // f_isColorMoving.
            SetColor(value);
            UpdateTweenEvent(MoveEventState.Complete, MoveEventType.COLOR, true);
        }
        public virtual void OnTweenColorEventComplete(Color value, PartsInfo partsInfo)
        {
            SetColor(value, partsInfo);
            UpdateTweenEvent(MoveEventState.Complete, MoveEventType.COLOR, true, partsInfo);
        }

        public virtual void OnTweenAlphaEventStart(float value)
        {
            // The alpha is applied before UpdateTweenEvent, so the alpha hooks receive the new
            // value.
            SetAlpha(value);
            UpdateTweenEvent(MoveEventState.Start, MoveEventType.ALPHA, false);
        }
        public virtual void OnTweenAlphaEventStart(float value, PartsInfo partsInfo)
        {
            // Applies the value to this part only; as with color, the update that follows does
            // nothing for a part.
            SetAlpha(value, partsInfo);
            UpdateTweenEvent(MoveEventState.Start, MoveEventType.ALPHA, false, partsInfo);
        }

        public virtual void OnTweenAlphaEventUpdate(float value)
        {
            SetAlpha(value);
            UpdateTweenEvent(MoveEventState.Update, MoveEventType.ALPHA, false);
        }
        public virtual void OnTweenAlphaEventUpdate(float value, PartsInfo partsInfo)
        {
            SetAlpha(value, partsInfo);
            UpdateTweenEvent(MoveEventState.Update, MoveEventType.ALPHA, false, partsInfo);
        }
        public virtual void OnTweenAlphaEventComplete(float value)
        {
            SetAlpha(value);
            // Completion clears f_isAlphaMoving through the completed argument.
            UpdateTweenEvent(MoveEventState.Complete, MoveEventType.ALPHA, true);
        }
        public virtual void OnTweenAlphaEventComplete(float value, PartsInfo partsInfo)
        {
            SetAlpha(value, partsInfo);
            UpdateTweenEvent(MoveEventState.Complete, MoveEventType.ALPHA, true, partsInfo);
        }

        /// <summary>
        /// 遷移イベントの更新
        /// </summary>
        /// <param name="moveEventState">遷移状態</param>
        /// <param name="moveEventType">遷移対象</param>
        /// <param name="completed">完了するか？</param>
        /// <param name="partsInfo">部品情報</param>
        public virtual void UpdateTweenEvent(MoveEventState moveEventState, int moveEventType, bool completed, PartsInfo partsInfo = null)
        {
            // The event type selects which property is read back. For the whole object, the moving
            // flag is set to !completed, the logical value is recovered from the transform, stored
            // again, and passed to the matching hook. For a part, only the part's stored value is
            // refreshed.
            switch (moveEventType)
            {
                case MoveEventType.POSITION:
                    if (partsInfo == null)
                    {
                        // Start and Update leave the flag true, and Complete sets it false.
                        f_isPositionMoving = !completed;
                        // Reverses SetPosition: local divided by the fit rate, minus offset and
                        // correction. With the earlier example, -42.5 / 0.5 - 5 + 100 gives back
                        // 10. z is not divided. A fit rate of zero makes these float divisions
                        // give infinity or NaN.
                        Vector3 tempPosition = new Vector3(transform.localPosition.x /  f_fitRateToContainer - f_positionOffset.x - f_positionCorrection.x, transform.localPosition.y / f_fitRateToContainer - f_positionOffset.y - f_positionCorrection.y, transform.localPosition.z - f_positionOffset.z - f_positionCorrection.z);
                        // Storing the recovered value puts the position the tween has reached into
                        // f_position; the transform is rewritten with the same local value.
                        SetPosition(tempPosition);

                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                OnPositionMoveStarted(tempPosition);
                                break;
                            case MoveEventState.Update:
                                OnPositionMoveUpdated(tempPosition);
                                break;
                            case MoveEventState.Complete:
                                OnPositionMoveCompleted(tempPosition);
                                break;
                        }
                    }
                    else
                    {
                        // A part's position is refreshed only when it has a tween listener.
                        if (partsInfo.tweenListener != null)
                        {
                            // The logical part position is recovered as the transform's local
                            // position minus offset and correction, without any fit rate, and then
                            // written back through SetPosition.
                            partsInfo.position.Set(partsInfo.gameObject.transform.localPosition.x - partsInfo.positionOffset.x - partsInfo.positionCorrection.x, partsInfo.gameObject.transform.localPosition.y - partsInfo.positionOffset.y - partsInfo.positionCorrection.y, partsInfo.gameObject.transform.localPosition.z - partsInfo.positionOffset.z - partsInfo.positionCorrection.z);
                            SetPosition(partsInfo.position, partsInfo);
                        }
                    }
                    break;
                case MoveEventType.ROTATION:
                    if (partsInfo == null)
                    {
                        f_isRotationMoving = !completed;
                        // The rotation is read back from localEulerAngles, so f_rotation after a
                        // tween holds the 0 to 360 form; with a zero offset, a target of -30 is
                        // stored as 330.
                        Vector3 tempRotation = new Vector3(transform.localEulerAngles.x - f_rotationOffset.x, transform.localEulerAngles.y - f_rotationOffset.y, transform.localEulerAngles.z - f_rotationOffset.z);
                        // Storing through SetRotation rewrites the transform from the same angles,
                        // so the on-screen rotation is kept.
                        SetRotation(tempRotation);

                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                OnRotationMoveStarted(tempRotation);
                                break;
                            case MoveEventState.Update:
                                OnRotationMoveUpdated(tempRotation);
                                break;
                            case MoveEventState.Complete:
                                OnRotationMoveCompleted(tempRotation);
                                break;
                        }
                    }
                    else
                    {
                        if (partsInfo.tweenListener != null)
                        {
                            // As with position, a part's rotation is refreshed only when it has a
                            // listener, and the offset is taken off before storing.
                            partsInfo.rotation.Set(partsInfo.gameObject.transform.localEulerAngles.x - partsInfo.rotationOffset.x, partsInfo.gameObject.transform.localEulerAngles.y - partsInfo.rotationOffset.y, partsInfo.gameObject.transform.localEulerAngles.z - partsInfo.rotationOffset.z);
                            SetRotation(partsInfo.rotation, partsInfo);
                        }
                    }
                    break;
                case MoveEventType.SCALE:
                    if (partsInfo == null)
                    {
                        f_isScaleMoving = !completed;
                        // Scale needs no offset removal; the transform's scale is copied into
                        // f_scale through SetScale.
                        Vector3 tempScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                        SetScale(tempScale);

                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                OnScaleMoveStarted(tempScale);
                                break;
                            case MoveEventState.Update:
                                OnScaleMoveUpdated(tempScale);
                                break;
                            case MoveEventState.Complete:
                                OnScaleMoveCompleted(tempScale);
                                break;
                        }
                    }
                    else
                    {
                        // Unlike position and rotation, part scale is refreshed whether or not the
                        // part has a listener.
                        Vector3 tempScale = new Vector3(partsInfo.gameObject.transform.localScale.x, partsInfo.gameObject.transform.localScale.y, partsInfo.gameObject.transform.localScale.z);
                        SetScale(tempScale, partsInfo);
                    }
                    break;
                case MoveEventType.COLOR:
                    // Color needs no read-back, because the color handlers apply the value before
                    // calling here; only the flag and hooks are handled, and nothing happens for a
                    // part.
                    if (partsInfo == null)
                    {
                        f_isColorMoving = !completed;
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                OnColorMoveStarted(GetColor());
                                break;
                            case MoveEventState.Update:
                                OnColorMoveUpdated(GetColor());
                                break;
                            case MoveEventState.Complete:
                                OnColorMoveCompleted(GetColor());
                                break;
                        }
                    }
                    break;
                case MoveEventType.ALPHA:
                    // Alpha works the same way as color: the handler has already applied the
                    // value, so only the whole-object flag and hooks are handled here.
                    if (partsInfo == null)
                    {
                        f_isAlphaMoving = !completed;
                        switch (moveEventState)
                        {
                            case MoveEventState.Start:
                                OnAlphaMoveStarted(GetAlpha());
                                break;
                            case MoveEventState.Update:
                                OnAlphaMoveUpdated(GetAlpha());
                                break;
                            case MoveEventState.Complete:
                                OnAlphaMoveCompleted(GetAlpha());
                                break;
                        }
                    }
                    break;
            }
        }
    }
}
