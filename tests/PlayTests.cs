using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        [Fact]
        public void Level1IsWon()
        {
            Game.Start();
            Game.Run("tap Close", "tap Play");
            string screen = Game.Steer();
            System.Console.WriteLine(screen);
            Assert.Equal(GameManager.GameState.Win, Game.Manager.CurrentGameState);
        }
    }
}
