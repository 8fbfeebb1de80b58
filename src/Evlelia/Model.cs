/*
 * Wraps a prefab loaded by file name as a child of this object and gives control over its color,
 * billboard, colliders and rigidbodies, either on the object itself or on a named part. SetData
 * swaps the child: it clears the material, parts and collider records, destroys the old instance,
 * instantiates the prefab, registers it through AddPartsInfo and reapplies the render target. Each
 * late update, when billboarding is on, the object turns toward a camera position with chosen axes
 * zeroed. SetLookAtObject then writes the resulting angles, less the rotation offset, back into
 * the stored rotation. Collider and rigidbody methods act on a part found through GetParts when a
 * parts name is given, otherwise on this object. Pausing zeroes the root rigidbody's velocity and
 * resuming restores it.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Evlelia
{
    public class Model : GraphicObject, IColorable, IPositionable, IRotationable, IScalable
    {
        #region Definition
        /// <summary>
        /// Selects which camera coordinates the billboard keeps; each coordinate not named is set
        /// to zero before the look-at, and All keeps the full camera position.
        /// </summary>
        public enum BillBoardType
        {
            All = 0,
            X = 1,
            Y = 2,
            Z = 3,
            XY = 4,
            XZ = 5,
            YZ = 6,
        }
        #endregion

        #region Constants
        private const string COLOR_PROPERTY_CHARA_COLOR = "_CharaColor";
        private const string COLOR_PROPERTY_MATERIAL_COLOR = "_MaterialColor";
        private const string INTENSITY_PROPERTY_DEFAULT = "_MainTexInetnsity";
        #endregion

        #region Fields
        protected GameObject f_object = null;
        protected bool f_positionMoved = false;
        protected bool f_rotationMoved = false;
        protected bool f_scaleMoved = false;
        protected bool f_colorMoved = false;
        protected bool f_alphaMoved = false;
        protected bool f_pinHoleSizeMoved = false;
        protected float f_positionScale = 1.0f;
        protected bool f_billBoardEnabled = false;
        protected BillBoardType f_billBoardType = BillBoardType.All;
        /// <summary>
        /// Set to Camera.main in OnAwake, which is null when no camera is tagged main; while this
        /// is null, UpdateBillBoard does nothing.
        /// </summary>
        protected UnityEngine.Camera f_billBoardCamera = null;
        /// <summary>
        /// Cleared whenever SetData drops or replaces the child object.
        /// </summary>
        protected List<MaterialInfo> f_materialInfos = new List<MaterialInfo>();
        protected Rigidbody f_rigidbody = null;
        /// <summary>
        /// Holds the root rigidbody's velocity between a pause and the resume that follows it.
        /// </summary>
        protected Vector3 f_rigidbodyPausedVelocity = new Vector3(0, 0, 0);
        /// <summary>
        /// Serialized so Unity keeps the list with the object. Only colliders added through
        /// AddColliderInfo appear here, so GetCollider without a parts name sees no other collider.
        /// </summary>
        [SerializeField] protected List<ColliderInfo> f_colliderInfos = new List<ColliderInfo>();
        #endregion

        #region Methods
        public Model()
        {
        }

        /// <summary>
        /// Base setup runs first so that display is available; the position scale stays 1 when
        /// there is no display.
        /// </summary>
        public override void OnAwake()
        {
            base.OnAwake();

            SetName("Model");

            f_billBoardCamera = UnityEngine.Camera.main;

            if (display != null)
            {
                f_positionScale = display.GetPositionScale();
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        public override void OnLateUpdate()
        {
            base.OnLateUpdate();

            // Runs after the frame's updates, so the billboard faces the camera where the camera
            // ended up this frame.
            UpdateBillBoard();
        }

        public override void OnPause(bool paused)
        {
            base.OnPause(paused);

            // Only the root rigidbody is frozen, and rigidbodies on named parts keep moving. Pause
            // and resume are expected to alternate: a second pause in a row would store the
            // already zeroed velocity, and resume would then restore zero. With no rigidbody, the
            // read returns zero and the writes do nothing.
            if (paused)
            {
                f_rigidbodyPausedVelocity = GetRigidbodyVelocity();
                SetRigidbodyVelocity(Vector3.zero);
            }
            else
            {
                SetRigidbodyVelocity(f_rigidbodyPausedVelocity);
            }
        }

        public override void Exit()
        {
            // Destroying this object also removes the instantiated prefab, which SetData made its
            // child.
            Destroy(gameObject);
        }

        /// <summary>
        /// Replaces the displayed prefab. An empty or null name removes the current one. A name
        /// equal to the current child's name changes nothing, because the child is renamed to its
        /// file name after creation. Example: SetData("a") creates child "a", a second SetData("a")
        /// does nothing, and SetData("b") destroys "a" and builds "b". If the new prefab cannot be
        /// loaded, the old child is still destroyed and the model is left empty with a warning.
        /// </summary>
        public virtual void SetData(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                // With nothing loaded, the records are left as they are.
                if (f_object != null)
                {
                    // Unity destroys the object at the end of the frame, but the field is cleared
                    // at once so later calls treat the model as empty.
                    Destroy(f_object);
                    f_object = null;

                    f_materialInfos.Clear();
                    RemovePartsInfoAll();
                    RemoveColliderInfoAll();
                }

                return;
            }

            // Either the resource or its game object may be null; prefab is then null, which leads
            // to the warning branch below.
            RsPrefab rsObject = resource.GetRsPrefab(fileName);
            GameObject prefab = rsObject != null ? rsObject.GetGameObject() : null;

            bool reflect = false;

            if (f_object == null)
            {
                f_materialInfos.Clear();
                RemovePartsInfoAll();
                RemoveColliderInfoAll();

                if (prefab != null)
                {
                    reflect = true;

                    // The instance is created at this object's position and rotation, then
                    // parented and given the prefab root's stored local transform. As a result the
                    // child's offset, rotation and scale relative to this object equal the
                    // prefab's own values.
                    f_object = Instantiate(prefab, gameObject.transform.localPosition, gameObject.transform.rotation) as GameObject;
                    f_object.transform.parent = gameObject.transform;
                    f_object.transform.localPosition = prefab.transform.localPosition;
                    f_object.transform.localRotation = prefab.transform.localRotation;
                    f_object.transform.localScale = prefab.transform.localScale;
                }
                else if (!string.IsNullOrEmpty(fileName))
                {
                    this.DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
                }
            }
            else if (f_object.name != fileName)
            {
                // The records describe the old child, so they are cleared before that child is
                // destroyed.
                f_materialInfos.Clear();
                RemovePartsInfoAll();
                RemoveColliderInfoAll();

                if (f_object != null)
                {
                    Destroy(f_object);
                }

                f_object = null;

                if (prefab != null)
                {
                    reflect = true;
                    f_object = Instantiate(prefab, gameObject.transform.localPosition, gameObject.transform.rotation) as GameObject;
                    f_object.transform.parent = gameObject.transform;
                    f_object.transform.localPosition = prefab.transform.localPosition;
                    f_object.transform.localRotation = prefab.transform.localRotation;
                    f_object.transform.localScale = prefab.transform.localScale;
                }
                else if (!string.IsNullOrEmpty(fileName))
                {
                    this.DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
                }
            }

            // Runs only when a new child was created, so a failed load never reaches the renaming
            // below while f_object is null.
            if (reflect)
            {
                // Naming the child after the file lets the next call detect an unchanged name.
                f_object.name = fileName;
                AddPartsInfo(f_object, true);

                // Reapplied so the new child also uses the current render target.
                SetRenderTarget(f_renderTarget, true);
            }
        }

        /// <summary>
        /// Writes the color only when the part's material has the part's color property; otherwise
        /// the call is silently ignored.
        /// </summary>
        protected override void ReflectColorToObject(Color color, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                Material material = GetMaterial(partsInfo);

                if (material != null && material.HasProperty(partsInfo.colorPropertyName))
                {
                    material.SetColor(partsInfo.colorPropertyName, color);
                }
            }
        }

        /// <summary>
        /// Renderer.material gives the renderer its own material instance, so color changes affect
        /// only this part and not other objects sharing the asset. Returns null when the part has
        /// no game object or no Renderer.
        /// </summary>
        protected virtual Material GetMaterial(PartsInfo partsInfo)
        {
            if (partsInfo != null && partsInfo.gameObject != null)
            {
                Renderer r = partsInfo.gameObject.GetComponent(typeof(Renderer)) as Renderer;

                if (r != null)
                {
                    return r.material;
                }
            }

            return null;
        }

        /// <summary>
        /// Copies the part's current material color into its record, so the stored color starts out
        /// matching what is rendered rather than a default.
        /// </summary>
        protected override void OnPartsInfoToListAdded(PartsInfo partsInfo)
        {
            if (partsInfo != null && partsInfo.gameObject != null)
            {
                Material material = GetMaterial(partsInfo);

                if (material != null && material.HasProperty(partsInfo.colorPropertyName))
                {
                    partsInfo.color = material.GetColor(partsInfo.colorPropertyName);
                }
            }
        }

        /// <summary>
        /// Example with the camera at (3, 5, -10): Y gives the target (0, 5, 0), XZ gives (3, 0,
        /// -10) and All keeps (3, 5, -10). The object then turns toward that point, which for every
        /// type but All lies on an axis or plane through the world origin.
        /// </summary>
        protected virtual void UpdateBillBoard()
        {
            if (f_billBoardEnabled && f_billBoardCamera != null)
            {
                Vector3 camPosition = f_billBoardCamera.transform.position;

                switch (f_billBoardType)
                {
                    case BillBoardType.X:
                        camPosition.y = 0;
                        camPosition.z = 0;
                        break;

                    case BillBoardType.Y:
                        camPosition.x = 0;
                        camPosition.z = 0;
                        break;

                    case BillBoardType.Z:
                        camPosition.x = 0;
                        camPosition.y = 0;
                        break;

                    case BillBoardType.XY:
                        camPosition.z = 0;
                        break;

                    case BillBoardType.XZ:
                        camPosition.y = 0;
                        break;

                    case BillBoardType.YZ:
                        camPosition.x = 0;
                        break;
                }

                // Goes through SetLookAtObject so that the stored rotation follows the turn.
                SetLookAtObject(camPosition);
            }
        }

        /// <summary>
        /// Takes effect at the next late update.
        /// </summary>
        public void EnableBillBoard()
        {
            f_billBoardEnabled = true;
        }

        public void DisableBillBoard()
        {
            f_billBoardEnabled = false;
        }

        /// <summary>
        /// Unwraps the camera through GetCameraOfUnityEngine. A null argument leaves the current
        /// camera in place, unlike the UnityEngine overload, which accepts null and so stops
        /// billboarding.
        /// </summary>
        public void SetBillBoardCamera(Camera camera)
        {
            if (camera != null)
            {
                SetBillBoardCamera(camera.GetCameraOfUnityEngine());
            }
        }

        public void SetBillBoardCamera(UnityEngine.Camera camera)
        {
            f_billBoardCamera = camera;
        }

        public void SetBillBoardType(BillBoardType type)
        {
            f_billBoardType = type;
        }

        #region Collider

        /// <summary>
        /// Registers at most one collider of each of the four types, the one GetComponent finds
        /// first, so a second box collider on the same object is not recorded.
        /// </summary>
        protected virtual void BindColliderAll(GameObject gameObject)
        {
            Collider collider = null;

            collider = gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;

            if (collider != null)
            {
                AddColliderInfo(ColliderType.Box, collider);
            }

            collider = gameObject.GetComponent(typeof(SphereCollider)) as SphereCollider;

            if (collider != null)
            {
                AddColliderInfo(ColliderType.Sphere, collider);
            }

            collider = gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;

            if (collider != null)
            {
                AddColliderInfo(ColliderType.Capsule, collider);
            }

            collider = gameObject.GetComponent(typeof(MeshCollider)) as MeshCollider;

            if (collider != null)
            {
                AddColliderInfo(ColliderType.Mesh, collider);
            }
        }

        /// <summary>
        /// Does not check for an existing entry of the same type; GetColliderInfo returns the
        /// earliest such entry.
        /// </summary>
        protected virtual void AddColliderInfo(ColliderType type, Collider collider)
        {
            ColliderInfo newInfo = new ColliderInfo();

            newInfo.collider = collider;
            newInfo.type = type;
            f_colliderInfos.Add(newInfo);
        }

        protected virtual ColliderInfo GetColliderInfo(ColliderType type)
        {
            ColliderInfo info = f_colliderInfos.Find(
                delegate(ColliderInfo c)
                {
                    return c.type == type;
                }
            );

            return info;
        }

        /// <summary>
        /// Removes only the first entry of the type, and any later entry of that type stays. The
        /// sweep that follows then drops any null entries from the list.
        /// </summary>
        protected virtual void RemoveColliderInfo(ColliderType type)
        {
            ColliderInfo info = f_colliderInfos.Find(
                delegate(ColliderInfo c)
                {
                    return c.type == type;
                }
            );

            if (info != null)
            {
                f_colliderInfos.Remove(info);
                f_colliderInfos.RemoveAll(
                    delegate(ColliderInfo e)
                    {
                        return e == null;
                    }
                );
                info = null;
            }
        }

        protected virtual void RemoveColliderInfoAll()
        {
            f_colliderInfos.Clear();
            f_colliderInfos.RemoveAll(
                delegate(ColliderInfo e)
                {
                    return e == null;
                }
            );
        }

        /// <summary>
        /// With a parts name, reads the component directly from that part, whatever the list holds;
        /// a missing part yields null. Without a parts name, returns only a collider recorded in
        /// f_colliderInfos, so a collider already on this object that was never recorded yields
        /// null.
        /// </summary>
        public virtual Collider GetCollider(ColliderType type, string partsName = null)
        {
            if (!string.IsNullOrEmpty(partsName))
            {
                GameObject partsObject = GetParts(partsName);

                if (partsObject != null)
                {
                    switch (type)
                    {
                        case ColliderType.Box:
                            return partsObject.GetComponent(typeof(BoxCollider)) as BoxCollider;

                        case ColliderType.Sphere:
                            return partsObject.GetComponent(typeof(SphereCollider)) as SphereCollider;

                        case ColliderType.Capsule:
                            return partsObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;

                        case ColliderType.Mesh:
                            return partsObject.GetComponent(typeof(MeshCollider)) as MeshCollider;
                    }
                }
            }
            else
            {
                ColliderInfo info = GetColliderInfo(type);

                if (info != null)
                {
                    return info.collider;
                }
            }

            return null;
        }

        /// <summary>
        /// On a part, each call adds another component, so repeated calls stack colliders and
        /// GetCollider returns the first. On this object, a type already recorded is not added
        /// again, and the new collider is recorded so that GetCollider can find it.
        /// </summary>
        public virtual void AddCollider(ColliderType type, string partsName = null)
        {
            if (!string.IsNullOrEmpty(partsName))
            {
                GameObject partsObject = GetParts(partsName);

                if (partsObject != null)
                {
                    switch (type)
                    {
                        case ColliderType.Box:
                            partsObject.AddComponent(typeof(BoxCollider));
                            break;

                        case ColliderType.Sphere:
                            partsObject.AddComponent(typeof(SphereCollider));
                            break;

                        case ColliderType.Capsule:
                            partsObject.AddComponent(typeof(CapsuleCollider));
                            break;

                        case ColliderType.Mesh:
                            partsObject.AddComponent(typeof(MeshCollider));
                            break;
                    }
                }
            }
            else
            {
                ColliderInfo info = GetColliderInfo(type);

                if (info == null)
                {
                    Collider collider = null;
                    switch (type)
                    {
                        case ColliderType.Box:
                            collider = gameObject.AddComponent(typeof(BoxCollider)) as Collider;
                            break;

                        case ColliderType.Sphere:
                            collider = gameObject.AddComponent(typeof(SphereCollider)) as Collider;
                            break;

                        case ColliderType.Capsule:
                            collider = gameObject.AddComponent(typeof(CapsuleCollider)) as Collider;
                            break;

                        case ColliderType.Mesh:
                            collider = gameObject.AddComponent(typeof(MeshCollider)) as Collider;
                            break;
                    }

                    if (collider != null)
                    {
                        AddColliderInfo(type, collider);
                    }
                }
            }
        }

        /// <summary>
        /// All four toggles below do nothing when GetCollider finds no collider.
        /// </summary>
        public virtual void EnableCollider(ColliderType type, string partsName = null)
        {
            Collider collider = GetCollider(type, partsName);

            if (collider != null)
            {
                collider.enabled = true;
            }
        }

        public virtual void DisableCollider(ColliderType type, string partsName = null)
        {
            Collider collider = GetCollider(type, partsName);

            if (collider != null)
            {
                collider.enabled = false;
            }
        }

        public virtual void EnableColliderTrigger(ColliderType type, string partsName = null)
        {
            Collider collider = GetCollider(type, partsName);

            if (collider != null)
            {
                collider.isTrigger = true;
            }
        }

        public virtual void DisableColliderTrigger(ColliderType type, string partsName = null)
        {
            Collider collider = GetCollider(type, partsName);

            if (collider != null)
            {
                collider.isTrigger = false;
            }
        }

        /// <summary>
        /// Call AddCollider(ColliderType.Box, partsName) first, or put a box collider on the part,
        /// because the result is cast and used without a null check. The same holds for the sphere
        /// and capsule setters below.
        /// </summary>
        public virtual void SetColliderSizeOfBox(Vector3 size, string partsName = null)
        {
            BoxCollider collider = (BoxCollider)GetCollider(ColliderType.Box, partsName);

            collider.size = size;
        }

        public virtual void SetColliderCenterPointOfBox(Vector3 centerPoint, string partsName = null)
        {
            BoxCollider collider = (BoxCollider)GetCollider(ColliderType.Box, partsName);

            collider.center = centerPoint;
        }

        public virtual void SetColliderRadiusOfSphere(float radius, string partsName = null)
        {
            SphereCollider collider = (SphereCollider)GetCollider(ColliderType.Sphere, partsName);

            collider.radius = radius;
        }

        public virtual void SetColliderCenterPointOfSphere(Vector3 centerPoint, string partsName = null)
        {
            SphereCollider collider = (SphereCollider)GetCollider(ColliderType.Sphere, partsName);

            collider.center = centerPoint;
        }

        public virtual void SetColliderRadiusOfCapsule(float radius, string partsName = null)
        {
            CapsuleCollider collider = (CapsuleCollider)GetCollider(ColliderType.Capsule, partsName);

            collider.radius = radius;
        }

        public virtual void SetColliderCenterPointOfCapsule(Vector3 centerPoint, string partsName = null)
        {
            CapsuleCollider collider = (CapsuleCollider)GetCollider(ColliderType.Capsule, partsName);

            collider.center = centerPoint;
        }

        /// <summary>
        /// Unity reads direction 0, 1 and 2 as the X, Y and Z axes.
        /// </summary>
        public virtual void SetColliderDirectionOfCapsule(int direction, string partsName = null)
        {
            CapsuleCollider collider = (CapsuleCollider)GetCollider(ColliderType.Capsule, partsName);

            collider.direction = direction;
        }

        public virtual void SetColliderHeightOfCapsule(float height, string partsName = null)
        {
            CapsuleCollider collider = (CapsuleCollider)GetCollider(ColliderType.Capsule, partsName);

            collider.height = height;
        }

        #endregion

        #region Rigidbody

        /// <summary>
        /// Turns physics on, so the body is moved by forces again and takes part in collisions.
        /// Disable makes the body kinematic and stops collision detection, so it stays where
        /// scripts put it.
        /// </summary>
        public virtual void EnableRigidbody(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.isKinematic = false;
                rigidbody.detectCollisions = true;
            }
        }

        public virtual void DisableRigidbody(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.isKinematic = true;
                rigidbody.detectCollisions = false;
            }
        }

        /// <summary>
        /// Returns null when the named part is missing or has no rigidbody; the part branch never
        /// falls back to this object.
        /// </summary>
        public virtual Rigidbody GetRigidbody(string partsName = null)
        {
            if (!string.IsNullOrEmpty(partsName))
            {
                GameObject partsObject = GetParts(partsName);

                if (partsObject != null)
                {
	                return partsObject.GetComponent(typeof(Rigidbody)) as Rigidbody;
                }
            }
            else
            {
                return gameObject.GetComponent(typeof(Rigidbody)) as Rigidbody;
            }

            return null;
        }

       /// <summary>
       /// The existence check keeps each target at a single rigidbody.
       /// </summary>
       public virtual void AddRigidbody(string partsName = null)
        {
            if (!string.IsNullOrEmpty(partsName))
            {
                GameObject partsObject = GetParts(partsName);

                if (partsObject != null &&
                    partsObject.GetComponent(typeof(Rigidbody)) == null)
                {
                    partsObject.AddComponent(typeof(Rigidbody));
                }
            }
            else
            {
                if (gameObject.GetComponent(typeof(Rigidbody)) == null)
                {
                    gameObject.AddComponent(typeof(Rigidbody));
                }
            }
        }

        /// <summary>
        /// Destroy removes the component at the end of the frame, so GetRigidbody may still find it
        /// until then.
        /// </summary>
        public virtual void RemoveRigidbody(string partsName = null)
        {
            Rigidbody rigidbody = null;

            if (!string.IsNullOrEmpty(partsName))
            {
                GameObject partsObject = GetParts(partsName);

                if (partsObject != null)
                {
                    rigidbody = partsObject.GetComponent(typeof(Rigidbody)) as Rigidbody;

                    if (rigidbody != null)
                    {
                        Destroy(rigidbody);
                    }
                }
            }
            else
            {
                rigidbody = gameObject.GetComponent(typeof(Rigidbody)) as Rigidbody;

                if (rigidbody != null)
                {
                    Destroy(rigidbody);
                }
            }
        }

        public virtual void EnableRigidbodyRotation(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.freezeRotation = false;
            }
        }

        public virtual void DisableRigidbodyRotation(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.freezeRotation = true;
            }
        }

        /// <summary>
        /// Clears only the FreezePositionX bit. For example, FreezePositionX | FreezeRotationY
        /// becomes FreezeRotationY, so other locks are kept. The Y and Z pairs below work the same
        /// way.
        /// </summary>
        public virtual void EnableRigidbodyPositionX(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezePositionX;
            }
        }

        /// <summary>
        /// Sets the bit with OR, so calling it again changes nothing.
        /// </summary>
        public virtual void DisableRigidbodyPositionX(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
            }
        }

        public virtual void EnableRigidbodyPositionY(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezePositionY;
            }
        }

        public virtual void DisableRigidbodyPositionY(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
            }
        }

        public virtual void EnableRigidbodyPositionZ(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezePositionZ;
            }
        }

        public virtual void DisableRigidbodyPositionZ(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;
            }
        }

        public virtual void SetRigidbodyDrag(float drag, string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.drag = drag;
            }
        }

        public virtual void SetRigidbodyVelocity(Vector3 velocity, string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.velocity = velocity;
            }
        }

        /// <summary>
        /// Returns zero when there is no rigidbody, which OnPause relies on.
        /// </summary>
        public virtual Vector3 GetRigidbodyVelocity(string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                return rigidbody.velocity;
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Adds a force for the coming physics steps with the default force mode. It does not set
        /// the velocity, and repeated calls add up.
        /// </summary>
        public virtual void SetRigidbodyFoace(Vector3 force, string partsName = null)
        {
            Rigidbody rigidbody = GetRigidbody(partsName);

            if (rigidbody != null)
            {
                rigidbody.AddForce(force);
            }
        }

        #endregion

        #region MonoBehaviour/UnityEngine Methods

        /// <summary>
        /// After LookAt, the local Euler angles minus the rotation offset are stored as the
        /// rotation. Example: angles (0, 90, 0) with offset (0, 30, 0) store (0, 60, 0). Unity
        /// reports these angles in the range 0 to 360, so a difference can be negative, such as 10
        /// - 30 = -20.
        /// </summary>
        public virtual void SetLookAtObject(GameObject targetObject, Vector3 worldUp)
        {
            gameObject.transform.LookAt(targetObject.transform, worldUp);
            {
                float x = gameObject.transform.localEulerAngles.x - f_rotationOffset.x;
                float y = gameObject.transform.localEulerAngles.y - f_rotationOffset.y;
                float z = gameObject.transform.localEulerAngles.z - f_rotationOffset.z;
                
                f_rotation.Set(x, y, z);
            }
        }

        /// <summary>
        /// Keeps the same rotation record as the overload above, with a world point as the target
        /// and the default up direction.
        /// </summary>
        public virtual void SetLookAtObject(Vector3 targetPoint)
        {
            gameObject.transform.LookAt(targetPoint);
            {
                float x = gameObject.transform.localEulerAngles.x - f_rotationOffset.x;
                float y = gameObject.transform.localEulerAngles.y - f_rotationOffset.y;
                float z = gameObject.transform.localEulerAngles.z - f_rotationOffset.z;

                f_rotation.Set(x, y, z);
            }
        }

        public virtual void SetLookAtObject(float x, float y, float z)
        {
            SetLookAtObject(new Vector3(x, y, z));
        }

        /// <summary>
        /// Both explicit interface members forward to the public GetRotation and GetScale, so
        /// interface callers get the same values.
        /// </summary>
        Vector3 IRotationable.GetRotation()
        {
            return GetRotation();
        }

        Vector3 IScalable.GetScale()
        {
            return GetScale();
        }

        #endregion
        #endregion

        #region Classes
        /// <summary>
        /// Serializable so Unity can store the collider list field above.
        /// </summary>
        [System.Serializable]
        public class ColliderInfo
        {
            public ColliderType type;
            public Collider collider;
        }

        /// <summary>
        /// 管理用クラス
        /// </summary>
        public class MaterialInfo
        {
            public GameObject gameObject = null;
            public Material material = null;
            public Color defaultColor = Color.white;
            public float defaultIntensity = 1.0f;
            public string colorPropertyName = null;
            public string intensityPropertyName = null;
        }
        #endregion
    }
}
