/*
 * Shows one of five canvases to match UIManager's current screen state, checked every frame. It
 * also manages the button that opens the menu from the Menu scene, which Awake loads additively.
 * Pressing the button hides it and broadcasts MENU_SHOW, and any MENU_HIDE broadcast makes it
 * visible again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ZalriFen.Managers;

namespace ZalriFen {
public class PlaySceneController: MonoBehaviour {
  [SerializeField] protected GameObject menuShowButton;

	[SerializeField] public GameObject startCanvas;
	[SerializeField] public GameObject profileSelectCanvas;
	[SerializeField] public GameObject profileCardCanvas;
	[SerializeField] public GameObject profileFormCanvas;
	[SerializeField] public GameObject settingCanvas;

	/// <summary>
	/// This cached copy is compared with UIManager every frame and starts at the enum's default
	/// value. The canvases are only reset when the two differ.
	/// </summary>
	private UIManager.ScreenState _localScreenState;

  void Awake() {
    menuShowButton.GetComponentInChildren<Button>().onClick.AddListener(ShowMenu);
    SceneManager.LoadScene("Menu", LoadSceneMode.Additive);
    Messenger.AddListener("MENU_HIDE", OnHideMenu);
	}

	void Start() {

  }

  void OnDestroy() {
    Messenger.RemoveListener("MENU_HIDE", OnHideMenu);
  }

  public void ShowMenu() {
    Debug.Log("Show Menu");
    // The button stays hidden while the menu is open, until OnHideMenu restores it on MENU_HIDE.
    menuShowButton.SetActive(false);
    Messenger.Broadcast("MENU_SHOW");
  }

  public void OnHideMenu() {
    menuShowButton.SetActive(true);
  }

	public void Clear () {
		startCanvas.SetActive(false);
		profileSelectCanvas.SetActive(false);
		profileCardCanvas.SetActive(false);
		profileFormCanvas.SetActive(false);
		settingCanvas.SetActive(false);
	}

	void Update() {
		if(_localScreenState != UIManager.Instance.CurrentScreenState) {
			_localScreenState = UIManager.Instance.CurrentScreenState;
			// Clear hides all five canvases before one is enabled, so at most one is visible.
			Clear();
				switch(_localScreenState) {
					case UIManager.ScreenState.START_SCREEN:
						startCanvas.SetActive(true);
						break;
					case UIManager.ScreenState.PROFILE_SELECT_SCREEN:
						profileSelectCanvas.SetActive(true);
						break;
					case UIManager.ScreenState.PROFILE_FORM_SCREEN:
						profileFormCanvas.SetActive(true);
						break;
					case UIManager.ScreenState.PROFILE_CARD_SCREEN:
						profileCardCanvas.SetActive(true);
						break;
					case UIManager.ScreenState.SETTINGS_SCREEN:
						settingCanvas.SetActive(true);
						break;
					// Any other state falls back to the start canvas. For example, ACTION_SCREEN
					// from MenuController's settings button shows startCanvas, not settingCanvas.
					default:
						startCanvas.SetActive(true);
						break;
				}
			}
		}
	}
}
