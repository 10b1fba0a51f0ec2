// Stand-in for the part of Unity's UnityEngine that the scripts call (Unity is not rebuilt): plain objects,
// components and player state; Player.cs runs the frames, WWW.cs makes the requests.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// as in Unity, a destroyed object compares equal to null
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		internal Object Clone() => (Object)MemberwiseClone();

		public static void Destroy(Object obj)
		{
			// Destruction takes effect at once here, whereas Unity delays Object.Destroy until the
			// end of the current frame.
			if (obj is GameObject go)
			{
				go.transform.SetParent(null, false);
				go.Kill();
			}
			else if (!(obj is null)) obj.destroyed = true;
		}

		/// <summary>
		/// Only a GameObject is accepted here; Unity also takes a component and keeps its
		/// GameObject, but a component passed to this stub throws InvalidCastException.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

		// copies the object with its components and children; references inside the original point at their copies
		public static GameObject Instantiate(GameObject original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = original.Copy(copies);
			copy.transform.SetParent(null, false);
			foreach (Component c in copies.Values.OfType<Component>())
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && copies.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
			foreach (MonoBehaviour b in copies.Values.OfType<MonoBehaviour>().ToList()) b.Call("Awake");
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new RectTransform());
			Player.objects.Add(this);
		}

		/// <summary>
		/// Only the flag changes; Unity would also call OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		// like a scene load: null public lists, arrays and [Serializable] fields start empty, then Awake
		public T AddComponent<T>() where T : Component, new()
		{
			T component = Attach(new T());
			Fill(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		static object Fill(object o)
		{
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (f.GetValue(o) != null) continue;
				if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(o, Fill(Activator.CreateInstance(t)));
			}
			return o;
		}

		T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		internal GameObject Copy(Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(name) { activeSelf = activeSelf };
			copies[this] = copy;
			copy.components.Clear();
			foreach (Component c in components) copy.components.Add((Component)(copies[c] = c.Clone()));
			copy.transform = (Transform)copies[transform];
			copy.transform.children = new List<Transform>();
			foreach (Transform child in transform.children) child.gameObject.Copy(copies).transform.SetParent(copy.transform, false);
			return copy;
		}

		internal void Kill()
		{
			destroyed = true;
			Player.objects.Remove(this);
			components.ForEach(c => c.destroyed = true);
			transform.children.ForEach(child => child.gameObject.Kill());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform p, bool worldPositionStays)
		{
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta, offsetMin, offsetMax;
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(System.Collections.IEnumerator routine) => Player.Start(this, routine);

		internal void Call(string method)
		{
			try
			{
				GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		// reads a PNG's size from its header
		public bool LoadImage(byte[] data)
		{
			// Only PNG headers are read and no pixels are decoded; Unity's LoadImage also accepts
			// JPG data, which returns false here.
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		/// <summary>
		/// The pivot is dropped in this stub, while Unity keeps it on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() => $"({x}, {y})";
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum TextAnchor { LowerCenter }
	public enum TextureFormat { ATC_RGB4 }
	public enum KeyCode { Escape }
	public enum DeviceOrientation { Unknown, Portrait, LandscapeLeft, LandscapeRight }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
	}

	// the host sets the orientation and presses keys; a key is down for the next frame only
	public static class Input
	{
		public static DeviceOrientation deviceOrientation;
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static void PressKey(KeyCode key) => down.Add(key);
	}

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; }
		public static string openedURL { get; internal set; }
		public static bool quit { get; internal set; }
		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
			openedURL = url;
		}

		public static void Quit()
		{
			Debug.Log("Quit");
			quit = true;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		/// <summary>
		/// Values live in memory only and are gone when the process ends, unlike Unity's
		/// PlayerPrefs, which are saved to disk.
		/// </summary>
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out string value) ? value : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// how the host builds each scene; a scene with none is empty
		public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

		/// <summary>
		/// The new scene is built before this returns, whereas Unity finishes LoadScene on the next
		/// frame, and no OnDestroy is called on what is removed.
		/// </summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject o in Player.objects.ToList())
				if (o && o.transform.parent == null && !o.keep) Object.Destroy(o);
			Application.loadedLevelName = name;
			if (builders.TryGetValue(name, out Action build)) build();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}
