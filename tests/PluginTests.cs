/*
 * Checks the plugin's account menu entry and the presence messages it prints with a [Discord]
 * prefix at start-up, on song and menu scenes, and on quit. A second class loads an extra plugin
 * named BeatSaberDiscordPresence, and with it loaded nothing is sent.
 */
using System.Text.RegularExpressions;
using CalviDor;
using IllusionPlugin;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class PluginTests : Player
    {
        /// <summary>
        /// Tail shared by every menu presence message; only the calorie count before it varies.
        /// </summary>
        private const string MenuPresence = "| Running a modified version of Beat Saber | BELRORIA Fit MOD | https://fitmod.example";

        [Fact]
        public void StartOpensTheAccountMenuSetForSignedOutAndBackClosesIt()
        {
            Press("BELRORIA");
            Assert.Equal(new[] { "== BELRORIA ==", "", "1. View BELRORIA Profile (off)", "2. Login to BELRORIA Account", "3. Create BELRORIA New Account",
                "4. Anonymous Login (Coming soon) (off)", "5. Sign Out (off)", "6. Back" }, Lines());
            Press("Back");
            Assert.Equal(new[] { "== Main menu ==", "1. BELRORIA" }, Lines());
        }

        [Fact]
        public void MenuPresenceIsSentAtStartAndBackFromASong()
        {
            Assert.Contains("[Discord] BELRORIA Fit | Daily Calories: 0 " + MenuPresence, output.ToString());
            // Setting calories directly shows that the menu message reads the current value when
            // the menu loads again.
            Plugin.userData.userGameData.todays_calories = 250;
            Type("play Believer Expert");
            Type("menu");
            Assert.Contains("[Discord] BELRORIA Fit | Daily Calories: 250 " + MenuPresence, output.ToString());
        }

        [Fact]
        public void SongPresenceNamesTheSongAndDifficultyOnlyWithLevelData()
        {
            Type("play Believer Expert");
            Assert.Contains("[Discord] Believer [Expert] | Starting up | Chopping blocks! | Playing BeatSaber!", output.ToString());
            // Counts the messages so far; loading the game scene with level data unset must add
            // none, so there is no song presence without it.
            int sent = Regex.Matches(output.ToString(), @"\[Discord\] ").Count;
            BS_Utils.Plugin.LevelData.IsSet = false;
            SceneManager.LoadScene("GameCore");
            Assert.Equal(sent, Regex.Matches(output.ToString(), @"\[Discord\] ").Count);
        }

        [Fact]
        public void CallbacksRunEachFrameAndQuitShutsTheConnectionOnce()
        {
            // Ready is not printed at start-up but after the next input moves the game on, as
            // callbacks run on update.
            Assert.DoesNotContain("[Discord] ready", output.ToString());
            Type("menu");
            Assert.Contains("[Discord] ready", output.ToString());
            Type("quit");
            // Quit must print the shut-down message exactly once.
            Assert.Single(Regex.Matches(output.ToString(), @"\[Discord\] shut down"));
        }
    }

    public class OtherPresencePluginTests : Player
    {
        /// <summary>
        /// Its members do nothing; only its name counts, and with it loaded the plugin sends no
        /// presence at all.
        /// </summary>
        private class DiscordPresence : IPlugin
        {
            public string Name => "BeatSaberDiscordPresence";

            public void OnApplicationStart()
            {
            }

            public void OnUpdate()
            {
            }

            public void OnApplicationQuit()
            {
            }
        }

        public OtherPresencePluginTests() : base(new DiscordPresence())
        {
        }

        [Fact]
        public void NothingIsSentBesideThePluginNamedBeatSaberDiscordPresence()
        {
            Type("play Believer Expert");
            Type("menu");
            Assert.DoesNotContain("[Discord]", output.ToString());
        }
    }
}
