/*
 * Checks the bonus cycle by playing through Game's typed commands. Wins from level 11 on light one
 * of four dots each, the next level becomes a bonus level, and its win screen offers a bonus
 * replay. BonusLevelUI.OnLevelEnd is also called directly to pin which level numbers move the
 * dots, and the bonus bar's geometry is checked. Each test opens with Game.Start, which resets the
 * statics read here, since all tests share one process.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The bonus dots, the bonus level and its replay.</summary>
    public class BonusTests
    {
        /// <summary>
        /// The private static is read by reflection, so GetValue takes null; renaming the field or
        /// making it non-static makes this throw.
        /// </summary>
        static int Progress { get { return (int)typeof(BonusLevelUI).GetField("BonusLevelProgress", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null); } }

        /// <summary>
        /// The enabled flags are taken in dot order, so one array compare shows exactly which dots
        /// are lit.
        /// </summary>
        static bool[] Dots() { return Game.Manager.BonusLevel.bonusDots.Select(d => d.enabled).ToArray(); }

        [Fact]
        public void FourWinsFromLevel11FillTheDotsAndTheBonusLevelIsPlayedAndReplayed()
        {
            Game.Start(level: 11);
            // Close dismisses the daily reward pop-up that every fresh start shows first.
            Game.Run("tap Close");
            for (int win = 1; win <= 4; win++)
            {
                Game.Run("tap Play");
                Game.Steer();
                Assert.Equal(GameManager.GameState.Win, Game.Manager.CurrentGameState);
                // After win k the first k of the four dots are lit; for example, win 2 gives true,
                // true, false, false.
                Assert.Equal(Enumerable.Range(0, 4).Select(i => i < win).ToArray(), Dots());
                Game.Run("wait 2", "tap Continue");
            }
            Assert.True(BonusLevelUI.isNextLevelBonus);

            var bar = Game.Manager.UI.LevelProgress;
            // A bonus level shows the coloured backdrop and hides the normal fill bar.
            Assert.True(bar.isBonusedLevel && bar.ColoredBG.enabled && !bar.Bar.enabled);
            Assert.Single(Game.Manager.level.GetComponentsInChildren<LevelPart>());
            var crystals = Game.Manager.level.GetComponentsInChildren<CollectorEvent>();
            int collected = BonusLevelUI.BonusLevelCrystalCollected;
            // A crystal's trigger is fed another crystal's collider, and the count must stay the
            // same.
            crystals[0].OnTriggerEnter(crystals[1].GetComponent<Collider>());
            Assert.Equal(collected, BonusLevelUI.BonusLevelCrystalCollected);
            Game.Run("tap Play");
            Game.Steer();
            Assert.Equal(GameManager.GameState.Win, Game.Manager.CurrentGameState);
            Assert.Equal(15, PlayerPrefs.GetInt("level"));
            // After 2.5 seconds the win screen reports the crystals gathered on the steered bonus
            // run under the default seed.
            string screen = Game.Run("wait 2.5");
            Assert.Equal("+40", Game.Line(screen, "Bonus Crystals"));

            // On a bonus win, PlayAgain gives way to PlayBonus, which starts the bonus level
            // again.
            screen = Game.Run("tap PlayAgain");
            Assert.Contains("PlayBonus", Game.Buttons(screen));
            Assert.DoesNotContain("PlayAgain", Game.Buttons(screen));
            Game.Run("tap PlayBonus");
            Assert.Equal(GameManager.GameState.Playing, Game.Manager.CurrentGameState);
            Assert.True(bar.isBonusedLevel);
        }

        [Fact]
        public void LevelEndsBelow11MoveNothingAndABonusEndCountsNoDot()
        {
            Game.Start(level: 10);
            var bonus = Game.Manager.BonusLevel;
            // Below 11 an end returns false, leaves progress at 0 and keeps the bonus object
            // hidden.
            Assert.False(bonus.OnLevelEnd(10));
            Assert.Equal(0, Progress);
            Assert.False(bonus.gameObject.activeSelf);

            Assert.False(bonus.OnLevelEnd(11));
            Assert.False(bonus.OnLevelEnd(12));
            Assert.False(bonus.OnLevelEnd(13));
            // Only the end of 14, the fourth counted level, returns true and sets the bonus flag;
            // progress wraps back to 0.
            Assert.True(bonus.OnLevelEnd(14));
            Assert.True(BonusLevelUI.isNextLevelBonus);
            Assert.Equal(0, Progress);

            // The bonus end at 15 shows the crystal count as "+25", zeroes the counter, clears the
            // flag and adds no dot.
            BonusLevelUI.BonusLevelCrystalCollected = 25;
            Assert.True(bonus.OnLevelEnd(15));
            Assert.Equal("+25", bonus.bonusLevelProgressText.text);
            Assert.Equal(0, BonusLevelUI.BonusLevelCrystalCollected);
            Assert.False(BonusLevelUI.isNextLevelBonus);
            Assert.Equal(0, Progress);
        }

        [Fact]
        public void TheBonusBarShrinksWithProgressWhereTheNormalBarFills()
        {
            Game.Start();
            var bar = Game.Manager.UI.LevelProgress;
            // On a normal level, progress 0.5 gives a fill amount of 0.5.
            bar.UpdateProgress(0.5f);
            Assert.Equal(0.5f, bar.Bar.fillAmount);

            bar.SetBonusLevel();
            Assert.Equal("", bar.CurrentLevelText.text);
            bar.UpdateProgress(0.5f);
            Assert.Equal(0.5f, bar.Bar.fillAmount);
            // In bonus mode, progress 0.5 moves the coloured bar to x = 12 - 52 = -40 and narrows
            // it to 811 - 391.5 = 419.5.
            Assert.Equal(12 - 52f, bar.ColoredBar.rectTransform.anchoredPosition.x, 3);
            Assert.Equal(811 - 391.5f, bar.ColoredBar.rectTransform.sizeDelta.x, 3);

            // Back on a normal level, the bonus text is hidden and the fill bar returns in place
            // of the backdrop.
            bar.SetNormalLevel();
            Assert.False(bar.bonusText.enabled);
            Assert.True(bar.Bar.enabled && !bar.ColoredBG.enabled);
        }
    }
}
