// Stands in for the Unity engine: the object model (Object, GameObject, Component, MonoBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { None = 0 }

	public class Object
	{
		public string name;
		public HideFlags hideFlags;
		internal bool destroyed;

		static bool Alive (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static implicit operator bool (Object o)
		{
			return Alive (o);
		}

		public static bool operator == (Object a, Object b)
		{
			if (!Alive (a) || !Alive (b))
				return !Alive (a) && !Alive (b);
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object o)
		{
			return o is Object other ? this == other : o == null && !Alive (this);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name;
		}

		internal Object Clone ()
		{
			return (Object)MemberwiseClone ();
		}

		internal virtual void OnCopied ()
		{
		}

		/// <summary>
		/// The original is cast to GameObject, so passing a component throws InvalidCastException
		/// in this stub, unlike Unity, which copies the component's whole GameObject and returns
		/// the matching component of the copy.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)(Object)Engine.Instantiate ((GameObject)(Object)original);
		}

		public static void Destroy (Object obj, float t = 0)
		{
			Engine.destroyQueue.Add (new KeyValuePair<Object, float> (obj, Time.time + t));
		}

		public static T[] FindObjectsOfType<T> ()
		{
			return Engine.Components<T> (false).ToArray ();
		}

		public static T FindObjectOfType<T> ()
		{
			return Engine.Components<T> (false).FirstOrDefault ();
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		public int layer;

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform ();
			Attach (transform);
			Engine.objects.Add (this);
		}

		internal void Attach (Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add (c);
		}

		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance (type);
			Attach (c);
			if (activeInHierarchy && !Engine.loading)
				Engine.Wake (c as MonoBehaviour);
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public T GetComponent<T> ()
		{
			return components.Where (c => !c.destroyed).OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> ()
		{
			return transform.GetComponentInChildren<T> ();
		}

		public void SetActive (bool value)
		{
			if (activeSelf == value || destroyed)
				return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy && !Engine.loading)
				Engine.Activate (this, value);
		}

		public void SendMessage (string method)
		{
			foreach (var b in components.OfType<MonoBehaviour> ().ToArray ())
				if (!b.destroyed)
					Engine.Send (b, method);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal IEnumerable<GameObject> Subtree ()
		{
			yield return gameObject;
			foreach (Transform child in transform)
				foreach (var g in child.Subtree ())
					yield return g;
		}

		/// <summary>
		/// Inactive objects in the subtree are searched in this stub, unlike Unity, whose
		/// GetComponentInChildren skips them unless includeInactive is true;
		/// GetComponentsInChildren below does skip them.
		/// </summary>
		public T GetComponentInChildren<T> ()
		{
			return Subtree ().Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			return Subtree ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.Where (c => !c.destroyed).OfType<T> ()).ToArray ();
		}

		public T GetComponentInParent<T> ()
		{
			var found = default(T);
			for (var t = transform; t != null && found == null; t = t.parent)
				found = t.GetComponent<T> ();
			return found;
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = this };
			c.Step ();
			return c;
		}
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent adds no required component in this stub, unlike
		/// Unity, which adds it.
		/// </summary>
		public RequireComponent (Type type)
		{
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max)
		{
		}
	}

	public class ContextMenu : Attribute
	{
		public ContextMenu (string itemName)
		{
		}
	}
}
