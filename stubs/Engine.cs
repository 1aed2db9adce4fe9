// Stand-in for the Unity engine's player loop and scene loading (UnityEngine.SceneManagement),
// which can't be had here. The start program registers the scenes, loads the first one and runs
// the frames; everything else happens as the engine does it, on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

public static class Engine {
  internal class Routine {
    public MonoBehaviour owner;
    public IEnumerator steps;
    public int frame;
    public double time;
  }

  internal static readonly List<GameObject> objects = new List<GameObject>();
  internal static readonly List<Scene> scenes = new List<Scene>();
  internal static Scene loading;
  private static readonly List<Routine> routines = new List<Routine>();
  private static int frameCount;
  private static double time;

  /// <summary>True from the host's start until Application.Quit.</summary>
  public static bool Running { get; set; }

  /// <summary>
  /// One frame: the scene loads asked for, Start for components not started, Update for active
  /// ones, then the coroutines that are due.
  /// </summary>
  public static void Frame(float deltaTime) {
    frameCount++;
    time += deltaTime;
    Input.NextFrame();
    SceneManager.LoadPending();
    foreach (var behaviour in ActiveBehaviours()) {
      if (behaviour.awoken && !behaviour.started && behaviour) {
        behaviour.started = true;
        Send(behaviour, "Start");
      }
    }
    foreach (var behaviour in ActiveBehaviours()) {
      if (behaviour && behaviour.gameObject.activeInHierarchy) { Send(behaviour, "Update"); }
    }
    foreach (var routine in routines.ToArray()) {
      if (!routine.owner) {
        routines.Remove(routine);
      }
      else if (frameCount >= routine.frame && time >= routine.time - 1e-6) {
        Step(routine);
      }
    }
  }

  private static MonoBehaviour[] ActiveBehaviours() {
    return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
  }

  // Calls a message method, public or not, when the component has one. An exception is printed
  // and the frame goes on.
  internal static void Send(MonoBehaviour target, string message) {
    var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
    try {
      if (method != null) { method.Invoke(target, null); }
    }
    catch (TargetInvocationException e) {
      Console.WriteLine(e.InnerException);
    }
  }

  // Runs a coroutine to its next yield. null resumes on the next frame, WaitForSeconds after that
  // much simulated time.
  internal static void Step(Routine routine) {
    bool more;
    try {
      more = routine.steps.MoveNext();
    }
    catch (Exception e) {
      Console.WriteLine(e);
      more = false;
    }
    routines.Remove(routine);
    if (more) {
      var wait = routine.steps.Current as WaitForSeconds;
      routine.frame = frameCount + 1;
      routine.time = time + (wait != null ? wait.seconds : 0);
      routines.Add(routine);
    }
  }

  // Awake for the components of an active object and its children, unless a scene is being built.
  internal static void Wake(GameObject gameObject) {
    if (loading != null || !gameObject.activeInHierarchy) {
      return;
    }
    foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray()) {
      if (!behaviour.awoken && behaviour && gameObject.activeInHierarchy) {
        behaviour.awoken = true;
        Send(behaviour, "Awake");
      }
    }
    for (int i = 0; i < gameObject.transform.childCount; i++) {
      Wake(gameObject.transform.GetChild(i).gameObject);
    }
  }

  internal static void Destroy(Object obj) {
    var gameObject = obj as GameObject;
    if (!obj) {
      return;
    }
    obj.destroyed = true;
    if (gameObject is null) {
      return;
    }
    objects.Remove(gameObject);
    while (gameObject.transform.childCount > 0) {
      var child = gameObject.transform.GetChild(0);
      child.SetParent(null);
      Destroy(child.gameObject);
    }
    foreach (var component in gameObject.components) {
      var behaviour = component as MonoBehaviour;
      if (behaviour != null && behaviour.awoken) {
        Send(behaviour, "OnDestroy");
      }
      component.destroyed = true;
    }
    gameObject.transform.SetParent(null);
  }

  internal static void Quit() {
    foreach (var gameObject in objects.ToArray()) { Destroy(gameObject); }
    scenes.Clear();
    routines.Clear();
    SceneManager.pending.Clear();
    Running = false;
  }

  internal static void Load(Scene scene, Action build, LoadSceneMode mode) {
    if (mode == LoadSceneMode.Single) {
      foreach (var gameObject in objects.Where(o => o.scene != null).ToArray()) { Destroy(gameObject); }
      scenes.Clear();
    }
    scenes.Add(scene);
    int first = objects.Count;
    // All objects are built and their fields set before any Awake runs.
    loading = scene;
    try {
      build();
    }
    finally {
      loading = null;
    }
    foreach (var gameObject in objects.Skip(first).ToArray()) { Wake(gameObject); }
  }
}

}

namespace UnityEngine.SceneManagement {

public enum LoadSceneMode { Single, Additive }

public class Scene {
  internal Scene(string name) { this.name = name; }

  public string name { get; private set; }

  public GameObject[] GetRootGameObjects() {
    return Engine.objects.Where(o => o.scene == this && o.transform.parent == null).ToArray();
  }
}

public static class SceneManager {
  private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
  internal static readonly List<Tuple<string, LoadSceneMode, AsyncOperation>> pending = new List<Tuple<string, LoadSceneMode, AsyncOperation>>();

  public static int sceneCount { get { return Engine.scenes.Count; } }

  public static Scene GetSceneAt(int index) { return Engine.scenes[index]; }

  /// <summary>For the host: registers the code that builds a scene, as a scene file would.</summary>
  public static void AddScene(string sceneName, Action build) { builders[sceneName] = build; }

  public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
    pending.Add(Tuple.Create(sceneName, mode, new AsyncOperation()));
  }

  public static AsyncOperation LoadSceneAsync(string sceneName) {
    var operation = new AsyncOperation();
    pending.Add(Tuple.Create(sceneName, LoadSceneMode.Single, operation));
    return operation;
  }

  // Loads asked for during a frame take effect at the start of the next one.
  internal static void LoadPending() {
    var loads = pending.ToArray();
    pending.Clear();
    foreach (var load in loads) {
      Engine.Load(new Scene(load.Item1), builders[load.Item1], load.Item2);
      load.Item3.isDone = true;
    }
  }
}

}
