/*
 * Plays the game from the title screen through a won level and checks what the player sees and
 * what is saved. This covers the title's level and colours, scoring per ring, the perfect-landing
 * rings, crystals surviving a restart, and the two joystick types. Game.Start prepares a save,
 * Game.Run feeds taps, drags and waits and returns screen text, and Game.Steer moves the ball
 * during play. The joystick test bypasses the screen and calls the pointer handlers directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>The title, a level played and won, the perfect streak, crystals.</summary>
    public class StartTests
    {
        [Fact]
        public void TitleBuildsTheSavedLevelColouredAndTheBallBouncesInPlace()
        {
            // A level 2 save shows 2 and next 3, builds 8 platforms coloured from first to last,
            // and uses LevelPresets[1] for the camera background.
            Game.Start(level: 2);
            string screen = Game.Run("tap Close");

            Assert.Equal("2", Game.Line(screen, "Level"));
            Assert.Equal("3", Game.Line(screen, "Next Level"));
            Assert.Equal("0", Game.Line(screen, "Score"));
            Assert.Equal("0", Game.Line(screen, "Crystals"));
            Assert.Equal("SKINS   1/10", Game.Line(screen, "SkinsCount"));
            Assert.Contains("Play", Game.Buttons(screen));

            var platforms = Game.Manager.level.GetComponentsInChildren<Platform>();
            Assert.Equal(8, platforms.Length);
            Assert.NotEqual(platforms[0].NormalArea.material.color, platforms[7].NormalArea.material.color);
            Color background = Object.FindObjectOfType<LevelColors>().LevelPresets[1].BackgroundColor;
            Assert.Equal(background, Object.FindObjectOfType<LevelColors>().MainCamera.backgroundColor);

            // Twenty samples taken 0.1 s apart must span above 2 and below 1 in height while z
            // stays at 0 and the state stays Title, so the ball bounces in place before play.
            var heights = new List<float>();
            for (int i = 0; i < 20; i++) { Game.Run("wait 0.1"); heights.Add(Game.Ball.y); }
            Assert.True(heights.Max() > 2f && heights.Min() < 1f);
            Assert.Equal(0f, Game.Ball.z, 2);
            Assert.Equal(GameManager.GameState.Title, Game.Manager.CurrentGameState);
        }

        [Fact]
        public void ALevelIsPlayedByRingsAndWonAndContinueStartsTheNext()
        {
            Game.Start();
            Game.Run("tap Close", "tap Play");
            var score = Game.Manager.Score;
            var gains = new List<int>();
            int last = 0;
            // Each pass steers a little, and every score change counts as one gain. Eight gains
            // mean one per platform, each worth 1, 2, 3 or 5.
            while (Game.Manager.CurrentGameState == GameManager.GameState.Playing)
            {
                Game.Steer(0.02f);
                if (score.CurrentScore != last) { gains.Add(score.CurrentScore - last); last = score.CurrentScore; }
            }

            Assert.Equal(GameManager.GameState.Win, Game.Manager.CurrentGameState);
            Assert.Equal(8, gains.Count);
            Assert.All(gains, gain => Assert.Contains(gain, new[] { 1, 2, 3, 5 }));
            // A win fills the progress bar, saves the final score as best and advances the saved
            // level to 2.
            Assert.Equal(1f, Game.Manager.UI.LevelProgress.Bar.fillAmount);
            Assert.Equal(last, PlayerPrefs.GetInt("score_best"));
            Assert.Equal(2, PlayerPrefs.GetInt("level"));

            // Continue returns to the title with level 2 and the score carried over.
            string screen = Game.Run("wait 1", "tap Continue");
            Assert.Equal("2", Game.Line(screen, "Level"));
            Assert.Equal(last.ToString(), Game.Line(screen, "Score"));
            Assert.Equal(GameManager.GameState.Title, Game.Manager.CurrentGameState);
        }

        [Fact]
        public void PerfectLandingsLightTheRingsAndAnotherLandingResetsThem()
        {
            Game.Start();
            Game.Run("tap Close", "tap Play");
            var rings = Game.Manager.UI.BoostUI.OuterRings;

            // A steer of 1.2 lands a perfect on the first platform for 3 points and lights the
            // first outer ring; a steer of 1.5 lights the second.
            Game.Steer(1.2f);
            Assert.Equal(3, Game.Manager.Score.CurrentScore);
            Assert.True(rings[0].enabled && !rings[1].enabled);
            Game.Steer(1.5f);
            Assert.True(rings[1].enabled && !rings[2].enabled);

            // Off the centre of the third platform, outside its Perfect ring.
            Game.Run("drag 30", "wait 0.8", "release", "wait 0.8");
            // A non-perfect landing keeps play going but scales every ring down to zero.
            Assert.Equal(GameManager.GameState.Playing, Game.Manager.CurrentGameState);
            Assert.All(rings, ring => Assert.Equal(Vector3.zero, ring.rectTransform.localScale));
        }

        [Fact]
        public void CrystalsAreCollectedCountedSavedAndRestoredAfterARestart()
        {
            Game.Start();
            Game.Run("tap Close", "tap Play");
            // Steering stops at the first crystal, which adds 5 and is saved under "collected" at
            // once.
            string screen = Game.Steer(until: () => Game.Manager.CurrentPlayer.Collector.collected > 0);

            Assert.Equal("5", Game.Line(screen, "Crystals"));
            Assert.Equal(5, PlayerPrefs.GetInt("collected"));

            // After waiting and tapping NoThanks, the title still shows the saved 5.
            Game.Run("wait 3");
            screen = Game.Run("tap NoThanks");
            Assert.Equal("5", Game.Line(screen, "Crystals"));
        }

        [Fact]
        public void JoysticksTurnADragIntoAnInputOfAtMostOne()
        {
            // The fixed stick is built by hand: a 200 by 200 background at (500, 300) gives a
            // radius of 100. The short wait lets the components start.
            Game.Start();
            var go = new GameObject("Fixed", typeof(RectTransform));
            var fixedStick = go.AddComponent<FixedJoystick>();
            fixedStick.background = (RectTransform)new GameObject("Background", typeof(RectTransform)).transform;
            fixedStick.background.sizeDelta = new Vector2(200, 200);
            fixedStick.background.position = new Vector3(500, 300, 0);
            fixedStick.handle = (RectTransform)new GameObject("Handle", typeof(RectTransform)).transform;
            Game.Run("wait 0.02");
            // A touch 50 right of centre gives 50/100 = 0.5 and moves the handle 50. A drag 300
            // below the centre is clamped to length 1, giving (0, -1), and release returns zero.
            fixedStick.OnPointerDown(Touch(550, 300));
            Assert.Equal(new Vector2(0.5f, 0), fixedStick.Direction);
            Assert.Equal(new Vector2(50, 0), fixedStick.handle.anchoredPosition);
            fixedStick.OnDrag(Touch(500, 0));
            Assert.Equal(new Vector2(0, -1), fixedStick.Direction);
            fixedStick.OnPointerUp(Touch(500, 0));
            Assert.Equal(Vector2.zero, fixedStick.Direction);

            // The floating stick comes from the scene and centres on the touch. A long drag clamps
            // to 1, a shorter one gives 0.5, and release hides its background.
            var floating = Object.FindObjectOfType<FloatingJoystick>();
            floating.OnPointerDown(Touch(100, 100));
            floating.OnDrag(Touch(230, 100));
            Assert.Equal(new Vector2(1, 0), floating.Direction);
            floating.OnDrag(Touch(180, 100));
            Assert.Equal(new Vector2(0.5f, 0), floating.Direction);
            floating.OnPointerUp(Touch(180, 100));
            Assert.False(floating.background.gameObject.activeSelf);
        }

        /// <summary>
        /// Pointer data carries only a screen position, with no event system.
        /// </summary>
        static UnityEngine.EventSystems.PointerEventData Touch(float x, float y)
        {
            return new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(x, y) };
        }
    }
}
