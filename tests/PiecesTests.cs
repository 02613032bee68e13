/*
 * Exercises the remaining parts of the game: the settings panel, the Rate, store, backdrop and
 * Home buttons, the track pieces of level 3, the speed and colour effects, and the rules for
 * picking levels and scoring landings. Most tests play through Game's typed commands and then read
 * component state found by type. The preset, level-pick and slow-motion tests instead build bare
 * objects and call their methods directly.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>Settings, the other buttons, the track pieces, the feedback, the level rules.</summary>
    public class PiecesTests
    {
        /// <summary>
        /// Takes the first loaded object of type T, or null when there is none.
        /// </summary>
        static T Find<T>() where T : class { return Object.FindObjectOfType<T>(); }

        [Fact]
        public void SettingsSlideOpenAndShutAndTheHapticToggleIsSaved()
        {
            Game.Start();
            Game.Run("tap Close");
            var settings = Find<SettingUI>();
            var selector = settings.GetComponent<SettingSelector>();
            // With haptics off, the selector shows the WithoutHaptic object.
            Assert.True(selector.WithoutHaptic.activeSelf && !selector.WithHaptic.activeSelf);

            Game.Run("tap Settings", "wait 1");
            // One second after a tap, the panel and the crystal counter sit at their opened x
            // positions; a second tap returns the panel to ClosetState.
            Assert.Equal(settings.OpenedState, settings.bgPos.anchoredPosition.x);
            Assert.Equal(settings.CristalOpenedPos, settings.cristall.anchoredPosition.x);
            Game.Run("tap Settings", "wait 1");
            Assert.Equal(settings.ClosetState, settings.bgPos.anchoredPosition.x);

            Game.Run("tap Haptic");
            Assert.True(SettingUI.isHapticOn);
            // Each tap flips the static flag and saves it as 1 or 0, with the icon colour to
            // match.
            Assert.Equal(1, PlayerPrefs.GetInt("settings.Haptic"));
            Assert.Equal(settings.HapticOnColor, settings.hapticImage.color);
            Game.Run("tap Haptic");
            Assert.Equal(0, PlayerPrefs.GetInt("settings.Haptic"));

            // No haptic device: the saved setting is not read back.
            SettingUI.isHapticOn = true;
            SceneManager.LoadScene(1);
            // Three frames let the reloaded scene run its start-up code before the check;
            // iOSHapticFeedback.IsSupported returns false, so the flag keeps the value set above.
            Host.Frames(3);
            Assert.True(SettingUI.isHapticOn);
        }

        [Fact]
        public void RateStoreBackdropAndHomeButtonsDoTheirJobs()
        {
            Game.Start();
            string screen = Game.Run("tap Close", "tap Rate");
            // With no rating service answering, Rate reports a false result.
            Assert.Equal("Result: False", Game.Line(screen, "Rate Info"));

            var output = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(output);
            try { Game.Run("tap OtherGame"); }
            finally { Console.SetOut(stdout); }
            Assert.StartsWith("[open url] market://details?id=", output.ToString());

            var backdrop = Find<BgAnimation>();
            Game.Run("tap Play", "wait 1");
            Assert.False(backdrop.gameObject.activeSelf);
            // A second after Play, the backdrop is hidden and fully transparent.
            Assert.Equal(0f, backdrop.GetComponent<Image>().color.a);

            Game.Manager.UI.WinScreen.SetActive(true);
            var level = Game.Manager.level;
            Game.Run("wait 0.1", "tap Home");
            // Home from the win screen destroys the level and returns to Title.
            Assert.True(level == null);
            Assert.Equal(GameManager.GameState.Title, Game.Manager.CurrentGameState);
        }

        [Fact]
        public void TrackPiecesMoveTurnShrinkChaseDropRollAndSlowTime()
        {
            // Level 3: the pieces part; the arena's bot stands beside the track.
            Game.Start(level: 3);
            Game.Run("tap Close", "tap Play");
            var moving = Find<MovingPlatform>().transform;
            var turning = Find<PlatformRotator>().transform;
            var shrinking = Find<TargetScaler>();
            var goodRing = shrinking.GetComponents<PlatformArea>()[1];
            var ring = Find<RingRotator>().transform;
            var follower = Find<BallFollowPlayer>().transform;
            var dispenser = Find<BallDispenser>().transform;
            var roller = Find<Rolling>().transform;
            var crystal = Find<CollectableFollowPlayer>();
            var bot = Find<BotBehaviour>();
            // The extremes start at neutral values; the sets count distinct angles and
            // destinations, so they prove the pieces move rather than just where they end.
            float minX = 0, maxX = 0, minScale = 1, minTimeScale = 1, maxFollowerScale = 0;
            var turns = new System.Collections.Generic.HashSet<float>();
            var ringTurns = new System.Collections.Generic.HashSet<float>();
            var destinations = new System.Collections.Generic.HashSet<Vector2>();
            while (Game.Manager.CurrentGameState == GameManager.GameState.Playing)
            {
                // Each pass plays 0.05 seconds of steering, then samples every piece.
                Game.Steer(0.05f);
                minX = Math.Min(minX, moving.position.x);
                maxX = Math.Max(maxX, moving.position.x);
                minScale = Math.Min(minScale, shrinking.transform.localScale.x);
                // The shrinking target's scale follows the good ring's radius to within 0.05 at
                // every sample.
                Assert.InRange(goodRing.Radius - shrinking.transform.localScale.x, -0.05f, 0.05f);
                turns.Add(turning.eulerAngles.y);
                ringTurns.Add(ring.eulerAngles.z);
                minTimeScale = Math.Min(minTimeScale, Time.timeScale);
                maxFollowerScale = Math.Max(maxFollowerScale, follower.localScale.x);
                // The crystal follows the ball's x until it is collected and destroyed, after
                // which it compares as null.
                if (crystal != null) Assert.Equal(Game.Ball.x, crystal.transform.position.x, 2);
                // The bot's destination always stays inside the arena's radius.
                Assert.InRange(bot.Destination.magnitude, 0, Find<Arena>().GetRadius());
                destinations.Add(bot.Destination);
            }

            Assert.Equal(GameManager.GameState.Win, Game.Manager.CurrentGameState);
            Assert.InRange(minX, -1.51f, -1f);
            // The moving platform swings to at least 1 and at most 1.51 on either side of x 0.
            Assert.InRange(maxX, 1f, 1.51f);
            Assert.InRange(minScale, 0.5f, 0.6f);
            Assert.True(turns.Count > 10);
            Assert.True(ringTurns.Count > 10);
            Assert.True(maxFollowerScale > 0.9f && follower.position.x < 4);
            // At least three balls were dispensed, and the roller has turned.
            Assert.True(dispenser.childCount >= 3);
            Assert.NotEqual(Vector3.zero, roller.localEulerAngles);
            Assert.True(crystal == null);
            Assert.True(destinations.Count > 1);
            // Slow motion reached exactly 0.35 and was back at 1 when the run ended.
            Assert.Equal(0.35f, minTimeScale);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void SpeedWidensTheViewAndRaisesParticlesAndOnlyTheDefaultBallStretches()
        {
            Game.Start();
            Game.Run("tap Close");
            var fov = Find<SpeedFOV>();
            var fx = Find<SpeedFX>().GetComponent<ParticleSystem>();
            var squash = Find<Squasher>().transform;
            Rigidbody body = fov.VelocityTarget;
            // The body is made kinematic so that the velocities set below are what the speed
            // effects read on the next step.
            body.isKinematic = true;

            body.velocity = new Vector3(0, 0, 10);
            Game.Run("wait 0.02");
            // At forward speed 10, the view widens to 70 and particles emit at 10; the default
            // ball stretches to 1.35 along z and 0.825 across.
            Assert.Equal(70f, fov.CameraWithDefaultFOV.fieldOfView, 3);
            Assert.Equal(10f, fx.emission.rateOverTime.constant, 3);
            Assert.Equal(1.35f, squash.localScale.z, 3);
            Assert.Equal(0.825f, squash.localScale.x, 3);

            body.velocity = new Vector3(0, 0, -10);
            Find<SpeedFX>().speedType = SpeedFX.RelationType.Z;
            Game.Run("wait 0.02");
            // With speedType Z, a backward speed gives the base view of 60 and no particles; speed
            // 40 gives 80, not the 100 that speed 10's +10 would scale to.
            Assert.Equal(60f, fov.CameraWithDefaultFOV.fieldOfView);
            Assert.Equal(0f, fx.emission.rateOverTime.constant);
            body.velocity = new Vector3(0, 0, 40);
            Game.Run("wait 0.02");
            Assert.Equal(80f, fov.CameraWithDefaultFOV.fieldOfView);

            SkinManager.instance.ChangeSkin(1);
            Game.Run("wait 0.02");
            // On skin 1 the squasher stays at unit scale.
            Assert.Equal(Vector3.one, squash.localScale);

            var ground = Find<MaterialColor>().GradientMaterial[0];
            Color before = ground.color;
            Game.Run("wait 1");
            // The ground gradient's colour changes over one second, and the painter's colour is
            // copied to its material.
            Assert.NotEqual(before, ground.color);
            var painter = Find<ColorPainter>();
            Assert.Equal(painter.color, painter.GetComponent<MeshRenderer>().material.color);
            var safe = Find<PinToSafeArea>().GetComponent<RectTransform>();
            // Here the safe-area panel spans the whole screen, with anchors from 0,0 to 1,1.
            Assert.Equal(new Vector2(0, 0), safe.anchorMin);
            Assert.Equal(new Vector2(1, 1), safe.anchorMax);
        }

        [Fact]
        public void PresetsRepeatTheLastOnesAndHandMadeLevelsGoByIndexOrRange()
        {
            var generator = new GameObject("Generator").AddComponent<LevelGenerator>();
            generator.Presets = Enumerable.Range(0, 10).Select(i => new LevelGenerator.LevelPreset { MinParts = i }).ToArray();
            generator.RepeatPresets = 3;
            // Levels 1 to 10 take presets 0 to 9; after that the last three repeat, so 11 takes 7,
            // 13 takes 9 and 14 takes 7 again.
            Assert.Equal(0, generator.GetPreset(1).MinParts);
            Assert.Equal(9, generator.GetPreset(10).MinParts);
            Assert.Equal(7, generator.GetPreset(11).MinParts);
            Assert.Equal(9, generator.GetPreset(13).MinParts);
            Assert.Equal(7, generator.GetPreset(14).MinParts);

            GameLevel first = new GameLevel(), range = new GameLevel(), other = new GameLevel();
            generator.Levels = new[]
            {
                new LevelGenerator.Level { levelMinIndex = 3, levelMaxIndex = 9, gameLevel = first },
                new LevelGenerator.Level { levelMinIndex = 3, levelMaxIndex = 6, hasMinMaxIndex = true, gameLevel = range },
            };
            generator.otherLevel = other;
            // An entry without hasMinMaxIndex matches only its min index, so level 3 picks the
            // first entry.
            Assert.Equal(first, generator.RequestNewLevel(3));
            Assert.Equal(range, generator.RequestNewLevel(4));
            Assert.Equal(range, generator.RequestNewLevel(6));
            // Levels 4 and 6 fall in the range 3 to 6; level 7 matches no entry and gets
            // otherLevel.
            Assert.Equal(other, generator.RequestNewLevel(7));
        }

        [Fact]
        public void ALandingScoresTheSmallestRingHoldingItElseNormal()
        {
            Game.Start();
            Game.Run("tap Close", "tap Play");
            Game.Manager.CurrentPlayer.motor.SetPause(true);
            Vector3 platform = Game.Manager.level.GetComponentsInChildren<Platform>()[1].transform.position;
            // The ball is dropped one unit above the second platform at growing x offsets: 0.1
            // scores 5, 0.35 scores 3, 0.8 scores 2 and 1.3 scores 1.
            foreach (var (offset, multiplier) in new[] { (0.1f, 5), (0.35f, 3), (0.8f, 2), (1.3f, 1) })
            {
                int before = Game.Manager.Score.CurrentScore;
                Game.Manager.CurrentPlayer.Body.transform.position = platform + new Vector3(offset, 1, 0);
                Game.Manager.CurrentPlayer.Body.Rigidbody.velocity = new Vector3(0, -3, 0);
                Game.Run("wait 0.1");
                Assert.Equal(multiplier, Game.Manager.Score.CurrentScore - before);
            }
        }

        [Fact]
        public void LevelColorsPickThePresetByLevelAndBlendItAlongTheTrack()
        {
            Game.Start();
            var colors = Find<LevelColors>();
            colors.LevelNumber = 4;
            // Level 4 reads LevelPresets[3]; evaluating the gradients at 0, 0.5 and 1 gives its
            // Normal, Good and SuperPerfect colours.
            Gradient[] gradients = colors.GetPlatformColors();
            var preset = colors.LevelPresets[3].PlatformColors;
            Assert.Equal(preset[0].Normal, gradients[0].Evaluate(0));
            Assert.Equal(preset[1].Good, gradients[1].Evaluate(0.5f));
            Assert.Equal(preset[2].SuperPerfect, gradients[3].Evaluate(1));
            colors.LevelNumber = 5;
            // Level 5 reads LevelPresets[0].
            Assert.Equal(colors.LevelPresets[0].PlatformColors[2].Perfect, colors.GetPlatformColors()[2].Evaluate(1));
        }

        [Fact]
        public void SlowMotionSlowsForACollectorAndAnyColliderEndsIt()
        {
            Game.Start();
            var slow = new GameObject("Slow").AddComponent<SlowMotion>();
            slow.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            // The first trigger calls SetSlowMo when touched; the second, placed at z 50, is set
            // to stop slow motion.
            slow.onCollide.AddListener(slow.SetSlowMo);
            var stop = new GameObject("Stop").AddComponent<SlowMotion>();
            stop.StopSlowMo = true;
            stop.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            stop.transform.position = new Vector3(0, 0, 50);
            var rock = new GameObject("Rock").AddComponent<Rigidbody>();
            rock.useGravity = false;
            rock.gameObject.AddComponent<SphereCollider>();

            rock.position = new Vector3(0, 0, 0);
            Game.Run("wait 0.1");
            // A rock inside the slow trigger leaves time unchanged, so only the ball's collector
            // starts slow motion.
            Assert.Equal(1f, Time.timeScale);
            Game.Manager.CurrentPlayer.Body.transform.position = new Vector3(0, 0, 0.2f);
            Game.Run("wait 0.1");
            Assert.Equal(0.35f, Time.timeScale);
            // Slow motion sets time to 0.35 and the physics step to 0.35 × 0.02 = 0.007.
            Assert.Equal(0.007f, Time.fixedDeltaTime, 5);
            rock.position = new Vector3(0, 0, 50);
            Game.Run("wait 0.1");
            Assert.Equal(1f, Time.timeScale);
            // The rock, which is no collector, entering the stop trigger restores both values.
            Assert.Equal(0.02f, Time.fixedDeltaTime);
        }
    }
}
