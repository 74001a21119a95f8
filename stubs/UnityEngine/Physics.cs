// Stand-in for the engine's physics and camera: boxes, triggers, raycasts and an orthographic view; not the engine itself.
// Host only: LayerMask.SetLayerNames gives the project's layer names, by layer number.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Treats every collider as a box aligned to the world axes around its Center, with zero
    /// extents unless it is a BoxCollider. Raycasts and overlaps therefore reduce to interval tests
    /// on each world axis.
    /// </summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector3 Center { get { return transform.position; } }
        internal virtual Vector3 Extents { get { return Vector3.zero; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Center
        {
            get { return transform.TransformPoint(center); }
        }

        // Half the size of the box that holds the turned box, in world axes.
        internal override Vector3 Extents
        {
            get
            {
                Quaternion rotation = transform.rotation;
                Vector3 x = rotation * new Vector3(size.x / 2, 0, 0);
                Vector3 y = rotation * new Vector3(0, size.y / 2, 0);
                Vector3 z = rotation * new Vector3(0, 0, size.z / 2);
                // A turned box is therefore tested as its larger axis-aligned bounds, so rays and
                // overlaps can hit its empty corners, which the engine's exact box test would
                // miss.
                return new Vector3(
                    Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x),
                    Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y),
                    Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
            }
        }
    }

    public struct LayerMask
    {
        private static string[] layerNames = new string[0];

        public int value;

        public static void SetLayerNames(params string[] names)
        {
            layerNames = names;
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layerNames, layerName);
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider collider in Engine.LiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance = Entry(ray, collider.Center, collider.Extents);
                if (distance <= maxDistance && distance < hitInfo.distance)
                {
                    hitInfo.collider = collider;
                    hitInfo.distance = distance;
                }
            }
            return hitInfo.collider != null;
        }

        // Distance along the ray to where it enters the box, or infinity if it misses.
        private static float Entry(Ray ray, Vector3 center, Vector3 extents)
        {
            float[] origin = { ray.origin.x - center.x, ray.origin.y - center.y, ray.origin.z - center.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] half = { extents.x, extents.y, extents.z };
            // Because near starts at zero, a ray whose origin lies inside a box hits it at
            // distance 0, while the engine's raycast ignores colliders it starts in.
            float near = 0;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(direction[axis]) < 1e-9f)
                {
                    if (Math.Abs(origin[axis]) > half[axis])
                    {
                        return float.PositiveInfinity;
                    }
                    continue;
                }
                float t1 = (-half[axis] - origin[axis]) / direction[axis];
                float t2 = (half[axis] - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }

        internal static bool Overlap(Collider a, Collider b)
        {
            Vector3 distance = a.Center - b.Center;
            Vector3 reach = a.Extents + b.Extents;
            return Math.Abs(distance.x) <= reach.x && Math.Abs(distance.y) <= reach.y && Math.Abs(distance.z) <= reach.z;
        }
    }

    // An orthographic camera on a screen of 800 by 600 pixels.
    public class Camera : Behaviour
    {
        private const float pixelWidth = 800;
        private const float pixelHeight = 600;

        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in Engine.LiveObjects())
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled && gameObject.activeInHierarchy && gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float unitsPerPixel = orthographicSize / (pixelHeight / 2);
            Quaternion rotation = transform.rotation;
            Vector3 origin = transform.position
                + rotation * Vector3.right * ((position.x - pixelWidth / 2) * unitsPerPixel)
                + rotation * Vector3.up * ((position.y - pixelHeight / 2) * unitsPerPixel);
            return new Ray(origin, transform.forward);
        }
    }
}
