/*
 * Attaches to the settings canvas as a MonoBehaviour; its Start and Update perform no work.
 */
using ZalriFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace ZalriFen.UIScreens
{
    public class SettingCanvasController : MonoBehaviour
    {
        void Start()
        {
           
        }

        void Update()
        {
            
        }
    }
}
