/*
 * Drives a slide-out menu through Messenger events. Awake caches the animators, hides everything
 * and subscribes to MENU_SHOW and MENU_HIDE, and OnDestroy removes the same subscriptions. Showing
 * activates the group, then plays the in-animations. Hiding plays the out-animations and
 * deactivates the group after 0.15 seconds. Each navigation button broadcasts MENU_HIDE, then
 * either sends a GOTO_SCREEN screen state and loads Play, or loads other scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using ZalriFen.Managers;

namespace ZalriFen {

public class MenuController : MonoBehaviour {
	[SerializeField] protected GameObject menuDismissButton;
	[SerializeField] protected GameObject menuOverlay;
	[SerializeField] protected GameObject menuSidebar;
	[SerializeField] protected GameObject menuGroup;

	protected Animator menuOverlayAnimator;
	protected Animator menuSidebarAnimator;
	protected Animator menuDismissButtonAnimator;

	/// <summary>
	/// Each of the four serialized objects needs an Animator, and the dismiss button needs a
	/// Button, because the results are used without checks.
	/// </summary>
	void Awake() {
		menuOverlayAnimator = menuOverlay.GetComponent<Animator>();
		menuSidebarAnimator = menuSidebar.GetComponent<Animator>();
		menuDismissButtonAnimator = menuDismissButton.GetComponent<Animator>();

		menuDismissButton.GetComponent<Button>().onClick.AddListener(OnMenuDismissButtonClick);

    //Name profile
    var menuProfileName = GameObject.Find("Name Text");
    // The profile text is filled with the operating-system user name.
    menuProfileName.GetComponent<Text>().text = System.Environment.UserName;

		// Set default animation state
		menuOverlayAnimator.Play("Hidden");
		menuSidebarAnimator.Play("Hidden");
		menuDismissButtonAnimator.Play("Hidden");

		// Disable menu group
		menuGroup.SetActive(false);

		// Register listener for menu event
		Messenger.AddListener("MENU_SHOW", OnShowMenu);
		// These handlers stay registered until OnDestroy removes the same method delegates.
		Messenger.AddListener("MENU_HIDE", OnHideMenu);
    // Set menu navigation button
    menuSidebar.transform.Find("Home Button").GetComponent<Button>().onClick.AddListener(GoToStartScreen);
    // The buttons are found by child name under the sidebar, so renaming one in the hierarchy
    // makes Find return null here.
    menuSidebar.transform.Find("Guide Button").GetComponent<Button>().onClick.AddListener(GoToTourScene);
    menuSidebar.transform.Find("Quest Button").GetComponent<Button>().onClick.AddListener(GoToQuestScene);
    menuSidebar.transform.Find("Setting Button").GetComponent<Button>().onClick.AddListener(GoToSettingScreen);
    menuSidebar.transform.Find("Name Text").GetComponent<Button>().onClick.AddListener(GoToProfileCardScreen);
	}

  private void OnDestroy() {
    Messenger.RemoveListener("MENU_SHOW", OnShowMenu);
		Messenger.RemoveListener("MENU_HIDE", OnHideMenu);
  }

  // Update is called once per frame
  void Update() {
	}

	// Handle show show menu event
	void OnShowMenu() {
		// The group is activated before the animations play, because animators on inactive objects
		// do not run.
		menuGroup.SetActive(true);
		menuOverlayAnimator.Play("Opacity In");
		menuSidebarAnimator.Play("Slide Right");
		menuDismissButtonAnimator.Play("Opacity In");
	}

	// Handle show hide menu event
	void OnHideMenu() {
		menuOverlayAnimator.Play("Opacity Out");
		menuSidebarAnimator.Play("Slide Left");
		menuDismissButtonAnimator.Play("Opacity Out");

		// Deactivation is delayed so the out-animations can play before the group disappears.
		StartCoroutine(DisableMenu());
	}

	IEnumerator DisableMenu() {
		yield return new WaitForSeconds(0.15f);
		menuGroup.SetActive(false);
	}

	// Handle dismiss button click
	void OnMenuDismissButtonClick() {
		// Going through the broadcast rather than calling OnHideMenu lets every MENU_HIDE listener
		// react, including PlaySceneController showing its menu button again.
		Messenger.Broadcast("MENU_HIDE");
	}

  public void GoToStartScreen() {
    Messenger.Broadcast("MENU_HIDE");
    // The screen state is broadcast first, and then the Play scene load is requested.
    Messenger<UIManager.ScreenState>.Broadcast("GOTO_SCREEN", UIManager.ScreenState.START_SCREEN);
    SceneManager.LoadScene("Play");
  }

  public void GoToSettingScreen() {
    Messenger.Broadcast("MENU_HIDE");
    // This sends ACTION_SCREEN and does not reload Play.
    Messenger<UIManager.ScreenState>.Broadcast("GOTO_SCREEN", UIManager.ScreenState.ACTION_SCREEN);
  }

	/// <summary>
	/// Method Show Profile Card
	/// </summary>
	public void GoToProfileCardScreen() {
    Messenger.Broadcast("MENU_HIDE");
    Messenger<UIManager.ScreenState>.Broadcast("GOTO_SCREEN", UIManager.ScreenState.PROFILE_CARD_SCREEN);
    SceneManager.LoadScene("Play");
	}

	public void GoToProfileFormScreen() {
    Messenger.Broadcast("MENU_HIDE");
    Messenger<UIManager.ScreenState>.Broadcast("GOTO_SCREEN", UIManager.ScreenState.PROFILE_FORM_SCREEN);
    SceneManager.LoadScene("Play");
  }

  public void GoToProfileSelectScreen() {
    Messenger.Broadcast("MENU_HIDE");
    Messenger<UIManager.ScreenState>.Broadcast("GOTO_SCREEN", UIManager.ScreenState.PROFILE_SELECT_SCREEN);
    SceneManager.LoadScene("Play");
  }

	public void GoToTourScene() {
    Messenger.Broadcast("MENU_HIDE");
    // The Loader scene is added on top first. Tour Engine then loads asynchronously in the default
    // single mode, which replaces the scenes that are loaded.
    SceneManager.LoadScene("Loader", LoadSceneMode.Additive);
    StartCoroutine(LoadYourAsyncScene());
	}

  /// <summary>
  /// This only waits until the asynchronous load reports done; nothing runs after the loop.
  /// </summary>
  IEnumerator LoadYourAsyncScene() {
    // The Application loads the Scene in the background as the current Scene runs.

    AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("Tour Engine");

    // Wait until the asynchronous scene fully loads
    while (!asyncLoad.isDone) {
        yield return null;
    }
  }

	/// <summary>
	/// Currently this only hides the menu.
	/// </summary>
	public void GoToQuestScene() {
    Messenger.Broadcast("MENU_HIDE");
  }
}

}
