/*
 * Publishes Discord rich presence for the game. Awake returns at once when a plugin named
 * "BeatSaberDiscordPresence" is loaded; otherwise it subscribes to scene events, initializes
 * Discord RPC, builds menu text from the user's calorie data (falling back to fixed defaults on
 * any exception) and sends the menu presence. When a scene named "GameCore" loads, it reads the
 * level from BS_Utils and sends the song name and difficulty. Menu and the scene handler both edit
 * the one static Presence object and push it, and OnApplicationQuit unsubscribes and shuts RPC
 * down.
 */
using IllusionPlugin;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using static CalviDor.Plugin;
using IllusionInjector;
using System.Runtime.InteropServices;

namespace CalviDor.RPC
{
    public class YURpresence : MonoBehaviour
    {
        /// <summary>
        /// Holds the beatmap of the most recent GameCore load.
        /// </summary>
        private IDifficultyBeatmap difficultyBeatmap;
        #region discordVariables
        #region menuDiscordVariables
        /// <summary>
        /// One shared presence object that Menu and the scene handler change in place before each
        /// send; readonly fixes only the reference.
        /// </summary>
        public static readonly DiscordRpc.RichPresence Presence = new DiscordRpc.RichPresence();
        public static string menuDetails = "BELRORIA.fit";
        public static string menuState = "Stretching...";
        public static string menuLargeImageText = "Getting Warmed Up";
        public static string menuSmallImageText = "Running Modified Beat Saber with BELRORIA Fit";
        /// <summary>
        /// When true, Menu sets the start time to now so an elapsed timer shows; when false it
        /// sends 0.
        /// </summary>
        public static bool showMenuTimer = true;
        #endregion

