using System;

namespace Example
{
    /// <summary>
    /// Starts the game and reads the player's touches, a line each: tap NAME, drag X, release,
    /// wait SECONDS. After each line the screen is shown as text.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            Host.Boot();
            Console.Write(Host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(Host.Run(line));
            }
        }
    }
}
