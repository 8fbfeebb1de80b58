/*
 * Loads a prefab from the resource store by file name, instantiates it as a child of this object,
 * and then drives the tk2d sprites and sprite animators found in that instance. SetData builds or
 * replaces the instance and re-applies the stored render target, flip mode and color. Parts that
 * reach OnPartsInfoToListAdded and carry a tk2dSprite are gathered in f_spriteInfos, and the
 * texture, image, collection, flip, color, UV and hit-test methods act on that list. Animations
 * run per part and are tracked in f_animationInfoList, so OnPause can pause and later resume only
 * the ones that were running. Most public operations take an optional part name, and an empty name
 * applies the change to every sprite or part.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evlelia
{
    /// <summary>
    /// 静止画クラス
    /// <para/>
    /// ファイルからモデル（Mesh、Prefab）を読み込んで表示する静止画表示のクラスです。
    /// </summary>
    /// <remarks>
    /// <para/>登場人物やエフェクト、UIなどの静止画を表示する場合に使用します。
    /// </remarks>
    public class StillSprite : Sprite
    {
        /// <summary>
        /// アニメーションの情報を管理するクラス
        /// </summary>
        public class AnimationInfo
        {
            /// <summary>
            /// The part whose animator this entry controls. PlayAnimation finds entries by
            /// comparing this reference, so each part gets at most one entry.
            /// </summary>
            public GraphicObject.PartsInfo partsInfo;
            /// <summary>
            /// Snapshot taken by OnPause(true) of whether this part's animator was playing at that
            /// moment. OnPause(false) resumes only entries where it is true. It starts false and is
            /// not updated by PlayAnimation or StopAnimation.
            /// </summary>
            public bool playing;
        }

        /// <summary>
        /// スプライトの情報を管理するクラス
        /// </summary>
        public class SpriteInfo
        {
            /// <summary>
            /// The part's GameObject. GetSpriteInfo(spriteName, parentName) matches on its name,
            /// and GetSpriteInfo(partsInfo) matches on its reference.
            /// </summary>
            public GameObject spriteObject = null;
            /// <summary>
            /// The tk2dSprite component found on spriteObject. AddSpriteInfo creates an entry only
            /// when this is non-null.
            /// </summary>
            public tk2dSprite sprite = null;
        }

        /// <summary>
        /// アニメーションのリスト
        /// </summary>
        protected List<AnimationInfo> f_animationInfoList = new List<AnimationInfo>();
        /// <summary>
        /// スプライトのリスト
        /// </summary>
        protected List<SpriteInfo> f_spriteInfos = new List<SpriteInfo>();

        /// <summary>
        /// No setup happens here; the object is prepared in OnAwake and receives its content
        /// through SetData.
        /// </summary>
        public StillSprite()
        {
        }

        // 起動直後の更新処理
        public override void OnAwake()
        {
            // The base setup runs before the default name is assigned.
            base.OnAwake();

            SetName("StillSprite");
        }

        // 通常の更新処理
        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        // 通常の更新後の最終更新処理
        public override void OnLateUpdate()
        {
            base.OnLateUpdate();
        }

        // 破棄時の更新
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        // 一時停止の状態が変わった時
        public override void OnPause(bool paused)
        {
            // The base handles its own pause state before the animators are paused or resumed
            // here.
            base.OnPause(paused);

            if (paused)
            {
                foreach (AnimationInfo animationInfo in f_animationInfoList)
                {
                    // The playing state is captured before Pause is called, so the flag records
                    // what was running when the pause began. An entry whose part has no animator
                    // records false.
                    animationInfo.playing = IsAnimationPlaying(animationInfo.partsInfo);
                    if (animationInfo.playing)
                    {
                        tk2dSpriteAnimator spriteAnimator = GetTk2dSpriteAnimator(animationInfo.partsInfo);
                        if (spriteAnimator != null)
                        {
                            spriteAnimator.Pause();
                        }
                    }
                }
            }
            else
            {
                foreach (AnimationInfo animationInfo in f_animationInfoList)
                {
                    // Only animations that were playing when the pause began are resumed. For
                    // example, if part A was playing and part B was stopped at pause time, only A
                    // resumes.
                    if (animationInfo.playing)
                    {
                        // The animator is looked up again instead of cached, so a part that has
                        // lost its animator or GameObject during the pause is skipped by the null
                        // check.
                        tk2dSpriteAnimator spriteAnimator = GetTk2dSpriteAnimator(animationInfo.partsInfo);
                        if (spriteAnimator != null)
                        {
                            spriteAnimator.Resume();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ファイルのセット
        /// <para/>
        /// システム設定で設定したファイル拡張子のモデルデータ
        /// </summary>
        /// <param name="fileName">ファイル名（拡張子以外）</param>
        public override void SetData(string fileName)
        {
            // The single-argument form always passes CenterPoint.Center.
            SetData(fileName, CenterPoint.Center);
        }

        /// <summary>
        /// ファイルのセット
        /// <para/>
        /// システム設定で設定したファイル拡張子のモデルデータ
        /// </summary>
        /// <param name="fileName">ファイル名（拡張子以外）</param>
        /// <param name="centerPoint">センターポイントのタイプ</param>
        public void SetData(string fileName, CenterPoint centerPoint)
        {
            // 新しいデータが空ならば前データの処理のみ
            if (string.IsNullOrEmpty(fileName))
            {
                // An empty file name clears the sprite: the current instance is destroyed and the
                // sprite, parts and collider lists are emptied. With no instance there is nothing
                // to do.
                if (f_gameObject != null)
                {
                    // Unity's Object.Destroy removes the object at the end of the frame.
                    // f_gameObject is nulled at once, so later calls already treat the sprite as
                    // empty.
                    UnityEngine.Object.Destroy(f_gameObject);
                    f_gameObject = null;
                    f_spriteInfos.Clear();
                    RemovePartsInfoAll();
                    RemoveColliderInfoAll();
                }
                return;
            }

            // If the prefab isn't loaded, gameObj stays null. With no current instance, only a
            // warning is logged. With a differently named instance, that instance is still
            // destroyed before the warning.
            RsPrefab rsPrefab = resource.GetRsPrefab(fileName);
            GameObject gameObj = (rsPrefab != null) ? rsPrefab.GetGameObject() : null;

            // Set only when a new instance was made. It gates the state re-application at the end,
            // so calling SetData again with the current instance's file name changes nothing.
            bool created = false;

            // 新規の場合
            if (f_gameObject == null)
            {
                // スプライト情報の更新
                RemovePartsInfoAll();
                RemoveColliderInfoAll();
                if (gameObj != null)
                {
                    // 読み込んだオブジェクトをインスタンス化して自身の子とする
                    f_gameObject = UnityEngine.Object.Instantiate(gameObj, transform.localPosition, transform.rotation) as GameObject;
                    // Instantiate places the copy at this object's local position and rotation.
                    // After parenting, the local position, rotation and scale are overwritten with
                    // the prefab's own values, so the child keeps the offset the prefab root was
                    // authored with.
                    f_gameObject.transform.parent = transform;
                    f_gameObject.transform.localPosition = gameObj.transform.localPosition;
                    f_gameObject.transform.localRotation = gameObj.transform.localRotation;
                    f_gameObject.transform.localScale = gameObj.transform.localScale;

                    // Marking creation lets the shared block below rename the instance to
                    // fileName. Unity gives clones a "(Clone)" suffix, and the replace branch
                    // compares the instance name against the bare file name.
                    created = true;
                }
                else if (!string.IsNullOrEmpty(fileName))
                {
                    // ファイルがロードされていない警告表示
                    DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
                }
            }
            // まったく違うスプライトの場合
            else if (f_gameObject == null || f_gameObject.name != fileName)
            {
                // スプライト情報の更新
                RemovePartsInfoAll();
                RemoveColliderInfoAll();
                // A different file name replaces the instance. Parts and colliders are dropped
                // first, then the old object is destroyed and the sprite list cleared before the
                // new prefab is instantiated. For example, SetData("a") followed by SetData("b")
                // destroys a's instance and builds b's.
                if (f_gameObject != null)
                {
                    UnityEngine.Object.Destroy(f_gameObject);
                }
                f_gameObject = null;
                // f_spriteInfos must be emptied here because it is refilled only through
                // OnPartsInfoToListAdded. Stale entries would still point at the destroyed
                // instance's sprites.
                f_spriteInfos.Clear();
                if (gameObj != null)
                {
                    // 読み込んだオブジェクトをインスタンス化して自身の子とする
                    f_gameObject = UnityEngine.Object.Instantiate(gameObj, transform.localPosition, transform.rotation) as GameObject;
                    f_gameObject.transform.parent = transform;
                    f_gameObject.transform.localPosition = gameObj.transform.localPosition;
                    f_gameObject.transform.localRotation = gameObj.transform.localRotation;
                    f_gameObject.transform.localScale = gameObj.transform.localScale;

                    // From here on the same steps as the new-instance branch follow.
                    created = true;
                }
                else if (!string.IsNullOrEmpty(fileName))
                {
                    // ファイルがロードされていない警告表示
                    DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
                }
            }

            // 状態更新
            if (created == true)
            {
                // 名称を付け直す
                f_gameObject.name = fileName;

                // コリジョン作成
                BindColliderAll(f_gameObject);

                // オブジェクトの情報作成
                AddPartsInfo(f_gameObject, true);

                // レンダーターゲットの更新
                SetRenderTarget(f_renderTarget, true);

                // ミラーモードの設定
                SetFlipMode(f_flipMode);
            
                // 色設定
                SetColor(f_color);
                // The stored render target, flip mode, color and alpha are re-applied only after
                // AddPartsInfo. The flip and color calls act on the parts and sprites registered
                // for the new instance, so running them earlier would miss it.
                SetAlpha(f_color.a);
            }
        }

        /// <summary>
        /// スプライトの情報をリストに追加した時のイベント
        /// </summary>
        protected override void OnPartsInfoToListAdded(GraphicObject.PartsInfo partsInfo)
        {
            // Null part entries are ignored. Every non-null one is passed on, and AddSpriteInfo
            // decides whether it carries a sprite.
            if (partsInfo != null)
            {
                AddSpriteInfo(partsInfo);
            }
        }

        /// <summary>
        /// スプライト情報のリストに追加
        /// </summary>
        private void AddSpriteInfo(GraphicObject.PartsInfo partsInfo)
        {
            // nullでなければ設定
            if (partsInfo.gameObject != null)
            {
                // Parts without a tk2dSprite component are left out of f_spriteInfos, so texture,
                // image, collection, flip and UV calls never reach them.
                tk2dSprite sprite = partsInfo.gameObject.GetComponent(typeof(tk2dSprite)) as tk2dSprite;
                if (sprite != null)
                {
                    // The sprite's current color is copied into the part entry, so the part starts
                    // with the color authored on its sprite.
                    partsInfo.color = sprite.color;
                    SpriteInfo spriteInfo = new SpriteInfo();
                    spriteInfo.spriteObject = partsInfo.gameObject;
                    spriteInfo.sprite = sprite;
                    f_spriteInfos.Add(spriteInfo);
                }
            }
        }

        /// <summary>
        /// スプライトの情報を名前から検索して返す
        /// </summary>
        /// <param name="spriteName">スプライト名</param>
        /// <param name="parentName">親パーツの名前</param>
        protected SpriteInfo GetSpriteInfo(string spriteName, string parentName)
        {
            // A non-empty parentName adds a second test: FindParentObject must succeed for the
            // candidate. With no parentName, the first sprite whose object name matches is
            // returned.
            bool appointParent = (!string.IsNullOrEmpty(parentName)) ? true : false;

            foreach (SpriteInfo spriteInfo in f_spriteInfos)
            {
                // Names are compared exactly. When several parts share a name, the first one in
                // registration order that passes the parent test wins.
                if (spriteInfo.spriteObject.name == spriteName)
                {
                    if (!appointParent || (appointParent && Evlelia.Object.FindParentObject(parentName, spriteInfo.spriteObject)))
                    {
                        return spriteInfo;
                    }
                }
            }
            // Returns null when nothing matches. Every caller hands the result to a helper that
            // does nothing on null.
            return null;
        }

        /// <summary>
        /// スプライトの情報を検索して返す
        /// </summary>
        /// <param name="partsInfo">パーツの情報</param>
        protected SpriteInfo GetSpriteInfo(GraphicObject.PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                foreach (SpriteInfo spriteInfo in f_spriteInfos)
                {
                    // Matching is by GameObject reference, not by name, so parts with equal names
                    // still map to their own sprites.
                    if (spriteInfo.spriteObject == partsInfo.gameObject)
                    {
                        return spriteInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// tk2dSpriteAnimatorの取得
        /// </summary>
        /// <param name="partsName">パーツの名前（nullならばキャラクター自信）</param>
        /// <param name="parentName">親パーツの名前（nullならば現在のカレントからだけ検索）</param>
        protected tk2dSpriteAnimator GetTk2dSpriteAnimator(string partsName = null, string parentName = null)
        {
            // パーツのGameObjectの検索
            if (string.IsNullOrEmpty(partsName) == false)
            {
                // An empty partsName returns null without any lookup. Otherwise the part is found
                // by name and optional parent, and the animator is fetched by its component type
                // name.
                GameObject partsObject = GetParts(partsName, parentName);
                // 値がnullならば関数を抜ける
                if (partsObject != null)
                {
                    return (partsObject.GetComponent("tk2dSpriteAnimator") as tk2dSpriteAnimator);
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// tk2dSpriteAnimatorの取得
        /// </summary>
        /// <param name="partsInfo">パーツの情報（nullならばキャラクターのルート）</param>
        protected tk2dSpriteAnimator GetTk2dSpriteAnimator(GraphicObject.PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // パーツのGameObjectの検索
                GameObject partsObject = partsInfo.gameObject;
                if (partsObject != null)
                {
                    // Returns null when the part has no tk2dSpriteAnimator; each caller checks for
                    // that.
                    return (partsObject.GetComponent(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator);
                }
            }
            return null;
        }

        /// <summary>
        /// テクスチャのセット
        /// </summary>
        /// <param name="texture">textureオブジェクトのインスタンス</param>
        /// <param name="spriteInfo">スプライトの情報</param>
        protected virtual void SetTexture(Texture texture, SpriteInfo spriteInfo)
        {
            if (spriteInfo != null)
            {
                // メッシュ（レンダラ）を更新
                tk2dSprite sprite = spriteInfo.sprite;
                if (sprite != null)
                {
                    // The texture is passed to the tk2dSprite as given, including null.
                    sprite.SetTexture(texture);
                }
            }
        }

        /// <summary>
        /// テクスチャのセット
        /// </summary>
        /// <param name="textureName">テクスチャ名（拡張子以外）</param>
        /// <param name="spriteInfo">スプライトの情報</param>
        protected virtual void SetTexture(string textureName, SpriteInfo spriteInfo)
        {
            // tex stays null when textureName is empty, so an empty name passes a null texture on
            // to the sprite. A name that isn't loaded logs a warning and leaves the sprite
            // unchanged.
            Texture tex = null;

            if (string.IsNullOrEmpty(textureName) == false)
            {
                // テクスチャ配列検索
                RsTexture rsTexture = resource.GetRsTexture(textureName);
                // テクスチャ配列に存在したならば
                if (rsTexture != null)
                {
                    tex = rsTexture.GetTexture();
                    SetTexture(tex, spriteInfo);
                }
                else
                {
                    // ファイルがロードされていない警告表示
                    DebugWarning("[WARNING] File is not loaded! <" + textureName + ">");
                }
            }
            else
            {
                SetTexture(tex, spriteInfo);
            }
        }

        /// <summary>
        /// テクスチャのセット
        /// </summary>
        /// <param name="texture">textureオブジェクトのインスタンス</param>
        public virtual void SetTexture(Texture texture)
        {
            // Applies the same texture to every registered sprite in list order. With no sprites,
            // nothing happens.
            foreach (SpriteInfo spriteInfo in f_spriteInfos)
            {
                SetTexture(texture, spriteInfo);
            }
        }

        /// <summary>
        /// テクスチャのセット
        /// </summary>
        /// <param name="textureName">テクスチャ名（拡張子以外）</param>
        public virtual void SetTexture(string textureName)
        {
            // The name is resolved once, and that texture then goes to all sprites. An unknown
            // name only logs a warning, so no sprite changes.
            Texture tex = null;

            if (string.IsNullOrEmpty(textureName) == false)
            {
                // テクスチャ配列検索
                RsTexture rsTexture = resource.GetRsTexture(textureName);
                // テクスチャ配列に存在したならば
                if (rsTexture != null)
                {
                    tex = rsTexture.GetTexture();
                    SetTexture(tex);
                }
                else
                {
                    // ファイルがロードされていない警告表示
                    DebugWarning("[WARNING] File is not loaded! <" + textureName + ">");
                }
            }
            else
            {
                SetTexture(tex);
            }
        }

        /// <summary>
        /// テクスチャのセット
        /// </summary>
        /// <param name="texture">textureオブジェクトのインスタンス</param>
        /// <param name="partsName">パーツの名前（nullならばキャラクター自信）</param>
        /// <param name="parentName">親パーツの名前（nullならば現在のカレントからだけ検索）</param>
        public virtual void SetTexture(Texture texture, string partsName, string parentName = null)
        {
            // An empty partsName applies the texture to all sprites. A name that matches no sprite
            // changes nothing and logs nothing.
            if (string.IsNullOrEmpty(partsName) == false)
            {
                SpriteInfo spriteInfo = GetSpriteInfo(partsName, parentName);
                SetTexture(texture, spriteInfo);
            }
            else
            {
                SetTexture(texture);
            }
        }

        /// <summary>
        /// テクスチャのセット
        /// </summary>
        /// <param name="textureName">テクスチャ名（拡張子以外）</param>
        /// <param name="partsName">パーツの名前（nullならばキャラクター自信）</param>
        /// <param name="parentName">親パーツの名前（nullならば現在のカレントからだけ検索）</param>
        public virtual void SetTexture(string textureName, string partsName, string parentName = null)
        {
            // With a part name, the texture is resolved first, and the sprite is looked up only
            // after a successful load. Without a part name, the call falls back to the all-sprites
            // overload, which resolves the texture name itself.
            if (string.IsNullOrEmpty(partsName) == false)
            {
                Texture tex = null;

                if (string.IsNullOrEmpty(textureName) == false)
                {
                    // テクスチャ配列検索
                    RsTexture rsTexture = resource.GetRsTexture(textureName);
                    // テクスチャ配列に存在したならば
                    if (rsTexture != null)
                    {
                        tex = rsTexture.GetTexture();
                        SpriteInfo spriteInfo = GetSpriteInfo(partsName, parentName);
                        SetTexture(tex, spriteInfo);
                    }
                    else
                    {
                        // ファイルがロードされていない警告表示
                        DebugWarning("[WARNING] File is not loaded! <" + textureName + ">");
                    }
                }
                else
                {
                    SpriteInfo spriteInfo = GetSpriteInfo(partsName, parentName);
                    SetTexture(tex, spriteInfo);
                }
            }
            else
            {
                SetTexture(textureName);
            }
        }

        /// <summary>
        /// スプライトイメージ名のセット（従来版）
        /// </summary>
        /// <param name="spriteName">スプライト名</param>
        /// <param name="spriteInfo">スプライトの情報</param>
        protected virtual void SetImage(string spriteName, SpriteInfo spriteInfo)
        {
            if (spriteInfo != null)
            {
                tk2dSprite sprite = spriteInfo.sprite;
                if (sprite != null)
                {
                    // Switching the sprite can change its shape, so the old Collider is removed
                    // and a new one is built from the new sprite.
                    sprite.SetSprite(spriteName);
                    Collider spriteCollider = sprite.gameObject.GetComponent(typeof(Collider)) as Collider;
                    if (spriteCollider != null)
                    {
                        // DestroyImmediate removes the old component at once. Destroy would leave
                        // it in place until the end of the frame, while CreateCollider runs right
                        // after.
                        DestroyImmediate(spriteCollider);
                    }
                    sprite.CreateCollider();
                }
            }
        }

        /// <summary>
        /// スプライトイメージ名のセット（従来版）
        /// </summary>
        /// <param name="spriteName">スプライト名</param>
        public virtual void SetImage(string spriteName)
        {
            // Every sprite receives the same sprite name.
            foreach (SpriteInfo spriteInfo in f_spriteInfos)
            {
                SetImage(spriteName, spriteInfo);
            }
        }

        /// <summary>
        /// スプライトイメージ名のセット（従来版）
        /// </summary>
        /// <param name="spriteName">スプライト名</param>
        /// <param name="partsName">パーツの名前（nullならばキャラクター自信）</param>
        /// <param name="parentName">親パーツの名前（nullならば現在のカレントからだけ検索）</param>
        public virtual void SetImage(string spriteName, string partsName, string parentName = null)
        {
            // An empty partsName changes all sprites. An unmatched name changes none.
            if (string.IsNullOrEmpty(partsName) == false)
            {
                SpriteInfo spriteInfo = GetSpriteInfo(partsName, parentName);
                SetImage(spriteName, spriteInfo);
            }
            else
            {
                SetImage(spriteName);
            }
        }

        /// <summary>
        /// スプライトコレクションのセット
        /// </summary>
        /// <param name="rsSpriteCollection">RsSpriteCollectionのインスタンス</param>
        /// <param name="spriteName">スプライト名</param>
        /// <param name="spriteInfo">スプライトの情報</param>
        protected virtual void SetCollection(RsSpriteCollection rsSpriteCollection, string spriteName, SpriteInfo spriteInfo)
        {
            if (spriteInfo != null)
            {
                tk2dSpriteCollectionData data = null;
                // A null RsSpriteCollection gives null collection data, which is still passed to
                // SetSprite together with the sprite name.
                if (rsSpriteCollection != null)
                {
                    data = rsSpriteCollection.GetSpriteCollectionData();
                }
                tk2dSprite sprite = spriteInfo.sprite;
                if (sprite != null)
                {
                    sprite.SetSprite(data, spriteName);
                    // CreateCollider runs after the sprite change so the collider follows the new
                    // sprite.
                    sprite.CreateCollider();
                }
            }
        }

        /// <summary>
        /// スプライトコレクションのセット
        /// </summary>
        /// <param name="rsSpriteCollection">RsSpriteCollectionのインスタンス</param>
        /// <param name="spriteName">スプライト名</param>
        public virtual void SetCollection(RsSpriteCollection rsSpriteCollection, string spriteName)
        {
            foreach (SpriteInfo spriteInfo in f_spriteInfos)
            {
                // The same collection and sprite name go to every registered sprite.
                SetCollection(rsSpriteCollection, spriteName, spriteInfo);
            }
        }

        /// <summary>
        /// スプライトコレクションのセット
        /// </summary>
        /// <param name="rsSpriteCollection">RsSpriteCollectionのインスタンス</param>
        /// <param name="spriteName">スプライト名</param>
        /// <param name="partsName">パーツの名前（nullならばキャラクター自信）</param>
        /// <param name="parentName">親パーツの名前（nullならば現在のカレントからだけ検索）</param>
        public virtual void SetCollection(RsSpriteCollection rsSpriteCollection, string spriteName, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName) == false)
            {
                SpriteInfo spriteInfo = GetSpriteInfo(partsName, parentName);
                // An unmatched part name yields a null entry, so nothing changes.
                SetCollection(rsSpriteCollection, spriteName, spriteInfo);
            }
            else
            {
                SetCollection(rsSpriteCollection, spriteName);
            }
        }

        /// <summary>
        /// スプライトコレクションのセット
        /// </summary>
        /// <param name="collectionName">スプライトコレクション名（拡張子以外）</param>
        /// <param name="spriteName">スプライト名</param>
        /// <param name="spriteInfo">スプライトの情報</param>
        protected virtual void SetCollection(string collectionName, string spriteName, SpriteInfo spriteInfo)
        {
            // An empty collectionName continues with a null collection. A non-empty name that
            // isn't loaded logs a warning and returns before the sprite is touched.
            RsSpriteCollection rsSpriteCollection = null;

            if (string.IsNullOrEmpty(collectionName) == false)
            {
                // スプライトコレクション配列検索
                rsSpriteCollection = resource.GetRsSpriteCollection(collectionName);
                // スプライトコレクション配列に存在したならば
                if (rsSpriteCollection == null)
                {
                    // ファイルがロードされていない警告表示
                    DebugWarning("[WARNING] File is not loaded! <" + collectionName + ">");
                    return;
                }
            }

            SetCollection(rsSpriteCollection, spriteName, spriteInfo);
        }

        /// <summary>
        /// スプライトコレクションのセット
        /// </summary>
        /// <param name="collectionName">スプライトコレクション名（拡張子以外）</param>
        /// <param name="spriteName">スプライト名</param>
        public virtual void SetCollection(string collectionName, string spriteName)
        {
            // The collection is resolved once before the loop, so an unknown name aborts before
            // any sprite is changed.
            RsSpriteCollection rsSpriteCollection = null;

            if (string.IsNullOrEmpty(collectionName) == false)
            {
                // スプライトコレクション配列検索
                rsSpriteCollection = resource.GetRsSpriteCollection(collectionName);
                // スプライトコレクション配列に存在したならば
                if (rsSpriteCollection == null)
                {
                    // ファイルがロードされていない警告表示
                    DebugWarning("[WARNING] File is not loaded! <" + collectionName + ">");
                    return;
                }
            }

            foreach (SpriteInfo spriteInfo in f_spriteInfos)
            {
                SetCollection(rsSpriteCollection, spriteName, spriteInfo);
            }
        }

        /// <summary>
        /// スプライトコレクションのセット
        /// </summary>
        /// <param name="collectionName">スプライトコレクション名（拡張子以外）</param>
        /// <param name="spriteName">スプライト名</param>
        /// <param name="partsName">パーツの名前（nullならばキャラクター自信）</param>
        /// <param name="parentName">親パーツの名前（nullならば現在のカレントからだけ検索）</param>
        public virtual void SetCollection(string collectionName, string spriteName, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName) == false)
            {
                // An empty partsName falls back to the all-sprites overload, which resolves the
                // collection name itself.
                SpriteInfo spriteInfo = GetSpriteInfo(partsName, parentName);
                SetCollection(collectionName, spriteName, spriteInfo);
            }
            else
            {
                SetCollection(collectionName, spriteName);
            }
        }

        /// <summary>
        /// アニメーションの再生
        /// </summary>
        /// <param name="animationName">アニメーション名</param>
        /// <param name="startTime">開始フレーム</param>
        public virtual void PlayAnimation(string animationName, int startTime = 0)
        {
            // Plays the same clip on every part. Parts without an animator are skipped inside the
            // per-part overload.
            if (f_partsList != null)
            {
                foreach (GraphicObject.PartsInfo partsInfo in f_partsList)
                {
                    PlayAnimation(animationName, startTime, partsInfo);
                }
            }
        }

        /// <summary>
        /// アニメーションの再生
        /// </summary>
        /// <param name="animationName">アニメーション名</param>
        /// <param name="startTime">開始フレーム</param>
        /// <param name="partsInfo">パーツの情報（nullならばキャラクター自身）</param>
        protected virtual void PlayAnimation(string animationName, int startTime, GraphicObject.PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                tk2dSpriteAnimator spriteAnimator = GetTk2dSpriteAnimator(partsInfo);
                if (spriteAnimator != null)
                {
                    // Stop comes before PlayFromFrame so a clip that is already running restarts
                    // at startTime instead of continuing. startTime is passed as the frame to
                    // start from.
                    spriteAnimator.Stop();
                    spriteAnimator.PlayFromFrame(animationName, startTime);
                    // Entries are found by reference, so repeated plays reuse one entry per part.
                    // Only parts that actually have an animator get an entry, and OnPause walks
                    // exactly these.
                    AnimationInfo animationInfo = f_animationInfoList.Find(delegate(AnimationInfo a) { return a.partsInfo == partsInfo; });
                    if (animationInfo == null)
                    {
                        animationInfo = new AnimationInfo();
                        animationInfo.partsInfo = partsInfo;
                        f_animationInfoList.Add(animationInfo);
                    }
                }
            }
        }

        /// <summary>
        /// アニメーションの再生
        /// </summary>
        /// <param name="animationName">アニメーション名</param>
        /// <param name="startTime">開始フレーム</param>
        /// <param name="partsName">パーツの名前（nullならばキャラクター自信）</param>
        /// <param name="parentName">親パーツの名前（nullならば現在のカレントからだけ検索）</param>
        public virtual void PlayAnimation(string animationName, int startTime, string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName))
            {
                // A part name that doesn't resolve gives null, which the per-part overload
                // ignores.
                GraphicObject.PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                PlayAnimation(animationName, startTime, partsInfo);
            }
            else
            {
                PlayAnimation(animationName, startTime);
            }
        }

        /// <summary>
        /// アニメーションの停止
        /// </summary>
        /// <param name="partsInfo">パーツの情報（nullならばキャラクター自身）</param>
        public virtual void StopAnimation(GraphicObject.PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                tk2dSpriteAnimator spriteAnimator = GetTk2dSpriteAnimator(partsInfo);
                if (spriteAnimator != null)
                {
                    // Stopping leaves the part's AnimationInfo entry and its recorded flag
                    // untouched.
                    spriteAnimator.Stop();
                }
            }
        }

        /// <summary>
        /// アニメーションの停止
        /// </summary>
        /// <param name="partsName">パーツの名前（nullならばキャラクター自信）</param>
        /// <param name="parentName">親パーツの名前（nullならば現在のカレントからだけ検索）</param>
        public virtual void StopAnimation(string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName))
            {
                // An empty partsName stops every part instead.
                GraphicObject.PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
                StopAnimation(partsInfo);
            }
            else
            {
                // 全てのアニメーションの停止
                StopAnimation();
            }
        }

        /// <summary>
        /// アニメーションの停止
        /// </summary>
        public virtual void StopAnimation()
        {
            if (f_partsList != null)
            {
                foreach (GraphicObject.PartsInfo partsInfo in f_partsList)
                {
                    // Each part is stopped in turn; parts without an animator are skipped.
                    StopAnimation(partsInfo);
                }
            }
        }

        /// <summary>
        /// アニメーションが再生中か？を調べる
        /// </summary>
        /// <param name="partsInfo">パーツの情報（nullならばキャラクター自身）</param>
        public virtual bool IsAnimationPlaying(GraphicObject.PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                tk2dSpriteAnimator spriteAnimator = GetTk2dSpriteAnimator(partsInfo);
                if (spriteAnimator != null)
                {
                    // Reports the animator's Playing flag. A null part, or a part without an
                    // animator, counts as not playing.
                    return spriteAnimator.Playing;
                }
            }
            return false;
        }

        /// <summary>
        /// アニメーションが再生中か？を調べる
        /// </summary>
        /// <param name="partsName">パーツの名前（nullならばキャラクター自信）</param>
        /// <param name="parentName">親パーツの名前（nullならば現在のカレントからだけ検索）</param>
        public virtual bool IsAnimationPlaying(string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName))
            {
                // An empty partsName asks whether any part is playing.
                return IsAnimationPlaying(GetPartsInfo(partsName, parentName));
            }
            else
            {
                return IsAnimationPlaying();
            }
        }

        /// <summary>
        /// アニメーションが再生中か？を調べる
        /// </summary>
        public virtual bool IsAnimationPlaying()
        {
            if (f_partsList != null)
            {
                foreach (GraphicObject.PartsInfo partsInfo in f_partsList)
                {
                    // Returns true as soon as one part is playing. With no parts, or none playing,
                    // the result is false.
                    if (IsAnimationPlaying(partsInfo))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 色の変更を通知
        /// </summary>
        /// <param name="color">色</param>
        /// <param name="partsInfo">パーツの情報</param>
        protected override void ReflectColorToObject(Color color, GraphicObject.PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                // パーツ情報から目的の構造体を検索して返す
                SpriteInfo spriteInfo = GetSpriteInfo(partsInfo);
                if (spriteInfo != null)
                {
                    tk2dSprite sprite = spriteInfo.sprite;
                    if (sprite != null)
                    {
                        sprite.color = color;
                    }
                }
            }
        }

        /// <summary>
        /// 反転モードを設定する
        /// </summary>
        /// <param name="flipMode">反転モード</param>
        /// <param name="spriteInfo">スプライトの情報</param>
        protected void SetFlipMode(FlipMode flipMode, SpriteInfo spriteInfo)
        {
            if (spriteInfo != null)
            {
                // メッシュ（レンダラ）を更新
                tk2dSprite sprite = spriteInfo.sprite;
                if (sprite != null)
                {
                    // Rotate sets both flips, which matches a 180-degree turn. Any FlipMode value
                    // not listed leaves the flags as they are.
                    switch (flipMode)
                    {
                        case FlipMode.None:     // なし
                            sprite.FlipX = false;
                            sprite.FlipY = false;
                            break;
                        case FlipMode.MirrorH:  // 水平ミラー
                            sprite.FlipX = false;
                            sprite.FlipY = true;
                            break;
                        case FlipMode.MirrorV:  // 垂直ミラー
                            sprite.FlipX = true;
                            sprite.FlipY = false;
                            break;
                        case FlipMode.Rotate:  // 180度回転
                            sprite.FlipX = true;
                            sprite.FlipY = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 反転モードを設定する
        /// </summary>
        /// <param name="flipMode">反転モード</param>
        /// <param name="partsName">パーツの名前（nullならばキャラクター自信）</param>
        /// <param name="parentName">親パーツの名前（nullならば現在のカレントからだけ検索）</param>
        public void SetFlipMode(FlipMode flipMode, string partsName, string parentName = null)
        {
            // Unlike SetFlipMode(flipMode), this overload doesn't store the mode. When SetData
            // later recreates the instance, only the stored whole-object mode is re-applied.
            SpriteInfo spriteInfo = GetSpriteInfo(partsName, parentName);
            SetFlipMode(flipMode, spriteInfo);
        }

        /// <summary>
        /// 反転モードを設定する
        /// </summary>
        /// <param name="flipMode">反転モード</param>
        public override void SetFlipMode(FlipMode flipMode)
        {
            // The mode is stored so SetData can re-apply it to a newly created instance.
            f_flipMode = flipMode;

            foreach (SpriteInfo spriteInfo in f_spriteInfos)
            {
                SetFlipMode(flipMode, spriteInfo);
            }
        }

        /// <summary>
        /// Hit判定を行う
        /// </summary>
        /// <param name="x">x(ワールド座標)</param>
        /// <param name="y">y(ワールド座標)</param>
        /// <param name="z">z(ワールド座標)</param>
        public override bool HitTest(float x, float y, float z)
        {
            // カメラが設定されているならば
            if (f_targetCamera != null)
            {
                // カメラからレイを飛ばしてコライダーにヒットしたオブジェクトを取得する
                GameObject hitObject = f_targetCamera.Raycast(x, y, z);
                // With a camera, the result comes only from the raycast: true if the hit object is
                // the GameObject of any registered part, otherwise false. The geometric test below
                // is then skipped.
                foreach (GraphicObject.PartsInfo partsInfo in f_partsList)
                {
                    // 取得したオブジェクトが自身ならばTrue
                    if (hitObject == partsInfo.gameObject)
                    {
                        return true;
                    }
                }
                return false;
            }

            // Without a camera, the point is tested against one sprite's rotated rectangle. With
            // no sprites, the result is false.
            if (f_spriteInfos.Count <= 0)
            {
                return false;
            }

            tk2dSprite CurrentSprite = null;

            // 最後のスプライトを使用する
            foreach (SpriteInfo spriteInfo in f_spriteInfos)
            {
                // The loop keeps overwriting CurrentSprite, so the last non-null sprite in
                // registration order is the one tested.
                if (spriteInfo != null && spriteInfo.sprite != null)
                {
                    CurrentSprite = spriteInfo.sprite;
                }
            }

            if (CurrentSprite == null)
            {
                return false;
            }

            Vector3 Position = GetPosition();
            Vector3 Rotation = GetRotation();
            Vector3 Scale = GetScale();

            float SpriteX = 0.0f;
            float SpriteY = 0.0f;

            float SpriteW = 1.0f;
            float SpriteH = 1.0f;

            float SpriteR = Rotation.z;

            float ortho_size = CurrentSprite.Collection.invOrthoSize * CurrentSprite.Collection.halfTargetHeight;
            Vector2 ClipSize = CurrentSprite.GetClipSize();
            Vector2 spriteSize = CurrentSprite.scale;

            // Size is clip size times sprite scale over ortho_size, times the object's scale. For
            // example, ClipSize.x 64, scale.x 1, ortho_size 32 and Scale.x 2 give SpriteW = |64 ×
            // 1/32 × 2| = 4. Abs keeps flipped or negative scales positive.
            SpriteW = Mathf.Abs(ClipSize.x * (spriteSize.x / ortho_size) * Scale.x);
            SpriteH = Mathf.Abs(ClipSize.y * (spriteSize.y / ortho_size) * Scale.y);

            Vector2 CenterPoint = CurrentSprite.GetCenterPoint();

            // The rectangle's center is the sprite's center point divided by its scale, then
            // offset by the object position.
            SpriteX = CenterPoint.x / spriteSize.x;
            SpriteY = CenterPoint.y / spriteSize.y;

            SpriteX += Position.x;
            SpriteY += Position.y;

            // The point is rotated by -SpriteR about the center into the sprite's own axes. Abs
            // folds all four quadrants together, so one comparison against the half extents covers
            // the whole rectangle.
            float NewX = Mathf.Abs(((x - SpriteX) * Mathf.Cos(-SpriteR) - (y - SpriteY) * Mathf.Sin(-SpriteR)));
            float NewY = Mathf.Abs(((x - SpriteX) * Mathf.Sin(-SpriteR) + (y - SpriteY) * Mathf.Cos(-SpriteR)));

            // Example with no rotation, center (10, 5), width 4 and height 2: point (11, 5.5)
            // gives NewX 1 < 2 and NewY 0.5 < 1, so the result is true. Point (12, 5) gives NewX
            // 2, which is not less than 2, so edges count as misses.
            if (NewX < SpriteW / 2 && NewY < SpriteH / 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 表示の一部分だけ変更する
        /// </summary>
        /// <param name="x">座標X</param>
        /// <param name="y">座標Y</param>
        /// <param name="partsName">パーツの名前</param>
        /// <param name="parentName">親パーツの名前</param>
        public void SetUVsFromPixelCoords(float x, float y, string partsName, string parentName = null)
        {
            // The float overloads wrap x and y into a Vector2 and forward to the matching Vector2
            // form.
            SetUVsFromPixelCoords(new Vector2(x, y), partsName, parentName);
        }

        /// <summary>
        /// 表示の一部分だけ変更する
        /// </summary>
        /// <param name="x">座標X</param>
        /// <param name="y">座標Y</param>
        /// <param name="spriteInfo">スプライトの情報</param>
        protected void SetUVsFromPixelCoords(float x, float y, SpriteInfo spriteInfo)
        {
            SetUVsFromPixelCoords(new Vector2(x, y), spriteInfo);
        }

        /// <summary>
        /// 表示の一部分だけ変更する
        /// </summary>
        /// <param name="x">座標X</param>
        /// <param name="y">座標Y</param>
        public void SetUVsFromPixelCoords(float x, float y)
        {
            SetUVsFromPixelCoords(new Vector2(x, y));
        }

        /// <summary>
        /// 表示の一部分だけ変更する
        /// </summary>
        /// <param name="position">座標</param>
        /// <param name="partsName">パーツの名前</param>
        /// <param name="parentName">親パーツの名前</param>
        public void SetUVsFromPixelCoords(Vector2 position, string partsName, string parentName = null)
        {
            if (string.IsNullOrEmpty(partsName) == false)
            {
                SpriteInfo spriteInfo = GetSpriteInfo(partsName, parentName);
                // An unmatched part name yields a null entry, so nothing changes. An empty name
                // applies the position to all sprites.
                SetUVsFromPixelCoords(position, spriteInfo);
            }
            else
            {
                SetUVsFromPixelCoords(position);
            }
        }

        /// <summary>
        /// 表示の一部分だけ変更する
        /// </summary>
        /// <param name="position">座標</param>
        /// <param name="spriteInfo">スプライトの情報</param>
        protected void SetUVsFromPixelCoords(Vector2 position, SpriteInfo spriteInfo)
        {
            if (spriteInfo != null)
            {
                // メッシュ（レンダラ）を更新
                tk2dSprite sprite = spriteInfo.sprite;
                if (sprite != null)
                {
                    // The position is passed unchanged to tk2d's SetUVPositionFromPixelCoords.
                    sprite.SetUVPositionFromPixelCoords(position);
                }
            }
        }

        /// <summary>
        /// 表示の一部分だけ変更する
        /// </summary>
        /// <param name="position">座標</param>
        public void SetUVsFromPixelCoords(Vector2 position)
        {
            // Every registered sprite receives the same pixel position.
            foreach (SpriteInfo spriteInfo in f_spriteInfos)
            {
                SetUVsFromPixelCoords(position, spriteInfo);
            }
        }
    }
}
