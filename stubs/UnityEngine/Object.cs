// Stand-in for the game engine's object model: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		private string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		internal virtual bool IsDestroyed
		{
			get { return destroyed; }
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.IsDestroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Deep-copies a game object with its children and components; fields that referred into the
		/// original hierarchy refer to the copy's counterparts.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			// Only a game object can be copied here, where Unity also accepts a component, copies
			// its game object and returns the copied component.
			GameObject source = (GameObject)original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copies = new List<KeyValuePair<GameObject, bool>>();
			GameObject copy = CopyTree(source, null, map, copies);
			foreach (Object o in map.Values)
			{
				if (o is Component && !(o is Transform))
				{
					Remap((Component)o, map);
				}
			}
			// children first, as SetActiveRecursively does
			for (int i = copies.Count - 1; i >= 0; i--)
			{
				copies[i].Key.active = copies[i].Value;
			}
			return copy;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, bool>> copies)
		{
			// The copy keeps the source's name, where Unity appends "(Clone)".
			GameObject copy = new GameObject(source.name);
			copy.activeSelf = false;
			copy.tag = source.tag;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.parent = parent;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copies.Add(new KeyValuePair<GameObject, bool>(copy, source.isPrefab || source.activeSelf));
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component cc = (Component)c.MemberwiseClone();
				cc.id = ++nextId;
				cc.Cloned();
				copy.components.Add(cc);
				map[c] = cc;
			}
			for (int i = 0; i < source.transform.childCount; i++)
			{
				CopyTree(source.transform.GetChild(i).gameObject, copy.transform, map, copies);
			}
			return copy;
		}

		private static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Object value = f.GetValue(c) as Object;
					if (!ReferenceEquals(value, null) && map.ContainsKey(value))
					{
						f.SetValue(c, map[value]);
					}
				}
			}
		}

		/// <summary>
		/// Takes effect at once and sends no OnDisable or OnDestroy, where Unity destroys at the
		/// end of the frame and sends both.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject)
			{
				((GameObject)obj).DestroyTree();
			}
			else if (!ReferenceEquals(obj, null))
			{
				obj.destroyed = true;
				Engine.StopCoroutines(obj);
				if (obj is Component)
				{
					((Component)obj).gameObject.components.Remove((Component)obj);
				}
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
			go.Walk(g => g.kept = true);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isPrefab;
		internal bool kept;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Scene.Add(this);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Scene)
			{
				// Checks only the object's own flag, where Unity also skips an object under an
				// inactive parent.
				if (go.activeSelf && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		internal bool InScene
		{
			get { return !destroyed && !isPrefab; }
		}

		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (destroyed || value == activeSelf)
				{
					return;
				}
				activeSelf = value;
				if (!InScene)
				{
					return;
				}
				if (value)
				{
					Wake();
				}
				else
				{
					Engine.StopCoroutines(this);
					foreach (Component c in components.ToArray())
					{
						if (c.awoken && c.IsOn)
						{
							Engine.Send(c, "OnDisable");
						}
					}
				}
			}
		}

		/// <summary>Awake (the first time) and OnEnable to each component.</summary>
		internal void Wake()
		{
			foreach (Component c in components.ToArray())
			{
				c.Wake();
			}
		}

		public void SetActiveRecursively(bool state)
		{
			for (int i = transform.childCount - 1; i >= 0; i--)
			{
				transform.GetChild(i).gameObject.SetActiveRecursively(state);
			}
			active = state;
		}

		internal void Walk(Action<GameObject> action)
		{
			action(this);
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.Walk(action);
			}
		}

		internal void DestroyTree()
		{
			if (destroyed)
			{
				return;
			}
			transform.parent = null;
			Walk(g =>
			{
				g.destroyed = true;
				Engine.Scene.Remove(g);
				Engine.StopCoroutines(g);
			});
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			if (InScene && activeSelf && !Engine.Loading)
			{
				c.Wake();
			}
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;
		internal bool started;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool IsDestroyed
		{
			get { return destroyed || gameObject.destroyed; }
		}

		/// <summary>Whether this component takes messages (behaviours only while enabled).</summary>
		internal bool IsOn
		{
			get { return !(this is Behaviour) || ((Behaviour)this).enabled; }
		}

		internal bool Live
		{
			get { return awoken && IsOn && !IsDestroyed && gameObject.activeSelf && gameObject.InScene; }
		}

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.Send(this, "Awake");
			}
			if (IsOn && gameObject.activeSelf && !IsDestroyed)
			{
				Engine.Send(this, "OnEnable");
			}
		}

		/// <summary>Called on the copy that Instantiate makes.</summary>
		internal virtual void Cloned()
		{
			awoken = false;
			started = false;
		}

		public Transform transform { get { return gameObject.transform; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled)
				{
					return;
				}
				isEnabled = value;
				if (awoken && gameObject.activeSelf && gameObject.InScene)
				{
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}
	}

	public class Transform : Component
	{
		private readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		// Transforms are kept in world space only, so local and world angles are one.
		public Vector3 localEulerAngles
		{
			get { return eulerAngles; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			// Only records the link: later moves or turns of the parent do not carry this
			// transform along, as they do in Unity.
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			return children.Find(c => c.name == name);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
	}
}
