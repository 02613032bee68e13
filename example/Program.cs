using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game and reads the player's touches, a line each: tap NAME, drag X, release,
    /// wait SECONDS. After each line the screen is shown as text. The player's save is the file
    /// SaveFile in the folder it runs from, written again when the input ends, as Unity does on quit.
    /// </summary>
    static class Program
    {
        const string SaveFile = "player-prefs.txt";

        static void Main()
        {
            PlayerPrefs.FilePath = SaveFile;
            Host.Boot();
            Console.Write(Host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(Host.Run(line));
            }
            PlayerPrefs.Save();
        }
    }
}
