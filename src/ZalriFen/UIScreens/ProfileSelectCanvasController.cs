/*
 * Attaches to the profile select canvas as a MonoBehaviour; its Start and Update perform no work.
 */
using ZalriFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace ZalriFen.UIScreens
{
    public class ProfileSelectCanvasController : MonoBehaviour
    {
        void Start()
        {
           
        }

        void Update()
        {
            
        }
    }
}
