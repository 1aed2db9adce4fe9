/*
 * Provides a persistent singleton and static helpers that store and fetch the ApplicationConfig
 * through the SaveGameFree library. The static methods need no instance, so they can run before or
 * without the Awake singleton setup.
 */
using ZalriFen.Data;
using BayatGames.SaveGameFree;
using UnityEngine;

namespace ZalriFen.Managers
{
    public class SaveLoadManager : MonoBehaviour
    {
        private static SaveLoadManager instance;

        public static SaveLoadManager Instance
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
        public static ApplicationConfig LoadApplicationConfig()
        {
            // Save and load must use the same identifier string, so both methods hard-code
            // "applicationConfig".
            return SaveGame.Load<ApplicationConfig>("applicationConfig");
        }

        public static void SaveApplicationConfig(ApplicationConfig applicationConfig)
        {
            SaveGame.Save<ApplicationConfig>("applicationConfig", applicationConfig);
        }

        public static void SaveAccount()
        {
        }

        public static void LoadAccount(string uuid)
        {
        }

        public static void SaveProgress()
        {
        }

        public static void LoadProgress()
        {
        }
    }
}
