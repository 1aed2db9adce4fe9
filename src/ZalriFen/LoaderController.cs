/*
 * Acts as a splash step: six seconds after Awake it marks GameManager's game as started and loads
 * the Play scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZalriFen.Managers;

namespace ZalriFen {

public class LoaderController : MonoBehaviour
{
    private void Awake()
    {
        StartCoroutine(GoToStartScreen());
    }

    // Update is called once per frame
    private void Update()
    {
        if (GameManager.Instance != null)
        {
            var started = GameManager.Instance.GameStarted;
        }
    }

    /// <summary>
    /// GameManager.Instance must exist when the wait ends, since it is used without a null check.
    /// </summary>
    private IEnumerator GoToStartScreen()
    {
        yield return new WaitForSeconds(6);
        GameManager.Instance.GameStarted = true;

        SceneManager.LoadScene("Play");
    }
}

}
