// Stand-in for the Unity engine's components and value types that the game calls, written for this
// project: transforms, cameras, sprites, text, colliders, a simple rigid body, input, time and maths.
// Nothing is drawn: a sprite is a blank placeholder with a name and a size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Flat 2D maths: a world position adds the parent's position to the local offset scaled by the
	/// parent's lossy scale, with no rotation, and Camera.main and Physics2D.OverlapPoint find
	/// their results by scanning Engine.objects.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return a * d; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Quaternion has no fields here, so identity has no w of 1 as Unity's does.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		/// <summary>
		/// Exact per-channel equality, unlike Unity, which treats colours within a small tolerance
		/// as equal.
		/// </summary>
		public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public override bool Equals(object o) { return o is Color c && this == c; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf
	{
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	/// <summary>Unity's random numbers, seedable through seed.</summary>
	public static class Random
	{
		static System.Random rnd = new System.Random();
		public static int seed { set { rnd = new System.Random(value); } }
		/// <summary>
		/// NextDouble never reaches 1, so this and the float Range never return their upper bound,
		/// whereas Unity's can.
		/// </summary>
		public static float value { get { return (float)rnd.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : rnd.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rnd.NextDouble() * (max - min); }
	}

	public static class Time
	{
		internal static double now;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static float time { get { return (float)now; } }
	}

	public enum ScreenOrientation { AutoRotation }

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes, unlike Unity, which reports the real screen; aspect and the camera
		/// conversions rest on them.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static ScreenOrientation orientation;
	}

	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>Touches and the back key, set by the start program for the coming frame.</summary>
	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		public static void SetTouch(Vector2 position) { touches.Clear(); touches.Add(new Touch { position = position }); }
		public static void ClearTouches() { touches.Clear(); }
		public static void SetKeyUp(KeyCode key) { keysUp.Add(key); }
		internal static void EndFrame() { keysUp.Clear(); }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set {
				// Reparenting keeps only the world position; localScale is left as it was, so the
				// lossy scale changes, while Unity also keeps world rotation and scale.
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				Engine.AwakeHierarchy(gameObject);
			}
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			// The parent's rotation is ignored and the offset is only scaled, while Unity also
			// turns it by that rotation.
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set {
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 d = value - parentTransform.position;
				Vector3 s = parentTransform.lossyScale;
				localPosition = new Vector3(s.x == 0 ? localPosition.x : d.x / s.x, s.y == 0 ? localPosition.y : d.y / s.y, s.z == 0 ? localPosition.z : d.z / s.z);
			}
		}

		public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }

		internal override void CopyTo(Component copy)
		{
			Transform t = (Transform)copy;
			t.localPosition = localPosition;
			t.localScale = localScale;
			t.localEulerAngles = localEulerAngles;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor;

		public static Camera main
		{
			// Returns the first camera on any object not destroyed, whatever its tag, unlike
			// Unity, which looks for the camera tagged MainCamera.
			get {
				foreach (GameObject go in Engine.objects) {
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && !go.destroyed) return cam;
				}
				return null;
			}
		}

		public float aspect { get { return Screen.width * 1f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
		}

		/// <summary>The inverse, for the start program's taps.</summary>
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width, ((w.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, w.z - c.z);
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	/// <summary>A blank placeholder for a sprite: a name and a size in world units.</summary>
	public class Sprite : Object
	{
		public Vector2 size;
		public Sprite(string name, float width, float height) { this.name = name; size = new Vector2(width, height); }
	}

	public class Renderer : Component
	{
		internal Material ownMaterial;

		public Material material
		{
			get { if (ownMaterial == null) ownMaterial = new Material { name = name }; return ownMaterial; }
			set { ownMaterial = value; }
		}

		internal virtual Vector2 LocalSize { get { return new Vector2(1, 1); } }

		public Bounds bounds
		{
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds { size = new Vector3(Mathf.Abs(LocalSize.x * s.x), Mathf.Abs(LocalSize.y * s.y), 0) };
			}
		}

		internal override void CopyTo(Component copy)
		{
			if (ownMaterial != null) ((Renderer)copy).material = new Material { name = ownMaterial.name, color = ownMaterial.color };
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override Vector2 LocalSize { get { return sprite == null ? Vector2.zero : sprite.size; } }

		internal override void CopyTo(Component copy)
		{
			base.CopyTo(copy);
			((SpriteRenderer)copy).sprite = sprite;
			((SpriteRenderer)copy).color = color;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;

		internal override void CopyTo(Component copy)
		{
			TextMesh t = (TextMesh)copy;
			t.text = text;
			t.color = color;
			t.fontSize = fontSize;
		}
	}

	public class Animator : Behaviour { }

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		float level = 1f;

		/// <summary>Says the volume when it is set, as SoundKit says what it plays.</summary>
		public float volume
		{
			get { return level; }
			set {
				level = value;
				Debug.Log("AudioSource: " + (clip == null ? "(no clip)" : clip.name) + " at volume " + value);
			}
		}
		public void Stop() { isPlaying = false; }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override void CopyTo(Component copy) { ((BoxCollider2D)copy).size = size; }

		internal bool Contains(Vector2 p)
		{
			Vector3 c = transform.position;
			Vector3 s = transform.lossyScale;
			float hw = Mathf.Abs(size.x * s.x) / 2f, hh = Mathf.Abs(size.y * s.y) / 2f;
			return hw > 0 && hh > 0 && Mathf.Abs(p.x - c.x) <= hw && Mathf.Abs(p.y - c.y) <= hh;
		}
	}

	public static class Physics2D
	{
		/// <summary>The active box containing the point: the smallest z, then the first made.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			BoxCollider2D best = null;
			foreach (GameObject go in Engine.objects) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				if (box == null || !box.enabled || !box.Contains(point)) continue;
				if (best == null || go.transform.position.z < best.transform.position.z) best = box;
			}
			return best;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	/// <summary>A plain body: falls under Physics.gravity while awake and not kinematic.</summary>
	public class Rigidbody2D : Component
	{
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		bool awake = true;

		public Rigidbody2D() { bodies.Add(this); }

		public void WakeUp() { awake = true; }
		public void Sleep() { awake = false; }

		internal void Step()
		{
			if (destroyed) { bodies.Remove(this); return; }
			if (!awake || isKinematic || !gameObject.activeInHierarchy) return;
			// Falls under Physics.gravity at full strength with no collisions or drag, whereas
			// Unity's 2D bodies use Physics2D.gravity times gravityScale.
			velocity = velocity + (Vector2)Physics.gravity * Time.deltaTime;
			transform.position = transform.position + (Vector3)(velocity * Time.deltaTime);
		}

		internal override void CopyTo(Component copy) { ((Rigidbody2D)copy).isKinematic = isKinematic; }
	}
}
