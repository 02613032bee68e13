/*
 * Build creates the scene in a fixed order: cameras and colours, the player, the managers, the
 * track and arena, then the canvas with its title, win, game over and pop-up screens, and finally
 * the ads manager. The helper methods below build the larger panels and return the component that
 * Build stores on a manager or screen field. Objects that Build creates early, such as the player,
 * the cameras and the managers, are passed into later steps and wired into fields or button
 * listeners. Templates hang under one inactive root.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The game scene in code: the objects, their settings and references, and the buttons'
    /// listeners, as the Unity scene file would hold them. Managers come first, as their Awake
    /// makes the instances that the others read in theirs.
    /// </summary>
    static class GameScene
    {
        public static void Build()
        {
            // The Prefabs root starts inactive, so every skin model, level part and collectable
            // parented to it is inactive in the hierarchy and serves only as a template.
            var prefabs = Go("Prefabs", null, Vector3.zero, false).transform;

            // Cameras, colours and feedback.
            var mainCamera = Camera("Main Camera", null, new Vector3(0, 6, -8), new Vector3(25, 0, 0), true);
            // The shop and preview cameras start inactive, set far from the main camera at x 100
            // and x 200; the shop stand and the daily and offer balls are placed near them, at the
            // same x.
            var shopCamera = Camera("Shop Camera", null, new Vector3(100, 2, 8), new Vector3(0, 180, 0), false);
            var previewCamera = Camera("Preview Camera", null, new Vector3(200, 0, -3), Vector3.zero, false);
            var colors = Go("Level Colors", null).AddComponent<LevelColors>();
            colors.MainCamera = mainCamera;
            colors.ShopCamera = shopCamera;
            colors.PrevewCamera = previewCamera;
            colors.GroundMaterial = new Material();
            // There are four palettes, each built by Palette from a background colour and two end
            // colours for the platforms.
            colors.LevelPresets = new[]
            {
                Palette(new Color(0.2f, 0.3f, 0.5f), new Color(1f, 0.4f, 0.6f), new Color(1f, 0.8f, 0.3f)),
                Palette(new Color(0.3f, 0.2f, 0.4f), new Color(0.4f, 0.9f, 0.6f), new Color(0.3f, 0.6f, 1f)),
                Palette(new Color(0.1f, 0.4f, 0.4f), new Color(1f, 0.6f, 0.2f), new Color(0.9f, 0.3f, 0.3f)),
                Palette(new Color(0.4f, 0.3f, 0.2f), new Color(0.7f, 0.5f, 1f), new Color(1f, 1f, 0.5f)),
            };
            var ground = Go("Ground", null, new Vector3(0, -6, 0)).AddComponent<MaterialColor>();
            ground.GradientMaxTime = 10f;
            ground.GradientOffset = 0.25f;
            // The ground gets two materials alongside its gradient, which runs from time 0 to 10
            // with a 0.25 offset.
            ground.GradientMaterial = new[] { new Material(), new Material() };
            ground.Gradient = new Gradient();
            // There are two colour keys, at 0 and 1, and the alpha stays at 1 across the whole
            // range.
            ground.Gradient.SetKeys(
                new[] { new GradientColorKey(new Color(0.3f, 0.2f, 0.8f), 0), new GradientColorKey(new Color(0.9f, 0.3f, 0.6f), 1) },
                new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });

            // The player: the ball bounces, the motor steers, the skin squashes.
            var playerGo = Go("Player", null);
            // Player and PlayerMotor sit on the root object, while the physics body, collider and
            // Collector sit on the Ball child below it.
            var player = playerGo.AddComponent<Player>();
            var motor = playerGo.AddComponent<PlayerMotor>();
            motor.ForwardSpeed = 2f;
            motor.DirectionSpeed = 5f;
            motor.ForwardDirectionDependence = 0.1f;
            motor.BonusLevelBorders = 2f;
            player.PerfectInRowNeed = 4;
            var ball = Go("Ball", playerGo.transform);
            // World reads this Body's transform as the ball's position, so the rigidbody and the
            // body component must stay on the same object.
            player.Body = ball.AddComponent<PlayerBody>();
            player.Body.FallImpulse = 4f;
            player.Body.PauseImpulse = 3f;
            var ballBody = ball.AddComponent<Rigidbody>();
            // Continuous dynamic detection checks for collisions along the whole move, so a fast
            // ball is less likely to pass through thin platforms between physics steps.
            ballBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            Sphere(ball, 0.5f, false);
            player.Collector = ball.AddComponent<Collector>();
            // The Skin child of the ball is the point where SkinManager places skins, and the
            // Squasher on it reads the player.
            var skinPoint = Go("Skin", ball.transform);
            var squasher = skinPoint.AddComponent<Squasher>();
            squasher.TargetPlayer = player;
            squasher.RotationModificator = 20f;
            // The field of view on the main camera and the speed particles both read the ball's
            // rigidbody, one by its z speed and the other by its overall magnitude.
            var fov = mainCamera.gameObject.AddComponent<SpeedFOV>();
            fov.speedType = SpeedFOV.RelationType.Z;
            fov.MaximumFov = 80f;
            fov.VelocityToFOVModificator = 0.05f;
            fov.CameraWithDefaultFOV = mainCamera;
            fov.VelocityTarget = ballBody;
            var particles = Go("Speed Particles", playerGo.transform);
            particles.AddComponent<ParticleSystem>();
            var speedFx = particles.AddComponent<SpeedFX>();
            speedFx.speedType = SpeedFX.RelationType.Magnitude;
            speedFx.SpeedThreshold = 8f;
            speedFx.RateFactor = 5f;
            speedFx.VelocityTarget = ballBody;

            // Managers.
            var managers = Go("GameManager", null);
            // The managers object carries a tag and three components that are added in order:
            // SaveData, ScoreManager and GameManager.
            managers.tag = "GameManager";
            var save = managers.AddComponent<SaveData>();
            var score = managers.AddComponent<ScoreManager>();
            score.NormalMultiplier = 1;
            score.GoodMultiplier = 2;
            score.PerfectMultiplier = 3;
            // Each score multiplier goes with a hit grade: normal 1, good 2, perfect 3, super
            // perfect 5, on a base score of 1.
            score.SuperPerfectMultiplier = 5;
            score.BaseScore = 1;
            var gm = managers.AddComponent<GameManager>();
            gm.CurrentPlayer = player;
            gm.Score = score;
            gm.save = save;

            var shop = Go("ShopManager", null).AddComponent<ShopManager>();
            shop.player = player;
            // Names, costs and requirements are parallel arrays of ten, so index 9 is "Golden" at
            // a cost of 2000.
            shop.names = new[] { "Classic", "Tennis", "Basket", "Disco", "Eye", "Moon", "Pizza", "Donut", "Earth", "Golden" };
            shop.costs = new[] { 0, 200, 250, 300, 400, 500, 600, 800, 1000, 2000 };
            shop.requirements = new ShopManager.OpenRequirements[10];
            for (int i = 0; i < 10; i++)
                shop.requirements[i] = new ShopManager.OpenRequirements { Type = (ShopManager.OpenRequirements.RequirementsType)(i % 9), RequirementsNeedProgress = 3 + i };
            Go("IAPManager", null).AddComponent<IAPManager>();

            var skins = Go("SkinManager", null).AddComponent<SkinManager>();
            skins.PlayerSkins = new GameObject[10];
            skins.SkinRotation = new bool[10];
            for (int i = 0; i < 10; i++)
            {
                // Skin models hang under the inactive Prefabs root, one for each shop index 0 to
                // 9.
                skins.PlayerSkins[i] = Go("Skin " + i, prefabs);
                skins.PlayerSkins[i].AddComponent<MeshRenderer>();
                // Only indices 0, 3, 6 and 9 get a trail, with start widths 0.5, 0.8, 1.1 and 1.4.
                if (i % 3 == 0) Go("Trail", skins.PlayerSkins[i].transform).AddComponent<TrailRenderer>().startWidth = 0.5f + i * 0.1f;
                // The odd indices 1, 3, 5, 7 and 9 are flagged for rotation.
                skins.SkinRotation[i] = i % 2 == 1;
            }
            skins.PlayerSkinSpawnTransform = skinPoint.transform;
            skins.ReplaceSkin = true;

            // The track.
            var levelGo = Go("Level", null);
            var level = levelGo.AddComponent<Level>();
            var generator = levelGo.AddComponent<LevelGenerator>();
            gm.level = level;
            // The previous level's root is a separate top-level object, not a child of Level.
            level.prevLevel = Go("Previous Level", null).transform;
            level.CollectablePrefab = LevelParts.CollectablePrefab(prefabs).GetComponent<Collectable>();
            level.MinSpawnTime = 1f;
            level.MaxSpawnTime = 2f;
            // The spawn distance is tied to the part spacing, so a change to LevelParts.Spacing
            // moves it too.
            level.SpawnForwardDistance = 2 * LevelParts.Spacing;
            level.BonusLevelPart = LevelParts.Bonus(prefabs);
            LevelPart plain = LevelParts.Plain(prefabs), hazards = LevelParts.Hazards(prefabs), pieces = LevelParts.Pieces(prefabs);
            // The first three presets each use a single part kind; the fourth mixes all three and
            // allows two or three parts.
            generator.Presets = new[]
            {
                new LevelGenerator.LevelPreset { MinParts = 2, MaxParts = 2, AvailableParts = new[] { plain } },
                new LevelGenerator.LevelPreset { MinParts = 2, MaxParts = 2, AvailableParts = new[] { hazards } },
                new LevelGenerator.LevelPreset { MinParts = 1, MaxParts = 1, AvailableParts = new[] { pieces } },
                new LevelGenerator.LevelPreset { MinParts = 2, MaxParts = 3, AvailableParts = new[] { plain, hazards, pieces } },
            };
            generator.RepeatPresets = 2;
            generator.Levels = new[]
            {
                new LevelGenerator.Level { levelMinIndex = 1, gameLevel = ScriptableObject.CreateInstance<GameLevel>() },
                new LevelGenerator.Level { levelMinIndex = 10, levelMaxIndex = 20, hasMinMaxIndex = true, gameLevel = ScriptableObject.CreateInstance<GameLevel>() },
            };
            generator.otherLevel = ScriptableObject.CreateInstance<GameLevel>();

            // The arena sits at x -50, away from the track, and its bot has a Player of its own
            // but no motor.
            var arena = Go("Arena", null, new Vector3(-50, 0, 0)).AddComponent<Arena>();
            arena.Radius = 10f;
            var bot = Go("Bot", arena.transform);
            bot.AddComponent<Player>();
            bot.AddComponent<BotBehaviour>().ChangeDestinationTime = 2f;

            // The canvas.
            var canvas = Ui("Canvas", null);
            // The Canvas component is kept so the ads manager can be given it later, next to its
            // own ad canvas.
            var mainCanvas = canvas.AddComponent<Canvas>();
            canvas.AddComponent<PinToSafeArea>();
            var ui = canvas.AddComponent<GameUI>();
            gm.UI = ui;
            // Every screen below hangs under this canvas transform.
            var world = canvas.transform;

            var joystick = Ui("Joystick", world).AddComponent<FloatingJoystick>();
            // The handle is a child of the 200 by 200 background, and Host's drags start from the
            // background's position.
            joystick.background = Rect("Joystick Background", joystick.transform);
            joystick.background.sizeDelta = new Vector2(200, 200);
            joystick.handle = Rect("Joystick Handle", joystick.background);
            gm.Joystick = joystick;

            ui.LevelProgress = LevelBar(world);
            var scoreText = Label("Score", world).gameObject.AddComponent<ScoreText>();
            // The BEST mark is a child label of the score text.
            scoreText.BestMark = Label("Best", scoreText.transform, "BEST").gameObject;
            var crystals = Label("Crystals", world);
            crystals.gameObject.AddComponent<ScaleEffect>();
            var crystalsText = crystals.gameObject.AddComponent<CollectorText>();
            crystalsText.Target = player.Collector;
            crystalsText.text = crystals;
            // The crystal counter gets its icon, the player's Collector and the main camera.
            crystalsText.cristallIcon = Picture("Crystal Icon", world);
            crystalsText.camc = mainCamera;
            ui.BoostUI = Ui("Boost", world).AddComponent<BoostUI>();
            // There are four outer rings and two inner glows, and the outer rings start disabled.
            ui.BoostUI.OuterRings = Pictures("Boost Ring ", ui.BoostUI.transform, 4);
            ui.BoostUI.InnerRings = Pictures("Boost Glow ", ui.BoostUI.transform, 2);
            foreach (var ring in ui.BoostUI.OuterRings) ring.enabled = false;

            // Title.
            var title = Ui("Title", world);
            ui.TitleScreen = title;
            var backdrop = Picture("Backdrop", title.transform).gameObject.AddComponent<BgAnimation>();
            // A Play click calls gm.Play first and then hides the backdrop.
            var play = Button("Play", title.transform, true, gm.Play, backdrop.Hide);
            Label("SkinsCount", title.transform).gameObject.AddComponent<SkinsCountText>();
            var rate = Button("Rate", title.transform, true);
            var rateTest = rate.gameObject.AddComponent<RateTest>();
            rateTest.InfoText = Label("Rate Info", title.transform);
            // The rate listener is added only after RateTest exists, since the button must exist
            // before the component can go on it.
            rate.onClick.AddListener(rateTest.RateButtonClicked);
            var store = Button("OtherGame", title.transform, true);
            store.onClick.AddListener(store.gameObject.AddComponent<StoreProduct>().ShowBangIO);
            Settings(title.transform);

            // Win.
            var win = Ui("Win", world, false);
            ui.WinScreen = win;
            Label("Win Text", win.transform, "LEVEL COMPLETE");
            var next = Button("Continue", win.transform, true);
            // Continue gets a RestartButton with default settings; NoThanks resets the score,
            // Restart resets it and also sets showAD, and PlayBonus sets IsContinueGameplay.
            next.gameObject.AddComponent<RestartButton>();
            Button("Home", win.transform, true).gameObject.AddComponent<SceneSwitch>();
            // The bonus panel hangs on the canvas, but its buttons go on the win screen; Continue
            // is passed in so the panel can refer to it.
            var bonus = BonusScreen(world, win.transform, next.gameObject);
            gm.BonusLevel = bonus;

            // Game over.
            var over = Ui("GameOver", world, false);
            ui.GameOverScreen = over;
            var overScreen = over.AddComponent<GameOverScreen>();
            var revive = Button("Revive", over.transform, true);
            revive.onClick.AddListener(revive.gameObject.AddComponent<ReviveButton>().OnRevivePressed);
            overScreen.restart1 = revive.gameObject;
            overScreen.ReviveText = Label("Revive Text", revive.transform, "CONTINUE?");
            overScreen.ReviveImage = Picture("Revive Image", revive.transform);
            overScreen.AdIcon = Picture("Ad Icon", revive.transform);
            var noThanks = Button("NoThanks", over.transform, true);
            noThanks.gameObject.AddComponent<RestartButton>().NeedToResetScore = true;
            overScreen.restart2 = noThanks.gameObject;
            var restart = Button("Restart", over.transform, true);
            var restartButton = restart.gameObject.AddComponent<RestartButton>();
            restartButton.NeedToResetScore = true;
            restartButton.showAD = true;
            // restart3 takes the Restart button's Image, while restart1 and restart2 take whole
            // game objects.
            overScreen.restart3 = restart.GetComponent<Image>();

            // Pop-ups over the title.
            var popUps = Ui("PopUps", world).AddComponent<PopUps>();
            gm.PopUps = popUps;
            // The background and the Close button start inactive, while the overlay is active.
            popUps.BackGround = Picture("PopUp Background", popUps.transform, false).gameObject;
            popUps.TittleSceen = title;
            popUps.OverLay = Ui("Overlay", popUps.transform);
            popUps.MainMenuPlay = play.gameObject;
            popUps.MainCam = mainCamera;
            popUps.ShopCam = shopCamera;
            popUps.CloseButton = Button("Close", popUps.transform, false, popUps.ClosePopUps).gameObject;
            // The Shop and Daily buttons sit on the title screen but call PopUps, which already
            // exists at this point.
            Button("Shop", title.transform, true, popUps.ShowShop);
            Button("Daily", title.transform, true, popUps.ShowDailyReward);
            // Both panels need the PopUps object created above, so they are built after it.
            popUps.DailyReward = DailyReward(popUps, player, previewCamera);
            popUps.Shop = Shop(popUps.transform, shopCamera);

            // The offer is not stored anywhere; its buttons already carry its listeners.
            var tryNewSkin = TryNewSkinOffer(world, previewCamera);

            // Ads, over their own canvas.
            var ads = Go("RewardedVideoManager", null).AddComponent<RewardedVideoManager>();
            ads.GameManager = gm;
            ads.MainCanvas = mainCanvas;
            // The ad canvas is a separate, inactive root with its own Canvas component, not a
            // child of the main canvas.
            var adCanvas = Ui("Ad Canvas", null, false);
            ads.RewardedVideoBg = adCanvas.AddComponent<Canvas>();
            Label("Ad Text", adCanvas.transform, "video...");
            // ShowAdButton is the bonus screen's PlayAgain button, so a single button serves both
            // components.
            ads.ShowAdButton = bonus.playAgain.gameObject;
            // PlayBonus goes on the win screen inactive, unlike the other win buttons.
            ads.playButton = Button("PlayBonus", win.transform, false).gameObject;
            ads.playButton.AddComponent<RestartButton>().IsContinueGameplay = true;
            ads.skipButton = bonus.skipButton;
            ads.reviveButton = revive.gameObject;
            ads.restartButton = restart.gameObject;
            ads.restart2Button = noThanks.gameObject;
            ads.continueButton = next.gameObject;
        }

        static LevelColors.LevelPreset Palette(Color background, Color from, Color to)
        {
            // Each preset holds three platform colours with four graded shades each.
            var preset = new LevelColors.LevelPreset { BackgroundColor = background, PlatformColors = new LevelColors.PlatformColor[3] };
            for (int i = 0; i < 3; i++)
            {
                // The three colours sit at t = 0, 0.5 and 1 between the two ends: from (1, 0.4,
                // 0.6) to (1, 0.8, 0.3), the middle one is (1, 0.6, 0.45).
                Color c = Color.Lerp(from, to, i / 2f);
                // The shade drops with the grade: for the middle colour (1, 0.6, 0.45), Good is
                // (0.8, 0.48, 0.36), and Perfect and SuperPerfect are darker again.
                preset.PlatformColors[i] = new LevelColors.PlatformColor { Normal = c, Good = Shade(c, 0.8f), Perfect = Shade(c, 0.6f), SuperPerfect = Shade(c, 0.4f) };
            }
            return preset;
        }

        static Color Shade(Color c, float brightness)
        {
            // The three-argument Color constructor sets alpha to 1, so a shade is always opaque,
            // whatever the input's alpha.
            return new Color(c.r * brightness, c.g * brightness, c.b * brightness);
        }

        static LevelSystem LevelBar(Transform world)
        {
            var bar = Ui("Level Bar", world).AddComponent<LevelSystem>();
            var t = bar.transform;
            bar.CurrentLevelText = Label("Level", t);
            bar.NextLevelText = Label("Next Level", t);
            bar.Bar = Picture("Bar", t);
            bar.barBG = Picture("Bar Background", t);
            bar.LeftBallBG = Picture("Left Ball Background", t);
            bar.LeftBall = Picture("Left Ball", t);
            bar.RightBall = Picture("Right Ball", t);
            // Each image list holds a single ball: the left ball stands for completed and the
            // right ball for next.
            bar.CompletedImages = new[] { bar.LeftBall };
            bar.NextImages = new[] { bar.RightBall };
            bar.bonusText = Label("Bonus Bar Text", t, "BONUS");
            bar.ColoredBar = Picture("Colored Bar", t);
            bar.ColoredBG = Picture("Colored Bar Background", t);
            // The coloured bar's background starts disabled, while the coloured bar itself stays
            // enabled.
            bar.ColoredBG.enabled = false;
            return bar;
        }

        static void Settings(Transform title)
        {
            var panel = Picture("Settings Panel", title);
            var settings = panel.gameObject.AddComponent<SettingUI>();
            settings.bgPos = panel.rectTransform;
            settings.bgImage = panel;
            settings.bgImage2 = Picture("Settings Shade", panel.transform);
            settings.hapticImage = Picture("Haptic Icon", panel.transform);
            // The panel moves between 0 when closed and 300 when opened, and the crystal between 0
            // and -120; its colour runs from transparent white to white.
            settings.ClosetState = 0f;
            settings.OpenedState = 300f;
            settings.OpenedColor = Color.white;
            settings.ClosedColor = new Color(1, 1, 1, 0);
            settings.colorChangeSpeed = 0.2f;
            settings.Speed = 1500f;
            settings.HapticOnColor = Color.white;
            settings.HapticOffColor = Color.grey;
            settings.cristall = Rect("Settings Crystal", panel.transform);
            settings.CristalClosedPos = 0f;
            settings.CristalOpenedPos = -120f;
            // The Settings toggle sits on the title screen, outside the panel it moves, while the
            // Haptic toggle sits inside the panel.
            Button("Settings", title, true, settings.Swtich);
            Button("Haptic", panel.transform, true, settings.SwtichHaptic);
            var selector = panel.gameObject.AddComponent<SettingSelector>();
            selector.WithHaptic = Label("With Haptic", panel.transform, "SOUND HAPTIC").gameObject;
            selector.WithoutHaptic = Label("Without Haptic", panel.transform, "SOUND").gameObject;
        }

        /// <summary>The bonus dots and labels show over the title and the win screen; its buttons sit on the win screen.</summary>
        static BonusLevelUI BonusScreen(Transform world, Transform win, GameObject continueButton)
        {
            var bonus = Ui("Bonus Level", world).AddComponent<BonusLevelUI>();
            var t = bonus.transform;
            bonus.dotsBackGround = Picture("Dots Background", t);
            // Dots, dot backgrounds and glows come in equal counts, each sized by
            // BonusLevelUI.BONUS_LEVEL.
            bonus.bonusDotsBgs = Pictures("Dot Background ", t, BonusLevelUI.BONUS_LEVEL);
            bonus.bonusDots = Pictures("Dot ", t, BonusLevelUI.BONUS_LEVEL);
            bonus.bonusPerfectEffect = Pictures("Dot Glow ", t, BonusLevelUI.BONUS_LEVEL);
            foreach (var glow in bonus.bonusPerfectEffect) glow.enabled = false;
            bonus.OnScreenLabels = new[] { Label("Bonus Progress", t, "BONUS LEVEL PROGRESS") };
            bonus.BonusLevelComlipe = new[] { Label("Bonus Complete", t, "BONUS LEVEL COMPLETE") };
            bonus.StartButton = Picture("Next Level Icon", t);
            bonus.StartText = Label("Bonus Next", t, "BONUS LEVEL NEXT!");
            bonus.StartText.enabled = false;
            bonus.BonusLabelText = Label("Bonus Label", t, "BONUS");
            bonus.bonusLevelProgressIcon = Picture("Bonus Crystal Icon", t);
            bonus.bonusLevelProgressText = Label("Bonus Crystals", t);
            bonus.playAgain = Button("PlayAgain", win, true, bonus.OnPlayBonusAgainPressed);
            bonus.Skip = Button("Skip", win, true, bonus.OnSkipPressed);
            // Skip carries both the OnSkipPressed listener and a RestartButton component.
            bonus.Skip.gameObject.AddComponent<RestartButton>();
            bonus.skipButton = bonus.Skip.gameObject;
            bonus.ContinueButton = continueButton;
            // All dots, their backgrounds and the dots' backdrop start disabled, and the next line
            // does the same for the bonus labels.
            foreach (var image in bonus.bonusDots.Concat(bonus.bonusDotsBgs).Append(bonus.dotsBackGround)) image.enabled = false;
            foreach (var label in bonus.OnScreenLabels.Concat(bonus.BonusLevelComlipe).Append(bonus.BonusLabelText)) label.enabled = false;
            return bonus;
        }

        static PopUpDailyReward DailyReward(PopUps popUps, Player player, Camera previewCamera)
        {
            // The daily panel starts inactive under PopUps and holds a link back to it.
            var daily = Picture("Daily Reward", popUps.transform, false).gameObject.AddComponent<PopUpDailyReward>();
            var t = daily.transform;
            daily.parent = popUps;
            daily.player = player;
            // There are seven days: five of them give 200 and the last two give 0.
            daily.rewards = new[] { 200, 200, 200, 200, 200, 0, 0 };
            // The labels read "DAY 1" to "DAY 7", while all seven Collected labels read the same
            // "COLLECTED", as their text has no placeholder.
            daily.DayLabel = Labels("Day ", t, 7, "DAY {0}");
            daily.Collected = Labels("Collected ", t, 7, "COLLECTED");
            daily.GemsPos = Pictures("Day Gems ", t, 7);
            daily.GemsInDay = Pictures("Day Gem Icon ", t, 7);
            daily.currentDaysArrows = Pictures("Today Arrow ", t, 7);
            daily.SkinPopUp = Picture("Skin Reward", t, false);
            daily.SkinIcon = Ui("Skin Icon", daily.SkinPopUp.transform).AddComponent<RawImage>();
            daily.SkinName = Label("Skin Name", daily.SkinPopUp.transform);
            daily.skinPreview = previewCamera;
            // The ball point at (200, 0, 0) lies 3 units ahead of the preview camera at (200, 0,
            // -3), which with zero rotation looks along +z.
            daily.IngameBallPos = Go("Daily Ball", null, new Vector3(200, 0, 0)).transform;
            daily.pixel = new Texture2D();
            daily.RenderTexture = new RenderTexture();
            daily.BoxParts = Pictures("Box Part ", daily.SkinPopUp.transform, 5);
            daily.BoxTopParts = new Sprite();
            daily.BoxBottomParts = new Sprite();
            daily.gems = Pictures("Flying Gem ", t, 5);
            foreach (var gem in daily.gems) gem.enabled = false;
            daily.mainGem = Picture("Gem Counter", t);
            daily.mainGem.rectTransform.anchoredPosition = new Vector2(400, 900);
            // A Get click runs AddCloseEvent first and then TakeReward; the same button is stored
            // under both field names.
            daily.RewardButton = Button("Get", t, true, daily.AddCloseEvent, daily.TakeReward);
            daily.getButton = daily.RewardButton;
            return daily;
        }

        static PopUpShop Shop(Transform popUps, Camera shopCamera)
        {
            // The shop panel starts inactive, and its stand and camera come from ShopStand.
            var shop = Picture("Shop", popUps, false).gameObject.AddComponent<PopUpShop>();
            var t = shop.transform;
            shop.Camera = ShopStand(shopCamera);
            shop.BuyButton = Button("Buy", t, true, shop.OnBuyPressed);
            shop.BuyButtonImage = shop.BuyButton.GetComponent<Image>();
            shop.leftButton = Button("Left", t, true, shop.OnLeftPressed);
            shop.RightButton = Button("Right", t, true, shop.OnRightPressed);
            shop.ButtonUse = new Sprite { name = "use" };
            shop.ButtonBuy = new Sprite { name = "buy" };
            shop.IMG = Ui("Skin View", t).AddComponent<RawImage>();
            shop.IMGSkin9 = Ui("Skin 9 Lock", t).AddComponent<RawImage>();
            shop.normalCost = Label("Price", t);
            shop.CostCrystall = Picture("Price Crystal", shop.normalCost.transform);
            shop.skinName = Label("Skin Name", t);
            shop.GameObjectDonationCost = Label("Money Price", t, "$1.99").gameObject;
            // FreeCrystals starts inactive; a click runs OnShowAndClick.OnClick and then the
            // shop's OnDonationButtonPressed.
            var video = Button("FreeCrystals", t, false);
            var onShow = video.gameObject.AddComponent<OnShowAndClick>();
            video.onClick.AddListener(onShow.OnClick);
            video.onClick.AddListener(shop.OnDonationButtonPressed);
            shop.DonationVideoButton = video.GetComponent<RectTransform>();
            Label("ShopSkinsCount", t).gameObject.AddComponent<SkinsCountText>();
            var prices = Ui("Prices", t).AddComponent<ScrollablePanel>();
            prices.PopUpShop = shop;
            // Each of the ten price items gets a label that starts empty.
            for (int i = 0; i < 10; i++) Label("Price " + i, Ui("Price Item " + i, prices.transform).transform);
            var skin9Label = Ui("Skin 9 Label", t).AddComponent<Shop9BallScreen>();
            skin9Label.camFrom = shopCamera;
            // Items[9] exists only because ShopStand fills ten previews.
            skin9Label.BallToFollow = shop.Camera.Items[9].gameObject;
            skin9Label.yMod = 1f;
            return shop;
        }

        /// <summary>The shop's stand: ten preview balls, each under a parent, over a box they bounce on.</summary>
        static ShopCamera ShopStand(Camera shopCamera)
        {
            var cam = shopCamera.gameObject.AddComponent<ShopCamera>();
            var stand = Go("Stand", null, new Vector3(100, 0, 0));
            // Keeping world position leaves the stand at world (100, 0, 0) while it follows the
            // shop camera as a child.
            stand.transform.SetParent(shopCamera.transform, true);
            Box(stand, new Vector3(12, 0.5f, 2));
            cam.InactivePos = Go("Inactive Pos", shopCamera.transform).transform;
            // These markers are set by world position after parenting, so they mean the same place
            // whatever the camera's transform: MoveIn at x 96, base at 100 and MoveOut at 104, all
            // at height 1.6.
            cam.InactivePos.position = new Vector3(100, -30, -40);
            cam.MoveIn = Go("Move In", shopCamera.transform).transform;
            cam.MoveIn.position = new Vector3(96, 1.6f, 0);
            cam.MoveOut = Go("Move Out", shopCamera.transform).transform;
            cam.MoveOut.position = new Vector3(104, 1.6f, 0);
            cam.basePos = Go("Base Pos", shopCamera.transform).transform;
            cam.basePos.position = new Vector3(100, 1.6f, 0);
            cam.Skin9Model = Go("Skin 9 Model", shopCamera.transform, Vector3.zero, false);
            cam.Items = new ShopBallPreview[10];
            for (int i = 0; i < 10; i++)
            {
                // Each holder sits at the camera's own position, since Go's default local position
                // is zero.
                var holder = Go("Preview " + i, shopCamera.transform);
                var ball = Go("Preview Ball " + i, holder.transform);
                ball.AddComponent<MeshRenderer>();
                Sphere(ball, 0.5f, false);
                var preview = ball.AddComponent<ShopBallPreview>();
                preview._rigidbody = ball.AddComponent<Rigidbody>();
                // Each preview ball gets its own rigidbody and a 6-unit upward impulse, and links
                // back to the ShopCamera.
                preview.impulse = new Vector3(0, 6, 0);
                preview.cam = cam;
                cam.Items[i] = preview;
            }
            return cam;
        }

        static TryNewSkin TryNewSkinOffer(Transform world, Camera previewCamera)
        {
            var offer = Go("TryNewSkin", null).AddComponent<TryNewSkin>();
            var panel = Picture("Skin Offer", world, false);
            offer.UIToShow = panel.gameObject;
            offer.popUp = Picture("Skin Offer View", panel.transform);
            Label("Skin Offer Text", panel.transform, "NEW SKIN!");
            // The offer ball uses the same point, (200, 0, 0), as the daily reward ball, in front
            // of the preview camera.
            offer.IngameBallPos = Go("Offer Ball", null, new Vector3(200, 0, 0)).transform;
            offer.BuyButton = Button("BuySkin", panel.transform, true, offer.TryToBuy);
            Label("BuySkin Text", offer.BuyButton.transform, "BUY");
            Button("Rent", panel.transform, true, offer.TryToRent);
            Button("Try", panel.transform, true, offer.OnTryNewSkinPressed);
            // A close click calls OnClosePressed and then deactivates the offer panel itself.
            Button("CloseOffer", panel.transform, true, offer.OnClosePressed, () => panel.gameObject.SetActive(false));
            // The end-level picture sits inside its own panel, which starts inactive.
            offer.EndLevelpopUp = Picture("End Level Offer", Picture("End Level Offer Panel", world, false).transform);
            return offer;
        }
    }
}
