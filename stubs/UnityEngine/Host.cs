// Stand-in for the Unity engine's player loop, and the few host-facing members (not Unity's) that the player
// program uses: scene builders by index, one frame, input feeding, physics contacts, and the output line sink.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Builds scene n: creates its objects and sets their fields, as the scene file would.</summary>
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

		/// <summary>Where everything the game shows as text goes (debug log, page calls, sounds, level loads).</summary>
		public static Action<string> Print = Console.WriteLine;

		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		internal static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Routine> sRoutines = new List<Routine>();
		static readonly Dictionary<(Type, string), List<MethodInfo>> sMethods = new Dictionary<(Type, string), List<MethodInfo>>();
		internal static bool sBuilding, sInFrame;
		internal static int sFrameCount;
		static int sPendingLevel = -1;
		static float sFixedTime;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;
			public int frame;
		}

		/// <summary>Input for the next frame: pointer position and whether the left button is released.</summary>
		public static void Mouse(Vector3 position, bool released)
		{
			Input.sMousePosition = position;
			Input.sMouseUp = released;
		}

		public static void Key(KeyCode key) { Input.sKeysDown.Add(key); }
		public static void Axis(string name, float value) { Input.sAxes[name] = value; }
		public static void Button(string name, bool held) { Input.sButtons[name] = held; }

		/// <summary>One frame of dt seconds of real time.</summary>
		public static void Frame(float dt)
		{
			sInFrame = true;
			sFrameCount++;
			Time.advance(dt);
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (!mb.mStarted && mb.mAwoken && runs(mb))
				{
					mb.mStarted = true;
					Call(mb, "Start", null);
				}
			if (Time.fixedDeltaTime > 0)
			{
				sFixedTime += Time.deltaTime;
				while (sFixedTime >= Time.fixedDeltaTime)
				{
					sFixedTime -= Time.fixedDeltaTime;
					broadcast("FixedUpdate");
				}
			}
			broadcast("Update");
			foreach (Routine r in sRoutines.ToArray())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) sRoutines.Remove(r);
				else if (r.frame < sFrameCount && ready(r) && !step(r)) sRoutines.Remove(r);
			}
			foreach (KeyValuePair<Object, float> d in sDestroys.ToArray())
				if (d.Value <= Time.time)
				{
					sDestroys.Remove(d);
					destroy(d.Key);
				}
			Input.sMouseUp = false;
			Input.sKeysDown.Clear();
			sInFrame = false;
			if (sPendingLevel >= 0) LoadLevel(sPendingLevel);
		}

		/// <summary>A's rigidbody moves at speed toward b, then both get OnCollisionEnter with the other.</summary>
		public static void Collide(GameObject a, GameObject b, float speed)
		{
			if (a.rigidbody) a.rigidbody.velocity = (b.transform.position - a.transform.position).normalized * speed;
			a.SendMessage("OnCollisionEnter", new Collision(b, a), SendMessageOptions.DontRequireReceiver);
			b.SendMessage("OnCollisionEnter", new Collision(a, b), SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Both get OnTriggerEnter with the other's collider.</summary>
		public static void Trigger(GameObject a, GameObject b)
		{
			a.SendMessage("OnTriggerEnter", b.collider, SendMessageOptions.DontRequireReceiver);
			b.SendMessage("OnTriggerEnter", a.collider, SendMessageOptions.DontRequireReceiver);
		}

		static bool runs(MonoBehaviour mb) { return mb.enabled && mb.gameObject.activeInHierarchy; }

		static void broadcast(string message)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (mb.mStarted && runs(mb)) Call(mb, message, null);
		}

		internal static void RequestLevel(int level)
		{
			sPendingLevel = level;
			if (!sInFrame) LoadLevel(level);
		}

		/// <summary>Every object is destroyed, the builder runs, then Awake and OnLevelWasLoaded.</summary>
		static void LoadLevel(int level)
		{
			sPendingLevel = -1;
			foreach (GameObject go in sObjects.ToArray()) destroyTree(go);
			sDestroys.Clear();
			sRoutines.Clear();
			sBuilding = true;
			try { Scenes[level](); }
			finally { sBuilding = false; }
			AwakePending();
			foreach (MonoBehaviour mb in sBehaviours.ToArray()) Call(mb, "OnLevelWasLoaded", level);
			Print("level " + level);
		}

		internal static Component Attach(GameObject go, Component c)
		{
			c.mGameObject = go;
			go.mComponents.Add(c);
			if (c is MonoBehaviour) sBehaviours.Add((MonoBehaviour)c);
			return c;
		}

		/// <summary>Awake for every behaviour on an active object that has not had it, in creation order.</summary>
		internal static void AwakePending()
		{
			if (sBuilding) return;
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (!mb.mAwoken && !mb.mDestroyed && mb.gameObject.activeInHierarchy)
				{
					mb.mAwoken = true;
					Call(mb, "Awake", null);
				}
		}

		static void destroy(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				c.mDestroyed = true;
				c.gameObject.mComponents.Remove(c);
				if (c is MonoBehaviour) sBehaviours.Remove((MonoBehaviour)c);
				return;
			}
			if (go.transform.parent != null) go.transform.parent.mChildren.Remove(go.transform);
			go.transform.mParent = null;
			destroyTree(go);
		}

		static void destroyTree(GameObject go)
		{
			go.mDestroyed = true;
			sObjects.Remove(go);
			foreach (Component c in go.mComponents)
			{
				c.mDestroyed = true;
				if (c is MonoBehaviour) sBehaviours.Remove((MonoBehaviour)c);
			}
			foreach (Transform child in go.transform.mChildren) destroyTree(child.gameObject);
		}

		/// <summary>
		/// Calls a message on a component, private methods too: the one-parameter method when the value fits its
		/// parameter, else the parameterless one. An exception is printed and the caller goes on.
		/// </summary>
		internal static bool Call(Component c, string name, object value)
		{
			MethodInfo plain = null, withValue = null;
			foreach (MethodInfo m in methods(c.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0 && plain == null) plain = m;
				else if (ps.Length == 1 && value != null && withValue == null && fits(ps[0].ParameterType, ref value)) withValue = m;
			}
			MethodInfo method = withValue ?? plain;
			if (method == null) return false;
			try
			{
				object result = method.Invoke(c, withValue != null ? new object[] { value } : null);
				if (result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			return true;
		}

		/// <summary>The methods of that name, the type's own first, then its bases'; looked up once a type.</summary>
		static List<MethodInfo> methods(Type type, string name)
		{
			(Type, string) key = (type, name);
			List<MethodInfo> found;
			if (sMethods.TryGetValue(key, out found)) return found;
			found = new List<MethodInfo>();
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name) found.Add(m);
			sMethods[key] = found;
			return found;
		}

		static bool fits(Type type, ref object value)
		{
			if (type.IsInstanceOfType(value)) return true;
			if (!type.IsPrimitive || !(value is IConvertible) || value is bool || type == typeof(bool)) return false;
			value = Convert.ChangeType(value, type);
			return true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps, frame = sFrameCount };
			if (step(r)) sRoutines.Add(r);
		}

		static bool ready(Routine r)
		{
			object current = r.steps.Current;
			if (current is WWW) return ((WWW)current).isDone;
			return !(current is WaitForSeconds) || Time.time >= r.until;
		}

		static bool step(Routine r)
		{
			try
			{
				if (!r.steps.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message);
				return false;
			}
			if (r.steps.Current is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)r.steps.Current).seconds;
			return true;
		}

		/// <summary>
		/// Copies the object with its children and components; fields that point into the copied tree point at
		/// the copies. The copy is named "(Clone)" and put at the root.
		/// </summary>
		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			bool building = sBuilding;
			sBuilding = true;
			GameObject copy = copyTree(original, null, map, sources);
			sBuilding = building;
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Component src in sources)
			{
				Component dst = (Component)map[src];
				if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
				for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(dst, remap(f.GetValue(src), map));
			}
			AwakePending();
			return copy;
		}

		static GameObject copyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(src.name);
			copy.tag = src.tag;
			copy.layer = src.layer;
			copy.SetActive(src.activeSelf);
			map[src] = copy;
			map[src.transform] = copy.transform;
			copy.transform.mParent = parent;
			if (parent != null) parent.mChildren.Add(copy.transform);
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localRotation = src.transform.localRotation;
			copy.transform.localScale = src.transform.localScale;
			foreach (Component c in src.mComponents)
				if (!(c is Transform))
				{
					map[c] = Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
					sources.Add(c);
				}
			foreach (Transform child in src.transform.mChildren) copyTree(child.gameObject, copy.transform, map, sources);
			return copy;
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null) && map.ContainsKey(o)) return map[o];
			if (value is Array)
			{
				Array copy = (Array)((Array)value).Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) copy.Add(remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
