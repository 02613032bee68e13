/*
 * Checks the daily reward pop-up, the streak saved in PlayerPrefs, and what later days pay. Taken
 * writes the saved day and date, then calls DailyRewardManager.Load so the manager reads them. It
 * must run after Game.Start, because Game.Start clears PlayerPrefs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>The daily reward pop-up, the streak, the gem and skin days.</summary>
    public class DailyRewardTests
    {
        /// <summary>A streak whose last reward, of the given day, was taken that many days ago.</summary>
        static void Taken(int day, int daysAgo)
        {
            PlayerPrefs.SetInt("daily_reward_day", day);
            // The date is stored as the tick count of local midnight, daysAgo days back, written
            // as a string.
            PlayerPrefs.SetString("daily_reward_taken_date", DateTime.Today.AddDays(-daysAgo).Ticks.ToString());
            DailyRewardManager.Load();
        }

        /// <summary>
        /// The lookup runs on each access, so it always finds the pop-up of the scene the latest
        /// Game.Start built.
        /// </summary>
        static PopUpDailyReward PopUp { get { return Object.FindObjectOfType<PopUps>().DailyReward; } }

        [Fact]
        public void TheFirstTitleShowsTheRewardAndGetGivesTwoHundredCrystalsOnce()
        {
            string screen = Game.Start();
            // A fresh install opens on the pop-up, which offers only Close and Get; the arrow
            // marks the first day at index 0.
            Assert.Equal(new[] { "Close", "Get" }, Game.Buttons(screen));
            Assert.True(PopUp.currentDaysArrows[0].enabled);
            Assert.Null(Game.Line(screen, "Collected 1"));

            // Get hides the arrow; 3 seconds later the 200 crystals are both shown and saved.
            Game.Run("tap Get");
            Assert.False(PopUp.currentDaysArrows[0].enabled);
            screen = Game.Run("wait 3");
            Assert.Equal("200", Game.Line(screen, "Crystals"));
            Assert.Contains("Play", Game.Buttons(screen));
            Assert.Equal(200, PlayerPrefs.GetInt("collected"));

            // Reopened the same day, the pop-up shows Get switched off and day 1 as COLLECTED.
            screen = Game.Run("tap Daily");
            Assert.Contains("Get (off)", Game.Buttons(screen));
            Assert.Equal("COLLECTED", Game.Line(screen, "Collected 1"));
        }

        [Fact]
        public void TheStreakMovesOnTheNextDayAndStartsAgainAfterAMissOrDay7()
        {
            Game.Start();
            // A day-2 reward taken yesterday makes today day 3, and a second TakeReward the same
            // day leaves the saved day at 3.
            Taken(2, 1);
            Assert.Equal(3, DailyRewardManager.GetCurrentDay());
            Assert.False(DailyRewardManager.IsRewardTaken());
            DailyRewardManager.TakeReward();
            Assert.True(DailyRewardManager.IsRewardTaken());
            Assert.Equal(3, DailyRewardManager.GetCurrentDay());
            DailyRewardManager.TakeReward();
            Assert.Equal(3, PlayerPrefs.GetInt("daily_reward_day"));

            // A gap of two days resets the streak to 0, and so does a day-6 reward taken
            // yesterday, which ends the seven-day cycle.
            Taken(2, 2);
            Assert.Equal(0, DailyRewardManager.GetCurrentDay());
            Taken(6, 1);
            Assert.Equal(0, DailyRewardManager.GetCurrentDay());
        }

        [Fact]
        public void ASkinDayGivesAnUnownedSkinOrPaysCrystalsForAnOwnedOne()
        {
            Game.Start();
            Taken(4, 1);
            Game.Run("tap Close", "tap Daily", "tap Get", "wait 4");
            // Today is day 5: afterwards two of the nine skins are owned and no crystals are paid.
            Assert.Equal(2, Enumerable.Range(0, 9).Count(ShopManager.instance.IsSkinBuyed));
            Assert.Equal(0, Game.Manager.CurrentPlayer.Collector.collected);

            Game.Start();
            // With all nine skins owned, the day-6 reward pays 50 crystals instead.
            for (int i = 0; i < 9; i++) ShopManager.instance.SetSkinBuy(i);
            Taken(5, 1);
            Game.Run("tap Close", "tap Daily", "tap Get", "wait 4");
            Assert.Equal(50, Game.Manager.CurrentPlayer.Collector.collected);
        }

        [Fact]
        public void ASkinRewardClearsEveryOldBallFromTheBox()
        {
            Game.Start();
            Taken(4, 1);
            Game.Run("tap Close", "tap Daily");
            var box = PopUp.IngameBallPos;
            new GameObject("Old Ball 1").transform.SetParent(box);
            new GameObject("Old Ball 2").transform.SetParent(box);
            Game.Run("tap Get");
            // Both added children are gone, and only the newly spawned ball clone is left in the
            // box.
            Assert.Equal(1, box.childCount);
            Assert.EndsWith("(Clone)", box.GetChild(0).name);
        }
    }
}
