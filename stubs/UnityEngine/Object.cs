// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string mName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		// A destroyed object compares equal to null and is false in `if (obj)`.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a;
			bool bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.SceneObjects)
			{
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c) return c;
			}
			return null;
		}

		/// <summary>
		/// In this stub the body is empty, so nothing is marked to survive a scene load, whereas
		/// Unity keeps the target alive when another scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal bool activeSelfValue = true;
		readonly Transform mTransform;

		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.Attach(this);
			components.Add(mTransform);
			Engine.Enter(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get { return activeSelfValue && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (wasActive != activeInHierarchy) Engine.ActiveChanged(this, !wasActive);
		}

		/// <summary>
		/// This stub only matches a whole name, whereas Unity treats a '/' in the name as a path
		/// through the hierarchy. With two active objects of the same name, the first one in
		/// Engine.SceneObjects wins.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

		public Component AddComponent(string className) { return Engine.AddComponent(this, Engine.FindType(className)); }

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		// Itself first, then the children depth first, through active objects only.
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list) where T : Component
		{
			if (!go.activeSelfValue || go.destroyed) return;
			foreach (Component c in go.components)
				if (c is T t && !c.destroyed) list.Add(t);
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		// Calls the method of that name, public or not, on every behaviour of this object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (destroyed || !activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed && Engine.Call(c, methodName, value, true))
					received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		GameObject mGameObject;

		internal void Attach(GameObject go) { mGameObject = go; }

		public override string name { get { return mGameObject != null ? mGameObject.name : base.name; } set { if (mGameObject != null) mGameObject.name = value; } }
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return mGameObject.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		internal bool awoken;
		internal bool started;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (awoken && !destroyed && gameObject.activeInHierarchy && !gameObject.isPrefab)
					Engine.Call(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Engine.Invoke(this, methodName) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			// Unity's parent setter keeps the world position by changing localPosition. This stub
			// only relinks the child lists, so localPosition stays as it was and the world
			// position moves with the new parent. Example: a child at local (1, 0) under a parent
			// at (5, 0) moves to (1, 0) when detached.
			set
			{
				if (mParent == value) return;
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform root { get { return mParent == null ? this : mParent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string childName)
		{
			foreach (Transform t in children)
				if (t.name == childName) return t;
			return null;
		}

		// World position, with the parents' positions and scales (no rotation).
		public Vector3 position
		{
			get
			{
				if (mParent == null) return localPosition;
				Vector3 s = mParent.lossyScale;
				return mParent.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
			}
			set
			{
				if (mParent == null) { localPosition = value; return; }
				Vector3 s = mParent.lossyScale;
				Vector3 d = value - mParent.position;
				localPosition = new Vector3(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0, s.z != 0 ? d.z / s.z : 0);
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				if (mParent == null) return localScale;
				Vector3 s = mParent.lossyScale;
				return new Vector3(localScale.x * s.x, localScale.y * s.y, localScale.z * s.z);
			}
		}
	}
}
