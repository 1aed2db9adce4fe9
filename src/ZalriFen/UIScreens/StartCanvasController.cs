/*
 * Drives the start screen: Awake wires the tour button to TourSceneOpen and the quest button to
 * QuestSceneOpen. Opening the tour adds the Loader scene on top, then starts loading "Tour Engine"
 * asynchronously in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZalriFen.Managers;
using UnityEngine.SceneManagement;

namespace ZalriFen.UIScreens
{
    public class StartCanvasController : MonoBehaviour
    {
        [SerializeField] protected GameObject tourSceneButton;
        [SerializeField] protected GameObject questSceneButton;

        void Awake()
        {
            tourSceneButton.GetComponentInChildren<Button>().onClick.AddListener(TourSceneOpen);
            questSceneButton.GetComponentInChildren<Button>().onClick.AddListener(QuestSceneOpen);
        }

        void Update()
        {
            
        }

        public void TourSceneOpen()
        {
            SceneManager.LoadScene("Loader", LoadSceneMode.Additive);
            StartCoroutine(LoadYourAsyncScene());
        }

        public void QuestSceneOpen()
        {
            
        }
        
        IEnumerator LoadYourAsyncScene()        
        {
            // With no LoadSceneMode argument the load is Single, so once it finishes the start
            // screen and Loader scenes are unloaded.
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("Tour Engine");

            // Yielding null checks isDone once per frame until the load completes.
            while (!asyncLoad.isDone)
            {
                yield return null;
            }
        }
    }
}
