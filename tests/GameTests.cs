/*
 * Drives the game as a player would: each test builds the scenes with Program.Start, sends text
 * commands through Program.Command, and reads back scene names, active objects, animator states,
 * audio and manager state. Time is simulated in 0.05-second frames, so the timings asserted, such
 * as the loader's six seconds, are exact frame counts. Engine, scenes and managers are static, so
 * Dispose quits the game to leave nothing for the next test. Files written under
 * persistentDataPath are real and deleted by the tests that make them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Xunit;
using ZalriFen;
using ZalriFen.Managers;

// Each test starts the game through the start program's scenes and quits it at the end.
public class GameTests : IDisposable {
  /// <summary>
  /// The Play scene's five canvases; a one-name result from Shown(Canvases) means exactly one
  /// screen is up.
  /// </summary>
  private static readonly string[] Canvases = { "Start Canvas", "Profile Select Canvas", "Profile Card Canvas", "Profile Form Canvas", "Setting Canvas" };

  /// <summary>
  /// xUnit makes a new instance per test, so every test begins with Loader freshly built by a first
  /// frame.
  /// </summary>
  public GameTests() { Program.Start(); }

  /// <summary>
  /// Quit destroys every object and clears scenes, coroutines and pending loads, so the next Start
  /// begins from nothing.
  /// </summary>
  public void Dispose() { Application.Quit(); }

  private static void Do(params string[] commands) {
    foreach (var command in commands) { Program.Command(command); }
  }

  private static string[] Scenes() {
    return Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();
  }

  private static string[] Shown(params string[] names) { return names.Where(n => GameObject.Find(n) != null).ToArray(); }

  /// <summary>
  /// Throws when no active object has the name, so a call also checks that the object is shown.
  /// </summary>
  private static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

  private static string Playing() {
    var audio = Get<AudioSource>("Tour");
    return audio.isPlaying ? audio.lastClip.name : "stopped";
  }

  /// <summary>
  /// wait 6.2 passes the loader's six seconds; the tap's own frame loads Tour Engine, and the two
  /// frames of wait 0.1 add Menu and settle it.
  /// </summary>
  private static void OpenTour() { Do("wait 6.2", "tap Tour Button", "wait 0.1"); }

  [Fact]
  public void TheLoaderOpensPlayWithTheMenuOnTopSixSecondsLater() {
    // 116 frames plus the first frame of Start reach 5.85 seconds, still short of the six the
    // Loader waits.
    Do("wait 5.8");
    Assert.Equal(new[] { "Loader" }, Scenes());
    Assert.False(GameManager.Instance.GameStarted);

    // Eight more frames reach 6.25 seconds, past the timer and the frames its scene loads need.
    Do("wait 0.4");
    Assert.True(GameManager.Instance.GameStarted);
    Assert.Equal(new[] { "Play", "Menu" }, Scenes());
    Assert.Equal(new[] { "Start Canvas" }, Shown(Canvases));
  }

  [Fact]
  public void TheManagersSurviveSceneLoadsAndASecondCopyDestroysItself() {
    var managers = new UnityEngine.Object[] { GameManager.Instance, UIManager.Instance, ProfileManager.Instance, SaveLoadManager.Instance };
    Assert.Equal(new[] { "Loader" }, SceneManager.GetSceneAt(0).GetRootGameObjects().Select(o => o.name));
    OpenTour();

    SceneManager.LoadScene("Loader", LoadSceneMode.Additive);
    Do("wait 0.05");
    Assert.Equal(new[] { "Tour Engine", "Menu", "Loader" }, Scenes());
    // The new scene's roots hold only "Loader": its duplicate managers are not among them, while
    // the Instance fields keep the first copies.
    Assert.Equal(new[] { "Loader" }, SceneManager.GetSceneAt(2).GetRootGameObjects().Select(o => o.name));
    Assert.Equal(managers, new UnityEngine.Object[] { GameManager.Instance, UIManager.Instance, ProfileManager.Instance, SaveLoadManager.Instance });
    Assert.All(managers, m => Assert.True(m));
  }

  [Fact]
  public void TheMenuButtonShowsTheMenuAndTheDismissButtonHidesItALittleLater() {
    Do("wait 6.2", "tap Menu Button");
    Assert.Empty(Shown("Menu Button"));
    // Showing plays Opacity In on overlay and dismiss button and Slide Right on the sidebar;
    // dismissing plays the Out and Left states.
    Assert.Equal(new[] { "Opacity In", "Slide Right", "Opacity In" }, new[] { "Overlay", "Sidebar", "Dismiss Button" }.Select(n => Get<Animator>(n).state));
    Assert.Equal(Environment.UserName, Get<Text>("Name Text").text);

    Do("tap Dismiss Button");
    Assert.Equal(new[] { "Opacity Out", "Slide Left", "Opacity Out" }, new[] { "Overlay", "Sidebar", "Dismiss Button" }.Select(n => Get<Animator>(n).state));
    Assert.Equal(new[] { "Menu Group", "Menu Button" }, Shown("Menu Group", "Menu Button"));

    // Four frames later the group is hidden while the menu button stays shown.
    Do("wait 0.2");
    Assert.Equal(new[] { "Menu Button" }, Shown("Menu Group", "Menu Button"));
  }

  [Fact]
  public void TheMenuButtonsLeadToTheirScreensAndScenes() {
    Do("wait 6.2", "tap Menu Button", "tap Name Text", "wait 0.05");
    Assert.Equal(UIManager.ScreenState.PROFILE_CARD_SCREEN, UIManager.Instance.CurrentScreenState);
    Assert.Equal(new[] { "Play", "Menu" }, Scenes());
    Assert.Equal(new[] { "Profile Card Canvas" }, Shown(Canvases));

    Do("tap Menu Button", "tap Home Button", "wait 0.05");
    Assert.Equal(new[] { "Start Canvas" }, Shown(Canvases));

    Do("tap Menu Button", "tap Quest Button", "wait 0.2");
    Assert.Equal(UIManager.ScreenState.START_SCREEN, UIManager.Instance.CurrentScreenState);
    Assert.Equal(new[] { "Menu Button" }, Shown("Menu Group", "Menu Button"));

    Do("tap Menu Button", "tap Setting Button");
    Assert.Equal(UIManager.ScreenState.ACTION_SCREEN, UIManager.Instance.CurrentScreenState);

    Do("tap Menu Button", "tap Guide Button", "wait 0.05");
    Assert.Equal(new[] { "Tour Engine", "Menu" }, Scenes());
  }

  [Fact]
  public void AScreenBroadcastShowsExactlyItsCanvasAndGoBackReturns() {
    Do("wait 6.2");
    // The broadcast reaches the listeners outside any command; the frame run after it shows the
    // canvas change.
    Messenger<UIManager.ScreenState>.Broadcast("GOTO_SCREEN", UIManager.ScreenState.PROFILE_SELECT_SCREEN);
    Do("wait 0.05");
    Assert.Equal(new[] { "Profile Select Canvas" }, Shown(Canvases));

    Messenger<UIManager.ScreenState>.Broadcast("GOTO_SCREEN", UIManager.ScreenState.SETTINGS_SCREEN);
    Do("wait 0.05");
    Assert.Equal(new[] { "Setting Canvas" }, Shown(Canvases));

    UIManager.Instance.GoBackToScreen();
    Do("wait 0.05");
    Assert.Equal(UIManager.ScreenState.PROFILE_SELECT_SCREEN, UIManager.Instance.CurrentScreenState);
    Assert.Equal(new[] { "Profile Select Canvas" }, Shown(Canvases));
  }

  [Fact]
  public void TheTourButtonReplacesPlayWithTheTourAndTheLoaderDoesNotComeBack() {
    // The tap's frame loads Tour Engine alone, as a single load replacing Play and Menu; Menu
    // comes one frame later.
    Do("wait 6.2", "tap Tour Button");
    Assert.Equal(new[] { "Tour Engine" }, Scenes());
    Do("wait 0.05");
    Assert.Equal(new[] { "Tour Engine", "Menu" }, Scenes());

    // The Loader loaded on the way is gone with its six-second timer.
    Do("wait 6.5");
    Assert.Equal(new[] { "Tour Engine", "Menu" }, Scenes());
  }

  [Fact]
  public void ATrackedMarkerPlaysItsChapterAndClosesTheChat() {
    OpenTour();
    // 2.1 seconds lets the chat open first, so the check below shows that a tracked marker closes
    // it.
    Do("wait 2.1", "track talbelia TRACKED");
    Assert.Equal("talbelia", Get<Animator>("Guide 3").state);
    Assert.Equal("intro_tour", Playing());
    Assert.Empty(Shown("Chat Canvas"));

    Do("track rostelecom EXTENDED_TRACKED");
    Assert.Equal("rostelecom", Get<Animator>("Guide 1").state);
    Assert.Equal("rostelecom", Playing());

    Do("track belobl TRACKED");
    Assert.Equal("slavsya_otechestvo", Get<Animator>("Guide 2").state);
    Assert.Equal("slavsya_otechestvo", Playing());
    Assert.Equal(1f, Get<Animator>("Guide").speed);
  }

  [Fact]
  public void ALostOrBarelySeenMarkerStopsTheChapterAndAnUnknownOnePlaysNothing() {
    OpenTour();
    // LIMITED counts as barely seen: the chapter stops and the main Guide's animator is paused at
    // speed 0.
    Do("track talbelia TRACKED", "track talbelia LIMITED");
    Assert.Equal(0f, Get<Animator>("Guide").speed);
    Assert.Equal("stopped", Playing());

    Do("track belobl TRACKED", "track belobl NO_POSE");
    Assert.Equal("stopped", Playing());

    // The marker named nothing matches no chapter: no clip plays and Guide 1 keeps its null state.
    Do("track nothing TRACKED");
    Assert.Equal("stopped", Playing());
    Assert.Null(Get<Animator>("Guide 1").state);
  }

  [Fact]
  public void TheChatOpensAfterTwoSecondsAndTheMapAndChatButtonsToggleEachOther() {
    OpenTour();
    Do("wait 1.8");
    Assert.Empty(Shown("Chat Canvas"));
    Do("wait 0.2");
    Assert.Equal(new[] { "Chat Canvas" }, Shown("Chat Canvas", "Map Canvas"));

    Do("tap Message");
    Assert.Empty(Shown("Chat Canvas", "Map Canvas"));
    Do("tap Chat Button");
    Assert.Equal(new[] { "Chat Canvas" }, Shown("Chat Canvas", "Map Canvas"));
    Do("tap Map Button");
    Assert.Equal(new[] { "Map Canvas" }, Shown("Chat Canvas", "Map Canvas"));
    Do("tap Chat Button");
    Assert.Equal(new[] { "Chat Canvas" }, Shown("Chat Canvas", "Map Canvas"));
    Do("tap Chat Button");
    Assert.Empty(Shown("Chat Canvas", "Map Canvas"));
  }

  [Fact]
  public void TheRedButtonHoldsBackChaptersUntilTappedThenPlaysTheRunClip() {
    OpenTour();
    // Setting Button in the tour shows the Red Button, which holds back chapters until tapped: a
    // tracked marker then animates no guide and plays nothing.
    Do("tap Menu Button", "tap Setting Button");
    Assert.Equal(new[] { "Red Button" }, Shown("Red Button"));

    Do("track talbelia TRACKED");
    Assert.Null(Get<Animator>("Guide 3").state);
    Assert.Equal("stopped", Playing());

    Do("tap Red Button");
    Assert.Equal("run", Playing());
    Assert.Empty(Shown("Red Button"));
    Do("track rostelecom TRACKED");
    Assert.Equal("rostelecom", Playing());
  }

  [Fact]
  public void TheShotButtonCapturesTheScreenWithoutTheUIAndMovesThePicture() {
    // Focus is set to normal first, so the check after opening shows that the tour itself switches
    // to continuous autofocus.
    CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
    OpenTour();
    Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.focusMode);

    Do("tap Photo Button");
    var shot = Directory.GetFiles(Application.persistentDataPath, "Screenshot_*.jpg").Single();
    Assert.Empty(Shown("Tour UI"));
    Assert.Equal("shutter", Get<AudioSource>("AR Camera").lastClip.name);

    // After 22 frames the picture has been moved into the pictures folder and the Tour UI is shown
    // again.
    Do("wait 1.1");
    var moved = Path.Combine(CameraBehaviourScript.GetPicturesFolderPath(), Path.GetFileName(shot));
    Assert.True(File.Exists(moved));
    File.Delete(moved);
    Assert.False(File.Exists(shot));
    Assert.Equal(new[] { "Tour UI" }, Shown("Tour UI"));

    // A file standing where the pictures folder should be: the folder can't be made.
    var folder = CameraBehaviourScript.GetPicturesFolderPath().TrimEnd('/');
    // The real folder is set aside and a plain file takes its name, so the folder can't be made;
    // the finally block puts it back even when an assert fails.
    Directory.Move(folder, folder + ".kept");
    File.WriteAllText(folder, "");
    try {
      Do("tap Photo Button", "wait 1.1");
      File.Delete(Directory.GetFiles(Application.persistentDataPath, "Screenshot_*.jpg").Single());
      Assert.Equal(new[] { "Tour UI" }, Shown("Tour UI"));
    } finally {
      File.Delete(folder);
      Directory.Move(folder + ".kept", folder);
    }
  }

  [Fact]
  public void EscapeQuitsDestroyingEveryObjectAndANewRunStartsAnew() {
    Do("wait 6.2");
    var first = GameManager.Instance;
    Do("key Escape");
    Assert.False(Engine.Running);
    Assert.Empty(Scenes());
    // The engine's == treats a destroyed object as null; Assert.Null would compare the plain
    // reference, which is still there.
    Assert.True(GameManager.Instance == null);
    // The menu's OnDestroy took its listener away.
    Assert.Throws<InvalidOperationException>(() => Messenger.Broadcast("MENU_SHOW"));

    // Start works again after Quit: the registered scenes load anew and make a new GameManager.
    Program.Start();
    Assert.True(GameManager.Instance);
    Assert.NotSame(first, GameManager.Instance);
  }

  [Fact]
  public void ASavedConfigComesBackWithTheSameValues() {
    var file = Path.Combine(Application.persistentDataPath, "applicationConfig");
    // With no file, the load gives the default for the type, null for this class.
    File.Delete(file);
    Assert.Null(SaveLoadManager.LoadApplicationConfig());

    var config = new ApplicationConfig();
    var fields = typeof(ApplicationConfig).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
    fields.Single(f => f.Name == "currentUserUuid").SetValue(config, "a1b2");
    fields.Single(f => f.Name == "enableSFX").SetValue(config, false);
    fields.Single(f => f.Name == "levelMusic").SetValue(config, 2.5f);
    SaveLoadManager.SaveApplicationConfig(config);
    var loaded = SaveLoadManager.LoadApplicationConfig();
    File.Delete(file);

    Assert.All(fields, f => Assert.Equal(f.GetValue(config), f.GetValue(loaded)));
  }
}
