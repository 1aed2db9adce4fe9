// Stand-in for the Unity engine's scripting API (UnityEngine), which can't be had here: only the
// members that src/ calls, and the few that the start program needs to build scenes and read them.
// Nothing is rendered or played: components keep what the code set so that the host can show it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

public class Object {
  internal bool destroyed;

  public string name { get; set; }

  // A destroyed object tests false and equals null, as in the engine.
  public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
  public static bool operator ==(Object a, Object b) { return a || b ? ReferenceEquals(a, b) && a : true; }
  public static bool operator !=(Object a, Object b) { return !(a == b); }
  public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
  public override int GetHashCode() { return base.GetHashCode(); }

  public static void Destroy(Object obj) { Engine.Destroy(obj); }

  /// <summary>
  /// A Component passed here throws an invalid cast in this stub, unlike Unity, which keeps the
  /// component's GameObject across loads.
  /// </summary>
  public static void DontDestroyOnLoad(Object target) { ((GameObject)target).scene = null; }
}

public sealed class GameObject : Object {
  internal readonly List<Component> components = new List<Component>();
  // The scene that holds this object; null once it is passed to DontDestroyOnLoad.
  internal SceneManagement.Scene scene;
  private bool active = true;

  public GameObject(string name) {
    this.name = name;
    transform = new Transform { gameObject = this };
    scene = Engine.loading ?? Engine.scenes.FirstOrDefault();
    Engine.objects.Add(this);
  }

  public Transform transform { get; private set; }

  public bool activeSelf { get { return active; } }

  public bool activeInHierarchy {
    get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
  }

  public void SetActive(bool value) {
    active = value;
    if (value) { Engine.Wake(this); }
  }

  public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

  public T GetComponentInChildren<T>() where T : Component {
    var found = GetComponent<T>();
    for (int i = 0; found == null && i < transform.childCount; i++) {
      var child = transform.GetChild(i).gameObject;
      if (child.activeInHierarchy) { found = child.GetComponentInChildren<T>(); }
    }
    return found;
  }

  public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

  public Component AddComponent(Type type) {
    foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
      if (!components.Any(required.type.IsInstanceOfType)) { AddComponent(required.type); }
    }
    var component = (Component)Activator.CreateInstance(type, true);
    component.gameObject = this;
    components.Add(component);
    Engine.Wake(this);
    return component;
  }

  /// <summary>Finds an active object by name.</summary>
  public static GameObject Find(string name) {
    return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
  }
}

public class Component : Object {
  public GameObject gameObject { get; internal set; }

  public Transform transform { get { return gameObject.transform; } }

  public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
}

public class Transform : Component {
  private readonly List<Transform> children = new List<Transform>();

  public Transform parent { get; private set; }

  public int childCount { get { return children.Count; } }

  public Transform GetChild(int index) { return children[index]; }

  public void SetParent(Transform newParent) {
    if (parent != null) { parent.children.Remove(this); }
    parent = newParent;
    if (newParent != null) { newParent.children.Add(this); }
  }

  /// <summary>Finds a direct child by name.</summary>
  public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }
}

public class MonoBehaviour : Component {
  internal bool awoken;
  internal bool started;

  /// <summary>
  /// Returns nothing in this stub, unlike Unity, which returns a Coroutine; as in Unity, the
  /// routine runs to its first yield at once.
  /// </summary>
  public void StartCoroutine(System.Collections.IEnumerator routine) {
    Engine.Step(new Engine.Routine { owner = this, steps = routine });
  }
}

public class ScriptableObject : Object {
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute {
}

[AttributeUsage(AttributeTargets.Field)]
public class HeaderAttribute : Attribute {
  public HeaderAttribute(string header) {
  }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute {
  public readonly Type type;

  public RequireComponent(Type type) { this.type = type; }
}

public class WaitForSeconds {
  internal readonly float seconds;

  public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class AsyncOperation {
  public bool isDone { get; internal set; }
}

public static class Debug {
  public static void Log(object message) { Console.WriteLine(message); }
}

public enum RuntimePlatform { LinuxPlayer, Android }

public static class Application {
  /// <summary>
  /// Always LinuxPlayer in this stub, unlike Unity, which reports the platform it runs on.
  /// </summary>
  public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

  public static string persistentDataPath {
    get {
      var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZalriFen");
      Directory.CreateDirectory(path);
      return path;
    }
  }

  /// <summary>Ends the run: every object is destroyed, as on the engine's exit.</summary>
  public static void Quit() { Engine.Quit(); }
}

public enum KeyCode { Escape }

public static class Input {
  private static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
  private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

  public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

  /// <summary>For the host: the key is released on the next frame.</summary>
  public static void Release(KeyCode key) { queued.Add(key); }

  internal static void NextFrame() {
    released.Clear();
    released.UnionWith(queued);
    queued.Clear();
  }
}

public class AudioClip : Object {
  public AudioClip(string name, float length) {
    this.name = name;
    this.length = length;
  }

  public float length { get; private set; }
}

public class AudioSource : Component {
  public float volume { get; set; } = 1f;

  public AudioClip lastClip { get; private set; }

  public bool isPlaying { get; private set; }

  /// <summary>
  /// Only records the clip and sets isPlaying in this stub, ignoring volumeScale, unlike Unity,
  /// which plays the clip at that scale; isPlaying stays true here until Stop.
  /// </summary>
  public void PlayOneShot(AudioClip clip, float volumeScale) {
    lastClip = clip;
    isPlaying = true;
  }

  public void Stop() { isPlaying = false; }
}

public class Animator : Component {
  public float speed { get; set; } = 1f;

  public string state { get; private set; }

  public void Play(string stateName) { state = stateName; }
}

public class Canvas : Component {
}

public static class ScreenCapture {
  /// <summary>Writes a blank placeholder file under persistentDataPath.</summary>
  public static void CaptureScreenshot(string filename) {
    // Writes an empty file under persistentDataPath in this stub, unlike Unity, which writes an
    // image of the rendered screen.
    File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
  }
}

// There is no Java VM here: every Android call throws.
public class AndroidJavaObject {
  public AndroidJavaObject(string className, params object[] args) { throw NoJavaVm(); }

  public T Call<T>(string methodName, params object[] args) { throw NoJavaVm(); }

  public void Call(string methodName, params object[] args) { throw NoJavaVm(); }

  public T CallStatic<T>(string methodName, params object[] args) { throw NoJavaVm(); }

  public T GetStatic<T>(string fieldName) { throw NoJavaVm(); }

  internal static Exception NoJavaVm() { return new NotSupportedException("There is no Java VM."); }
}

public class AndroidJavaClass : AndroidJavaObject {
  public AndroidJavaClass(string className) : base(className) {
  }
}

}
