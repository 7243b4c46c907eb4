// Stand-in for UnityEngine's Transform (not Unity's code): the parent/child tree and local/world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_Position, m_Scale = Vector3.one;
		Quaternion m_Rotation = Quaternion.identity;

		public Vector3 localPosition { get { return m_Position; } set { m_Position = value; } }
		public Quaternion localRotation { get { return m_Rotation; } set { m_Rotation = value; } }
		public Vector3 localScale { get { return m_Scale; } set { m_Scale = value; } }
		public Vector3 localEulerAngles { get { return m_Rotation.eulerAngles; } set { m_Rotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_Position : m_Parent.TransformPoint(m_Position); }
			set { m_Position = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_Rotation : m_Parent.rotation * m_Rotation; }
			// Unity normalizes what it is given: the all-zero quaternion becomes the identity.
			set { if (value.x == 0f && value.y == 0f && value.z == 0f && value.w == 0f) value = Quaternion.identity; m_Rotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return (object)m_Parent == null ? m_Scale : Vector3.Scale(m_Parent.lossyScale, m_Scale); } }
		/// <summary>
		/// Setting forward here turns Vector3.forward onto the value by the shortest arc
		/// (Quaternion.FromToRotation). Unity uses Quaternion.LookRotation, which keeps world up,
		/// so the roll about the new forward can differ from Unity's.
		/// </summary>
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.FromToRotation(Vector3.forward, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Matrix4x4 localToWorldMatrix
		{
			get { var m = Matrix4x4.TRS(m_Position, m_Rotation, m_Scale); return (object)m_Parent == null ? m : m_Parent.localToWorldMatrix * m; }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_Position + m_Rotation * Vector3.Scale(m_Scale, position);
			return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(m_Rotation) * (((object)m_Parent == null ? position : m_Parent.InverseTransformPoint(position)) - m_Position);
			return Divide(p, m_Scale);
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		// Moves along this transform's own axes, as Unity's default Space.Self does.
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulerAngles) { m_Rotation = m_Rotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		// Keeps the world position, rotation and scale unless told otherwise, as setting Unity's parent does.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == m_Parent) return;
			for (Transform t = parent; (object)t != null; t = t.m_Parent) if (t == this) return;
			Vector3 p = position, s = lossyScale; Quaternion r = rotation;
			Attach(parent);
			if (worldPositionStays)
			{
				position = p; rotation = r;
				m_Scale = (object)parent == null ? s : Divide(s, parent.lossyScale);
			}
			Engine.RefreshTree(gameObject);
		}
		internal void Attach(Transform parent)
		{
			if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if ((object)parent != null) parent.m_Children.Add(this);
		}
		internal void CopyLocal(Transform from) { m_Position = from.m_Position; m_Rotation = from.m_Rotation; m_Scale = from.m_Scale; }

		public Transform root { get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		// A name or a path of names ("a/b/c") below this transform, inactive children included.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children) if (c.m_GameObject.name == part) { next = c; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}
}
