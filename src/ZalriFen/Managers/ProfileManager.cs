/*
 * Keeps a single ProfileManager across scene loads: the first instance to wake becomes Instance
 * and survives scene changes, and any later copy destroys its own GameObject.
 */
using ZalriFen.Data;
using UnityEngine;

namespace ZalriFen.Managers
{
    public class ProfileManager : MonoBehaviour
    {
        private static ProfileManager instance;

        public static ProfileManager Instance
        {
            get { return instance; }
        }

        void Awake()
        {
            if (instance == null)
            {
                DontDestroyOnLoad(this.gameObject);
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
