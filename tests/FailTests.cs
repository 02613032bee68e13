/*
 * Covers the ways a run ends in Fail and what the fail screen then offers. Runs on level 2 are
 * steered with typed drags so the ball falls short, hits the obstacle or drifts into the base
 * ring. The revive, its one-time offer and the restart are then driven from the fail screen. A
 * static constructor counts IronSource interstitial-closed events; that count carries over between
 * tests, so each test compares it with the value it had before a step.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>The ways a run fails, the revive, the restart and its interstitial.</summary>
    public class FailTests
    {
        /// <summary>
        /// Never reset, so only differences within one test are meaningful.
        /// </summary>
        static int interstitials;

        static FailTests() { IronSourceEvents.onInterstitialAdClosedEvent += () => interstitials++; }

        static void AssertFailed(string screen)
        {
            // A failed run is in the Fail state, has its ball body made kinematic and offers
            // Revive.
            Assert.Equal(GameManager.GameState.Fail, Game.Manager.CurrentGameState);
            Assert.True(Game.Manager.CurrentPlayer.Body.Rigidbody.isKinematic);
            Assert.Contains("Revive", Game.Buttons(screen));
        }

        [Fact]
        public void FallingShortHittingTheObstacleAndEnteringTheBaseRingEachEndTheRun()
        {
            // Level 2: platforms in a line, a base ring left of the first bounce, an obstacle right of the third platform.
            Game.Start(level: 2);
            Game.Run("tap Close", "tap Play");
            // Holding a full right drag from the start steers off the line, and the ball ends
            // below 0.
            AssertFailed(Game.Run("wait 2", "drag 100", "wait 2"));
            Assert.True(Game.Ball.y < 0);

            Game.Start(level: 2);
            Game.Run("tap Close", "tap Play");
            Game.Steer(until: () => Game.Ball.z > 12);
            // The drag starts past z 12, and the fail comes while the ball is still above ground
            // and short of z 21.2.
            AssertFailed(Game.Run("drag 100", "wait 0.5", "release", "wait 1"));
            Assert.True(Game.Ball.y > 0 && Game.Ball.z < 21.2f);

            Game.Start(level: 2);
            AssertFailed(Game.Run("tap Close", "tap Play", "drag -100", "wait 0.5", "release", "wait 0.6"));
            // A left drag at once ends the run with the ball above 3 and left of -2, where the
            // base ring is.
            Assert.True(Game.Ball.y > 3 && Game.Ball.x < -2);
        }

        [Fact]
        public void ReviveWatchesTheVideoAndPutsTheBallOnThePlatformBehindOnce()
        {
            Game.Start(level: 2);
            Game.Run("tap Close", "tap Play");
            Game.Steer(until: () => Game.Ball.z > 24);
            Game.Run("drag 100", "wait 2");
            Assert.Equal(GameManager.GameState.Fail, Game.Manager.CurrentGameState);
            float deathZ = Game.Ball.z;

            string screen = Game.Run("tap Revive");
            Assert.Equal(GameManager.GameState.Playing, Game.Manager.CurrentGameState);
            // Revive puts the ball back on a platform at most 4.5 behind where it died, and the
            // offer is withdrawn.
            Assert.InRange(Game.Ball.z, deathZ - 4.5f, deathZ);
            Assert.DoesNotContain("Revive", Game.Buttons(screen));

            Game.Run("release", "wait 0.5", "drag 100", "wait 2");
            screen = Game.Run("release");
            Assert.Equal(GameManager.GameState.Fail, Game.Manager.CurrentGameState);
            Assert.DoesNotContain("Revive", Game.Buttons(screen));
            // A second fail in the same run offers only Restart.
            Assert.Contains("Restart", Game.Buttons(screen));
        }

        [Fact]
        public void RestartReloadsTheLevelResetsTheScoreAndShowsTheInterstitialPastLevel4()
        {
            Game.Start(level: 6);
            Game.Run("tap Close", "tap Play", "wait 1");
            Assert.True(Game.Manager.Score.CurrentScore > 0);
            var oldLevel = Game.Manager.level;
            string screen = Game.Run("drag 100", "wait 3", "release", "tap NoThanks");
            // NoThanks destroys the old level object (Unity's == null holds) and reloads level 6
            // with the score back at 0.
            Assert.True(oldLevel == null);
            Assert.Equal("0", Game.Line(screen, "Score"));
            Assert.Equal("6", Game.Line(screen, "Level"));

            int before = interstitials;
            // Fail, revive, fail again, then Restart: on level 6 this closes exactly one
            // interstitial.
            Game.Run("tap Play", "drag 100", "wait 3", "release", "tap Revive", "drag 100", "wait 3", "release");
            Game.Run("tap Restart");
            Assert.Equal(before + 1, interstitials);
        }

        [Fact]
        public void TheInterstitialWaitsForLevel5AndIsSkippedOnceAfterACrystalsVideo()
        {
            Game.Start(level: 4);
            var button = Game.Manager.UI.GameOverScreen.GetComponent<GameOverScreen>().restart3.GetComponent<RestartButton>();
            int before = interstitials;
            button.ShowADS();
            // On level 4 no interstitial is shown.
            Assert.Equal(before, interstitials);

            PlayerPrefs.SetInt("level", 5);
            // Collecting a rewarded video's crystals makes the next ShowADS skip once; the call
            // after that shows the ad.
            RewardedVideoManager.instance.RewardedVideoAdRewardedEvent(new IronSourcePlacement("50c_bonus_shop", "Gems", 50));
            button.ShowADS();
            Assert.Equal(before, interstitials);
            button.ShowADS();
            Assert.Equal(before + 1, interstitials);

            IAPManager.isADDisabled = true;
            button.ShowADS();
            // Game.Start does not reset this flag, so it is cleared straight after the call it
            // blocks.
            IAPManager.isADDisabled = false;
            Assert.Equal(before + 1, interstitials);
        }
    
        [Fact]
        public void IsFallDropsPassedPlatformsAndTheRespawnLeavesMovingPlatformsOut()
        {
            // Level 3: the pieces part; its second platform moves.
            Game.Start(level: 3);
            Level level = Game.Manager.level;
            Platform moving = Object.FindObjectOfType<MovingPlatform>().GetComponent<Platform>();

            // A point below the track and behind the start counts as a fall; the same height ahead
            // of it does not.
            Assert.True(level.IsFall(new Vector3(0, -1, -1)));
            Assert.False(level.IsFall(new Vector3(0, -1, 1)));
            // The first platform at the start is the moving one.
            Assert.Equal(moving, level.GetFirstPlatform());

            var behindMoving = new Vector3(0, 0, moving.transform.position.z + 2);
            // This call still returns false, yet it drops the moving platform as passed, so the
            // first platform changes.
            Assert.False(level.IsFall(behindMoving));
            Platform next = level.GetFirstPlatform();
            Assert.NotEqual(moving, next);
            // The respawn skips a platform while its MovingPlatform is enabled; once that is
            // disabled, the moving platform is chosen again.
            Assert.Equal(next, level.GetClosestPlatformOnDie(behindMoving));
            moving.GetComponent<MovingPlatform>().enabled = false;
            Assert.Equal(moving, level.GetClosestPlatformOnDie(behindMoving));
        }

        [Fact]
        public void ReviveIsOfferedOnlyAfterALandingAndOnlyOnce()
        {
            Game.Start();
            var screen = Game.Manager.UI.GameOverScreen.GetComponent<GameOverScreen>();
            Assert.Null(Game.Manager.level.LastLandedPlatform);
            // Failing before any landing offers no revive, only the restart option.
            Game.Manager.SetFail();
            Assert.False(screen.restart1.activeSelf);
            Assert.True(screen.restart3.gameObject.activeSelf);

            Game.Start();
            screen = Game.Manager.UI.GameOverScreen.GetComponent<GameOverScreen>();
            Game.Run("tap Close", "wait 1");
            Game.Manager.SetFail();
            // After a landing the revive is offered, and after one revive a second fail hides it.
            Assert.True(screen.restart1.activeSelf);
            Game.Manager.RevivePlayer();
            Game.Manager.SetFail();
            Assert.False(screen.restart1.activeSelf);
        }
    }
}
