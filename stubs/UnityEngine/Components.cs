// Stand-in for the Unity engine's built-in components: the orthographic Camera, sprite rendering
// (blank placeholder sprites of one fixed size), box colliders, and the device parts (audio,
// particles, animator), which only log or keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera; the main one is the first camera in the scene.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => FindObjectOfType<Camera>();

        Vector3 ViewSize => new Vector3(2 * orthographicSize * aspect, 2 * orthographicSize);
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * ViewSize.x, c.y + (p.y / Screen.height - 0.5f) * ViewSize.y, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / ViewSize.x + 0.5f) * Screen.width, ((w.y - c.y) / ViewSize.y + 0.5f) * Screen.height, w.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
    }

    /// <summary>A blank placeholder sprite; every sprite is one world unit square.</summary>
    public class Sprite : Object
    {
        public static readonly Vector2 size = Vector2.one;
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x) * Sprite.size.x, Mathf.Abs(s.y) * Sprite.size.y));
            }
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The world box from the position, size, rotation and scale, as its bounding box.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 4; i++)
                {
                    Vector3 p = transform.TransformPoint(center + new Vector3((i % 2 - 0.5f) * size.x, (i / 2 - 0.5f) * size.y));
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class BoxCollider2D : Collider
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y)));
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Audio device stand-in: playing only logs.</summary>
    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;
        public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + (clip ? clip.name : "none"));
    }

    /// <summary>Particle stand-in: playing only logs.</summary>
    public class ParticleSystem : Component
    {
        public void Play() => Debug.Log("particles: " + gameObject.name);
    }

    public class Canvas : Behaviour { }

    /// <summary>
    /// Keeps its parameters; a frame after a parameter is set true, it sends the animation events
    /// that the builder hung on that parameter (by AddEvent) to its object, as the clip would.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<string> eventParameters = new List<string>(), eventMethods = new List<string>();
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void AddEvent(string parameter, string method)
        {
            eventParameters.Add(parameter);
            eventMethods.Add(method);
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (!value) return;
            for (int i = 0; i < eventParameters.Count; i++)
            {
                string method = eventMethods[i];
                if (eventParameters[i] == name)
                    Engine.Later(() => { if (this && gameObject.activeInHierarchy) SendMessage(method); });
            }
        }
    }
}
