// Stands in for the Unity engine: Transform, a hierarchy of poses (scale is kept but not applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set {
				var p = position;
				var r = rotation;
				if ((object)_parent != null)
					_parent.children.Remove (this);
				_parent = value;
				if ((object)value != null)
					value.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Transform root {
			get { return (object)_parent == null ? this : _parent.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Transform Find (string n)
		{
			// Only direct children are matched, by exact name, unlike Unity, whose Find also takes
			// a path such as a/b to reach deeper children.
			return children.Find (c => c.name == n);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}

		public Vector3 position {
			get { return (object)_parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = (object)_parent == null ? value : Quaternion.Inverse (_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation {
			get { return (object)_parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = (object)_parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation (value); }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation (Vector3.right, value); }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation (Vector3.up, value); }
		}

		public void LookAt (Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation (worldPosition - position, worldUp);
		}

		public void LookAt (Transform target)
		{
			LookAt (target.position, Vector3.up);
		}

		public void Rotate (Vector3 axis, float angle, Space relativeTo)
		{
			var q = Quaternion.AngleAxis (angle, axis);
			rotation = relativeTo == Space.World ? q * rotation : rotation * q;
		}
	}
}
