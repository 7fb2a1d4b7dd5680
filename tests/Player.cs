/*
 * Starts a game with the example's plugins plus any given here, and plays it through its screen
 * text by pressing buttons by label, typing lines and reading lines. Console output is captured
 * until disposal, and tests run one at a time because the console and the plugin state are static.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using IllusionPlugin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A game started as the example starts it, played through its screen as a player types.</summary>
    public abstract class Player : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        protected readonly StringWriter output = new StringWriter();
        protected readonly Game game;

        protected Player(params IPlugin[] otherPlugins)
        {
            // Redirected before the game starts, so messages printed during start-up are captured
            // too.
            Console.SetOut(output);
            game = new Game(otherPlugins);
        }

        /// <summary>Presses the button with that label on the screen shown; skip passes over earlier ones.</summary>
        protected void Press(string label, int skip = 0)
        {
            // A button line is two spaces, its number, a dot and the exact label, with (off) after
            // a disabled one; the number found is what gets typed, so a missing label throws.
            MatchCollection buttons = Regex.Matches(game.Screen(), $@"^  (\d+)\. {Regex.Escape(label)}( \(off\))?\r?$", RegexOptions.Multiline);
            game.Input(buttons[skip].Groups[1].Value);
        }

        protected string[] Lines()
        {
            // Trimmed lines let tests compare labels without indent, and the final newline adds no
            // empty entry.
            return game.Screen().TrimEnd().Split('\n').Select(line => line.Trim()).ToArray();
        }

        protected void Type(string line)
        {
            game.Input(line);
        }

        protected void SignUp(string email, string password)
        {
            Press("Create BELRORIA New Account");
            Press("Agree");
            Type(email);
            Type(password);
        }

        protected void LogIn(string email, string password)
        {
            Press("Login to BELRORIA Account");
            Type(email);
            Type(password);
        }

        public void Dispose()
        {
            game.Dispose();
            Console.SetOut(console);
        }
    }
}
