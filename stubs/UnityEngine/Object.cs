// Stand-in for the Unity engine (UnityEngine): objects, game objects and their components.
// The scene graph is not rebuilt: a GameObject keeps a name, a transform and the components added to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		/// <summary>
		/// In this stub only a GameObject is removed, at once; passing a component does nothing.
		/// Unity defers the destruction to the end of the frame and also removes a component that
		/// is passed to it.
		/// </summary>
		public static void Destroy(Object obj) { if (obj is GameObject go) GameObject.s_all.Remove(go); }
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject g in GameObject.s_all.ToArray()) found.AddRange(g.components<T>());
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
		public T GetComponent<T>() where T : Component { return gameObject != null ? gameObject.GetComponent<T>() : null; }
		// Unity のメッセージ (Start, Update, ...) を名前で呼ぶ
		public void SendMessage(string methodName, object value = null)
		{
			// In this stub the method is called only on this component, and a missing method is
			// silently skipped, unlike Unity, which calls every script on the game object and
			// reports an error when none has the method.
			var m = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Camera : Behaviour
	{
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		readonly List<Component> m_components = new List<Component>();
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this, name = name };
			s_all.Add(this);
		}
		public static GameObject Find(string name) { return s_all.Find(g => g.name == name); }
		internal IEnumerable<T> components<T>() where T : Component { if (transform is T tr) yield return tr; foreach (Component c in m_components) if (c is T t) yield return t; }
		public T GetComponent<T>() where T : Component
		{
			if (typeof(T) == typeof(Transform)) return transform as T;
			foreach (Component c in m_components) if (c is T t) return t;
			return null;
		}
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			m_components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
	}
}
