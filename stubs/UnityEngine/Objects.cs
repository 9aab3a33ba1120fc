// Stand-in for Unity's engine: objects, game objects, components and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get => _name; set => _name = value; }

		static bool IsNull(Object obj) => obj is null || obj.destroyed;

		public static implicit operator bool(Object obj) => !IsNull(obj);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object obj ? this == obj : other is null && IsNull(this);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		/// <summary>
		/// Clones the whole hierarchy of the original, inactive until its fields are copied, keeps
		/// its local transform values under the new parent and returns the original's counterpart.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			// Only a GameObject or Component original is handled; Unity also clones a
			// ScriptableObject or other Object, which this cast rejects with an
			// InvalidCastException.
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = GameObject.Clone(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.SetParent(parent, false);
			foreach (var pair in map)
				if (pair.Key is Component)
					Serializer.CopyFields(pair.Key, pair.Value, map);
			copy.SetActive(source.activeSelf);
			return (T)map[original];
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj)
				Host.destroyQueue.Add(obj);
		}

		/// <summary>
		/// No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on each destroyed
		/// component; only OnDisable goes out, through Sleep.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
					Lifecycle.Deactivate(go);
				go.transform.parent?.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Component component)
			{
				Lifecycle.Sleep(component);
				component.gameObject.components.Remove(component);
				Host.components.Remove(component);
				component.destroyed = true;
			}
			else
				obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component component in go.components)
			{
				component.destroyed = true;
				Host.components.Remove(component);
			}
			foreach (Transform child in go.transform.children)
				MarkDestroyed(child.gameObject);
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		/// <summary>
		/// Only components are searched, so a GameObject type gives an empty array here, unlike
		/// Unity, which returns the active game objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
			=> Host.components.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToArray();

		/// <summary>
		/// Does nothing in this stub, while Unity keeps the target's root object alive across scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool _active = true;

		public int layer;
		public Transform transform { get; }
		public GameObject gameObject => this;

		/// <summary>
		/// A RectTransform among the component types replaces the Transform.
		/// </summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in components)
				if (!typeof(Transform).IsAssignableFrom(type))
					AddComponent(type);
		}

		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_active == value)
				return;
			bool was = activeInHierarchy;
			_active = value;
			ActiveChanged(was);
		}

		internal void ActiveChanged(bool was)
		{
			bool now = activeInHierarchy;
			if (now && !was)
				Lifecycle.Activate(this);
			else if (was && !now)
				Lifecycle.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>
		/// No [RequireComponent] or duplicate-component checks are made here, unlike Unity, which
		/// adds required components and refuses a second Transform.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component component = Attach(type);
			Serializer.FillNulls(component);
			if (activeInHierarchy)
				Lifecycle.Wake(component);
			return component;
		}

		Component Attach(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Host.components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (component is T found)
					return found;
			return default;
		}

		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform.GetType()) { layer = source.layer, _active = false };
			map[source] = copy;
			foreach (Component component in source.components)
				map[component] = component is Transform ? copy.transform : copy.Attach(component.GetType());
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = Clone(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
				childCopy._active = child.gameObject._active;
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal bool awoken;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();

		/// <summary>
		/// Inactive parents are searched too in this stub, while Unity skips inactive objects
		/// unless includeInactive is true.
		/// </summary>
		public T[] GetComponentsInParent<T>()
		{
			var found = new List<T>();
			for (Transform t = transform; t != null; t = t.parent)
				found.AddRange(t.gameObject.components.OfType<T>());
			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool _enabled = true;
		internal bool onEnableSent, started;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (value && awoken && gameObject.activeInHierarchy)
					Lifecycle.Wake(this);
				else if (!value && onEnableSent)
				{
					onEnableSent = false;
					Lifecycle.Send(this, "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled => !destroyed && _enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);

		public void StopAllCoroutines() => Coroutine.Stop(this);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		/// <summary>
		/// Names the instance after its type and sends only Awake, while Unity leaves the name
		/// empty and also sends OnEnable.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			var instance = (ScriptableObject)Activator.CreateInstance(type, true);
			instance.name = type.Name;
			Serializer.FillNulls(instance);
			Lifecycle.Send(instance, "Awake");
			return instance;
		}
	}

	/// <summary>
	/// Sends the engine's messages (Awake, OnEnable, OnDisable, Start, Update, LateUpdate), found
	/// by name on the class or its bases.
	/// </summary>
	internal static class Lifecycle
	{
		static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Send(object target, string message)
		{
			Type type = target.GetType();
			if (!Methods.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != null; t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				Methods[(type, message)] = method;
			}
			try
			{
				method?.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component component in go.components.ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				Wake(component);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && go.activeInHierarchy)
					Activate(child.gameObject);
		}

		internal static void Wake(Component component)
		{
			if (component.destroyed)
				return;
			if (!component.awoken)
			{
				component.awoken = true;
				Send(component, "Awake");
			}
			if (component is Behaviour behaviour && behaviour.enabled && !behaviour.onEnableSent && component.gameObject.activeInHierarchy)
			{
				behaviour.onEnableSent = true;
				Send(component, "OnEnable");
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component component in go.components.ToArray())
				Sleep(component);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Deactivate(child.gameObject);
		}

		internal static void Sleep(Component component)
		{
			if (component is Behaviour behaviour && behaviour.onEnableSent)
			{
				behaviour.onEnableSent = false;
				Send(component, "OnDisable");
			}
			if (component is MonoBehaviour mono)
				Coroutine.Stop(mono);
		}
	}
}
