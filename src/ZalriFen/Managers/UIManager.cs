/*
 * Tracks which UI screen is current, as one persistent singleton. The surviving instance
 * subscribes GoToScreen to the "GOTO_SCREEN" Messenger event, so any broadcast of that event with
 * a ScreenState moves the current state and remembers the one before it. Only one step of history
 * is kept.
 */
using UnityEngine;

namespace ZalriFen.Managers
{
    public class UIManager : MonoBehaviour
    {
        private static UIManager instance;
        
        public enum ScreenState { NONE, START_SCREEN, PROFILE_SELECT_SCREEN, PROFILE_FORM_SCREEN, PROFILE_CARD_SCREEN, SETTINGS_SCREEN, ACTION_SCREEN }
        /// <summary>
        /// The state begins at START_SCREEN, while previousScreenState begins at NONE, the enum's
        /// default value.
        /// </summary>
        private ScreenState currentScreenState = ScreenState.START_SCREEN;
        private ScreenState previousScreenState;
        public static UIManager Instance
        {
            get { return instance; }
        }

        void Awake()
        {
            if (instance == null)
            {
                DontDestroyOnLoad(this.gameObject);
                instance = this;
                
                // Only the instance that survives subscribes, so duplicates that are being
                // destroyed never react to the broadcast.
                Messenger<ScreenState>.AddListener("GOTO_SCREEN", GoToScreen);
                
            }
            else if (instance != this)
            {
                Destroy(this.gameObject);
            }
        }
        
        public ScreenState CurrentScreenState
        {
            get { return currentScreenState; }
            set { currentScreenState = value; }
        }
        
        public void GoToScreen(ScreenState screenState)
        {
            previousScreenState = currentScreenState;
            currentScreenState = screenState;
        }
        
        public void GoBackToScreen()
        {
            // previousScreenState is left unchanged, so a second GoBackToScreen stays on the same
            // screen; before any GoToScreen it returns NONE.
            currentScreenState = previousScreenState;
        }
    }
}
