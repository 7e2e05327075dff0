// Stand-in for the Unity engine, which is not here: only what the project calls, with Unity's
// Awake, OnEnable, Start and OnDisable order. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class SerializeField : Attribute
	{
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	}

	public enum ScreenOrientation
	{
		Portrait,
		LandscapeLeft,
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
		public static ScreenOrientation orientation;
	}

	public class Object
	{
		/// <summary>
		/// Only deactivates and unparents at once, keeping the object; Unity's Destroy removes it,
		/// deferred to the end of the frame.
		/// </summary>
		public static void Destroy(GameObject gameObject)
		{
			gameObject.SetActive(false);
			gameObject.transform.SetParent(null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;
	}

	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class Camera : Behaviour
	{
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = position - transform.position;
			// Fixed 100 pixels per unit from screen centre, ignoring rotation and projection;
			// Unity projects through the camera.
			return new Vector3(Screen.width * 0.5f + p.x * 100f, Screen.height * 0.5f + p.y * 100f, p.z);
		}
	}

	public class GameObject : Object
	{
		public string name;
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		/// <summary>
		/// Calls no Awake or OnEnable, which Unity runs at once for a component added to an active
		/// object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(component => component is T);

		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray())
			{
				Send(component, methodName);
			}
		}

		private static void Send(Component component, string methodName)
		{
			component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(component, null);
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was == activeInHierarchy)
			{
				return;
			}
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			Collect(behaviours);
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.gameObject.activeInHierarchy == value)
				{
					if (value && !behaviour.awake)
					{
						behaviour.awake = true;
						Send(behaviour, "Awake");
					}
					Send(behaviour, value ? "OnEnable" : "OnDisable");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (value && !behaviour.started && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
		}

		private void Collect(List<MonoBehaviour> behaviours)
		{
			behaviours.AddRange(components.OfType<MonoBehaviour>());
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Collect(behaviours);
				}
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		public Transform parent { get; private set; }
		private readonly List<Transform> children = new List<Transform>();

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string name in path.Split('/'))
			{
				found = found?.children.Find(child => child.gameObject.name == name);
			}
			return found;
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class TextAsset
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>
		/// A missing file throws here; Unity's Resources.Load gives null.
		/// </summary>
		public static T Load<T>(string path) where T : TextAsset, new() => new T { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")) };
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
	}

	public static class Application
	{
		public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "Cultivate");
	}

	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(filename));
			// Writes an empty file; Unity saves a PNG of the rendered screen.
			File.WriteAllBytes(filename, new byte[0]);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
