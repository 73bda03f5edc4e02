// Stand-in for the Unity engine's physics and camera, plain: box colliders at their transforms,
// rigidbodies moved by their velocity without gravity, triggers, raycasts, and a perspective
// camera looking along +z.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 Min { get { return Center - Extents; } }
        internal Vector3 Max { get { return Center + Extents; } }
        /// <summary>
        /// The box is centred on the transform's position and ignores its rotation, while Unity's
        /// BoxCollider has a center offset and turns with its object.
        /// </summary>
        Vector3 Center { get { return transform.position; } }
        Vector3 Extents
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        internal static HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();

        static List<BoxCollider> Boxes()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider>().Where(c => c.enabled).ToList();
        }

        /// <summary>Moves each rigidbody by its velocity, then sends OnTriggerEnter and
        /// OnTriggerExit to both objects of each pair that begins or ends to overlap.</summary>
        internal static void Step()
        {
            foreach (Rigidbody rb in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
                rb.transform.position += rb.velocity * Time.deltaTime;
            List<BoxCollider> boxes = Boxes();
            var now = new HashSet<Tuple<BoxCollider, BoxCollider>>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && Overlap(boxes[i], boxes[j]))
                        now.Add(Tuple.Create(boxes[i], boxes[j]));
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
                Touch(pair, "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                Touch(pair, "OnTriggerExit");
            touching = now;
        }

        static void Touch(Tuple<BoxCollider, BoxCollider> pair, string message)
        {
            Engine.SendToObject(pair.Item1.gameObject, message, pair.Item2);
            Engine.SendToObject(pair.Item2.gameObject, message, pair.Item1);
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>The nearest box the ray meets from outside.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider box in Boxes())
            {
                float near = float.MinValue, far = float.MaxValue;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] min = { box.Min.x, box.Min.y, box.Min.z }, max = { box.Max.x, box.Max.y, box.Max.z };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        if (o[i] < min[i] || o[i] > max[i])
                            near = float.MaxValue;
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = box, distance = near, point = ray.origin + ray.direction * near };
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>A perspective camera at its position, looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float orthographicSize = 5;

        /// <summary>The enabled camera of the active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float PerPixel { get { return (float)Math.Tan(fieldOfView * Math.PI / 360) / (Screen.height / 2f); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, new Vector3((position.x - Screen.width / 2f) * PerPixel, (position.y - Screen.height / 2f) * PerPixel, 1));
        }

        /// <summary>z of the result is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x / (d.z * PerPixel), Screen.height / 2f + d.y / (d.z * PerPixel), d.z);
        }

        /// <summary>The point at depth position.z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - Screen.width / 2f) * PerPixel * position.z, (position.y - Screen.height / 2f) * PerPixel * position.z, position.z);
        }
    }
}
