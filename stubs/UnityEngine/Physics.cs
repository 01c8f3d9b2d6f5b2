// A stand-in for the Unity engine: box colliders and a ray cast against them.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    /// <summary>An axis-aligned box around its transform's position plus center, size wide.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest box collider on a layer in layerMask that the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 dir = direction.normalized;
            foreach (GameObject gameObject in GameObject.live)
            {
                BoxCollider box = gameObject.GetComponent<BoxCollider>();
                if (box == null || (layerMask & (1 << gameObject.layer)) == 0)
                    continue;
                // Box bounds ignore the transform's rotation and scale in this stub, unlike Unity,
                // which turns and scales a BoxCollider with its transform.
                Vector3 min = gameObject.transform.position + box.center - box.size / 2;
                Vector3 max = min + box.size;
                // With enter starting at 0, a box around the origin is hit at distance 0, unlike
                // Unity, which skips colliders containing the ray's origin.
                float enter = 0, exit = maxDistance;
                if (slab(origin.x, dir.x, min.x, max.x, ref enter, ref exit)
                    && slab(origin.y, dir.y, min.y, max.y, ref enter, ref exit)
                    && slab(origin.z, dir.z, min.z, max.z, ref enter, ref exit)
                    && enter < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = box, distance = enter };
                }
            }
            return hitInfo.collider != null;
        }

        static bool slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (dir == 0)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
