// Stand-in for UnityEngine.Object (not Unity's code): names, ids, null once destroyed, Instantiate, Destroy, find.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Ids come from one shared counter; a destroyed object tests false and equals null, and
	/// Instantiate, Destroy and the Find methods are passed on to Engine.
	/// </summary>
	public class Object
	{
		static int s_NextId;
		internal int m_InstanceId = ++s_NextId;
		internal bool m_Destroyed, m_Dying;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_InstanceId; }

		internal static bool Alive(Object o) { return (object)o != null && !o.m_Destroyed; }
		public static implicit operator bool(Object exists) { return Alive(exists); }
		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object x, Object y) { bool a = Alive(x), b = Alive(y); return a && b ? ReferenceEquals(x, y) : a == b; }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !Alive(this); }
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
		// Assets (materials, textures...) are copied field by field.
		internal Object CloneAsset() { var o = (Object)MemberwiseClone(); o.m_InstanceId = ++s_NextId; o.name = name + "(Clone)"; return o; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// This marks the root of a child object to be kept, whereas Unity keeps only root objects
		/// and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}
		public static Object FindObjectOfType(Type type) { var all = Engine.FindAll(type, true); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type, false); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
		public string componentMenu { get; private set; }
	}

	public class MissingReferenceException : Exception { public MissingReferenceException() { } public MissingReferenceException(string message) : base(message) { } }
}
