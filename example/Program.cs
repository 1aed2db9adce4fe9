// The start program. It does the engine's part: it builds the four scenes in code, as the engine
// builds them from their files, loads "Loader", runs the frames, and passes on the player's taps,
// marker sightings and keys, read from standard input one command a line:
//   tap NAME, track MARKER STATUS, key KEY, wait SECONDS.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using ZalriFen;
using ZalriFen.Managers;
using ZalriFen.UIScreens;

public static class Program {
  /// <summary>
  /// Simulated seconds per frame: every frame run here advances engine time by this much, so "wait
  /// 6.2" runs Math.Round(6.2 / 0.05) = 124 frames.
  /// </summary>
  public const float FrameTime = 0.05f;

  public static void Main() {
    Start();
    Console.WriteLine(Screen());
    string line;
    // The loop stops at the end of input, or once Engine.Running turns false, which
    // Application.Quit does; each command's screen is printed before the next line is read.
    while (Engine.Running && (line = Console.ReadLine()) != null) {
      Console.WriteLine(Command(line));
    }
  }

  /// <summary>Registers the scenes and runs the first frame, which loads "Loader".</summary>
  public static void Start() {
    SceneManager.AddScene("Loader", BuildLoader);
    SceneManager.AddScene("Play", BuildPlay);
    SceneManager.AddScene("Menu", BuildMenu);
    SceneManager.AddScene("Tour Engine", BuildTour);
    Engine.Running = true;
    // LoadScene only queues the load, and the frame run next carries it out: it builds Loader,
    // calls Awake on its objects, then Start, so the first Screen already shows them.
    SceneManager.LoadScene("Loader");
    Engine.Frame(FrameTime);
  }

  /// <summary>Runs one command, then gives what the screen shows, or one line when it fails.</summary>
  public static string Command(string line) {
    // Splitting on single spaces and joining all but the first word back keeps names with spaces,
    // such as "Tour Button", whole as the argument.
    var words = line.Trim().Split(' ');
    var argument = string.Join(" ", words.Skip(1));
    double seconds;
    KeyCode key;
    TrackableBehaviour.Status status;
    // Invariant culture makes "0.05" parse the same in any locale; a wait whose number fails to
    // parse falls through to the unknown-command answer.
    if (words[0] == "wait" && double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
      // The frame count is rounded, so "wait 0.07" runs one frame and "wait 0.02" none; the loop
      // ends early when a frame quits the game.
      for (int i = 0; i < Math.Round(seconds / FrameTime) && Engine.Running; i++) { Engine.Frame(FrameTime); }
      return Screen();
    }
    try {
      if (words[0] == "tap") {
        // GameObject.Find sees only active objects, so a hidden button can't be tapped, and when
        // names repeat the first active object made wins.
        var target = GameObject.Find(argument);
        var button = target != null ? target.GetComponent<Button>() : null;
        if (button == null) { return "no active button named " + argument; }
        // The click listeners run at once; Start, Update and coroutines that they lead to wait for
        // the frame run below.
        button.onClick.Invoke();
      }
      else if (words[0] == "track" && words.Length == 3 && Enum.TryParse(words[2], out status)) {
        var target = GameObject.Find(words[1]);
        var marker = target != null ? target.GetComponent<TrackableBehaviour>() : null;
        if (marker == null) { return "no active image target named " + words[1]; }
        marker.SetStatus(status);
      }
      else if (words[0] == "key" && Enum.TryParse(argument, out key)) {
        // The key is only queued: Input reports it released during the frame run below, and in no
        // later one.
        Input.Release(key);
      }
      else {
        return "unknown command: " + line;
      }
    }
    catch (Exception e) {
      Console.WriteLine(e);
    }
    // Commands that name no active object returned above without a frame, so they cost no
    // simulated time.
    Engine.Frame(FrameTime);
    return Screen();
  }

