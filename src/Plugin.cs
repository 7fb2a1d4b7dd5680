using System;
using IllusionPlugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CustomUI.BeatSaber;
using CustomUI.MenuButton;
using CalviDor.Firebase;
using CalviDor.JallaRenUI;
using CalviDor.RPC;

namespace CalviDor
{
    /// <summary>
    /// What the game's loader starts: holds the signed-in account and its profile, starts the Discord
    /// presence and adds the BELRORIA button to the main menu.
    /// </summary>
    public class Plugin : IPlugin
    {
        public static UserData userData;
        public static FirebaseUser loggedInUser;
        public static InitialLogin fireBase;
        public static string modLog = "[BELRORIA] ";
        private YURpresence presence;
        private Button menuButton;

        public string Name => "BELRORIA";

        public static void Log(string log_info)
        {
            Console.WriteLine(modLog + log_info);
        }

        /// <summary>Starts with an empty profile and signed out.</summary>
        public void OnApplicationStart()
        {
            userData = new UserData();
            loggedInUser = new FirebaseUser();
            presence = new GameObject("YURpresence").AddComponent<YURpresence>();
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        }

        /// <summary>
        /// The first menu scene gets the BELRORIA button; every later one is the menu shown again after
        /// a song, so the presence goes back to the menu.
        /// </summary>
        private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != "MenuCore") return;
            if (menuButton != null)
            {
                YURpresence.Menu();
                return;
            }
            CustomMenu menu = BeatSaberUI.CreateCustomMenu<CustomMenu>("BELRORIA");
            menu.SetMainViewController(BeatSaberUI.CreateViewController<YURmainMenu>(), false);
            menuButton = MenuButtonUI.AddButton("BELRORIA", delegate ()
            {
                menu.Present();
            });
        }

        public void OnUpdate()
        {
            presence.OnUpdate();
        }

        public void OnApplicationQuit()
        {
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        }
    }
}
