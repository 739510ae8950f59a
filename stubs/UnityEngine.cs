// Stand-in for the Unity engine: only the members that src/ calls, and PlayerLoop.RunFrame, through which
// the host (the example) and the tests run frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Time
	{
		public const float deltaTime = 0.02f; // Unity's fixed step
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Each component of the copy is a fresh instance of the original's type that gets Awake,
		/// so field values on the original are not carried over, unlike Unity, which copies
		/// serialized fields.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject copy = new GameObject(original.name);
			foreach (Component component in ((GameObject)original).components)
				copy.AddComponent(component.GetType());
			return copy;
		}

		/// <summary>
		/// The object leaves the live list and gets OnDestroy at once; Unity defers the destruction
		/// to the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject.live.Remove((GameObject)obj);
			((GameObject)obj).Send("OnDestroy");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			live.Add(this);
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			Send(component, "Awake");
			return component;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		internal void Send(string message)
		{
			foreach (Component component in components)
				Send(component, message);
		}

		static void Send(Component component, string message)
		{
			MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public static class Resources
	{
		// Reads Resources/<path>.prefab beside the binaries; each script it names is found by the guid in its .cs.meta there.
		public static Object Load(string path)
		{
			string folder = AppContext.BaseDirectory;
			GameObject prefab = new GameObject(path);
			GameObject.live.Remove(prefab); // an asset, not in the scene
			foreach (Match guid in Regex.Matches(File.ReadAllText(Path.Combine(folder, "Resources", path + ".prefab")), @"guid: \w+"))
			{
				string meta = Directory.GetFiles(folder, "*.cs.meta").First(file => File.ReadAllText(file).Contains(guid.Value));
				string script = Path.GetFileName(meta).Replace(".cs.meta", "");
				Type type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(script)).First(found => found != null);
				prefab.components.Add((Component)Activator.CreateInstance(type));
			}
			return prefab;
		}
	}

	public static class PlayerLoop
	{
		// One frame over the live objects: FixedUpdate, then Update.
		public static void RunFrame()
		{
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (GameObject gameObject in GameObject.live.ToArray())
					gameObject.Send(message);
		}
	}
}