  /// <summary>The loaded scenes and their active objects, with what their components keep.</summary>
  public static string Screen() {
    var text = new StringBuilder();
    for (int i = 0; i < SceneManager.sceneCount; i++) {
      text.AppendLine("[" + SceneManager.GetSceneAt(i).name + "]");
      foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects()) { Show(root, 1, text); }
    }
    // Scenes are all gone only after Application.Quit clears them, so an empty text stands for a
    // quit game.
    return text.Length > 0 ? text.ToString().TrimEnd() : "(no scene: the game has quit)";
  }

  private static void Show(GameObject gameObject, int depth, StringBuilder text) {
    if (!gameObject.activeSelf) {
      return;
    }
    text.Append(' ', 2 * depth).Append(gameObject.name);
    var animator = gameObject.GetComponent<Animator>();
    var audio = gameObject.GetComponent<AudioSource>();
    var label = gameObject.GetComponent<Text>();
    // Invariant culture prints a speed such as 1.5 with a point; state stays null until Play is
    // first called.
    if (animator != null) { text.AppendFormat(CultureInfo.InvariantCulture, "  animator: {0}, speed {1}", animator.state ?? "none", animator.speed); }
    if (audio != null) { text.Append("  audio: ").Append(audio.isPlaying ? audio.lastClip.name : "stopped"); }
    if (label != null) { text.Append("  text: ").Append(label.text); }
    text.AppendLine();
    // Children are shown two spaces deeper than their parent, in the order they were parented; an
    // inactive object hides its whole subtree.
    for (int i = 0; i < gameObject.transform.childCount; i++) { Show(gameObject.transform.GetChild(i).gameObject, depth + 1, text); }
  }

  /// <summary>
  /// Components are added in the order given, after any RequireComponent types they name; outside a
  /// scene build AddComponent wakes the object at once, inside one Awake waits until the whole
  /// scene is built.
  /// </summary>
  private static GameObject Make(string name, GameObject parent, params Type[] components) {
    var gameObject = new GameObject(name);
    if (parent != null) { gameObject.transform.SetParent(parent.transform); }
    foreach (var type in components) { gameObject.AddComponent(type); }
    return gameObject;
  }

  // Sets serialized fields, public or not, as the engine's scene loader does.
  private static void Set(Component component, params object[] namesAndValues) {
    // Arguments come as name, value pairs; an odd count throws on namesAndValues[i + 1], and a
    // name with no such field gives a null FieldInfo and a NullReferenceException.
    for (int i = 0; i < namesAndValues.Length; i += 2) {
      component.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        .SetValue(component, namesAndValues[i + 1]);
    }
  }

  private static void BuildLoader() {
    Make("Game Manager", null, typeof(GameManager));
    Make("UI Manager", null, typeof(UIManager));
    Make("Profile Manager", null, typeof(ProfileManager));
    Make("Save Load Manager", null, typeof(SaveLoadManager));
    Make("Loader", null, typeof(LoaderController));
  }

  private static void BuildPlay() {
    // Because this runs while Play is loading, every field below is set before any Awake; the two
    // buttons are children of the start canvas, so hiding it hides them.
    var play = Make("Play", null, typeof(PlaySceneController)).GetComponent<PlaySceneController>();
    var startCanvas = Make("Start Canvas", null, typeof(Canvas), typeof(StartCanvasController));
    Set(startCanvas.GetComponent<StartCanvasController>(),
      "tourSceneButton", Make("Tour Button", startCanvas, typeof(Button)),
      "questSceneButton", Make("Quest Scene Button", startCanvas, typeof(Button)));
    Set(play, "menuShowButton", Make("Menu Button", null, typeof(Button)),
      "startCanvas", startCanvas,
      "profileSelectCanvas", Make("Profile Select Canvas", null, typeof(Canvas)),
      "profileCardCanvas", Make("Profile Card Canvas", null, typeof(Canvas)),
      "profileFormCanvas", Make("Profile Form Canvas", null, typeof(Canvas)),
      "settingCanvas", Make("Setting Canvas", null, typeof(Canvas)));
  }

  private static void BuildMenu() {
    var menu = Make("Menu", null, typeof(MenuController)).GetComponent<MenuController>();
    // Menu Group holds no component; as parent of the overlay, dismiss button and sidebar, its
    // activation shows or hides all of them at once.
    var group = Make("Menu Group", null);
    var sidebar = Make("Sidebar", group, typeof(Animator));
    Set(menu, "menuGroup", group,
      "menuOverlay", Make("Overlay", group, typeof(Animator)),
      "menuDismissButton", Make("Dismiss Button", group, typeof(Animator), typeof(Button)),
      "menuSidebar", sidebar);
    foreach (var name in new[] { "Home Button", "Guide Button", "Quest Button", "Setting Button" }) {
      Make(name, sidebar, typeof(Button));
    }
    Make("Name Text", sidebar, typeof(Text), typeof(Button));
  }

  private static void BuildTour() {
    // The AudioSource shares the controller's object and is handed to it as audioEngine, so
    // Screen's audio column on "Tour" names the clip that plays.
    var tour = Make("Tour", null, typeof(TourSceneController), typeof(AudioSource)).GetComponent<TourSceneController>();
    var ui = Make("Tour UI", null, typeof(Canvas));
    var photoButton = Make("Photo Button", ui, typeof(Button));
    var chatCanvas = Make("Chat Canvas", null, typeof(Canvas));
    Make("Message", chatCanvas, typeof(Button));
    Set(tour, "_introTourClip", new AudioClip("intro_tour", 95f),
      "_slavsyaOtechestvoClip", new AudioClip("slavsya_otechestvo", 80f),
      "_rostelecomClip", new AudioClip("rostelecom", 70f),
      "_runClip", new AudioClip("run", 3f),
      "audioEngine", tour.GetComponent<AudioSource>(),
      "menuShowButton", Make("Menu Button", ui, typeof(Button)),
      "messageButton", Make("Chat Button", ui, typeof(Button)),
      "mapButton", Make("Map Button", ui, typeof(Button)),
      "photoButton", photoButton,
      "redButton", Make("Red Button", ui, typeof(Button)),
      "chatCanvas", chatCanvas,
      "mapCanvas", Make("Map Canvas", null, typeof(Canvas)),
      "guideModel", Make("Guide", null, typeof(Animator)),
      "guide1Model", Make("Guide 1", null, typeof(Animator)),
      "guide2Model", Make("Guide 2", null, typeof(Animator)),
      "guide3Model", Make("Guide 3", null, typeof(Animator)));
    foreach (var marker in new[] { "talbelia", "rostelecom", "belobl", "nothing" }) {
      Make(marker, null, typeof(TrackableBehaviour), typeof(GuideController));
    }
    var camera = Make("AR Camera", null, typeof(CameraBehaviourScript)).GetComponent<CameraBehaviourScript>();
    // CameraBehaviourScript's fields are assigned directly, while the controllers' fields, private
    // ones included, go through Set.
    camera.ShotButton = photoButton.GetComponent<Button>();
    camera.TourUICanvas = ui.GetComponent<Canvas>();
    camera.impact = new AudioClip("shutter", 0.5f);
  }
}
