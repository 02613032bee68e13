/*
 * Builds the inactive prefab objects that level presets copy: a collectable crystal, a platform
 * with four scored landing areas, and four level parts (plain, hazards, moving pieces, bonus
 * track). Each part builder first calls Part to make the LevelPart root under the prefabs
 * transform, then parents its platforms, rings and props to that root. Platforms are placed by
 * PlatformAt from an x offset and a row index that is scaled by Spacing, and each part's End child
 * marks the row after its last platform. The private helpers Area and RingAt give every platform
 * and ring the same components and tuning, so a change there reaches every part.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The level-part prefabs that LevelGenerator's presets hand out, kept under an inactive object
    /// so they stay out of play. Platforms are Spacing apart: one normal bounce.
    /// </summary>
    static class LevelParts
    {
        /// <summary>
        /// Multiplies the z row index everywhere in this class. For example, row 3 gives z = 31.5,
        /// and 2.6 * Spacing gives 27.3.
        /// </summary>
        public const float Spacing = 10.5f;

        public static GameObject CollectablePrefab(Transform prefabs)
        {
            // Parented under the prefabs holder, so it stays inactive there as a template. The
            // crystal is worth 5.
            var crystal = Go("Crystal", prefabs);
            Sphere(crystal, 0.5f, true);
            crystal.AddComponent<Collectable>().value = 5;
            crystal.AddComponent<MeshRenderer>();
            return crystal;
        }

        /// <summary>A platform: four landing areas (Normal by default, then rings of shrinking radius), their renderers, a crystal spawn point and the perfect effect.</summary>
        public static Platform PlatformAt(string name, Transform parent, float x, float z)
        {
            // x is used as a plain offset, but z is a row number. For example, PlatformAt(name, p,
            // 2, 2) puts the platform at (2, 0, 21).
            var go = Go(name, parent, new Vector3(x, 0, z * Spacing));
            var platform = go.AddComponent<Platform>();
            go.AddComponent<PlatformBody>();
            Box(go, new Vector3(3, 0.5f, 3));
            // All four PlatformArea components go on the platform's own object and differ only in
            // type and radius. Normal gets radius 0, and the rings shrink as 1, 0.5 and 0.2.
            Area(go, PlatformArea.AreaType.Normal, 0);
            Area(go, PlatformArea.AreaType.Good, 1f);
            Area(go, PlatformArea.AreaType.Perfect, 0.5f);
            Area(go, PlatformArea.AreaType.SuperPerfect, 0.2f);
            // Each mesh is twice its area's radius wide (2 = 2 * 1, 1 = 2 * 0.5, 0.4 = 2 * 0.2),
            // so the drawn rings match the areas. Each mesh is raised 0.01 above the larger one so
            // the smaller ring shows on top. Normal is 3 wide, like the box.
            platform.NormalArea = Mesh("Normal", go.transform, Vector3.zero, new Vector3(3, 0.5f, 3));
            platform.GoodArea = Mesh("Good", go.transform, new Vector3(0, 0.01f, 0), new Vector3(2, 0.5f, 2));
            platform.PerfectArea = Mesh("Perfect", go.transform, new Vector3(0, 0.02f, 0), new Vector3(1, 0.5f, 1));
            platform.SuperPerfectArea = Mesh("SuperPerfect", go.transform, new Vector3(0, 0.03f, 0), new Vector3(0.4f, 0.5f, 0.4f));
            // The crystal spawn point is one unit above the platform. Bonus sets it to null and
            // places its own crystals instead.
            platform.CollectableSpawn = Go("Spawn", go.transform, new Vector3(0, 1, 0)).transform;
            var effect = Go("PerfectEffect", go.transform);
            effect.AddComponent<MeshRenderer>();
            var radial = effect.AddComponent<RadialEffect>();
            radial.AnimTime = 0.5f;
            radial.ScaleFactor = 2f;
            // The effect is handed to PlatformBody, not to Platform.
            go.GetComponent<PlatformBody>().PerfectEffect = radial;
            return platform;
        }

        static void Area(GameObject go, PlatformArea.AreaType type, float radius)
        {
            var area = go.AddComponent<PlatformArea>();
            area.areaType = type;
            area.Radius = radius;
            // Every area gets the same forward and bounce impulse, so a landing area changes only
            // the score type, not the jump.
            area.ForwardImpulse = 2.5f;
            area.BounceImpulse = 4.5f;
        }

        static LevelPart Part(string name, Transform prefabs, int platforms)
        {
            var part = Go(name, prefabs).AddComponent<LevelPart>();
            // End lies one Spacing past the last row. With 4 platforms on rows 0 to 3 (z 0 to
            // 31.5), End is at z = 42.
            part.End = Go("End", part.transform, new Vector3(0, 0, platforms * Spacing)).transform;
            return part;
        }

        /// <summary>Plain platforms, two of them off to the side.</summary>
        public static LevelPart Plain(Transform prefabs)
        {
            var part = Part("Part Plain", prefabs, 4);
            PlatformAt("Platform 1", part.transform, 0, 0);
            PlatformAt("Platform 2", part.transform, 0, 1);
            PlatformAt("Platform 3", part.transform, 2, 2);
            PlatformAt("Platform 4", part.transform, -1, 3);
            // The decoration sits 6 to the right of the path, level with the third row (z = 21).
            var deco = Mesh("Deco", part.transform, new Vector3(6, 2, 2 * Spacing), Vector3.one);
            deco.gameObject.AddComponent<ColorPainter>();
            return part;
        }

        /// <summary>Rings in the air (a scoring one on the path, a base one to its left), an obstacle right of the third platform.</summary>
        public static LevelPart Hazards(Transform prefabs)
        {
            var part = Part("Part Hazards", prefabs, 4);
            // Four platforms in a straight line at x = 0, on rows 0 to 3.
            for (int i = 0; i < 4; i++) PlatformAt("Platform " + (i + 1), part.transform, 0, i);
            // The scoring ring (multiplier 3) is on the path at x = 0. The base ring with
            // multiplier 0 sits 2.5 to the left.
            RingAt("Ring", part.transform, 0, false, 3);
            RingAt("Base Ring", part.transform, -2.5f, true, 0);
            // Placed 2.5 to the right of the third platform (z = 21), one unit up.
            var obstacle = Go("Obstacle", part.transform, new Vector3(2.5f, 1, 2 * Spacing));
            Box(obstacle, new Vector3(2, 2, 2));
            obstacle.AddComponent<Obstacle>();
            obstacle.AddComponent<MeshRenderer>();
            return part;
        }

        /// <summary>
        /// Every ring is put at height 4.8 and z = 0.6 * Spacing = 6.3, between rows 0 and 1.
        /// Callers choose only x, the base flag and the multiplier.
        /// </summary>
        static Ring RingAt(string name, Transform parent, float x, bool isBase, int multiplier)
        {
            // Where a bounce from the first platform is highest.
            var go = Go(name, parent, new Vector3(x, 4.8f, 0.6f * Spacing));
            Sphere(go, 1f, true);
            go.AddComponent<MeshRenderer>();
            var ring = go.AddComponent<Ring>();
            ring.BaseRing = isBase;
            ring.Multiplier = multiplier;
            return ring;
        }

        /// <summary>The moving, turning and shrinking pieces, chasers, a dispenser and slow motion near the end.</summary>
        public static LevelPart Pieces(Transform prefabs)
        {
            var part = Part("Part Pieces", prefabs, 4);
            PlatformAt("Platform 1", part.transform, 0, 0);

            // The second row gets a kinematic Rigidbody that is handed to MovingPlatform. The
            // mover is set to run x from -1.5 to 1.5 over 2 seconds along an ease-in-out curve.
            var moving = PlatformAt("Moving Platform", part.transform, 0, 1).gameObject;
            var body = moving.AddComponent<Rigidbody>();
            body.isKinematic = true;
            var mover = moving.AddComponent<MovingPlatform>();
            mover.body = body;
            mover.FromX = -1.5f;
            mover.ToX = 1.5f;
            mover.duration = 2f;
            mover.curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

            // The third and fourth rows get a turning component and a shrinking component on top
            // of the normal platform setup.
            var rotator = PlatformAt("Turning Platform", part.transform, 0, 2).gameObject.AddComponent<PlatformRotator>();
            rotator.RotationSpeed = 180f;
            rotator.StopDistance = 2f;

            var scaler = PlatformAt("Shrinking Platform", part.transform, 0, 3).gameObject.AddComponent<TargetScaler>();
            scaler.TimeOfScale = 2f;
            scaler.ScaleModificator = 0.5f;

            // This ring shares the fixed spot that RingAt uses for all rings, and it gets a
            // rotator tuned like the turning platform (stop distance 2).
            var ring = RingAt("Turning Ring", part.transform, 0, false, 2).gameObject.AddComponent<RingRotator>();
            ring.RotationSpeed = 90f;
            ring.StopDistance = 2f;

            // Starts at z = 2.5 * 10.5 = 26.25, between the third and fourth rows, 4 to the right.
            var follower = Go("Follower", part.transform, new Vector3(4, 1, 2.5f * Spacing));
            follower.AddComponent<MeshRenderer>();
            var follow = follower.AddComponent<BallFollowPlayer>();
            follow.AwakeDistance = 15f;
            follow.MoveSpeed = 0.05f;
            follow.MovingScale = Vector3.one;
            follow.scaleIncreaseSpeed = 0.5f;

            // The dropped ball is made under prefabs rather than under the part, so it serves only
            // as the dispenser's BallPrefab template.
            var ball = Go("Dropped Ball", prefabs);
            ball.AddComponent<MeshRenderer>();
            ball.AddComponent<Rigidbody>();
            Sphere(ball, 0.3f, false);
            // The dispenser hangs 12 up and 6 to the right, level with the third row.
            var dispenser = Go("Dispenser", part.transform, new Vector3(6, 12, 2 * Spacing)).AddComponent<BallDispenser>();
            dispenser.BallPrefab = ball;
            dispenser.DropTimeRate = 1f;
            dispenser.RandomRadius = 4f;
            dispenser.RadiusScale = Go("Radius", dispenser.transform).transform;

            // The roller sits beside the second row (z = 10.5), 6 to the left.
            var roller = Mesh("Roller", part.transform, new Vector3(-6, 1, Spacing), Vector3.one).gameObject.AddComponent<Rolling>();
            roller.RotationSpeed = 2f;

            // Built like CollectablePrefab's crystal but placed above the fourth row (z = 31.5)
            // with CollectableFollowPlayer added.
            var crystal = Go("Following Crystal", part.transform, new Vector3(0, 1, 3 * Spacing));
            Sphere(crystal, 0.5f, true);
            crystal.AddComponent<Collectable>().value = 5;
            crystal.AddComponent<CollectableFollowPlayer>();

            // Two 40-wide, 12-high walls cross the track. The start wall at z = 27.3 has its
            // onCollide wired to SetSlowMo here, and the end wall at z = 30.975 is marked
            // StopSlowMo. Both come before the fourth row at 31.5.
            var slow = Go("Slow Motion", part.transform, new Vector3(0, 3, 2.6f * Spacing));
            Box(slow, new Vector3(40, 12, 0.5f), true);
            var slowMotion = slow.AddComponent<SlowMotion>();
            slowMotion.onCollide.AddListener(slowMotion.SetSlowMo);
            var stop = Go("Slow Motion End", part.transform, new Vector3(0, 3, 2.95f * Spacing));
            Box(stop, new Vector3(40, 12, 0.5f), true);
            stop.AddComponent<SlowMotion>().StopSlowMo = true;
            return part;
        }

        /// <summary>The bonus track: platforms in a row, a bonus crystal over each.</summary>
        public static LevelPart Bonus(Transform prefabs)
        {
            // Eight rows, so End is at z = 8 * 10.5 = 84.
            var part = Part("Part Bonus", prefabs, 8);
            for (int i = 0; i < 8; i++)
            {
                // Clearing the spawn point keeps the platform from marking a crystal spot, since
                // the loop places one crystal per row itself.
                PlatformAt("Platform " + (i + 1), part.transform, 0, i).CollectableSpawn = null;
                var crystal = Go("Bonus Crystal " + (i + 1), part.transform, new Vector3(0, 1, i * Spacing));
                Sphere(crystal, 0.5f, true);
                // Uses CollectorEvent rather than Collectable, still worth 5.
                crystal.AddComponent<CollectorEvent>().value = 5;
                crystal.AddComponent<MeshRenderer>();
            }
            return part;
        }
    }
}
