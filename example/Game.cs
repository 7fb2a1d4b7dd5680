/*
 * Runs the plugin from a console. The constructor resets the static menu, button, plugin and
 * keyboard state, builds a QuitButton for copies to be made from, and points sign-in and database
 * calls at the local FirebaseServer. It then starts each plugin and loads the menu scene. Screen
 * walks the top presented menu, or the main menu's plugin buttons, and records every button it
 * numbers in shownButtons. Input maps a typed number back to that list, so a number means the
 * button from the last Screen call. Every Input except quit ends with one OnUpdate per plugin,
 * which counts as a frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalviDor;
using CalviDor.Firebase;
using CustomUI.BeatSaber;
using CustomUI.MenuButton;
using Firebase;
using IllusionInjector;
using IllusionPlugin;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The game's part: makes the main menu's QuitButton, hands the plugins to the loader, starts the
    /// Firebase stand-in, shows the menus as text and takes the player's typed lines.
    /// </summary>
    public class Game : IDisposable
    {
        /// <summary>
        /// Created with the Game and closed in Dispose. Its Url, a free loopback port, is the base
        /// for both InitialLogin's sign-in calls and its database calls.
        /// </summary>
        private readonly FirebaseServer firebase = new FirebaseServer();
        /// <summary>
        /// Rebuilt on every Screen call in print order, so entry n - 1 is the button shown as n.
        /// </summary>
        private readonly List<Button> shownButtons = new List<Button>();
        public bool quit;

        /// <summary>Other plugins are loaded before the BELRORIA one.</summary>
        public Game(params IPlugin[] otherPlugins)
        {
            // These lists are static and outlive a Game, so without clearing them a second Game in
            // the same process would see the previous run's menus, buttons, plugins and keyboard.
            CustomMenu.presented.Clear();
            MenuButtonUI.buttons.Clear();
            PluginManager.Plugins.Clear();
            Keyboard.open = null;
            // It must be named QuitButton because CreateButton and the sign-up view find their
            // template by that name. The child text lets SetButtonText and Screen read a label on
            // every copy.
            Button quitButton = new GameObject("QuitButton").AddComponent<Button>();
            new GameObject("Text").AddComponent<TextMeshProUGUI>().transform.SetParent(quitButton.transform, false);
            InitialLogin.authUrl = firebase.Url;
            InitialLogin.databaseUrl = firebase.Url;
            // With the plugin appended last, it also comes last in the OnUpdate and
            // OnApplicationQuit loops, which walk PluginManager.Plugins in this order.
            foreach (IPlugin plugin in otherPlugins.Append(new Plugin()))
            {
                PluginManager.Plugins.Add(plugin);
                plugin.OnApplicationStart();
            }
            // Loaded only after every OnApplicationStart, so handlers that plugins add to
            // SceneManager.sceneLoaded are already in place for this first MenuCore.
            SceneManager.LoadScene("MenuCore");
        }

        /// <summary>The menu on top, its texts and its buttons numbered, and the keyboard if one is open.</summary>
        public string Screen()
        {
            StringBuilder screen = new StringBuilder();
            shownButtons.Clear();
            // The last presented menu is the top one. When none is presented, the plugins'
            // main-menu buttons are listed instead.
            CustomMenu menu = CustomMenu.presented.LastOrDefault();
            if (menu == null)
            {
                screen.AppendLine("== Main menu ==");
                foreach (Button button in MenuButtonUI.buttons) Show(button.transform, screen);
            }
            else
            {
                screen.AppendLine($"== {menu.title} ==");
                // The left view is walked first, so its buttons get the lower numbers.
                if (menu.leftViewController != null) Show(menu.leftViewController.transform, screen);
                Show(menu.mainViewController.transform, screen);
            }
            if (Keyboard.open != null) screen.AppendLine($"[keyboard] {Keyboard.open.title} (now: {Keyboard.open.initialValue}): type the entry");
            return screen.ToString();
        }

        private void Show(Transform transform, StringBuilder screen)
        {
            Button button = transform.GetComponent<Button>();
            if (button != null)
            {
                shownButtons.Add(button);
                // A button marked (off) is not interactable. Input still accepts its number but
                // does not invoke it.
                screen.AppendLine($"  {shownButtons.Count}. {button.GetComponentInChildren<TMP_Text>().text}{(button.interactable ? "" : " (off)")}");
                return;
            }
            TMP_Text text = transform.GetComponent<TMP_Text>();
            if (text != null) screen.AppendLine("  " + text.text);
            for (int i = 0; i < transform.childCount; i++) Show(transform.GetChild(i), screen);
        }

        /// <summary>One typed line, then a frame.</summary>
        public void Input(string line)
        {
            string[] words = line.Trim().Split(' ');
            // An open keyboard takes the whole untrimmed line, even a number or "quit". Enter
            // clears Keyboard.open before running its callbacks, so a callback that opens the next
            // keyboard leaves that one open.
            if (Keyboard.open != null)
            {
                Keyboard.open.Enter(line);
            }
            else if (int.TryParse(line, out int number) && number >= 1 && number <= shownButtons.Count)
            {
                if (shownButtons[number - 1].interactable) shownButtons[number - 1].onClick.Invoke();
            }
            else if (words[0] == "play" && words.Length > 2 && Enum.TryParse(words.Last(), true, out BeatmapDifficulty difficulty))
            {
                // The words between play and the last word form the song name. For example, "play
                // Long Song X" gives songName "Long Song" when X parses, ignoring case, as a
                // BeatmapDifficulty. Because words.Length must exceed 2, at least one song word is
                // needed.
                BeatmapLevel level = new BeatmapLevel { songName = string.Join(" ", words.Skip(1).Take(words.Length - 2)) };
                BS_Utils.Plugin.LevelData.GameplayCoreSceneSetupData = new GameplayCoreSceneSetupData
                {
                    difficultyBeatmap = new DifficultyBeatmap { level = level, difficulty = difficulty },
                    gameplayModifiers = new GameplayModifiers()
                };
                BS_Utils.Plugin.LevelData.IsSet = true;
                SceneManager.LoadScene("GameCore");
            }
            else if (line == "menu")
            {
                SceneManager.LoadScene("MenuCore");
            }
            else if (line == "quit")
            {
                // Returns before the update loop, since Quit has already sent OnApplicationQuit to
                // each plugin.
                Quit();
                return;
            }
            else
            {
                Console.WriteLine("Type a button's number, play SONG DIFFICULTY, menu or quit.");
            }
            // Runs after every line, recognised or not, except quit. A line whose handling throws
            // skips it.
            foreach (IPlugin plugin in PluginManager.Plugins) plugin.OnUpdate();
        }

        private void Quit()
        {
            quit = true;
            foreach (IPlugin plugin in PluginManager.Plugins) plugin.OnApplicationQuit();
            Application.Quit();
        }

        public void Dispose()
        {
            // The quit flag stops OnApplicationQuit from running a second time after the player
            // has already typed quit.
            if (!quit) Quit();
            firebase.Dispose();
        }
    }
}
