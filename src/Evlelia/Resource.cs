/*
 * Keeps one shared registry of loaded resources of several kinds (prefabs, binaries, sounds, text,
 * sheets, textures, animations, atlases, sprite collections, materials), keyed by a hash of the
 * file name and reference-counted by the Task that asked for them. Each typed public method builds
 * a fresh instance and hands it to one private load, unload or lookup routine, so every resource
 * kind follows the same rules. A load either adopts an entry that is already registered or
 * registers the new one. An unload removes the caller's ownership and frees the entry only when no
 * owner is left. Asynchronous loads register the entry before the data arrives, so the unload path
 * must defer to the coroutine while it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Evlelia {
    /// <summary>
    /// Singleton component that owns f_rsList; callers reach it only through GetInstance, because
    /// the constructor is private and the static field builds the one instance.
    /// </summary>
    public class Resource : Object {
        private Resource() {}

        /// <summary>
        /// Created by the static initializer on first use of the class, as a component on its own
        /// new GameObject named "Resource".
        /// </summary>
        private static Resource f_instance = new GameObject("Resource").AddComponent(typeof(Resource)) as Resource;

        public static Resource GetInstance() {
            return f_instance;
        }

        /// <summary>
        /// Lifecycle hook from the base Object: names the instance and routes its DebugError output
        /// to the Resource log group.
        /// </summary>
        public override void OnAwake() {
            SetName("Resource");
            SetDebugLogGroup(Object.DebugLogGroup.Resource);
        }

        /// <summary>
        /// Counts every registered entry, including ones whose asynchronous load has not finished
        /// yet.
        /// </summary>
        public int GetNumRsObject() {
            return f_rsList.Count;
        }

        /// <summary>
        /// Drops every resource that the given task owns; a null owner resolves to the current task
        /// further down.
        /// </summary>
        public void UnloadTaskOwned(Task owner) {
            UnloadObjectOwnerdRsObject(owner);
        }

        /// <summary>
        /// Shared synchronous load: the caller passes a newly built, empty instance of the wanted
        /// kind. If an entry with the same file name already exists, even one still loading, that
        /// entry is returned and the new instance is thrown away. A null rsObject returns null
        /// without touching the registry.
        /// </summary>
        private RsObject LoadRsObject(RsObject rsObject, string fileName, Task owner = null) {
            if (rsObject != null) {
                if (owner == null) {
                    owner = Task.GetCurrentTask();
                }

                // Loading entries are included so that a file already being loaded asynchronously
                // is never loaded a second time.
                RsObject tempRsObject = GetRsObject(fileName, true);
                if (tempRsObject == null) {
                    // The entry is registered only after Load succeeds, so a failed file leaves
                    // nothing in f_rsList and the method returns null.
                    if (rsObject.Load(fileName)) {
                        rsObject.SetFileName(fileName);
                        rsObject.AddOwner(owner);
                        f_rsList.Add(rsObject);
                    } else {
                        DebugError("[ERROR] File dose not exist! <" + fileName + ">");
                        rsObject = null;
                    }
                } else {
                    // Ownership is a set: loading the same file twice from one task adds the owner
                    // once, so one unload from that task is enough to release it.
                    if (!tempRsObject.ExistsOwner(owner)) {
                        tempRsObject.AddOwner(owner);
                    }
                    rsObject = tempRsObject;
                }
            }
            return rsObject;
        }

        /// <summary>
        /// Asynchronous form of LoadRsObject. It yields the entry itself on each frame while it is
        /// still loading, then yields the result one last time: the entry on success, or null on
        /// error or when an unload arrived during the load. The caller should read the final
        /// Current.
        /// </summary>
        private IEnumerator LoadRsObjectAsync(RsObject rsObject, string fileName, Task owner = null) {
            if (rsObject != null) {
                if (owner == null) {
                    owner = Task.GetCurrentTask();
                }

                // A cached entry found here may itself still be loading, which the else branch
                // waits for.
                RsObject tempRsObject = GetRsObject(fileName, true);
                if (tempRsObject == null) {
                    // Owner, name and list entry are set before loading starts, so a concurrent
                    // request for the same file finds this entry and waits on it instead of
                    // starting a second load.
                    rsObject.AddOwner(owner);
                    rsObject.SetFileName(fileName);
                    f_rsList.Add(rsObject);
                    // The actual load runs as a separate coroutine on this component; the loop
                    // below only polls it once per frame.
                    StartCoroutine(rsObject.LoadAsync(fileName));

                    while (rsObject.IsLoading()) {
                        yield return rsObject;
                    }

                    // A failed load is taken back out of the registry, so a later request can try
                    // the file again.
                    if (rsObject.IsError()) {
                        f_rsList.Remove(rsObject);
                        DebugError("[ERROR] File dose not exist! <" + fileName + ">");
                        rsObject = null;
                    }

                    // ロード中に別のオーナーが付いていれば、アンロードしない
                    if (rsObject != null && rsObject.IsUnloadRequest() && rsObject.GetNumOwners() == 0) {
                        rsObject.Unload();
                        f_rsList.Remove(rsObject);
                        rsObject = null;
                    }
                } else {
                    // A second requester adopts the existing entry and waits for the first
                    // requester's load to finish.
                    rsObject = tempRsObject;
                    if (!rsObject.ExistsOwner(owner)) {
                        rsObject.AddOwner(owner);
                    }

                    while (rsObject != null && rsObject.IsLoading()) {
                        yield return rsObject;
                    }

                    // On error the waiter only returns null; removing the failed entry is left to
                    // the coroutine that started the load.
                    if (rsObject != null && rsObject.IsError()) {
                        rsObject = null;
                    }
                }
            }

            // This final yield is what the public Load*Async wrappers pass on as their last value.
            yield return rsObject;
        }

        /// <summary>
        /// Shared unload: removes one owner, a null owner meaning the current task, and frees the
        /// entry only when its owner count reaches zero. Unknown file names are ignored.
        /// </summary>
        private void UnloadRsObject(string fileName, Task owner = null) {
            // Loading entries are included, so an unload can reach a file whose asynchronous load
            // is still running.
            RsObject rsObject = GetRsObject(fileName, true);
            if (rsObject != null) {
                if (owner == null) {
                    owner = Task.GetCurrentTask();
                }
                rsObject.RemoveOwner(owner);
                
                // Other tasks that still own the file keep it alive; only the last owner's unload
                // frees it.
                if (rsObject.GetNumOwners() == 0) {
                    if (!rsObject.IsLoading()) {
                        rsObject.Unload();
                        f_rsList.Remove(rsObject);
                        rsObject = null;
                    } else {
                        // 非同期ロード処理中はアンロードできないので、
                        // 非同期ロード処理側でアンロードしてもらう
                        rsObject.EnableUnloadRequest();
                    }
                }

                // Clears out any null slots left in the registry list.
                f_rsList.RemoveAll(delegate(RsObject e) { return e == null; });
            }
        }

        /// <summary>
        /// Collects first and unloads afterwards, because UnloadRsObject removes items from
        /// f_rsList and would break an index loop running over that same list.
        /// </summary>
        public void UnloadObjectOwnerdRsObject(Task owner = null) {
            if (owner == null) {
                owner = Task.GetCurrentTask();
            }

            // f_unloadList is a reused scratch buffer. It is cleared before use and again after
            // use, so it holds nothing between calls.
            f_unloadList.Clear();
            int numRs = f_rsList.Count;
            for (int i = 0; i < numRs; ++i) {
                RsObject rsObject = f_rsList[i];
                if (rsObject.ExistsOwner(owner)) {
                    f_unloadList.Add(rsObject);
                }
            }

            int unloadCnt = f_unloadList.Count;
            for (int i = 0; i < unloadCnt; ++i) {
                RsObject rsObject = f_unloadList[i];
                // Each entry is looked up again by its file name, so only this owner is removed;
                // entries shared with other tasks survive.
                UnloadRsObject(rsObject.GetFileName(), owner);
            }
            f_unloadList.Clear();
        }

        /// <summary>
        /// Finds an entry by comparing HashCode.Make(fileName) with each entry's GetHashCode, so
        /// two names with equal hashes resolve to whichever entry was registered first. By default,
        /// entries still loading are reported as absent.
        /// </summary>
        private RsObject GetRsObject(string fileName, bool loadingIncluded = false) {
            uint hashCode = HashCode.Make(fileName);
            RsObject rsObject = null;
            rsObject = f_rsList.Find(delegate(RsObject o) { return o.GetHashCode() == hashCode; });
            if (rsObject != null && !loadingIncluded) {
                // This is why the public Get* and Exists* methods return null or false until an
                // asynchronous load has completed.
                return rsObject.IsLoading() ? null : rsObject;
            }
            return rsObject;
        }

        /// <summary>
        /// True only for fully loaded entries; an entry still loading counts as absent.
        /// </summary>
        private bool ExistsRsObject(string fileName) {
            return GetRsObject(fileName, false) != null?(true):(false);
        }

        /// <summary>
        /// Checks the disk rather than the registry, trying four locations in order and returning
        /// true at the first file found. The encoded file in the install directory is tried only
        /// with a Pro license; the encoded file in streaming assets, the plain bundle in the
        /// install directory and the plain bundle in streaming assets are always tried.
        /// </summary>
        public bool ExistsAssetBundle(string fileName) {
            bool hasProLicense = Application.HasProLicense();
            string fullFileName = string.Empty;
            string assetFileName = File.AddExtensionOfAssetBundle(fileName);
            string encodeFileName = File.AddExtensionOfAssetEncode(fileName);

            if (hasProLicense) {
                fullFileName = File.GetAssetInstallDirectory() + encodeFileName;
                if (System.IO.File.Exists(fullFileName)) {
                    return true;
                }
            }

            fullFileName = File.GetStreamingAssetsDirectory() + encodeFileName;
            if (System.IO.File.Exists(fullFileName)) {
                return true;
            }

            fullFileName = File.GetAssetInstallDirectory() + assetFileName;
            if (System.IO.File.Exists(fullFileName)) {
                return true;
            }

            fullFileName = File.GetStreamingAssetsDirectory() + assetFileName;
            if (System.IO.File.Exists(fullFileName)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns whether the prefab is now registered, newly loaded or already present. The cast
        /// assumes any entry already registered under this name was also loaded as a prefab; an
        /// entry of another kind makes the cast throw.
        /// </summary>
        public bool LoadRsPrefab(string fileName, Task owner = null) {
            RsPrefab rsObject = (RsPrefab)LoadRsObject(new RsPrefab(), fileName, owner);
            return rsObject != null?(true):(false);
        }

        /// <summary>
        /// Loads each name in turn; individual failures are not reported, so check with
        /// ExistsRsPrefab afterwards if that matters.
        /// </summary>
        public void LoadRsPrefab(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                LoadRsPrefab(fileNames[i], owner);
            }
        }

        /// <summary>
        /// Forwards every value from the inner enumerator unchanged, so the last Current seen by
        /// the caller is the loaded prefab or null.
        /// </summary>
        public IEnumerator LoadRsPrefabAsync(string fileName, Task owner = null) {
            IEnumerator ie = LoadRsObjectAsync(new RsPrefab(), fileName, owner);
            while (ie.MoveNext()) {
                yield return ie.Current;
            }
        }

        /// <summary>
        /// Unloading does not depend on the kind, so every Unload* method forwards to the same
        /// routine.
        /// </summary>
        public void UnloadRsPrefab(string fileName, Task owner = null) {
            UnloadRsObject(fileName, owner);
        }

        public void UnloadRsPrefab(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                UnloadRsPrefab(fileNames[i], owner);
            }
        }

        /// <summary>
        /// Returns null while the prefab is unknown or still loading asynchronously; the cast
        /// throws if the name was registered as another kind.
        /// </summary>
        public RsPrefab GetRsPrefab(string fileName) {
            return (RsPrefab)GetRsObject(fileName);
        }

        public bool ExistsRsPrefab(string fileName) {
            return ExistsRsObject(fileName);
        }

        /// <summary>
        /// Binary counterpart of LoadRsPrefab, with the same rules for reuse, ownership and
        /// failure.
        /// </summary>
        public bool LoadRsBinary(string fileName, Task owner = null) {
            RsBinary rsObject = (RsBinary)LoadRsObject(new RsBinary(), fileName, owner);
            return rsObject != null?(true):(false);
        }

        public void LoadRsBinary(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                LoadRsBinary(fileNames[i], owner);
            }
        }

        /// <summary>
        /// Same forwarding as LoadRsPrefabAsync; read the final Current for the RsBinary or null.
        /// </summary>
        public IEnumerator LoadRsBinaryAsync(string fileName, Task owner = null) {
            IEnumerator ie = LoadRsObjectAsync(new RsBinary(), fileName, owner);
            while (ie.MoveNext()) {
                yield return ie.Current;
            }
        }

        public void UnloadRsBinary(string fileName, Task owner = null) {
            UnloadRsObject(fileName, owner);
        }

        public void UnloadRsBinary(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                UnloadRsBinary(fileNames[i], owner);
            }
        }

        /// <summary>
        /// Null until a binary under this name has fully loaded.
        /// </summary>
        public RsBinary GetRsBinary(string fileName) {
            return (RsBinary)GetRsObject(fileName);
        }

        public bool ExistsRsBinary(string fileName) {
            return ExistsRsObject(fileName);
        }

        /// <summary>
        /// Sound counterpart of LoadRsPrefab, with the same rules for reuse, ownership and failure.
        /// </summary>
        public bool LoadRsSound(string fileName, Task owner = null) {
            RsSound rsObject = (RsSound)LoadRsObject(new RsSound(), fileName, owner);
            return rsObject != null?(true):(false);
        }

        public void LoadRsSound(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                LoadRsSound(fileNames[i], owner);
            }
        }

        /// <summary>
        /// The final Current is the RsSound, or null on failure or when it was unloaded mid-load.
        /// </summary>
        public IEnumerator LoadRsSoundAsync(string fileName, Task owner = null) {
            IEnumerator ie = LoadRsObjectAsync(new RsSound(), fileName, owner);
            while (ie.MoveNext()) {
                yield return ie.Current;
            }
        }

        public void UnloadRsSound(string fileName, Task owner = null) {
            UnloadRsObject(fileName, owner);
        }

        public void UnloadRsSound(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                UnloadRsSound(fileNames[i], owner);
            }
        }

        public RsSound GetRsSound(string fileName) {
            return (RsSound)GetRsObject(fileName);
        }

        public bool ExistsRsSound(string fileName) {
            return ExistsRsObject(fileName);
        }

        /// <summary>
        /// Text counterpart of LoadRsPrefab, with the same rules for reuse, ownership and failure.
        /// </summary>
        public bool LoadRsText(string fileName, Task owner = null) {
            RsText rsObject = (RsText)LoadRsObject(new RsText(), fileName, owner);
            return rsObject != null?(true):(false);
        }

        public void LoadRsText(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                LoadRsText(fileNames[i], owner);
            }
        }

        public IEnumerator LoadRsTextAsync(string fileName, Task owner = null) {
            IEnumerator ie = LoadRsObjectAsync(new RsText(), fileName, owner);
            while (ie.MoveNext()) {
                yield return ie.Current;
            }
        }

        public void UnloadRsText(string fileName, Task owner = null) {
            UnloadRsObject(fileName, owner);
        }

        public void UnloadRsText(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                UnloadRsText(fileNames[i], owner);
            }
        }

        /// <summary>
        /// Null while the text is still loading asynchronously.
        /// </summary>
        public RsText GetRsText(string fileName) {
            return (RsText)GetRsObject(fileName);
        }

        public bool ExistsRsText(string fileName) {
            return ExistsRsObject(fileName);
        }

        /// <summary>
        /// Sheet counterpart of LoadRsPrefab, with the same rules for reuse, ownership and failure.
        /// </summary>
        public bool LoadRsSheet(string fileName, Task owner = null) {
            RsSheet rsObject = (RsSheet)LoadRsObject(new RsSheet(), fileName, owner);
            return rsObject != null?(true):(false);
        }

        public void LoadRsSheet(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                LoadRsSheet(fileNames[i], owner);
            }
        }

        public IEnumerator LoadRsSheetAsync(string fileName, Task owner = null) {
            IEnumerator ie = LoadRsObjectAsync(new RsSheet(), fileName, owner);
            while (ie.MoveNext()) {
                yield return ie.Current;
            }
        }

        public void UnloadRsSheet(string fileName, Task owner = null) {
            UnloadRsObject(fileName, owner);
        }

        public void UnloadRsSheet(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                UnloadRsSheet(fileNames[i], owner);
            }
        }

        public RsSheet GetRsSheet(string fileName) {
            return (RsSheet)GetRsObject(fileName);
        }

        public bool ExistsRsSheet(string fileName) {
            return ExistsRsObject(fileName);
        }

        /// <summary>
        /// Texture counterpart of LoadRsPrefab, with the same rules for reuse, ownership and
        /// failure.
        /// </summary>
        public bool LoadRsTexture(string fileName, Task owner = null) {
            RsTexture rsObject = (RsTexture)LoadRsObject(new RsTexture(), fileName, owner);
            return rsObject != null?(true):(false);
        }

        public void LoadRsTexture(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                LoadRsTexture(fileNames[i], owner);
            }
        }

        /// <summary>
        /// A second call for a texture that is already loading waits on the first call's load
        /// rather than starting another.
        /// </summary>
        public IEnumerator LoadRsTextureAsync(string fileName, Task owner = null) {
            IEnumerator ie = LoadRsObjectAsync(new RsTexture(), fileName, owner);
            while (ie.MoveNext()) {
                yield return ie.Current;
            }
        }

        public void UnloadRsTexture(string fileName, Task owner = null) {
            UnloadRsObject(fileName, owner);
        }

        public void UnloadRsTexture(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                UnloadRsTexture(fileNames[i], owner);
            }
        }

        public RsTexture GetRsTexture(string fileName) {
            return (RsTexture)GetRsObject(fileName);
        }

        public bool ExistsRsTexture(string fileName) {
            return ExistsRsObject(fileName);
        }

        /// <summary>
        /// Animation counterpart of LoadRsPrefab, with the same rules for reuse, ownership and
        /// failure.
        /// </summary>
        public bool LoadRsAnimation(string fileName, Task owner = null) {
            RsAnimation rsObject = (RsAnimation)LoadRsObject(new RsAnimation(), fileName, owner);
            return rsObject != null?(true):(false);
        }

        public void LoadRsAnimation(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                LoadRsAnimation(fileNames[i], owner);
            }
        }

        public IEnumerator LoadRsAnimationAsync(string fileName, Task owner = null) {
            IEnumerator ie = LoadRsObjectAsync(new RsAnimation(), fileName, owner);
            while (ie.MoveNext()) {
                yield return ie.Current;
            }
        }

        public void UnloadRsAnimation(string fileName, Task owner = null) {
            UnloadRsObject(fileName, owner);
        }

        public void UnloadRsAnimation(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                UnloadRsAnimation(fileNames[i], owner);
            }
        }

        public RsAnimation GetRsAnimation(string fileName) {
            return (RsAnimation)GetRsObject(fileName);
        }

        public bool ExistsRsAnimation(string fileName) {
            return ExistsRsObject(fileName);
        }

        /// <summary>
        /// Atlas counterpart of LoadRsPrefab, with the same rules for reuse, ownership and failure.
        /// </summary>
        public bool LoadRsAtlas(string fileName, Task owner = null) {
            RsAtlas rsObject = (RsAtlas)LoadRsObject(new RsAtlas(), fileName, owner);
            return rsObject != null?(true):(false);
        }

        public void LoadRsAtlas(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                LoadRsAtlas(fileNames[i], owner);
            }
        }

        public IEnumerator LoadRsAtlasAsync(string fileName, Task owner = null) {
            IEnumerator ie = LoadRsObjectAsync(new RsAtlas(), fileName, owner);
            while (ie.MoveNext()) {
                yield return ie.Current;
            }
        }

        public void UnloadRsAtlas(string fileName, Task owner = null) {
            UnloadRsObject(fileName, owner);
        }

        public void UnloadRsAtlas(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                UnloadRsAtlas(fileNames[i], owner);
            }
        }

        public RsAtlas GetRsAtlas(string fileName) {
            return (RsAtlas)GetRsObject(fileName);
        }

        public bool ExistsRsAtlas(string fileName) {
            return ExistsRsObject(fileName);
        }

        /// <summary>
        /// Sprite collection counterpart of LoadRsPrefab, with the same rules for reuse, ownership
        /// and failure.
        /// </summary>
        public bool LoadRsSpriteCollection(string fileName, Task owner = null) {
            RsSpriteCollection rsObject = (RsSpriteCollection)LoadRsObject(new RsSpriteCollection(), fileName, owner);
            return rsObject != null?(true):(false);
        }

        public void LoadRsSpriteCollection(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                LoadRsSpriteCollection(fileNames[i], owner);
            }
        }

        public IEnumerator LoadRsSpriteCollectionAsync(string fileName, Task owner = null) {
            IEnumerator ie = LoadRsObjectAsync(new RsSpriteCollection(), fileName, owner);
            while (ie.MoveNext()) {
                yield return ie.Current;
            }
        }

        public void UnloadRsSpriteCollection(string fileName, Task owner = null) {
            UnloadRsObject(fileName, owner);
        }

        public void UnloadRsSpriteCollection(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                UnloadRsSpriteCollection(fileNames[i], owner);
            }
        }

        public RsSpriteCollection GetRsSpriteCollection(string fileName) {
            return (RsSpriteCollection)GetRsObject(fileName);
        }

        public bool ExistsRsSpriteCollection(string fileName) {
            return ExistsRsObject(fileName);
        }

        /// <summary>
        /// Material counterpart of LoadRsPrefab, with the same rules for reuse, ownership and
        /// failure.
        /// </summary>
        public bool LoadRsMaterial(string fileName, Task owner = null) {
            RsMaterial rsObject = (RsMaterial)LoadRsObject(new RsMaterial(), fileName, owner);
            return rsObject != null?(true):(false);
        }

        public void LoadRsMaterial(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                LoadRsMaterial(fileNames[i], owner);
            }
        }

        public IEnumerator LoadRsMaterialAsync(string fileName, Task owner = null) {
            IEnumerator ie = LoadRsObjectAsync(new RsMaterial(), fileName, owner);
            while (ie.MoveNext()) {
                yield return ie.Current;
            }
        }

        public void UnloadRsMaterial(string fileName, Task owner = null) {
            UnloadRsObject(fileName, owner);
        }

        public void UnloadRsMaterial(string[] fileNames, Task owner = null) {
            int fileNameCnt = fileNames.Length;
            for (int i = 0; i < fileNameCnt; ++i) {
                UnloadRsMaterial(fileNames[i], owner);
            }
        }

        public RsMaterial GetRsMaterial(string fileName) {
            return (RsMaterial)GetRsObject(fileName);
        }

        /// <summary>
        /// Like every Exists* method, this checks the registry only and knows nothing about files
        /// on disk; use ExistsAssetBundle for that.
        /// </summary>
        public bool ExistsRsMaterial(string fileName) {
            return ExistsRsObject(fileName);
        }
        /// <summary>
        /// The registry: one entry per file name hash, both loaded entries and ones still loading
        /// asynchronously.
        /// </summary>
        private List<RsObject> f_rsList = new List<RsObject>();
        /// <summary>
        /// Scratch list used only inside UnloadObjectOwnerdRsObject.
        /// </summary>
        private List<RsObject> f_unloadList = new List<RsObject>();
    }
}
