/*
 * Tracks which objects are touching this GameObject, using Unity's physics callbacks to keep one
 * list for collisions and one for triggers. An Enter callback appends an entry at status Begin,
 * the matching Stay callback promotes it to All, and Exit removes it. LateUpdate drops entries
 * whose object has been destroyed. Callers query by object name, optionally narrowed by status,
 * and receive the first matching object, collision or collider.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evlelia {
public class HitObjectList : MonoBehaviour
{
    /// <summary>
    /// Order matters: the getters treat a lower value as included, so Begin means entered but not
    /// yet reported by a Stay callback, and All matches every tracked entry.
    /// </summary>
    public enum HitStatus
    {
        Begin = 0,
        All
    }

    /// <summary>
    /// One tracked contact; collision is null for trigger entries, and prefab holds the touching
    /// GameObject that Stay and Exit match against.
    /// </summary>
    public class ColliderInfo
    {
        public Collision collision;
        public Collider collider;
        public GameObject prefab;
        public string name;
        public HitStatus status;
    }

    /// <summary>
    /// Entries from collision callbacks; the same object can appear more than once because Enter
    /// never checks for an existing entry.
    /// </summary>
    private List<ColliderInfo> f_colliders      = new List<ColliderInfo>();
    private List<ColliderInfo> f_triggers       = new List<ColliderInfo>();

    public HitObjectList()
    {
    }

    protected void Awake()
    {
    }

    protected void LateUpdate()
    {
        // Unity's overloaded == reports a destroyed GameObject as null, so entries whose object
        // was destroyed are marked here and then removed in one pass by RemoveAll.
        for (int i = 0 ; i < f_colliders.Count ; i++) {
            if (f_colliders[i].prefab == null) {
                f_colliders[i] = null;
            }
        }
        f_colliders.RemoveAll(e=> e == null);

        for (int i = 0 ; i < f_triggers.Count ; i++) {
            if (f_triggers[i].prefab == null) {
                f_triggers[i] = null;
            }
        }
        f_triggers.RemoveAll(e=> e == null);
    }

    public void ClearCollidersList()
    {
        f_colliders.Clear();
    }

    public void ClearTriggersList()
    {
        f_triggers.Clear();
    }

    /// <summary>
    /// Adds a new entry even if this object is already listed; Stay and Exit only touch the first
    /// match.
    /// </summary>
    public void OnCollisionEnter(Collision other)
    {
        ColliderInfo info   = new ColliderInfo();
        info.collision      = other;
        info.collider       = other.collider;
        info.prefab         = other.gameObject;
        info.name           = other.gameObject.name;
        info.status         = HitStatus.Begin;
        f_colliders.RemoveAll(e=> e == null);
        f_colliders.Add(info);
    }

    public void OnCollisionStay(Collision other)
    {
        foreach (ColliderInfo info in f_colliders) {
            // Matched by GameObject reference, not name; the first Stay after Enter is what moves
            // an entry from Begin to All.
            if (info.prefab == other.gameObject) {
                info.status         = HitStatus.All;
                info.collision      = other;
                info.collider       = other.collider;
                break;
            }
        }
    }

    public void OnCollisionExit(Collision other)
    {
        foreach (ColliderInfo info in f_colliders) {
            if (info.prefab == other.gameObject) {
                // The break right after Remove is required, because continuing a foreach over a
                // List that has just been modified would throw.
                f_colliders.Remove(info);
                break;
            }
        }
        f_colliders.RemoveAll(e=> e == null);
    }

    public void OnTriggerEnter(Collider other)
    {
        ColliderInfo info   = new ColliderInfo();
        info.collider       = other;
        info.collision      = null;
        info.prefab         = other.gameObject;
        info.name           = other.gameObject.name;
        info.status         = HitStatus.Begin;
        f_triggers.RemoveAll(e=> e == null);
        f_triggers.Add(info);
    }

    public void OnTriggerStay(Collider other)
    {
        foreach (ColliderInfo info in f_triggers) {
            // Trigger entries also require the name to still match, so an object renamed after
            // entering is no longer found here.
            if (info.prefab == other.gameObject && info.name == other.gameObject.name) {
                info.status         = HitStatus.All;
                info.collider       = other;
                break;
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        foreach (ColliderInfo info in f_triggers) {
            if (info.prefab == other.gameObject && info.name == other.gameObject.name) {
                f_triggers.Remove(info);
                break;
            }
        }

        f_triggers.RemoveAll(e=> e == null);
    }

    /// <summary>
    /// Searches collisions before triggers. Example: with status left at All (1), an entry at Begin
    /// (0) or All (1) passes, since 0 &lt;= 1 and 1 &lt;= 1; with status Begin only entries not yet
    /// promoted by a Stay callback pass. Returns null when nothing matches.
    /// </summary>
    public GameObject GetHitPrefab(string prefabName , HitStatus status = HitStatus.All)
    {
        foreach (ColliderInfo info in f_colliders) {
            if (info.name != prefabName) {
                continue;
            }

            if (info.status <= status) {
                return info.prefab;
            }
        }

        foreach (ColliderInfo info in f_triggers) {
            if (info.name != prefabName) {
                continue;
            }

            if (info.status <= status) {
                return info.prefab;
            }
        }

        return null;
    }

    /// <summary>
    /// Looks only at collision entries, so a contact known only as a trigger yields null.
    /// </summary>
    public Collision GetHitCollision(string prefabName , HitStatus status = HitStatus.All)
    {
        foreach (ColliderInfo info in f_colliders) {
            if (info.name != prefabName) {
                continue;
            }

            if (info.status <= status) {
                return info.collision;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the live list, not a copy; edits by the caller change what this component tracks.
    /// </summary>
    public List<ColliderInfo> GetHitCollisions()
    {
        return f_colliders;
    }

    public Collider GetHitTrigger(string prefabName , HitStatus status = HitStatus.All)
    {
        foreach (ColliderInfo info in f_triggers) {
            if (info.name != prefabName) {
                continue;
            }

            if (info.status <= status) {
                // Skips entries whose collider has since been destroyed and keeps looking for a
                // later match.
                if (info.collider != null) {
                    return info.collider;
                }
            }
        }

        return null;
    }

    public ColliderInfo GetHitTriggerColliderInfo(string prefabName , HitStatus status = HitStatus.All)
    {
        foreach (ColliderInfo info in f_triggers) {
            if (info.name != prefabName) {
                continue;
            }

            if (info.status <= status) {
                if (info.collider != null) {
                    return info;
                }
            }
        }

        return null;
    }

    public List<ColliderInfo> GetHitTriggers()
    {
        return f_triggers;
    }
}
} // namespace Evlelia
