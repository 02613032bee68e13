using System;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the game as a player does, through the example's host: a fresh start, typed lines,
    /// and the screen that answers them.
    /// </summary>
    static class Game
    {
        /// <summary>A fresh install at the given level (or a restarted app, keeping its save): the engine's and the game's statics as at a process start.</summary>
        public static string Start(int level = 1, int seed = 1, int crystals = 0, bool keepSave = false)
        {
            if (!keepSave) PlayerPrefs.DeleteAll();
            UnityEngine.Random.InitState(seed);
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            SetStatic(typeof(ScoreManager), "SessionScore", 0);
            SetStatic(typeof(BonusLevelUI), "BonusLevelProgress", 0);
            SetStatic(typeof(PopUps), "_firstTimeShowDailyReward", false);
            BonusLevelUI.isNextLevelBonus = false;
            BonusLevelUI.BonusLevelCrystalCollected = 0;
            TryNewSkin.state = 0;
            TryNewSkin.currentWins = 0;
            TryNewSkin.winsTillShowOffer = 0;
            InterstitialAD.SkipNextAd = 0;
            SettingUI.isHapticOn = false;
            UnityEngine.Purchasing.CodelessIAPStoreListener.Instance.PaysForTest = false;
            if (level != 1) PlayerPrefs.SetInt("level", level);
            if (crystals != 0) PlayerPrefs.SetInt("collected", crystals);
            Host.Boot();
            return Host.Screen();
        }

        static void SetStatic(Type type, string name, object value)
        {
            type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        public static string Run(params string[] lines)
        {
            string screen = "";
            foreach (var line in lines) screen = Host.Run(line);
            return screen;
        }

        public static GameManager Manager { get { return Object.FindObjectOfType<GameManager>(); } }

        public static Vector3 Ball { get { return Manager.CurrentPlayer.Body.transform.position; } }

        /// <summary>Steers under the next platform, in typed drags, until the run ends or the time is up.</summary>
        public static string Steer(float seconds = 60, Func<bool> until = null)
        {
            string screen = "";
            for (float t = 0; t < seconds && Manager.CurrentGameState == GameManager.GameState.Playing; t += 0.1f)
            {
                if (until != null && until()) break;
                Vector3 ball = Ball;
                float dx = Manager.level.IsComplete(ball) ? 0 : Manager.level.GetFirstPlatform().transform.position.x - ball.x;
                screen = Math.Abs(dx) < 0.05f ? Run("release", "wait 0.08") : Run("drag " + Math.Clamp(dx * 60, -100, 100).ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 0.08");
            }
            return Run("release");
        }

        public static string Line(string screen, string name)
        {
            return screen.Split('\n').FirstOrDefault(l => l.StartsWith(name + ": "))?.Substring(name.Length + 2);
        }

        public static string[] Buttons(string screen)
        {
            return Line(screen, "buttons").Split(", ", StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
