/*
 * Runs the tour scene: it loads the Menu scene on top, wires the on-screen buttons, plays narrated
 * chapters with guide animations, and manages the chat, the map and a red action button. Control
 * arrives mostly through Messenger events: "PLAY_INTRO" plays a chapter, "STOP_INTRO" freezes
 * animators and audio, "MENU_HIDE" brings the menu button back, and "GOTO_SCREEN" with
 * ACTION_SCREEN arms the red button. The two flags showActionButton and showActionButtonWait are
 * the shared state, and RunHome clears both. Awake registers four listeners and OnDestroy removes
 * the same four.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZalriFen.Managers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZalriFen
{
    public class TourSceneController : MonoBehaviour
    {
        #region Unity Serialize Fields
        /// <summary>
        /// Narration clips: PlayChapter plays one per chapter, and _runClip plays when the red
        /// button is pressed.
        /// </summary>
        [SerializeField] protected AudioClip _introTourClip;
        [SerializeField] protected AudioClip _slavsyaOtechestvoClip;
        [SerializeField] protected AudioClip _rostelecomClip;
        [SerializeField] protected AudioClip _runClip;
        /// <summary>
        /// One source plays every clip; PlayChapter passes its volume, set to 0.6 in Awake, as the
        /// scale.
        /// </summary>
        [SerializeField] protected AudioSource audioEngine;
        [SerializeField] protected GameObject menuShowButton;
        [SerializeField] protected GameObject messageButton;
        [SerializeField] protected GameObject mapButton;
        [SerializeField] protected GameObject photoButton;
        [SerializeField] protected GameObject redButton;
        [SerializeField] protected GameObject chatCanvas;
        [SerializeField] protected GameObject mapCanvas;
        [SerializeField] protected GameObject guideModel;
        /// <summary>
        /// Each animator is cached from its guide model in Awake; PlayChapter sets its speed to 1
        /// and PauseChapter sets it to 0.
        /// </summary>
        private Animator guideAnimator;
        [SerializeField] protected GameObject guide1Model;
        private Animator guide1Animator;
        [SerializeField] protected GameObject guide2Model;
        private Animator guide2Animator;
        [SerializeField] protected GameObject guide3Model;
        private Animator guide3Animator;
        #endregion

        /// <summary>
        /// While true, Update reactivates the red button every frame, so HideRedButton alone cannot
        /// keep it hidden; only RunHome clears this flag.
        /// </summary>
        private bool showActionButton;
        /// <summary>
        /// Set together with showActionButton; PauseChapter clears it, and NeedActionAfterPlay
        /// shows the button only if it is still set after its wait.
        /// </summary>
        private bool showActionButtonWait;
        protected TourChapters currentTourChapter;

        void Start()
        {

        }

        void Awake()
        {
            showActionButton = false;
            showActionButtonWait = false;

            // The additive load keeps this scene and adds the Menu scene's objects beside it; the
            // load finishes on the next frame rather than within this call.
            SceneManager.LoadScene("Menu", LoadSceneMode.Additive);

            // An unassigned Unity object reference tests false, so a button that is not assigned
            // is skipped.
            if (menuShowButton)
            {
                menuShowButton.GetComponentInChildren<Button>().onClick.AddListener(ShowMenu);
            }

            // Each subscription here has a matching RemoveListener in OnDestroy; a new
            // subscription needs its removal there too.
            Messenger.AddListener("MENU_HIDE", OnHideMenu);
            Messenger<TourChapters>.AddListener("PLAY_INTRO", PlayChapter);
            Messenger.AddListener("STOP_INTRO", PauseChapter);
            Messenger<UIManager.ScreenState>.AddListener("GOTO_SCREEN", NeedActionCustom);

            audioEngine.volume = 0.6f;

            guideAnimator = guideModel.GetComponent<Animator>();
            
            guide1Animator = guide1Model.GetComponent<Animator>();
            guide2Animator = guide2Model.GetComponent<Animator>();
            guide3Animator = guide3Model.GetComponent<Animator>();

            currentTourChapter = TourChapters.INTRO_TOUR;

            // GameObject.Find only finds active objects, so an object named "Message" with a
            // Button must be active when Awake runs.
            var doneMessageButton = GameObject.Find("Message").GetComponent<Button>();
            doneMessageButton.onClick.AddListener(HideChat);
                 
            // Chat, map and red button start hidden; LazyShowChat brings the chat back two seconds
            // later.
            HideChat();
            HideMap();
            HideRedButton();
            
            StartCoroutine(LazyShowChat());
            
            if (mapButton)
            {
                mapButton.GetComponentInChildren<Button>().onClick.AddListener(ToggleMap);
            }

            if (messageButton)
            {
                messageButton.GetComponentInChildren<Button>().onClick.AddListener(ToggleChat);
            }
            
            if (redButton)
            {
                redButton.GetComponentInChildren<Button>().onClick.AddListener(RunHome);
            }
        }

        void Update()
        {
            if (showActionButton)
            {
                redButton.SetActive(true);
            }
        }
        
        void OnDestroy()
        {
            Messenger.RemoveListener("MENU_HIDE", OnHideMenu);
            Messenger<TourChapters>.RemoveListener("PLAY_INTRO", PlayChapter);
            Messenger.RemoveListener("STOP_INTRO", PauseChapter);
            Messenger<UIManager.ScreenState>.RemoveListener("GOTO_SCREEN", NeedActionCustom);
        }

        public void ShowMenu()
        {
            Debug.Log("Show Menu");
            // The menu button stays hidden while the menu is open and reappears when "MENU_HIDE"
            // reaches OnHideMenu.
            menuShowButton.SetActive(false);

            Messenger.Broadcast("MENU_SHOW");
        }

        public void OnHideMenu()
        {
            menuShowButton.SetActive(true);
        }

        public void PlayChapter(TourChapters chapter)
        {
            // Speeds are reset first, so a chapter call always unfreezes guides paused by
            // PauseChapter, even when no clip then plays.
            guideAnimator.speed = 1f;
            guide1Animator.speed = 1f;
            guide2Animator.speed = 1f;
            guide3Animator.speed = 1f;
            
            if (chatCanvas.activeSelf)
            {
                HideChat();
            }
            
            // SILENCE, or a red button that is visible, only unfreezes the animators and closes
            // the chat. For example, after ACTION_SCREEN arms the button and Update shows it,
            // later "PLAY_INTRO" events start no narration until RunHome hides it.
            if (chapter.Equals(TourChapters.SILENCE) || redButton.activeSelf)
                return;
            
            // Each chapter pairs one guide's animation state with its clip; any other enum value
            // plays nothing.
            switch (chapter)
            {
                case TourChapters.INTRO_TOUR:
                    guide3Animator.Play("talbelia");
                    audioEngine.PlayOneShot(_introTourClip, audioEngine.volume);
                    break;
                case TourChapters.ROSTELECOM_TOUR:
                    guide1Animator.Play("rostelecom");
                    audioEngine.PlayOneShot(_rostelecomClip, audioEngine.volume);
                    break;
                case TourChapters.BELOBL_TOUR:
                    guide2Animator.Play("slavsya_otechestvo");
                    audioEngine.PlayOneShot(_slavsyaOtechestvoClip, audioEngine.volume);
                    break;
                    
            }
        }

        public void PauseChapter()
        {
            if (showActionButtonWait)
            {
                showActionButtonWait = false;
            }
            
            // Animations stay frozen until the next PlayChapter sets the speed back to 1.
            guideAnimator.speed = 0f;
            guide1Animator.speed = 0f;
            guide2Animator.speed = 0f;
            guide3Animator.speed = 0f;
            
            audioEngine.Stop();
        }

        public void HideChat()
        {
            chatCanvas.SetActive(false);
        }
        
        public void ShowChat()
        {
            chatCanvas.SetActive(true);
        }
        
        public void HideMap()
        {
            mapCanvas.SetActive(false);
        }
        
        public void ShowMap()
        {
            mapCanvas.SetActive(true);
        }
        
        /// <summary>
        /// Chat and map are never open together: each toggle closes the other canvas before
        /// flipping its own, as ToggleChat does the other way round.
        /// </summary>
        public void ToggleMap()
        {
            if (chatCanvas.activeSelf)
            {
                chatCanvas.SetActive(false);
            }
            
            mapCanvas.SetActive(!mapCanvas.activeSelf);
        }
        
        public void ToggleChat()
        {
            if (mapCanvas.activeSelf)
            {
                mapCanvas.SetActive(false);
            }
            
            chatCanvas.SetActive(!chatCanvas.activeSelf);
        }
        
        IEnumerator LazyShowChat()
        {
            // ShowChat is called, not a toggle, so the chat is open after two seconds even if the
            // user closed it in the meantime.
            yield return new WaitForSeconds(2.0f);
            ShowChat();
        }

        public void HideRedButton()
        {
            redButton.SetActive(false);
        }
        
        public void ShowRedButton()
        {
            redButton.SetActive(true);
        }

        IEnumerator NeedActionAfterPlay(AudioClip clip)
        {
            // Waits the clip's length plus 7 seconds, so a 30-second clip shows the button 37
            // seconds later, and only if showActionButtonWait is still set then.
            yield return new WaitForSeconds(clip.length + 7.0f);

            if (showActionButtonWait)
            {
                ShowRedButton();
            }
        }
        
        public void NeedActionCustom(UIManager.ScreenState state)
        {
            // Other screen states leave both flags as they are, so they turn false again only
            // through RunHome, or PauseChapter for the wait flag.
            if (state.Equals(UIManager.ScreenState.ACTION_SCREEN))
            {
                showActionButton = true;
                showActionButtonWait = true;
            }
        }
        
        public void RunHome()
        {
            // The scale multiplies the source volume, so the run clip plays at 0.6 × 1.4 = 0.84.
            audioEngine.PlayOneShot(_runClip, 1.4f);
            // Both flags are cleared before hiding; otherwise Update would turn the button back on
            // in the next frame.
            showActionButton = false;
            showActionButtonWait = false;
            HideRedButton();
        }
    }
}
