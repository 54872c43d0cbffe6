// Stand-in for the Unity engine (UnityEngine): only what the game's scripts call; no rendering, no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name {get; set;}
	}
	
	public class Component : Object
	{
		public GameObject gameObject {get; internal set;}
		public override string name {get {return gameObject.name;} set {gameObject.name = value;}}
		public Transform transform {get {return gameObject.transform;}}
		public Rigidbody rigidbody {get {return gameObject.rigidbody;}}
		public GUITexture guiTexture {get {return gameObject.guiTexture;}}
		public GUIText guiText {get {return gameObject.guiText;}}
		public Renderer renderer {get {return gameObject.renderer;}}
		public Component GetComponent(Type type) {return gameObject.GetComponent(type);}
		public T GetComponent<T>() where T : Component {return gameObject.GetComponent<T>();}
	}
	
	public class Behaviour : Component
	{
		public bool enabled {get; set;} = true;
	}
	
	public class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		bool Active = true;
		
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Host.Scene.Add(this);
		}
		
		public Transform transform {get; private set;}
		public bool active {get {return Active;} set {Active = value;}}
		public bool activeSelf {get {return Active;}}
		public bool activeInHierarchy {get {return Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);}}
		public void SetActive(bool value) {Active = value;}
		
		public Component GetComponent(Type type) {return Components.Find(type.IsInstanceOfType);}
		public T GetComponent<T>() where T : Component {return (T)GetComponent(typeof(T));}
		public Component AddComponent(string className)
		{
			Type type = typeof(GameObject).Assembly.GetType("UnityEngine." + className);
			foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {type = type ?? a.GetType(className);}
			return AddComponent(type);
		}
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			Components.Add(c);
			// Awake runs at once here only after Host.Build, and it runs even on an inactive
			// object. Unity wakes a component added to an active object immediately, and one on an
			// inactive object only when that object is activated.
			if(Host.Built && c is MonoBehaviour b) {Host.Awake(b);}
			return c;
		}
		public T AddComponent<T>() where T : Component {return (T)AddComponent(typeof(T));}
		
		public Rigidbody rigidbody {get {return GetComponent<Rigidbody>();}}
		public GUITexture guiTexture {get {return GetComponent<GUITexture>();}}
		public GUIText guiText {get {return GetComponent<GUIText>();}}
		public Renderer renderer {get {return GetComponent<Renderer>();}}
		
		public void SendMessage(string methodName) {Send(methodName, new object[0]);}
		public void SendMessage(string methodName, object value) {Send(methodName, new[] {value});}
		/// <summary>
		/// Behaviours lacking the method are skipped silently, whereas Unity's SendMessage by
		/// default logs an error when no component receives the message.
		/// </summary>
		void Send(string methodName, object[] args) {foreach(MonoBehaviour b in Components.OfType<MonoBehaviour>().ToArray()) {Host.Run(b, methodName, args);}}
		
		/// <summary>
		/// Matches the plain name only; Unity reads a name containing a slash as a path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) {return Host.Scene.Find(o => o.name == name && o.activeInHierarchy);}
	}
	
	public class Transform : Component, IEnumerable
	{
		Transform Parent;
		readonly List<Transform> Children = new List<Transform>();
		
		public Vector3 localPosition {get; set;}
		public Quaternion localRotation {get; set;} = Quaternion.identity;
		public Vector3 localScale {get; set;} = Vector3.one;
		/// <summary>
		/// Keeps the local position, rotation and scale, so the world pose moves with the new
		/// parent; Unity's parent setter keeps the world pose instead.
		/// </summary>
		public Transform parent
		{
			get {return Parent;}
			set
			{
				if(Parent != null) {Parent.Children.Remove(this);}
				Parent = value;
				if(value != null) {value.Children.Add(this);}
			}
		}
		public Vector3 position
		{
			// Ignores the parents' localScale, which Unity applies to child positions.
			get {return Parent == null ? localPosition : Parent.position + Parent.rotation * localPosition;}
			set {localPosition = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * (value - Parent.position);}
		}
		public Quaternion rotation
		{
			get {return Parent == null ? localRotation : Parent.rotation * localRotation;}
			set {localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value;}
		}
		public Vector3 eulerAngles {get {return rotation.eulerAngles;} set {rotation = Quaternion.Euler(value);}}
		public Vector3 localEulerAngles {get {return localRotation.eulerAngles;} set {localRotation = Quaternion.Euler(value);}}
		public int childCount {get {return Children.Count;}}
		public Transform GetChild(int index) {return Children[index];}
		public IEnumerator GetEnumerator() {return Children.ToArray().GetEnumerator();}
		public void LookAt(Vector3 worldPosition) {rotation = Quaternion.LookRotation(worldPosition - position);}
		public void Rotate(Vector3 eulers) {localRotation = localRotation * Quaternion.Euler(eulers);}
	}
	
	// Components that only hold values.
	public class Rigidbody : Component
	{
		public Vector3 velocity {get; set;}
		public Vector3 angularVelocity {get; set;}
		public bool useGravity {get; set;} = true;
		public bool isKinematic {get; set;}
		public float drag {get; set;}
	}
	
	public class ConstantForce : Behaviour
	{
		/// <summary>
		/// Never applied: Host.Frame doesn't read it, while Unity adds this force to the Rigidbody
		/// each physics step.
		/// </summary>
		public Vector3 force {get; set;}
	}
	
	public class Renderer : Component
	{
		public bool enabled {get; set;} = true;
		public Material material {get; set;}
	}
	
	public class TrailRenderer : Renderer
	{
		public float time {get; set;}
	}
	
	public class ParticleEmitter : Component
	{
		public bool useWorldSpace {get; set;}
		/// <summary>
		/// Emits nothing, unlike Unity's emitter, which spawns particles.
		/// </summary>
		public void Emit() {}
	}
	
	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation {get; set;} = {Color.white, Color.white, Color.white, Color.white, Color.white};
	}
	
	public class Cloth : Component {}
	
	public class AudioClip : Object {}
	
	public class AudioSource : Behaviour
	{
		public AudioClip clip {get; set;}
		public float volume {get; set;} = 1;
		public bool isPlaying {get; private set;}
		/// <summary>
		/// isPlaying stays true until Stop; Unity clears it once the clip finishes playing.
		/// </summary>
		public void Play() {isPlaying = true;}
		public void Stop() {isPlaying = false;}
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) {}
	}
	
	// GUI.
	public class GUIElement : Behaviour {}
	
	public class GUITexture : GUIElement
	{
		public Rect pixelInset {get; set;}
		public Color color {get; set;} = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture {get; set;}
		/// <summary>
		/// Tests the point against pixelInset alone; Unity also adds the transform's position, in
		/// screen fractions, to find the element's rect.
		/// </summary>
		public bool HitTest(Vector3 screenPosition) {return pixelInset.Contains(screenPosition);}
	}
	
	public class GUIText : GUIElement
	{
		Material Own;
		public string text {get; set;} = "";
		public Material material {get {return Own ??= new Material();} set {Own = value;}}
	}
	
	public class TextMesh : Component
	{
		public string text {get; set;} = "";
	}
	
	public class Material : Object
	{
		public Color color {get; set;} = Color.white;
		public Texture mainTexture {get; set;}
	}
	
	public class Texture : Object {}
	
	public class Texture2D : Texture {}
	
	public static class Resources
	{
		/// <summary>
		/// Any path gives a new Texture2D named by that path; Unity returns the asset found at the
		/// path, or null when there is none.
		/// </summary>
		public static Object Load(string path) {return new Texture2D {name = path};}
	}
	
	// Behaviours and coroutines.
	public class MonoBehaviour : Behaviour
	{
		internal bool Awoken, Started;
		
		public Coroutine StartCoroutine(IEnumerator routine) {return Host.Start(this, routine, null);}
		/// <summary>
		/// A missing method gives null with no message; Unity logs an error that the coroutine
		/// couldn't be started.
		/// </summary>
		public Coroutine StartCoroutine(string methodName) {return Host.Start(this, (IEnumerator)Host.Call(this, methodName, new object[0]), methodName);}
		public Coroutine StartCoroutine(string methodName, object value) {return Host.Start(this, (IEnumerator)Host.Call(this, methodName, new[] {value}), methodName);}
		public void StopCoroutine(string methodName) {foreach(Coroutine c in Host.Routines) {if(c.Owner == this && c.Name == methodName) {c.Done = true;}}}
		public void StopAllCoroutines() {foreach(Coroutine c in Host.Routines) {if(c.Owner == this) {c.Done = true;}}}
	}
	
	public class YieldInstruction {}
	
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) {Seconds = seconds;}
	}
	
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal string Name;
		internal bool Done;
		Coroutine Awaited;
		double ResumeAt;
		int SteppedFrame;
		
		internal Coroutine() {}
		internal bool Due {get {return !Done && SteppedFrame < Time.frameCount && (Awaited == null || Awaited.Done) && Time.Now >= ResumeAt - 1e-6;}}
		
		// Runs to the next yield and notes what it waits for.
		internal void Step()
		{
			SteppedFrame = Time.frameCount;
			Awaited = null;
			ResumeAt = 0;
			bool more = false;
			try {more = Routine.MoveNext();}
			finally {if(!more) {Done = true;}}
			if(Done) {return;}
			object current = Routine.Current;
			if(current is WaitForSeconds w) {ResumeAt = Time.Now + w.Seconds;}
			else if(current is IEnumerator e) {Awaited = Owner.StartCoroutine(e);}
			else if(current is Coroutine c) {Awaited = c;}
		}
	}
	
	// The host's side: builds the scene and runs frames (not Unity's API).
	public static class Host
	{
		internal static readonly List<GameObject> Scene = new List<GameObject>();
		internal static readonly List<Coroutine> Routines = new List<Coroutine>();
		internal static bool Built;
		static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();
		
		public static readonly List<Touch> Touches = new List<Touch>();
		public static IReadOnlyList<GameObject> Objects {get {return Scene;}}
		
		public static void Build()
		{
			Built = true;
			foreach(MonoBehaviour b in Behaviours()) {Awake(b);}
		}
		
		public static void Frame()
		{
			Time.Now += Time.deltaTime;
			Time.frameCount++;
			
			// Start (once, for all) then Update, as Unity does.
			List<MonoBehaviour> live = Behaviours().FindAll(Live);
			foreach(MonoBehaviour b in live) {if(!b.Started && Live(b)) {b.Started = true; Run(b, "Start", new object[0]);}}
			foreach(MonoBehaviour b in live) {if(Live(b)) {Run(b, "Update", new object[0]);}}
			
			// Coroutines step even when their owner is disabled or inactive; Unity stops a
			// behaviour's coroutines when its game object is deactivated.
			for(int i = 0; i < Routines.Count; i++) {if(Routines[i].Due) {Routines[i].Step();}}
			Routines.RemoveAll(c => c.Done);
			
			float dt = Time.deltaTime;
			foreach(GameObject o in Scene.ToArray())
			{
				// Bodies move by gravity, drag and velocity only, with no collisions, mass or
				// constant force, unlike Unity's physics.
				Rigidbody r = o.rigidbody;
				if(r == null || r.isKinematic || !o.activeInHierarchy) {continue;}
				if(r.useGravity) {r.velocity += Physics.gravity * dt;}
				r.velocity *= Math.Max(0, 1 - r.drag * dt);
				o.transform.position += r.velocity * dt;
				if(r.angularVelocity != Vector3.zero) {o.transform.rotation = Quaternion.Euler(r.angularVelocity * (dt * Mathf.Rad2Deg)) * o.transform.rotation;}
			}
		}
		
		public static void Run(float seconds) {for(int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--) {Frame();}}
		
		public static void Clear()
		{
			Scene.Clear();
			Routines.Clear();
			Touches.Clear();
			Time.Now = 0;
			Time.frameCount = 0;
			Built = false;
		}
		
		static List<MonoBehaviour> Behaviours() {return Scene.SelectMany(o => o.Components.OfType<MonoBehaviour>()).ToList();}
		static bool Live(MonoBehaviour b) {return b.enabled && b.gameObject.activeInHierarchy;}
		internal static void Awake(MonoBehaviour b) {if(!b.Awoken) {b.Awoken = true; Run(b, "Awake", new object[0]);}}
		
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if(routine == null) {return null;}
			Coroutine c = new Coroutine {Owner = owner, Routine = routine, Name = name};
			Routines.Add(c);
			c.Step();
			return c;
		}
		
		// Calls a method by name (public or not); a returned IEnumerator runs as a coroutine.
		internal static void Run(MonoBehaviour b, string name, object[] args) {if(Call(b, name, args) is IEnumerator e) {b.StartCoroutine(e);}}
		
		internal static object Call(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo m = Method(b.GetType(), name, args.Length);
			if(m == null && args.Length == 1) {m = Method(b.GetType(), name, 0); args = new object[0];}
			return m == null ? null : m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
		
		static MethodInfo Method(Type type, string name, int count)
		{
			if(Methods.TryGetValue((type, name, count), out MethodInfo m)) {return m;}
			for(Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == name && i.GetParameters().Length == count);
			}
			return Methods[(type, name, count)] = m;
		}
	}
	
	// Engine services.
	public static class Time
	{
		internal static double Now;
		public static float time {get {return (float)Now;}}
		/// <summary>
		/// Every frame lasts exactly 1/60 second, so Time.time advances in fixed steps; in Unity,
		/// deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime {get {return 1 / 60f;}}
		public static int frameCount {get; internal set;}
	}
	
	public enum TouchPhase {Began, Moved, Stationary, Ended, Canceled}
	
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}
	
	public static class Input
	{
		public static int touchCount {get {return Host.Touches.Count;}}
		public static Touch GetTouch(int index) {return Host.Touches[index];}
		/// <summary>
		/// No key is ever down; Unity reports the keyboard.
		/// </summary>
		public static bool GetKeyDown(string name) {return false;}
	}
	
	public enum RuntimePlatform {OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer}
	
	public static class Application
	{
		/// <summary>
		/// Fixed values: the platform always reads LinuxPlayer and isEditor always reads false,
		/// whatever machine runs the code.
		/// </summary>
		public static RuntimePlatform platform {get {return RuntimePlatform.LinuxPlayer;}}
		public static bool isEditor {get {return false;}}
		/// <summary>
		/// Prints the address to the console instead of opening it.
		/// </summary>
		public static void OpenURL(string url) {Console.WriteLine("OpenURL: " + url);}
	}
	
	public static class Debug
	{
		/// <summary>
		/// Always false, where Unity gives true in development builds.
		/// </summary>
		public static bool isDebugBuild {get {return false;}}
	}
	
	public static class Screen
	{
		/// <summary>
		/// These are settable, with a 480 by 320 size and 163 dpi by default; Unity's Screen
		/// reports the real display, and a dpi of 0 when it is unknown.
		/// </summary>
		public static int width {get; set;} = 480;
		public static int height {get; set;} = 320;
		public static float dpi {get; set;} = 163f;
	}
	
	public static class SystemInfo
	{
		/// <summary>
		/// A SHA-1 of the machine and user names in lowercase hex, so it stays the same for one
		/// user on one machine; Unity derives it from the device.
		/// </summary>
		public static string deviceUniqueIdentifier {get {return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();}}
	}
	
	public class WWW
	{
		public static string EscapeURL(string s) {return Uri.EscapeDataString(s).Replace("%20", "+");}
	}
	
	public static class Physics
	{
		public static Vector3 gravity {get; set;} = new Vector3(0, -9.81f, 0);
	}
	
	// Values kept in memory, written to a file by Save and read back on first use.
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in this tab-separated file, taken from PROGRAM_PREFS when that is set and
		/// non-empty and from local application data otherwise; Unity keeps prefs in a platform
		/// store.
		/// </summary>
		static string FilePath = Environment.GetEnvironmentVariable("PROGRAM_PREFS") is string p && p != "" ? p
			: System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program", "PlayerPrefs.txt");
		static Dictionary<string, object> Store;
		
		public static string Path {get {return FilePath;} set {FilePath = value; Store = null;}}
		
		static Dictionary<string, object> Values
		{
			get
			{
				if(Store != null) {return Store;}
				Store = new Dictionary<string, object>();
				if(!File.Exists(FilePath)) {return Store;}
				foreach(string line in File.ReadAllLines(FilePath))
				{
					string[] f = line.Split('\t');
					if(f.Length != 3) {continue;}
					string v = Unescape(f[2]);
					if(f[0] == "i") {Store[Unescape(f[1])] = int.Parse(v, CultureInfo.InvariantCulture);}
					else {Store[Unescape(f[1])] = v;}
				}
				return Store;
			}
		}
		
		public static int GetInt(string key, int defaultValue = 0) {return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;}
		public static string GetString(string key, string defaultValue = "") {return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;}
		public static void SetInt(string key, int value) {Values[key] = value;}
		public static void SetString(string key, string value) {Values[key] = value ?? "";}
		
		public static void DeleteAll()
		{
			Store = new Dictionary<string, object>();
			if(File.Exists(FilePath)) {File.Delete(FilePath);}
		}
		
		/// <summary>
		/// Writes only when called; Unity also saves prefs on its own when the application quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(FilePath)));
			StringBuilder b = new StringBuilder();
			foreach(KeyValuePair<string, object> e in Values)
			{
				string type = e.Value is int ? "i" : "s";
				b.Append(type + "\t" + Escape(e.Key) + "\t" + Escape(Convert.ToString(e.Value, CultureInfo.InvariantCulture)) + "\n");
			}
			File.WriteAllText(FilePath, b.ToString());
		}
		
		static string Escape(string s) {return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");}
		
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for(int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if(c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}
	}
	
	// Math.
	public struct Vector2
	{
		public float x, y;
		
		public Vector2(float x, float y) {this.x = x; this.y = y;}
		public static Vector2 zero {get {return new Vector2(0, 0);}}
		public static Vector2 one {get {return new Vector2(1, 1);}}
		public static Vector2 up {get {return new Vector2(0, 1);}}
		public float magnitude {get {return (float)Math.Sqrt(x * x + y * y);}}
		public Vector2 normalized {get {float m = magnitude; return m > 1e-5f ? this / m : zero;}}
		public static float Distance(Vector2 a, Vector2 b) {return (a - b).magnitude;}
		public static float Dot(Vector2 a, Vector2 b) {return a.x * b.x + a.y * b.y;}
		
		public static Vector2 operator +(Vector2 a, Vector2 b) {return new Vector2(a.x + b.x, a.y + b.y);}
		public static Vector2 operator -(Vector2 a, Vector2 b) {return new Vector2(a.x - b.x, a.y - b.y);}
		public static Vector2 operator -(Vector2 a) {return new Vector2(-a.x, -a.y);}
		public static Vector2 operator *(Vector2 a, float d) {return new Vector2(a.x * d, a.y * d);}
		public static Vector2 operator *(float d, Vector2 a) {return a * d;}
		public static Vector2 operator /(Vector2 a, float d) {return new Vector2(a.x / d, a.y / d);}
		public static bool operator ==(Vector2 a, Vector2 b) {Vector2 d = a - b; return Dot(d, d) < 9.99999944E-11f;}
		public static bool operator !=(Vector2 a, Vector2 b) {return !(a == b);}
		public static implicit operator Vector2(Vector3 v) {return new Vector2(v.x, v.y);}
		public static implicit operator Vector3(Vector2 v) {return new Vector3(v.x, v.y, 0);}
		
		public override bool Equals(object other) {return other is Vector2 v && x == v.x && y == v.y;}
		public override int GetHashCode() {return HashCode.Combine(x, y);}
		public override string ToString() {return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);}
	}
	
	public struct Vector3
	{
		public float x, y, z;
		
		public Vector3(float x, float y, float z) {this.x = x; this.y = y; this.z = z;}
		public Vector3(float x, float y) {this.x = x; this.y = y; z = 0;}
		public static Vector3 zero {get {return new Vector3(0, 0, 0);}}
		public static Vector3 one {get {return new Vector3(1, 1, 1);}}
		public static Vector3 up {get {return new Vector3(0, 1, 0);}}
		public static Vector3 forward {get {return new Vector3(0, 0, 1);}}
		public float magnitude {get {return (float)Math.Sqrt(x * x + y * y + z * z);}}
		public Vector3 normalized {get {float m = magnitude; return m > 1e-5f ? this / m : zero;}}
		public static float Distance(Vector3 a, Vector3 b) {return (a - b).magnitude;}
		public static float Dot(Vector3 a, Vector3 b) {return a.x * b.x + a.y * b.y + a.z * b.z;}
		public static Vector3 Cross(Vector3 a, Vector3 b) {return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);}
		
		public static Vector3 operator +(Vector3 a, Vector3 b) {return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);}
		public static Vector3 operator -(Vector3 a, Vector3 b) {return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);}
		public static Vector3 operator -(Vector3 a) {return new Vector3(-a.x, -a.y, -a.z);}
		public static Vector3 operator *(Vector3 a, float d) {return new Vector3(a.x * d, a.y * d, a.z * d);}
		public static Vector3 operator *(float d, Vector3 a) {return a * d;}
		public static Vector3 operator /(Vector3 a, float d) {return new Vector3(a.x / d, a.y / d, a.z / d);}
		public static bool operator ==(Vector3 a, Vector3 b) {Vector3 d = a - b; return Dot(d, d) < 9.99999944E-11f;}
		public static bool operator !=(Vector3 a, Vector3 b) {return !(a == b);}
		
		public override bool Equals(object other) {return other is Vector3 v && x == v.x && y == v.y && z == v.z;}
		public override int GetHashCode() {return HashCode.Combine(x, y, z);}
		public override string ToString() {return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);}
	}
	
	public struct Quaternion
	{
		public float x, y, z, w;
		
		public Quaternion(float x, float y, float z, float w) {this.x = x; this.y = y; this.z = z; this.w = w;}
		public static Quaternion identity {get {return new Quaternion(0, 0, 0, 1);}}
		
		// Degrees; about Z first, then X, then Y.
		public static Quaternion Euler(float x, float y, float z) {return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);}
		public static Quaternion Euler(Vector3 euler) {return Euler(euler.x, euler.y, euler.z);}
		static Quaternion Axis(float degrees, float ax, float ay, float az)
		{
			double half = degrees * Math.PI / 360, s = Math.Sin(half);
			return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(half));
		}
		
		public Vector3 eulerAngles
		{
			get
			{
				double sx = Math.Clamp(-2.0 * (y * z - w * x), -1, 1), ey, ez = 0;
				if(Math.Abs(sx) < 0.999999)
				{
					ey = Math.Atan2(2.0 * (x * z + w * y), 1 - 2.0 * (x * x + y * y));
					ez = Math.Atan2(2.0 * (x * y + w * z), 1 - 2.0 * (x * x + z * z));
				}
				else {ey = Math.Atan2(-2.0 * (x * z - w * y), 1 - 2.0 * (y * y + z * z));}
				return new Vector3(Degrees(Math.Asin(sx)), Degrees(ey), Degrees(ez));
			}
		}
		static float Degrees(double radians)
		{
			double d = radians * 180 / Math.PI % 360;
			float f = (float)(d < 0 ? d + 360 : d);
			return f >= 360 ? 0 : f;
		}
		
		// Looks along forward with Vector3.up as up.
		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = forward.normalized, r = Vector3.Cross(Vector3.up, f);
			if(f == Vector3.zero) {return identity;}
			r = r.magnitude < 1e-6f ? new Vector3(1, 0, 0) : r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			
			// From the rotation matrix whose columns are r, u, f.
			double t = r.x + u.y + f.z, s;
			if(t > 0) {s = Math.Sqrt(t + 1) * 2; return Make((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);}
			if(r.x > u.y && r.x > f.z) {s = Math.Sqrt(1 + r.x - u.y - f.z) * 2; return Make(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);}
			if(u.y > f.z) {s = Math.Sqrt(1 + u.y - r.x - f.z) * 2; return Make((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);}
			s = Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return Make((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
		}
		static Quaternion Make(double x, double y, double z, double w) {return new Quaternion((float)x, (float)y, (float)z, (float)w);}
		
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			double d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = d < 0 ? -1 : 1, wa = 1 - t, wb = t;
			d = Math.Abs(d);
			if(d < 0.9995)
			{
				double angle = Math.Acos(d), sin = Math.Sin(angle);
				wa = Math.Sin((1 - t) * angle) / sin;
				wb = Math.Sin(t * angle) / sin;
			}
			wb *= sign;
			double x = wa * a.x + wb * b.x, y = wa * a.y + wb * b.y, z = wa * a.z + wb * b.z, w = wa * a.w + wb * b.w;
			double n = Math.Sqrt(x * x + y * y + z * z + w * w);
			return Make(x / n, y / n, z / n, w / n);
		}
		
		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}
		
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
								a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
								a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
								a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x2 = q.x * 2, y2 = q.y * 2, z2 = q.z * 2;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2, wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3((1 - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
								(xy + wz) * v.x + (1 - (xx + zz)) * v.y + (yz - wx) * v.z,
								(xz - wy) * v.x + (yz + wx) * v.y + (1 - (xx + yy)) * v.z);
		}
		
		public override string ToString() {return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);}
	}
	
	public struct Color
	{
		public float r, g, b, a;
		
		public Color(float r, float g, float b, float a) {this.r = r; this.g = g; this.b = b; this.a = a;}
		public Color(float r, float g, float b) : this(r, g, b, 1) {}
		public static Color white {get {return new Color(1, 1, 1, 1);}}
		public static Color yellow {get {return new Color(1, 0.92156863f, 0.015686275f, 1);}}
		public static Color black {get {return new Color(0, 0, 0, 1);}}
		public static Color clear {get {return new Color(0, 0, 0, 0);}}
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		public override string ToString() {return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);}
	}
	
	public struct Rect
	{
		public float x, y, width, height;
		
		public Rect(float x, float y, float width, float height) {this.x = x; this.y = y; this.width = width; this.height = height;}
		public bool Contains(Vector2 point) {return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;}
		public override string ToString() {return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);}
	}
	
	public static class Mathf
	{
		public const float PI = 3.14159274f, Deg2Rad = PI / 180, Rad2Deg = 57.29578f;
		
		public static float Abs(float f) {return Math.Abs(f);}
		public static int Abs(int value) {return Math.Abs(value);}
		public static float Sin(float f) {return (float)Math.Sin(f);}
		public static float Cos(float f) {return (float)Math.Cos(f);}
		public static float Atan2(float y, float x) {return (float)Math.Atan2(y, x);}
		public static float Sqrt(float f) {return (float)Math.Sqrt(f);}
		public static float Pow(float f, float p) {return (float)Math.Pow(f, p);}
		public static float Round(float f) {return (float)Math.Round(f);}
		public static float Floor(float f) {return (float)Math.Floor(f);}
		public static int FloorToInt(float f) {return (int)Math.Floor(f);}
		public static int RoundToInt(float f) {return (int)Math.Round(f);}
		public static float Clamp(float value, float min, float max) {return value < min ? min : value > max ? max : value;}
		public static int Clamp(int value, int min, int max) {return value < min ? min : value > max ? max : value;}
		public static float Clamp01(float value) {return Clamp(value, 0f, 1f);}
		public static float Lerp(float a, float b, float t) {return a + (b - a) * Clamp01(t);}
		public static float Min(float a, float b) {return a < b ? a : b;}
		public static int Min(int a, int b) {return a < b ? a : b;}
		public static float Max(float a, float b) {return a > b ? a : b;}
		public static int Max(int a, int b) {return a > b ? a : b;}
	}
	
	public static class Random
	{
		static System.Random Source = new System.Random();
		
		// Not Unity's: makes the numbers repeatable.
		public static void Seed(int seed) {Source = new System.Random(seed);}
		public static float value {get {return (float)(Source.Next() / (double)(int.MaxValue - 1));}}
		public static float Range(float min, float max) {return min + value * (max - min);}
		public static int Range(int min, int max) {return max > min ? Source.Next(min, max) : min;}
	}
}
