using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ZalriFen.Managers;

namespace ZalriFen {
  public class QuestSceneController: MonoBehaviour {
    void Start() {

    }

    void Awake() {

    }

    // Update is called once per frame
    void Update() {

    }
  }
}
