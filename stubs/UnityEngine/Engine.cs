// Stand-in for the Unity player loop, with the engine's static services that the game's scripts
// call (Time, Input, Screen, Application, PlayerPrefs, Debug, GUI, SystemInfo, Resources,
// iPhoneSettings). Engine itself is not a Unity type: it is what the start drives, one frame of
// 0.02 s at a time, and where the scene's objects, coroutines and invokes are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Name;
		internal double m_ResumeTime;
		internal float m_Rate;
		internal int m_ResumeFrame;
		internal WWW m_Wait;
	}

	public class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public static class Engine
	{
		public const float FrameTime = 0.02f;
		const double Epsilon = 1e-6;

		internal static List<GameObject> s_Objects = new List<GameObject>();
		static List<Object> s_DestroyQueue = new List<Object>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<Coroutine> s_Invokes = new List<Coroutine>();
		static Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();
		static string s_PendingLevel;
		static bool s_QuitRequested;
		internal static double s_Time, s_RealTime, s_FixedTime;
		internal static int s_Frame;

		/// <summary>Builders of the scenes, by the name that Application.LoadLevel takes.</summary>
		public static Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		/// <summary>This frame's GUI.Label texts.</summary>
		public static List<string> Labels = new List<string>();
		public static bool HasQuit { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return s_Objects.Where(go => !go.m_Destroyed); } }

		/// <summary>Forgets everything of the last run: a new run starts from here.</summary>
		public static void Reset()
		{
			s_Objects.Clear();
			s_DestroyQueue.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			Levels.Clear();
			Labels.Clear();
			s_PendingLevel = null;
			s_QuitRequested = HasQuit = false;
			s_Time = s_RealTime = s_FixedTime = 0;
			s_Frame = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Screen.width = 1024;
			Screen.height = 768;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Input.Clear();
			PlayerPrefs.s_Values = null;
			EtceteraAndroidManager.Reset();
		}

		/// <summary>Takes a built hierarchy out of the scene: it becomes a prefab to instantiate.</summary>
		public static void Prefab(GameObject root)
		{
			foreach (GameObject go in Hierarchy(root)) { s_Objects.Remove(go); }
		}

		public static void LoadLevel(string name)
		{
			foreach (GameObject go in s_Objects.ToList()) { DestroyNow(go); }
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			Action build;
			if (Levels.TryGetValue(name, out build)) {
				build();
			} else {
				Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			}
		}

		internal static void RequestLevel(string name) { s_PendingLevel = name; }
		internal static void RequestQuit() { s_QuitRequested = true; }

		/// <summary>Sends a message to every behaviour of the scene, as the player does for pause and quit.</summary>
		public static void SendToAll(string methodName, object value)
		{
			foreach (GameObject go in s_Objects.ToList()) {
				if (!go.m_Destroyed) { SendMessage(go, methodName, value, value != null, false); }
			}
		}

		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			HasQuit = true;
		}

		public static void Frame()
		{
			// While a download is under way, frames take their real time.
			if (WWW.Pending()) { System.Threading.Thread.Sleep(20); }
			s_Frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			s_Time += Time.deltaTime;
			s_RealTime += FrameTime;

			// No Awake is ever called, and OnEnable and Start wait for the next Frame; Unity calls
			// Awake and OnEnable at once when a behaviour is created, added or instantiated on an
			// active object.
			List<Behaviour> behaviours = Behaviours();
			foreach (Behaviour b in behaviours) {
				bool on = !b.m_Destroyed && b.gameObject.activeInHierarchy && b.enabled;
				if (on != b.m_Enabled) {
					b.m_Enabled = on;
					Call(b, on ? "OnEnable" : "OnDisable", null, false);
				}
			}
			foreach (Behaviour b in behaviours) {
				if (b.m_Enabled && !b.m_Started && !b.m_Destroyed) {
					b.m_Started = true;
					Call(b, "Start", null, false);
				}
			}
			// Only OnMouseDown is sent; Unity also sends OnMouseUp, OnMouseDrag, OnMouseEnter,
			// OnMouseOver and OnMouseExit.
			if (Input.GetMouseButtonDown(0) && Camera.main != null) {
				RaycastHit hit;
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity)) {
					SendMessage(hit.collider.gameObject, "OnMouseDown", null, false, false);
				}
			}
			while (s_FixedTime + FrameTime <= s_Time + Epsilon) {
				s_FixedTime += FrameTime;
				Time.deltaTime = FrameTime;
				CallAll("FixedUpdate");
				Physics.Step();
				Time.deltaTime = FrameTime * Time.timeScale;
			}
			CallAll("Update");
			RunCoroutines();
			CallAll("LateUpdate");
			Labels.Clear();
			CallAll("OnGUI");

			foreach (Object o in s_DestroyQueue.ToList()) { DestroyNow(o); }
			s_DestroyQueue.Clear();
			Input.EndFrame();
			if (s_QuitRequested) {
				s_QuitRequested = false;
				Quit();
			}
			if (s_PendingLevel != null && !HasQuit) {
				string level = s_PendingLevel;
				s_PendingLevel = null;
				LoadLevel(level);
			}
		}

		static List<Behaviour> Behaviours()
		{
			return s_Objects.ToList().SelectMany(go => go.m_Components.OfType<Behaviour>().ToList()).ToList();
		}

		static void CallAll(string methodName)
		{
			foreach (Behaviour b in Behaviours()) {
				if (b.m_Enabled && b.m_Started && !b.m_Destroyed && b.gameObject.activeInHierarchy) { Call(b, methodName, null, false); }
			}
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.m_Children.ToList()) {
				foreach (GameObject go in Hierarchy(child.gameObject)) { yield return go; }
			}
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo[] found;
			if (!s_Methods.TryGetValue(key, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != null; t = t.BaseType) {
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1));
				}
				s_Methods[key] = found = list.ToArray();
			}
			return found;
		}

		// Calls the method by name, any visibility, with or without the argument; a method that
		// returns IEnumerator is started as a coroutine. Returns false when there is no such method.
		internal static bool Call(Behaviour b, string name, object value, bool hasValue)
		{
			MethodInfo[] methods = Methods(b.GetType(), name);
			MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? methods.FirstOrDefault();
			if (m == null) {
				return false;
			}
			object[] args = new object[m.GetParameters().Length];
			if (args.Length == 1) {
				Type p = m.GetParameters()[0].ParameterType;
				args[0] = hasValue ? value : (p.IsValueType ? Activator.CreateInstance(p) : null);
			}
			try {
				IEnumerator routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null && b is MonoBehaviour) { StartCoroutine((MonoBehaviour)b, routine, name); }
			} catch (TargetInvocationException e) {
				LogException(e.InnerException);
			} catch (ArgumentException e) {
				LogException(e);
			}
			return true;
		}

		internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
		{
			bool received = false;
			foreach (Behaviour b in go.m_Components.OfType<MonoBehaviour>().ToList()) {
				if (!b.m_Destroyed) { received |= Call(b, name, value, hasValue); }
			}
			if (!received && requireReceiver) { Debug.Log("SendMessage " + name + " has no receiver!"); }
			return received;
		}

		internal static void LogException(Exception e)
		{
			string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Debug.Log(e.GetType().Name + ": " + e.Message + (where.Length > 0 ? "\n  " + where : ""));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo m = Methods(owner.GetType(), methodName).FirstOrDefault(x => x.ReturnType == typeof(IEnumerator));
			if (m == null) {
				Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { hasValue ? value : null } : new object[0];
			return StartCoroutine(owner, (IEnumerator)m.Invoke(owner, args), methodName);
		}

		// The first part runs at once, up to its first yield.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name };
			if (Step(c)) { s_Coroutines.Add(c); }
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			s_Coroutines.RemoveAll(c => c.m_Owner == owner && c.m_Name == name);
		}

		internal static void InvokeRepeating(MonoBehaviour owner, string name, float time, float repeatRate)
		{
			s_Invokes.Add(new Coroutine { m_Owner = owner, m_Name = name, m_ResumeTime = s_Time + time, m_Rate = repeatRate });
		}

		static bool Step(Coroutine c)
		{
			try {
				if (!c.m_Routine.MoveNext()) {
					return false;
				}
			} catch (Exception e) {
				LogException(e);
				return false;
			}
			object y = c.m_Routine.Current;
			// Any other yielded value, such as a Coroutine, resumes in the next frame here, while
			// Unity waits until a yielded Coroutine has finished.
			c.m_Wait = y as WWW;
			c.m_ResumeFrame = s_Frame + 1;
			c.m_ResumeTime = y is WaitForSeconds ? s_Time + ((WaitForSeconds)y).m_Seconds : 0;
			return true;
		}

		static bool Alive(MonoBehaviour owner) { return !owner.m_Destroyed && owner.gameObject.activeInHierarchy; }

		static void RunCoroutines()
		{
			s_Coroutines.RemoveAll(c => !Alive(c.m_Owner));
			foreach (Coroutine c in s_Coroutines.ToList()) {
				bool due = c.m_ResumeFrame <= s_Frame && s_Time + Epsilon >= c.m_ResumeTime && (c.m_Wait == null || c.m_Wait.isDone);
				if (due && s_Coroutines.Contains(c) && Alive(c.m_Owner) && !Step(c)) { s_Coroutines.Remove(c); }
			}
			s_Invokes.RemoveAll(i => i.m_Owner.m_Destroyed);
			foreach (Coroutine i in s_Invokes.ToList()) {
				if (s_Time + Epsilon >= i.m_ResumeTime && Alive(i.m_Owner)) {
					i.m_ResumeTime += i.m_Rate;
					// A name that matches no method is skipped silently every period; Unity logs
					// that the invoked method couldn't be called.
					Call(i.m_Owner, i.m_Name, null, false);
				}
			}
		}

		internal static void Destroy(Object o)
		{
			if (o != null && !s_DestroyQueue.Contains(o)) { s_DestroyQueue.Add(o); }
		}

		static void DestroyNow(Object o)
		{
			if (o == null) {
				return;
			}
			// A destroyed component gets neither OnDisable nor OnDestroy, and a Transform is
			// removed like any other component; Unity calls both messages and refuses to destroy a
			// Transform.
			Component c = o as Component;
			if (c != null) {
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
				return;
			}
			GameObject root = (GameObject)o;
			foreach (GameObject go in Hierarchy(root).ToList()) {
				// Only OnDisable is sent; Unity then also calls OnDestroy on each behaviour of the
				// destroyed objects.
				foreach (Behaviour b in go.m_Components.OfType<Behaviour>()) {
					if (b.m_Enabled) {
						b.m_Enabled = false;
						Call(b, "OnDisable", null, false);
					}
				}
				foreach (Component comp in go.m_Components) { comp.m_Destroyed = true; }
				go.m_Destroyed = true;
				s_Objects.Remove(go);
			}
			root.transform.parent = null;
		}

		// Copies the whole hierarchy: components are constructed, public fields copied, and
		// references inside the copied hierarchy point at the copies.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map.ToList()) {
				if (!(pair.Key is Component)) {
					continue;
				}
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
					// Only public fields are copied, and a reference that is not an engine object,
					// array or generic list, such as a dictionary or plain class instance, is
					// shared by original and copy; Unity also copies fields marked SerializeField
					// and deep-copies serializable classes.
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) { f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map)); }
				}
			}
			return original is GameObject ? copy : map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.m_LocalPosition = source.transform.m_LocalPosition;
			go.transform.m_LocalRotation = source.transform.m_LocalRotation;
			go.transform.m_LocalScale = source.transform.m_LocalScale;
			foreach (Component c in source.m_Components) {
				if (!(c is Transform)) { map[c] = go.AddComponent(c.GetType()); }
			}
			foreach (Transform child in source.transform.m_Children) { Copy(child.gameObject, go.transform, map); }
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!(o is null)) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null) {
				Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) { a.SetValue(Remap(array.GetValue(i), map), i); }
				return a;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) { list.Add(Remap(item, map)); }
				return list;
			}
			return value;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)Engine.s_Time; } }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static Vector3 mousePosition { get; private set; }
		static bool s_Held, s_Down, s_Up;
		static KeyCode s_Key;

		/// <summary>
		/// Only button 0 ever reports; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		/// <summary>
		/// One key per frame: a second SetKeyDown before the Frame replaces the first, while Unity
		/// reports every key that went down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return key == s_Key; }

		/// <summary>The start's mouse: where it is and whether the button is held in the next frame.</summary>
		public static void SetMouse(Vector3 position, bool held)
		{
			mousePosition = position;
			s_Down = held && !s_Held;
			s_Up = !held && s_Held;
			s_Held = held;
		}

		/// <summary>The start's keyboard: the key goes down in the next frame.</summary>
		public static void SetKeyDown(KeyCode key) { s_Key = key; }

		internal static void EndFrame()
		{
			s_Down = s_Up = false;
			s_Key = KeyCode.None;
		}

		internal static void Clear()
		{
			EndFrame();
			s_Held = false;
			mousePosition = Vector3.zero;
		}
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight }

	public static class Screen
	{
		/// <summary>
		/// These can be set here; in Unity width and height are read-only and give the real screen
		/// size.
		/// </summary>
		public static int width { get; set; }
		public static int height { get; set; }
		public static ScreenOrientation orientation { get; set; }
	}

	public static class Application
	{
		// A setting: PERSISTENT_DATA_PATH, else a folder in the home directory.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) { path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data"); }
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void Quit() { Engine.RequestQuit(); }
		// The device's browser is not here: the address is printed.
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> s_Values;
		static string s_Path;

		// Kept in a file in persistentDataPath, written on every change; each value carries its type.
		static Dictionary<string, string> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (s_Values == null || path != s_Path) {
					s_Path = path;
					s_Values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return s_Values;
			}
		}

		static void Save() { File.WriteAllText(s_Path, JsonSerializer.Serialize(s_Values)); }

		static string Get(string key, string type)
		{
			string value;
			return Values.TryGetValue(key, out value) && value.StartsWith(type) ? value.Substring(type.Length) : null;
		}

		static void Set(string key, string type, string value)
		{
			Values[key] = type + value;
			Save();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) { Save(); }
		}

		public static int GetInt(string key) { string v = Get(key, "i:"); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { string v = Get(key, "f:"); return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return Get(key, "s:") ?? ""; }
		public static void SetInt(string key, int value) { Set(key, "i:", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f:", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:", value); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class GUIStyle
	{
	}

	/// <summary>
	/// Label ignores its position and style and draws nothing; Unity draws the text in the
	/// rectangle.
	/// </summary>
	public static class GUI
	{
		// Kept for the start's screen printout.
		public static void Label(Rect position, string text, GUIStyle style) { Engine.Labels.Add(text); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This gives the operating system's description, not a device model as Unity does.
		/// </summary>
		public static string deviceModel { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}

	public static class Resources
	{
		/// <summary>
		/// Only a garbage collection runs and nothing is returned; Unity unloads unused assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { GC.Collect(); }
	}

	public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaWiFiNetwork }

	public static class iPhoneSettings
	{
		/// <summary>Follows the start's --offline option.</summary>
		public static iPhoneNetworkReachability internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The required type is ignored, so AddComponent adds nothing with it; Unity adds the
		/// required component along with the script.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
