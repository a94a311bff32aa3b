// Stand-in for the Unity engine (UnityEngine), which no registry serves: the members that the scripts
// call, and a plain player loop, box physics, level loading and PlayerPrefs file for the console example.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool dead;

		internal virtual bool Alive(){ return !dead; }

		public static implicit operator bool(Object o){ return o != null && o.Alive(); }

		/// <summary>
		/// Only GameObjects can be cloned here; Unity's Instantiate also takes a component and
		/// returns its copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			GameObject go = ((GameObject)original).Clone();
			go.name = original.name + "(Clone)";
			go.transform.position = position;
			go.transform.rotation = rotation;
			go.Wake();
			return go;
		}

		/// <summary>
		/// Takes effect at once and takes only a GameObject; Unity waits until the end of the frame
		/// and can also destroy a single component.
		/// </summary>
		public static void Destroy(Object obj){
			GameObject go = (GameObject)obj;
			go.dead = true;
			GameObject.scene.Remove(go);
			foreach(Transform t in go.transform.children){ Destroy(t.gameObject); }
		}

		public static void DontDestroyOnLoad(GameObject go){ go.keep = true; }
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool keep, woke;
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return !dead && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name, Transform transform = null){
			this.name = name;
			this.transform = Add(transform ?? new Transform());
			scene.Add(this);
		}

		T Add<T>(T c) where T : Component { c.gameObject = this; components.Add(c); return c; }
		public T AddComponent<T>() where T : Component, new(){ return Add(new T()); }
		public T GetComponent<T>(){ return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive(bool value){
			bool wake = value && !activeSelf;
			activeSelf = value;
			if(wake) Wake();
		}

		//Awake once, then OnEnable, on this object and its children when they are active
		internal void Wake(){
			if(!activeInHierarchy) return;
			bool first = !woke;
			woke = true;
			foreach(Component c in components.ToList()){
				if(first) c.Call("Awake");
				c.Call("OnEnable");
			}
			foreach(Transform t in transform.children.ToList()){ t.gameObject.Wake(); }
		}

		internal GameObject Clone(){
			GameObject go = (GameObject)MemberwiseClone();
			go.woke = go.keep = false;
			go.components = components.Select(c => c.CopyTo(go)).ToList();
			go.transform = go.GetComponent<Transform>();
			go.transform.children = new List<Transform>();
			foreach(Transform t in transform.children){ t.gameObject.Clone().transform.SetParent(go.transform, false); }
			scene.Add(go);
			return go;
		}

		/// <summary>
		/// A method that no component has is skipped silently; Unity's SendMessage by default logs
		/// an error when nothing receives it.
		/// </summary>
		public void SendMessage(string method, object value = null){
			foreach(Component c in components.ToList()){ c.Call(method, value); }
		}

		public static GameObject FindGameObjectWithTag(string tag){
			return scene.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}
	}

	public class Component : Object {
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		public GameObject gameObject;
		internal bool started;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>(){ return gameObject.GetComponent<T>(); }
		internal override bool Alive(){ return gameObject.Alive(); }

		internal Component CopyTo(GameObject go){
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}

		//Calls a method of this name, private ones too, converting a typed argument; runs a returned coroutine
		internal void Call(string method, object arg = null, string routine = null){
			Type type = GetType();
			if(!methods.TryGetValue((type, method), out MethodInfo m)){
				m = methods[(type, method)] = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == method);
			}
			if(m == null) return;
			ParameterInfo[] p = m.GetParameters();
			object[] args = p.Length == 0 ? null : new[]{ Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) };
			if(m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e){
				((MonoBehaviour)this).Run(e, routine);
			}
		}
	}

	public class MonoBehaviour : Component {
		class Routine { public MonoBehaviour owner; public IEnumerator e; public float at; public string invoke; }
		static List<Routine> routines = new List<Routine>();

		public void StartCoroutine(string method, object value = null){ Call(method, value, method); }
		public void StopCoroutine(string method){ CancelInvoke(method); }
		public void StartCoroutine(IEnumerator routine){ Run(routine, null); }
		public void Invoke(string method, float time){ InvokeRepeating(method, time, -1f); }
		public void InvokeRepeating(string method, float time, float repeatRate){ Run(Repeat(method, time, repeatRate), method); }
		public void CancelInvoke(string method){ routines.RemoveAll(r => r.owner == this && r.invoke == method); }

		IEnumerator Repeat(string method, float time, float repeatRate){
			for(;;){
				yield return new WaitForSeconds(time);
				Call(method);
				if(repeatRate < 0) yield break;
				time = repeatRate;
			}
		}

		internal void Run(IEnumerator e, string invoke){
			Routine r = new Routine{ owner = this, e = e, invoke = invoke };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r){
			// A routine stops only when its object is destroyed; Unity also stops coroutines when
			// the object is deactivated.
			if(!r.owner || !r.e.MoveNext()) routines.Remove(r);
			else r.at = Time.time + (r.e.Current is WaitForSeconds w ? w.seconds : 0f);
		}

		internal static void RunRoutines(){
			foreach(Routine r in routines.ToList()){
				if(routines.Contains(r) && Time.time + 0.001f >= r.at) Step(r);
			}
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Quaternion rotation;
		public Transform parent { get; private set; }
		public Transform root { get { return parent == null ? this : parent.root; } }

		/// <summary>
		/// Adds the parent's position only; Unity also applies the parent's rotation and scale.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent(Transform p, bool worldPositionStays = true){
			Vector3 world = position;
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
			if(worldPositionStays) position = world;
		}

		public void Translate(float x, float y, float z){ localPosition += new Vector3(x, y, z); }
	}

	public class RectTransform : Transform {}

	public class Collider : Component {
		public Vector3 size = new Vector3(1f, 1f, 1f);
		public bool isTrigger;

		internal bool Overlaps(Collider o){
			Vector3 d = transform.position - o.transform.position;
			return Mathf.Abs(d.x) * 2 < size.x + o.size.x && Mathf.Abs(d.y) * 2 < size.y + o.size.y && Mathf.Abs(d.z) * 2 < size.z + o.size.z;
		}
	}

	public class Collision { public GameObject gameObject; }

	public class Rigidbody : Component { public Vector3 velocity, angularVelocity; }

	public class Renderer : Component {
		public Color color;
		public Material material { get { return new Material{ renderer = this }; } }
	}

	public class Material {
		internal Renderer renderer;
		/// <summary>
		/// The property name is ignored: any name sets the renderer's one colour.
		/// </summary>
		public void SetColor(string name, Color color){ renderer.color = color; }
	}

	public class AudioClip : Object {}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool playOnAwake = true;
		public void Play(){ Console.WriteLine("sound " + clip.name); }
	}

	public static class AudioListener { public static bool pause; }

	public static class Resources {
		/// <summary>
		/// Never returns null, unlike Unity when nothing is found at the path.
		/// </summary>
		public static Object Load(string path){ return new AudioClip{ name = path }; }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	public static class Application {
		public static string loadedLevelName;
		public static Action<string> levels;//builds a level's objects, as its scene would
		static string next;

		public static void LoadLevel(string name){ next = name; }
		public static void OpenURL(string url){ Console.WriteLine("open URL " + url); }

		public static void Load(string name){
			foreach(GameObject go in GameObject.scene){ go.dead = !go.keep; }
			GameObject.scene.RemoveAll(go => go.dead);
			Physics.touching.Clear();
			next = null;
			loadedLevelName = name;
			Console.WriteLine("level " + name);
			levels(name);
			foreach(GameObject go in GameObject.scene.ToList()){
				if(!go.woke) go.Wake();
			}
			StartAll();
		}

		//One frame of 1/50 s: Start, FixedUpdate and physics while time runs, Update, coroutines, a level load
		public static void Frame(){
			Time.time += Time.deltaTime;
			StartAll();
			if(Time.timeScale > 0){
				Each(c => c.Call("FixedUpdate"));
				Physics.Step();
			}
			Each(c => c.Call("Update"));
			MonoBehaviour.RunRoutines();
			Input.key = null;
			if(next != null) Load(next);
		}

		static void StartAll(){
			Each(c => { if(!c.started){ c.started = true; c.Call("Start"); } });
		}

		static void Each(Action<Component> action){
			foreach(Component c in Live()){
				if(c.gameObject.activeInHierarchy) action(c);
			}
		}

		internal static List<Component> Live(){
			return GameObject.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components).ToList();
		}
	}

	static class Physics {
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Bodies only move by their velocity, with no gravity or pushing apart. Any two
		/// overlapping colliders get Enter and Exit messages, without the Rigidbody that Unity
		/// requires and without Stay messages.
		/// </summary>
		internal static void Step(){
			List<Component> live = Application.Live();
			foreach(Rigidbody b in live.OfType<Rigidbody>()){ b.transform.position += b.velocity * Time.deltaTime; }
			List<Collider> cs = live.OfType<Collider>().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < cs.Count; i++){
				for(int j = i + 1; j < cs.Count; j++){
					if(cs[i].Overlaps(cs[j])) now.Add((cs[i], cs[j]));
				}
			}
			foreach((Collider a, Collider b) in now.Except(touching).ToList()){ Touch(a, b, "Enter"); }
			foreach((Collider a, Collider b) in touching.Except(now).ToList()){ Touch(a, b, "Exit"); }
			touching = now;
		}

		static void Touch(Collider a, Collider b, string state){
			bool trigger = a.isTrigger || b.isTrigger;
			a.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + state, trigger ? b : new Collision{ gameObject = b.gameObject });
			b.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + state, trigger ? a : new Collision{ gameObject = a.gameObject });
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float time;
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static Vector3 acceleration;
		public static KeyCode? key;//the key pressed in this frame
		public static bool GetKeyDown(KeyCode k){ return key == k; }
		/// <summary>
		/// Up and down both report the key of the frame, while in Unity they come in separate
		/// frames.
		/// </summary>
		public static bool GetKeyUp(KeyCode k){ return key == k; }
	}

	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> keys = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static bool HasKey(string key){ return keys.ContainsKey(key); }
		/// <summary>
		/// A missing key throws here; Unity gives 0 by default.
		/// </summary>
		public static int GetInt(string key){ return int.Parse(keys[key]); }
		public static string GetString(string key){ return keys[key]; }
		public static void SetInt(string key, int value){ SetString(key, value.ToString()); }
		/// <summary>
		/// Writes the file on every set; Unity writes on quit or on Save.
		/// </summary>
		public static void SetString(string key, string value){ keys[key] = value; Save(); }
		public static void DeleteAll(){ keys.Clear(); Save(); }
		static void Save(){ File.WriteAllLines(file, keys.Select(p => p.Key + "\t" + p.Value)); }
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine(message); }
	}

	public static class Mathf {
		public static float Abs(float f){ return Math.Abs(f); }
		public static float Clamp(float value, float min, float max){ return Math.Clamp(value, min, max); }
		public static int FloorToInt(float f){ return (int)Math.Floor(f); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float Range(float min, float max){ return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max){ return random.Next(min, max); }
	}

	public struct Vector3 {
		public static readonly Vector3 zero;
		public float x, y, z;

		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString(){ return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Vector4 {
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w){ this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator Color(Vector4 v){ return new Color(v.x, v.y, v.z, v.w); }
	}

	/// <summary>
	/// identity here is all zeros; Unity's has w = 1.
	/// </summary>
	public struct Quaternion { public static readonly Quaternion identity; }

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a){ this.r = r; this.g = g; this.b = b; this.a = a; }
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
		public Color color;
	}

	public class Toggle : Component { public bool isOn; }
}
