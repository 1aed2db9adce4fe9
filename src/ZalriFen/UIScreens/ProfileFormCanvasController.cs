/*
 * Attaches to the profile form canvas as a MonoBehaviour; its Start and Update perform no work.
 */
using ZalriFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace ZalriFen.UIScreens
{
    public class ProfileFormCanvasController : MonoBehaviour
    {
        void Start()
        {
           
        }

        void Update()
        {
            
        }
    }
}
