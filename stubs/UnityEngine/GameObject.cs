// Stand-in for UnityEngine's GameObject (not Unity's code): components, activation, tag/layer, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_Prefab, m_KeepOnLoad;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.s_Objects.Add(this);
			m_Transform = (Transform)AddComponent(typeof(Transform));
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// The setter takes any string in this stub, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept in this stub, unlike Unity, which logs an error and leaves the layer
		/// unchanged when the value is outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		// Prefabs (Host.MakePrefab) are never active in the hierarchy.
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && ((object)m_Transform.m_Parent == null ? !m_Prefab : m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) && m_Transform != null) return null;
			Component c;
			Component.s_Owner = this;
			try { c = (Component)Activator.CreateInstance(componentType, true); }
			finally { Component.s_Owner = null; }
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component { return m_Components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray(); }
		// Depth first over this object and its children; inactive objects only when asked.
		public T GetComponentInChildren<T>() where T : Component
		{
			var found = new List<T>(); Collect(this, false, true, found); return found.Count > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var found = new List<T>(); Collect(this, includeInactive, false, found); return found.ToArray();
		}
		static bool Collect<T>(GameObject go, bool includeInactive, bool first, List<T> found) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy) return false;
			foreach (Component c in go.m_Components)
				if (c is T t) { found.Add(t); if (first) return true; }
			foreach (Transform child in go.m_Transform.m_Children)
				if (Collect(child.gameObject, includeInactive, first, found)) return true;
			return false;
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}
}
