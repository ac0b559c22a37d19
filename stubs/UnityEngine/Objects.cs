// Stand-in of the Unity engine: objects, components and physics queries, with the members that the
// game's scripts call. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (bool)a || (bool)b ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) => StandIn.Destroy(o);

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            g.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, keep, dying;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            StandIn.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour script) StandIn.scripts.Add(script);
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T && c);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && c);
        public void SetActive(bool value) => activeSelf = value;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Transform transform => GetComponent<Transform>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public Collider collider => GetComponent<Collider>();

        // Active objects only; "a/b/c" walks down from a root named a.
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            foreach (var g in StandIn.objects)
            {
                if (g.name != parts[^1] || !g.activeInHierarchy) continue;
                var t = g.transform;
                int i = parts.Length - 2;
                for (; i >= 0 && t.parent != null && t.parent.gameObject.name == parts[i]; i--) t = t.parent;
                if (i < 0 && (parts.Length == 1 || t.parent == null)) return g;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Renderer renderer => gameObject.renderer;
        public AudioSource audio => gameObject.audio;
        public Animation animation => gameObject.animation;
        public Collider collider => gameObject.collider;
        public Component GetComponent(string type) => gameObject.GetComponent(type);
    }

    public enum Space { World, Self }

    public sealed class Transform : Component
    {
        /// <summary>
        /// A plain field in this stub, so assigning it keeps localPosition and the world position
        /// jumps with the new parent. Unity's parent setter keeps the world position instead.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Adds only the parent's position, ignoring the parent's rotation and scale, which
            // Unity applies to the local position.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 up => rotation * Vector3.up;
        public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z, Space.Self);

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            var turn = Quaternion.Euler(x, y, z);
            rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public bool enabled = true;
        public bool useGUILayout = true;
        public void Invoke(string methodName, float time) => StandIn.invokes.Add((this, methodName, StandIn.now + time));
        public void CancelInvoke(string methodName) => StandIn.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class AudioClip : Object { }

    public sealed class Font : Object { }

    public sealed class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }

    public sealed class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public sealed class AudioSource : Component
    {
        float level = 1;
        public float volume { get => level; set => level = Math.Clamp(value, 0, 1); }
        /// <summary>
        /// Always false in this stub, whereas Unity reports true while the source is playing.
        /// </summary>
        public bool isPlaying => false;
        public void PlayOneShot(AudioClip clip) => StandIn.Log.Add("sound " + clip.name);
    }

    public sealed class Animation : Component
    {
        /// <summary>
        /// Only logs the call and always returns true, whereas Unity returns false when the
        /// animation cannot be played.
        /// </summary>
        public bool Play(string animation)
        {
            StandIn.Log.Add($"animation {animation} on {name}");
            return true;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public sealed class Camera : Component
    {
        public Color backgroundColor;
        public float orthographicSize = 5;

        /// <summary>
        /// Takes the first camera on any active object, with no check of the MainCamera tag or of
        /// whether the camera is enabled, both of which Unity's Camera.main requires.
        /// </summary>
        public static Camera main => StandIn.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

        // Orthographic: from the screen point on the camera's plane, along +z.
        public Ray ScreenPointToRay(Vector3 p)
        {
            float halfHeight = orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
            var offset = new Vector3((p.x / Screen.width - 0.5f) * 2 * halfWidth, (p.y / Screen.height - 0.5f) * 2 * halfHeight, 0);
            // The ray always points along world +z, ignoring the camera's rotation, whereas Unity
            // casts along the camera's facing.
            return new Ray { origin = transform.position + offset, direction = new Vector3(0, 0, 1) };
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Vector3 Center => transform.position;
        internal virtual Vector3 HalfSize => new Vector3();
        internal Vector3 Scaled(Vector3 v)
        {
            var s = transform.localScale;
            return new Vector3(v.x * Math.Abs(s.x), v.y * Math.Abs(s.y), v.z * Math.Abs(s.z));
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
        internal override Vector3 Center => transform.position + Scaled(center);
        internal override Vector3 HalfSize => Scaled(size) / 2;
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center => transform.position + Scaled(center);
        /// <summary>
        /// A sphere gets a cube's half size, and Raycast tests every collider as a box aligned with
        /// the world axes, unlike Unity, which uses each collider's true shape and rotation.
        /// </summary>
        internal override Vector3 HalfSize => Scaled(new Vector3(radius, radius, radius));
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        internal Vector3 force;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 f) => force += f;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public sealed class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// Passes a mask of all layers, whereas Unity's default mask leaves out the Ignore Raycast
        /// layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray.origin, ray.direction, out hitInfo, distance, -1);

        // The nearest collider box that the ray enters within the distance, skipping those that
        // hold its origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var dir = direction.normalized;
            foreach (var c in StandIn.Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                Vector3 min = c.Center - c.HalfSize, max = c.Center + c.HalfSize;
                float enter = 0, exit = hitInfo.collider ? hitInfo.distance : distance;
                bool inside = true;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    inside &= origin[i] > min[i] && origin[i] < max[i];
                    if (Math.Abs(dir[i]) < 1e-7f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) enter = float.MaxValue;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (inside || enter > exit) continue;
                hitInfo = new RaycastHit { point = origin + dir * enter, distance = enter, collider = c };
            }
            return hitInfo.collider;
        }
    }
}
