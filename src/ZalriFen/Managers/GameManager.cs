/*
 * Keeps one persistent game manager across scene loads and handles the Escape key, which on
 * Android is also the back button. Awake stores the first instance in a static field and destroys
 * any later copy, so Instance points at the surviving object. ApplicationConfig is a static slot
 * with a public setter, shared no matter which instance is alive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZalriFen.Managers
{
    public sealed class GameManager : MonoBehaviour
    {
        private static GameManager instance;
        private static ApplicationConfig applicationConfig;

        private bool gameStarted;
        private bool gameRunning;

        private GameManager()
        {
        }

        public static GameManager Instance
        {
            get { return instance; }
        }

        public static ApplicationConfig ApplicationConfig
        {
            get { return applicationConfig;
            }
            set { applicationConfig = value; }
        }

        public bool GameStarted
        {
            get { return gameStarted; }
            set { gameStarted = value; }
        }
        
        public bool GameRunning
        {
            get { return gameRunning; }
            set { gameRunning = value; }
        }

        void Awake()
        {
            if (instance == null)
            {
                // DontDestroyOnLoad keeps this object when a non-additive scene load replaces the
                // current scenes.
                DontDestroyOnLoad(this.gameObject);
                instance = this;
            }
            else if (instance != this)
            {
                // A second copy, for example from reloading a scene that contains the manager,
                // removes its whole GameObject.
                Destroy(this.gameObject);
            }
        }

        void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android the app is sent to the background through the current activity's
                    // moveTaskToBack(true) instead of being quit.
                    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                    currentActivity.Call<bool>("moveTaskToBack", new object[] { true });
                }
                else
                {
                    // On other platforms Application.Quit ends the player; in the editor it has no
                    // effect.
                    Application.Quit();
                }
            }
        }
    }
}
