// Stand-in for the Unity engine's built-in components and assets, each with plain state: no rendering, no audio
// output, no physics simulation (a velocity is a value that scripts and the host set and read).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public float angularDrag = 0.05f;

		/// <summary>A force over one fixed step.</summary>
		public void AddForce(Vector3 force)
		{
			velocity += force / mass * Mathf.Max(0f, Time.fixedDeltaTime);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Collision
	{
		public GameObject gameObject { get; private set; }
		public Vector3 relativeVelocity { get; private set; }

		internal Collision(GameObject other, GameObject self)
		{
			gameObject = other;
			relativeVelocity = velocityOf(other) - velocityOf(self);
		}

		static Vector3 velocityOf(GameObject go) { return go.rigidbody ? go.rigidbody.velocity : Vector3.zero; }

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
		}

		/// <summary>
		/// The nearest enabled box collider of an active object whose axis-aligned box the ray enters; boxes that
		/// hold the origin are passed over.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			direction = direction.normalized;
			bool found = false;
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				if (!box.enabled) continue;
				Vector3 centre = box.transform.position + box.center;
				Vector3 half = Vector3.Scale(box.size, box.transform.localScale) * 0.5f;
				float enter = 0f, exit = Mathf.Infinity;
				float[] o = { origin.x - centre.x, origin.y - centre.y, origin.z - centre.z };
				float[] d = { direction.x, direction.y, direction.z };
				float[] h = { half.x, half.y, half.z };
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f)
					{
						if (Math.Abs(o[i]) > h[i]) exit = -1f;
						continue;
					}
					float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				bool inside = Math.Abs(o[0]) <= h[0] && Math.Abs(o[1]) <= h[1] && Math.Abs(o[2]) <= h[2];
				if (inside || enter > exit || enter > maxDistance || (found && enter >= hit.distance)) continue;
				found = true;
				hit.distance = enter;
				hit.point = origin + direction * enter;
				hit.collider = box;
			}
			return found;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> mBools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { mBools[name] = value; }
		public bool GetBool(string name) { bool v; return mBools.TryGetValue(name, out v) && v; }
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>Prints each sound it starts as "sound: clip volume v pitch p".</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;
		bool mPlaying;

		public bool isPlaying { get { return mPlaying; } }

		public void Play() { mPlaying = true; started(clip, volume); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { mPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { started(clip, volume * volumeScale); }

		void started(AudioClip sound, float vol)
		{
			if (sound == null) Debug.LogError("AudioSource: no AudioClip to play on " + name);
			else Host.Print(string.Format(CultureInfo.InvariantCulture, "sound: {0} volume {1:0.###} pitch {2:0.###}", sound.name, vol, pitch));
		}
	}

	/// <summary>Nothing is drawn: playing has no effect.</summary>
	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	public class LineRenderer : Component
	{
		public bool enabled = true;
		readonly Vector3[] mPositions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
	}

	public class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];
		Color[] mColors = new Color[0];
		public Vector3[] vertices { get { return (Vector3[])mVertices.Clone(); } set { mVertices = (Vector3[])value.Clone(); } }
		public Color[] colors { get { return (Color[])mColors.Clone(); } set { mColors = (Color[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object
	{
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public Matrix4x4 projectionMatrix = Matrix4x4.identity;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>From the camera's position moved x along its right and y along its up, along its forward.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position + transform.right * position.x + transform.up * position.y, transform.forward);
		}
	}

	public class Texture : Object
	{
	}

	/// <summary>No decoder: a started movie has ended by the next frame.</summary>
	public class MovieTexture : Texture
	{
		int mPlayedFrame = -1;
		public AudioClip audioClip { get; internal set; }
		public bool isPlaying { get { return mPlayedFrame == Host.sFrameCount; } }
		public void Play() { mPlayedFrame = Host.sFrameCount; }
		public void Stop() { mPlayedFrame = -1; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		Vector3? mDestination;

		public bool SetDestination(Vector3 target) { mDestination = target; return true; }

		/// <summary>Straight toward the destination at speed; zero once within the stopping distance.</summary>
		public Vector3 desiredVelocity
		{
			get
			{
				if (mDestination == null) return Vector3.zero;
				Vector3 toTarget = mDestination.Value - transform.position;
				return toTarget.magnitude <= Mathf.Max(stoppingDistance, 0.01f) ? Vector3.zero : toTarget.normalized * speed;
			}
		}
	}

	public static class Resources
	{
		/// <summary>The sound files are not here: an AudioClip named after the path's last part stands in.</summary>
		public static Object Load(string path)
		{
			return new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) };
		}
	}
}