        #region beatmapDiscordVariables
        public string BeatsaberDiscordID = "YOUR_DISCORD_APP_ID";
        public bool igShowIfSongIsCustom = true;
        public bool igShowNoFailOption = true;
        public bool igShowInstantFailOption = true;
        public string igLargeImageText = "Chopping blocks!";
        public string igSmallImageText = "Playing BeatSaber!";
        #endregion
        #endregion
        #region eventstuff
        private void Awake()
        {
            // With the other presence plugin loaded, nothing is subscribed or initialized and no
            // presence is sent.
            if (IllusionInjector.PluginManager.Plugins.Any(x => x.Name == "BeatSaberDiscordPresence")) return;
            SceneManager.activeSceneChanged += SceneManagerOnActiveSceneChanged;
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
            #region DiscordRpcInitialisation
            DiscordRpc.EventHandlers handlers = new DiscordRpc.EventHandlers();
            // Initialization errors are only printed, and Awake goes on to the menu settings.
            try
            {
                DiscordRpc.Initialize(BeatsaberDiscordID, ref handlers, false, String.Empty, 0);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            #endregion

            #region menuDiscordSettings
            // Reading the user's calorie data can throw; the catch then restores default menu and
            // in-game strings.
            try
            {
                menuDetails = "BELRORIA Fit";
                // Menu does not send menuState; it builds Presence.state from today's calories
                // instead.
                menuState = "Weekly Calories: " + Plugin.userData.userGameData.weekly_calories;
                menuLargeImageText = "Running a modified version of Beat Saber";
                menuSmallImageText = "BELRORIA Fit MOD | https://fitmod.example";
                Log("Configuration read and applied.");
            }
            catch (Exception e)
            {
                Log("Reading configuration failed. Reverting to original settings.");
                Log("Is it a possible user side error? Check the technical report:");
                Log("Error Report: " + e);
                menuDetails = "In Menus";
                menuState = "Idling...";
                menuLargeImageText = "In the menus...";
                menuSmallImageText = "Running a modified version of BeatSaber";
                showMenuTimer = true;
                igShowIfSongIsCustom = true;
                igShowNoFailOption = true;
                igShowInstantFailOption = true;
                igLargeImageText = "Chopping blocks!";
                igSmallImageText = "Playing BeatSaber!";
                Log("Settings reverted.");
            }
            #endregion
            // Sends the first menu presence right after setup.
            Menu();
        }
        #endregion
        #region activation
        #region presenceControlls

        public static void Menu()
        {

            try
            {
                if (IllusionInjector.PluginManager.Plugins.Any(x => x.Name == "BeatSaberDiscordPresence")) return;
                Log("Menu Created");
                Presence.details = menuDetails;
                // The daily calorie value is read on every call, so each Menu call refreshes it.
                Presence.state = "Daily Calories: " + Plugin.userData.userGameData.todays_calories;
                // Seconds since the Unix epoch, with the cast dropping any fraction.
                if (showMenuTimer) Presence.startTimestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
                if (!showMenuTimer) Presence.startTimestamp = 0;
                // Image keys name art assets of the Discord application.
                Presence.largeImageKey = "bsclose";
                Presence.largeImageText = menuLargeImageText;
                Presence.smallImageKey = "yurlogo";
                Presence.smallImageText = menuSmallImageText;
                DiscordRpc.UpdatePresence(Presence);
            }
            catch
            {
                Log("Error sending Menu DiscordRP data!");
            }
        }

        public static void Log(string log_info)
        {
            CalviDor.Plugin.Log("[DRP] " + log_info);
        }
        #endregion
        #region sceneEvents
        private void SceneManager_sceneLoaded(Scene newSceneName, LoadSceneMode arg1)
        {
            // Same guard as Awake, so no game presence is sent while the other plugin is loaded.
            if (IllusionInjector.PluginManager.Plugins.Any(x => x.Name == "BeatSaberDiscordPresence")) return;

            try
            {
                // Only the "GameCore" scene is handled; loads of other scenes change nothing.
                if (newSceneName.name == "GameCore")
                {
                    #region songInfo
                    #region dataFetching
                    try
                    {
                        Log("Fetching resources for Discord RP");
                        // Without level data from BS_Utils the handler returns and the presence is
                        // left as it was.
                        if (!BS_Utils.Plugin.LevelData.IsSet)
                        {
                            return;
                        }
                        var gameplayCoreSceneSetupData = BS_Utils.Plugin.LevelData?.GameplayCoreSceneSetupData;
                        difficultyBeatmap = gameplayCoreSceneSetupData.difficultyBeatmap;
                        var gameplayModifiers = gameplayCoreSceneSetupData.gameplayModifiers;
                        //Level Info
                        
                        
                        Log("GameplayModifiers");
                        Log("difficultyBeatmap: " + difficultyBeatmap);
                        Log("difficultyBeatmap: " + difficultyBeatmap.difficulty);
                        Log("difficultyBeatmap: " + difficultyBeatmap.level.songName);
                        BeatmapDifficulty diffEnum = difficultyBeatmap.difficulty;
                        String songName = difficultyBeatmap.level.songName;
                        // A song named X played on Expert gives "X [Expert]".
                        string songDiff = $"{songName} [{diffEnum}]";
                        Log("Made it to this point");
                        Presence.details = songDiff;
                        Presence.state = "Starting up";
                        // Restarts the timer so the shown elapsed time counts from the song's
                        // start.
                        Presence.startTimestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
                        Presence.largeImageKey = "bsclose";
                        Presence.largeImageText = igLargeImageText;
                        Presence.smallImageKey = "yurlogo";
                        Presence.smallImageText = igSmallImageText;
                        DiscordRpc.UpdatePresence(Presence);
                    }
                    catch (Exception e)
                    {
                        Log("Could not build song info! "+e);
                    }
                    #endregion
                    #endregion
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Subscribed in Awake and removed again in OnDestroy and OnApplicationQuit, but does
        /// nothing.
        /// </summary>
        private void SceneManagerOnActiveSceneChanged(Scene oldSceneName, Scene newSceneName)
        {
        }

        #endregion

        /// <summary>
        /// Removes both scene handlers, as OnApplicationQuit does.
        /// </summary>
        private void OnDestroy()
        {
            SceneManager.activeSceneChanged -= SceneManagerOnActiveSceneChanged;
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
            Log("Destroying DRP");
        }
        /// <summary>
        /// Unity does not call a method named OnUpdate by itself, so Discord callbacks run only
        /// when other code calls this.
        /// </summary>
        public void OnUpdate()
        {
               DiscordRpc.RunCallbacks();


        }

        /// <summary>
        /// Unity calls this on quit; it drops both scene handlers before shutting Discord RPC down.
        /// </summary>
        public void OnApplicationQuit()
        {
            SceneManager.activeSceneChanged -= SceneManagerOnActiveSceneChanged;
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
            DiscordRpc.Shutdown();
        }
    }
    #endregion
}
