// Stand-in for the Unity engine (UnityEngine): the built-in components the scripts use (camera,
// renderers, animator, audio, 2D physics bodies) and the assets they hold. Not Unity's code: they
// keep the values that are set on them; nothing is drawn, played or simulated (the engine's loop
// only keeps the bodies' circle colliders apart).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>
        /// In this stub the rect, pivot and bounds are fixed values and texture is always null,
        /// where Unity takes them from the sprite and its texture.
        /// </summary>
        public Rect rect = new Rect(0, 0, 100, 100);
        public Vector2 pivot = new Vector2(50, 50);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
        public Texture2D texture => null;
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture { }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Color color = Color.white;
        public Shader shader;

        public Material() { }
        /// <summary>
        /// The copy takes the source's set values and color but not its shader, unlike Unity, which
        /// copies the shader too.
        /// </summary>
        public Material(Material source) { foreach (var kv in source.m_Values) m_Values[kv.Key] = kv.Value; color = source.color; }
        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string name, float value) => m_Values[name] = value;
        public float GetFloat(string name) => m_Values.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetVector(string name, Vector4 value) => m_Values[name] = value;
        public void SetInt(string name, int value) => m_Values[name] = value;
    }

    public class AudioClip : Object
    {
        public float length => 0f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// A plain field in this stub, so every read returns the same material, where Unity gives
        /// the renderer its own copy the first time material is read.
        /// </summary>
        public Material material = new Material();
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public float startWidth = 1f;
        public float endWidth = 1f;

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, value);
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Clear() { }
    }

    /// <summary>Remembers the state it was told to play; the timings the game waits on are its own.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string currentState { get; private set; } = "";

        public void Play(string stateName) => currentState = stateName;
        public void Play(string stateName, int layer) => currentState = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => currentState = stateName;
        public void CrossFade(string stateName, float normalizedTransitionDuration) => currentState = stateName;
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => currentState = stateName;
        public void SetBool(string name, bool value) { }
        public void SetFloat(string name, float value) { }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always true in this stub, where Unity returns false when the animation cannot be played.
        /// </summary>
        public bool Play() => true;
        public bool Play(string animation) => true;
        public void Stop() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    /// <summary>A camera over a 1080x1920 screen: orthographic cameras map screen pixels to world units.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float depth;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    if (!go.m_Destroyed && go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c) return c;
                }
                // When no active camera is tagged MainCamera, this falls back to any camera,
                // unlike Unity, where Camera.main is then null.
                return Object.FindObjectOfType<Camera>();
            }
        }

        float UnitsPerPixel => orthographicSize * 2f / Screen.height;

        /// <summary>
        /// The camera's rotation and fieldOfView are ignored in this stub, so every camera maps as
        /// an unrotated orthographic one.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z + c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    /// <summary>No physics here: MovePosition moves the body's transform at once.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public Vector2 position { get => transform.position; set => MovePosition(value); }

        public void MovePosition(Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        public virtual Vector2 ClosestPoint(Vector2 p) => transform.position;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 c = (Vector2)transform.position + offset;
            Vector2 d = p - c;
            return d.magnitude <= radius ? p : c + d.normalized * radius;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform => collider ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Every 2D raycast here reports no hit, and Physics.Raycast below always returns false,
        /// where Unity tests the scene's colliders.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => default;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform => collider ? collider.transform : null;
    }

    public class Collider : Component { }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(cam ? (Vector2)cam.ScreenToWorldPoint(screenPoint) : screenPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) =>
            RectangleContainsScreenPoint(rect, screenPoint, null);

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local);
            return rect.rect.Contains(local);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam ? (Vector2)cam.WorldToScreenPoint(worldPoint) : (Vector2)worldPoint;
    }
}
