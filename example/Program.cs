/*
 * Runs the console loop: print the screen and a prompt, read a line and pass it to Game.Input,
 * until quit sets the flag. Leaving the using block disposes the Game.
 */
using System;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            using (Game game = new Game())
            {
                while (!game.quit)
                {
                    Console.Write(game.Screen() + "> ");
                    string line = Console.ReadLine();
                    // ReadLine gives null at end of input. Breaking out still disposes the Game,
                    // which quits the plugins and stops the server.
                    if (line == null) break;
                    try
                    {
                        game.Input(line);
                    }
                    catch (Exception e)
                    {
                        // As the engine does: the exception is logged and the game goes on.
                        Console.WriteLine(e);
                    }
                }
            }
        }
    }
}
