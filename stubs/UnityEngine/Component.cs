// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour and ScriptableObject (not Unity's code).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal static GameObject s_Owner;   // the object AddComponent is building for
		internal GameObject m_GameObject;
		internal bool m_Held;                 // created while a scene build or a clone is under way

		/// <summary>
		/// A component made with new while no AddComponent runs gets no GameObject and no warning
		/// here; Unity warns when a MonoBehaviour is made with new.
		/// </summary>
		public Component() { m_GameObject = s_Owner; s_Owner = null; }

		public GameObject gameObject { get { Check(); return m_GameObject; } }
		public Transform transform { get { Check(); return m_GameObject.transform; } }
		void Check()
		{
			if (m_Destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}
		public override string name
		{
			get { return (object)m_GameObject == null ? base.name : m_GameObject.name; }
			set { if ((object)m_GameObject == null) base.name = value; else m_GameObject.name = value; }
		}
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		// Turning a script on or off sends OnEnable/OnDisable once it is awake on an active object.
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; Engine.Sync(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Live, m_Started;   // Awake sent; OnEnable sent (and no OnDisable since); Start sent

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMessage(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, Engine.Call(this, m, value) as IEnumerator, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.m_Method == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			o.name = "";
			Engine.SendMessageTo(o, "Awake", null);
			Engine.SendMessageTo(o, "OnEnable", null);
			return o;
		}
	}
}
