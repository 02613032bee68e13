/*
 * Builds a level from random LevelPart prefabs laid end to end under this object and keeps their
 * platforms in ForwardPlatforms, sorted by z so that index 0 is the nearest one not yet passed.
 * During play, IsFall drops platforms from the front as the player passes them, and IsComplete
 * reports when the list is empty. A coroutine started by StartGameplay places collectables on
 * platforms ahead of LastLandedPlatform. After a death, GetClosestPlatformOnDie rebuilds the list
 * from the child parts and picks a respawn platform, while SetBonusLevel swaps the children for a
 * single bonus part.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


public class Level : MonoBehaviour
{
    [Header("Collectables")]
    public Collectable CollectablePrefab;
    /// <summary>
    /// Seconds between collectable attempts; SpawnCollectable waits a random float between this and
    /// MaxSpawnTime after each one.
    /// </summary>
    public float MinSpawnTime;
    public float MaxSpawnTime;
    /// <summary>
    /// Added to the z of LastLandedPlatform to give the nearest z at which CreateCollectable may
    /// place a collectable.
    /// </summary>
    public float SpawnForwardDistance;

    [Header("Bonus Level")]
    public LevelPart BonusLevelPart;

    [Header("Runtime")]
    public Platform LastLandedPlatform;
    public GameObject EcosaedrPrefab;
    public GameObject SubPlatformPrefab;
    public GameObject planesPos;
    /// <summary>
    /// New parent for the children moved out by MarkOnDestroy.
    /// </summary>
    public Transform prevLevel;

    /// <summary>
    /// Platforms still ahead of the player, put in ascending z after every build or rebuild; IsFall
    /// removes from the front.
    /// </summary>
    private List<Platform> ForwardPlatforms = new List<Platform>();

    [Header("Test")]
    public bool IsTesting;
    public bool TestingCurrentPattern;
	public LevelPart PartToTest;
	public GameLevel testLevel;

    /// <summary>
    /// Makes StartGameplay start the collectable coroutine at most once per component.
    /// </summary>
    private bool _isGamePlayStarted;

    /// <summary>
    /// Starts the level at the world origin.
    /// </summary>
    public void CreateLevel(int levelNumber)
    {
        CreateLevel(levelNumber, Vector3.zero);
    }

    public void CreateLevel(int levelNumber, Vector3 startPos)
    {
        LevelGenerator.LevelPreset preset = GetComponent<LevelGenerator>().GetPreset(levelNumber);
        // Random.Range with ints excludes its upper bound, hence the + 1; with MinParts 3 and
        // MaxParts 5 the part count is 3, 4 or 5.
        int levelCount = Random.Range(preset.MinParts, preset.MaxParts + 1);
        Vector3 pos = startPos;

        for (int i = 0; i < levelCount; i++)
        {
            LevelPart part = Instantiate<LevelPart>(GetRandomPart(preset.AvailableParts), pos, Quaternion.identity,
                transform);
            part.name = "Level Part " + i;
            // The next part starts where this one's End marker sits, so the parts chain without
            // gaps.
            pos = part.End.position;

            ForwardPlatforms.AddRange(part.GetPlatforms());
        }

        // Platforms gathered part by part are ordered nearest first, which IsFall and
        // CreateCollectable rely on.
        ForwardPlatforms.Sort((Platform a, Platform b) => a.transform.position.z.CompareTo(b.transform.position.z));

        ForwardPlatforms.Sort((Platform a, Platform b) => a.transform.position.z.CompareTo(b.transform.position.z));
        
        // The colour gradients span from the start point to the farthest platform; Last throws if
        // the parts held no platforms.
        Repaint(startPos.z, ForwardPlatforms.Last().transform.position.z);
    }

    /// <summary>
    /// Adds stepping platforms between each pair of neighbouring forward platforms. With even
    /// chance it places one at the midpoint, otherwise two at the one-third and two-thirds points,
    /// each shifted sideways by a random amount in [-2, 2). For platforms at z 0 and 6 that is one
    /// at z 3, or two at z 2 and 4. The new objects share the nearer platform's parent and are not
    /// added to ForwardPlatforms.
    /// </summary>
    private void SpawnSubPlatforms()
    {
        for (var index = 0; index < ForwardPlatforms.Count - 1; index++)
        {
            var forwardPlatform = ForwardPlatforms[index];
            var nextPlatform = ForwardPlatforms[index + 1];
            
            if (Random.value < 0.5f)
            {
                GameObject platformToSpawn = Instantiate(SubPlatformPrefab);
                Vector3 position = forwardPlatform.transform.position +
                                   (nextPlatform.transform.position - forwardPlatform.transform.position) / 2;
                position.x += -2 + Random.value * 4;
                platformToSpawn.transform.position = position;
                platformToSpawn.transform.SetParent(forwardPlatform.transform.parent);
            }
            else
            {
                var platformToSpawn = Instantiate(SubPlatformPrefab);
                Vector3 position = forwardPlatform.transform.position +
                                   (nextPlatform.transform.position - forwardPlatform.transform.position) / 3 * 1;
                position.x += -2 + Random.value * 4;
                platformToSpawn.transform.position = position;
                platformToSpawn.transform.SetParent(forwardPlatform.transform.parent);

                platformToSpawn = Instantiate(SubPlatformPrefab);
                position = forwardPlatform.transform.position +
                                   (nextPlatform.transform.position - forwardPlatform.transform.position) / 3 * 2;
                position.x += -2 + Random.value * 4;
                platformToSpawn.transform.position = position;
                platformToSpawn.transform.SetParent(forwardPlatform.transform.parent);
            }
        }
        
    }

    /// <summary>
    /// Scatters 45 decorations on each side under the first child: left ones get x from startPos.x
    /// - 15 to - 5, right ones from + 5 to + 15. The y follows the straight line between the start
    /// and end heights at the chosen z, plus up to 5 either way. With y going from 0 to 10 over z 0
    /// to 100, an object at z 50 gets t 0.5 and y between 0 and 10.
    /// </summary>
    private void SpawnEcosaedrs(Vector3 startPos, Vector3 endPosition)
    {
        for (int i = 0; i < 45; i++)
        {
            GameObject ecosaedr = Instantiate(EcosaedrPrefab);
            ecosaedr.transform.SetParent(transform.GetChild(0));
            float z = Random.Range(startPos.z, endPosition.z);
            float t = (z - startPos.z) / (endPosition.z - startPos.z);
            ecosaedr.transform.position = new Vector3(startPos.x - 15f + 10f * Random.value, startPos.y + (endPosition.y - startPos.y) * t - 5f + 10f * Random.value, z);
        }
        
        for (int i = 0; i < 45; i++)
        {
            GameObject ecosaedr = Instantiate(EcosaedrPrefab);
            ecosaedr.transform.SetParent(transform.GetChild(0));
            float z = Random.Range(startPos.z, endPosition.z);
            float t = (z - startPos.z) / (endPosition.z - startPos.z);
            ecosaedr.transform.position = new Vector3(startPos.x + 15f - 10f * Random.value, startPos.y + (endPosition.y - startPos.y) * t - 5f + 10f * Random.value, z);
        }
    }

    /// <summary>
    /// Returns the nearest remaining platform; throws when the list is empty.
    /// </summary>
    public Platform FirstLevelPlatform()
    {
        return ForwardPlatforms[0];
    }

    /// <summary>
    /// Steps the LevelColors test preset up when side is true and down otherwise, then CheckPreset
    /// clamps it to 0–3.
    /// </summary>
    public void ChangeColor(bool side)
    {
        LevelColors levelColors = FindObjectOfType<LevelColors>();

		if (side)
		{
			levelColors.TEST_PRESET++;
		}
		else
		{
			levelColors.TEST_PRESET--;
		}

		levelColors.CheckPreset();
    }

    public void SetBonusLevel()
    {
        // Destroy only takes effect after the frame, so the list is cleared explicitly instead of
        // waiting for the old platforms to vanish.
        DestroyCurrentLevel();
        ForwardPlatforms.Clear();
        
        CreateBonusLevel(0);

        GameManager manager = FindObjectOfType<GameManager>();
        // TargetZ becomes the farthest bonus platform, which sits last because CreateBonusLevel
        // sorts by z.
        manager.TargetZ = ForwardPlatforms[ForwardPlatforms.Count - 1].transform.position.z;

        manager.UI.LevelProgress.SetBonusLevel();
        BonusLevelUI.isNextLevelBonus = true;
    }

    /// <summary>
    /// Object.Destroy is deferred until after the current frame, so childCount stays constant and a
    /// forward loop reaches every child.
    /// </summary>
    public void DestroyCurrentLevel()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Gives every LevelPart under this object the current preset's four gradients, mapped so a
    /// platform at startPos gets a gradient's first colour and one at endPos its last; SoftRepaint
    /// also starts the background change.
    /// </summary>
    public void Repaint(float startPos, float endPos)
    {
        LevelPart[] parts = GetComponentsInChildren<LevelPart>();
        LevelColors levelColors = FindObjectOfType<LevelColors>();
        Gradient[] colors = levelColors.GetPlatformColors();
        levelColors.SoftRepaint();

        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].SetColor(colors, startPos, endPos);
        }
    }

    /// <summary>
    /// Places the single bonus part at startPos; otherwise it colours and registers its platforms
    /// as the overload below does.
    /// </summary>
    public void CreateBonusLevel(int levelNumber, Vector3 startPos)
    {
        int levelCount = 1;

        Vector3 pos = startPos;
        for (int i = 0; i < levelCount; i++)
        {
            LevelPart part = Instantiate<LevelPart>(BonusLevelPart, pos, Quaternion.identity, transform);
            pos = part.End.position;

            int index = 0;
            foreach (Platform platform in part.GetComponentsInChildren<Platform>())
            {
                // The cast applies to z before the division, so platforms fall into bands two
                // units long: z 7.8 gives 7 / 2 + 1 = 4.
                int levelPart = (int)platform.transform.position.z / 2 + 1;

                LevelColors.PlatformColor current = new LevelColors.PlatformColor();
                current.Normal = GetBonusLevelColor(levelPart);
                // Dividing a Color divides alpha as well, so Good has half and Perfect a third of
                // every channel of the base colour.
                current.Good = GetBonusLevelColor(levelPart) / 2;
                current.Perfect = GetBonusLevelColor(levelPart) / 3;
                
                LevelColors.PlatformColor next = new LevelColors.PlatformColor();
                next.Normal = GetBonusLevelColor(levelPart + 1);
                next.Good = GetBonusLevelColor(levelPart + 1) / 2;
                next.Perfect = GetBonusLevelColor(levelPart + 1) / 3;

                platform.SetColor(current);

                index++;
            }
            
            // Bonus platforms join the forward list so IsFall, IsComplete and TargetZ work as in a
            // normal level.
            ForwardPlatforms.AddRange(part.GetPlatforms());
        }

        ForwardPlatforms.Sort((Platform a, Platform b) => a.transform.position.z.CompareTo(b.transform.position.z));
    }
    
    /// <summary>
    /// Builds the bonus level at the origin: one BonusLevelPart whose platforms are coloured in z
    /// bands from a fixed nine-entry colour cycle rather than from the preset gradients.
    /// </summary>
    public void CreateBonusLevel(int levelNumber)
    {
        int levelCount = 1;
        Vector3 pos = Vector3.zero;
        
        for (int i = 0; i < levelCount; i++)
        {
            LevelPart part = Instantiate<LevelPart>(BonusLevelPart, pos, Quaternion.identity, transform);
            part.name = "Level Part " + i;
            pos = part.End.position;

            int index = 0;
            foreach (Platform platform in part.GetComponentsInChildren<Platform>())
            {
                int levelPart = (int)platform.transform.position.z / 2 + 1;

                LevelColors.PlatformColor current = new LevelColors.PlatformColor();
                current.Normal = GetBonusLevelColor(levelPart);
                current.Good = GetBonusLevelColor(levelPart) / 2;
                current.Perfect = GetBonusLevelColor(levelPart) / 3;
                
                LevelColors.PlatformColor next = new LevelColors.PlatformColor();
                next.Normal = GetBonusLevelColor(levelPart + 1);
                next.Good = GetBonusLevelColor(levelPart + 1) / 2;
                next.Perfect = GetBonusLevelColor(levelPart + 1) / 3;
                
                platform.SetColor(current);

                index++;
            }
            
            ForwardPlatforms.AddRange(part.GetPlatforms());
        }

        ForwardPlatforms.Sort((Platform a, Platform b) => a.transform.position.z.CompareTo(b.transform.position.z));
    }

    /// <summary>
    /// Values above 9 are reduced by 9 until they fall in 1–9, so 12 maps to 3 and 19 to 1; zero
    /// and negatives match no case and give white.
    /// </summary>
    private Color GetBonusLevelColor(int i)
    {
        while (i > 9)
        {
            i -= 9;
        }
        
        switch (i)
        {
            case 1:
                return new Color(210 / 255f, 87 / 255f, 166 / 255f);
            case 2:
                return new Color(255 / 255f, 62 / 255f, 103 / 255f);
            case 3:
                return new Color(255 / 255f, 190 / 255f, 58 / 255f);
            case 4:
                return new Color(176 / 255f, 213 / 255f, 0 / 255f);
            case 5:
                return new Color(0 / 255f, 188 / 255f, 181 / 255f);
            case 6:
                return new Color(210 / 255f, 87 / 255f, 166 / 255f);
            case 7:
                return new Color(255 / 255f, 62 / 255f, 103 / 255f);
            case 8:
                return new Color(255 / 255f, 190 / 255f, 58 / 255f);
            case 9:
                return new Color(176 / 255f, 213 / 255f, 0 / 255f);
        }

        return Color.white;
    }

    private LevelPart GetRandomPart(LevelPart[] fromParts)
    {
        // Picks uniformly; the array needs at least one entry or the indexing throws.
        int index = Random.Range(0, fromParts.Length);
        return fromParts[index];
    }

    /// <summary>
    /// Returns a random part and, through ref, replaces the caller's array with one lacking it, so
    /// repeated calls draw without repeats until a single part is left, which is then returned
    /// every time. Remove drops only the first equal entry, so a duplicated part can come up again.
    /// </summary>
    private LevelPart GetRandomPartWithDelite(ref LevelPart[] fromParts)
    {
        int index = Random.Range(0, fromParts.Length);
        LevelPart level = fromParts[index];

        if (fromParts.Length > 1)
        {
            List<LevelPart> partsList = new List<LevelPart>(fromParts);

            partsList.Remove(level);

            fromParts = partsList.ToArray();
        }

        return level;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Reports a fall when the player is below the nearest remaining platform. Once the player's z
    /// passes that platform, it is removed and this call returns false, so the next call measures
    /// against the following platform. With the front platform at y 2 and z 10, a player at y 1.5
    /// and z 9 is falling, while one at z 10.5 only advances the list.
    /// </summary>
    public bool IsFall(Vector3 plrPos)
    {
        if (ForwardPlatforms.Count == 0)
        {
            return false;
        }

        if (ForwardPlatforms == null || ForwardPlatforms.First() == null)
            return false;
        Vector3 nextPlatformPosition = ForwardPlatforms.First().transform.position;

        if (plrPos.z > nextPlatformPosition.z)
        {
            ForwardPlatforms.RemoveAt(0);
            return false;
        }

        return plrPos.y < nextPlatformPosition.y;
    }

    /// <summary>
    /// Rebuilds the list from every LevelPart under this object, so platforms already removed by
    /// IsFall come back.
    /// </summary>
    private void RecreateForwardPlatforms()
    {
        ForwardPlatforms.Clear();
        foreach (LevelPart part in GetComponentsInChildren<LevelPart>())
        {
            ForwardPlatforms.AddRange(part.GetPlatforms());
        }

        ForwardPlatforms.Sort((Platform a, Platform b) => a.transform.position.z.CompareTo(b.transform.position.z));
    }

    /// <summary>
    /// Ignores the position and reports completion once IsFall has removed every platform.
    /// </summary>
    public bool IsComplete(Vector3 playerPos)
    {
        return ForwardPlatforms.Count == 0;
    }

    public void StartGameplay()
    {
        if (!_isGamePlayStarted)
        {
            // SpawnCollectable loops forever; it stops only when Unity stops the coroutine, for
            // example when this object is disabled or destroyed.
            StartCoroutine(SpawnCollectable());
        }

        _isGamePlayStarted = true;
    }

    private IEnumerator SpawnCollectable()
    {
        while (true)
        {
            CreateCollectable();

            // The float overload of Random.Range includes both bounds.
            float spawnTime = Random.Range(MinSpawnTime, MaxSpawnTime);
            yield return new WaitForSeconds(spawnTime);
        }
    }

    /// <summary>
    /// Places one collectable on a platform at or beyond the z of LastLandedPlatform plus
    /// SpawnForwardDistance.
    /// </summary>
    private void CreateCollectable()
    {
        if (LastLandedPlatform == null) return;
        if (LastLandedPlatform.CollectableSpawn == null) return;

        float forwardDistance = LastLandedPlatform.transform.position.z + SpawnForwardDistance;

        List<Platform> spawnedPossible = new List<Platform>();

        //platform cheking
        for (int i = 0; i < ForwardPlatforms.Count; i++)
        {
            Platform currentPlatform = ForwardPlatforms[i];
            float currentPlatformZ = currentPlatform.transform.position.z;

            // Walks the z-sorted list, skipping nearer platforms and ones without a spawn point.
            // The first usable platform fixes forwardDistance at its z, and only later platforms
            // at exactly that z are added before the loop breaks. With a threshold of 15 and
            // platforms at 14, 16 (no spawn), 18, 18 and 20, both platforms at 18 become
            // candidates.
            if (currentPlatformZ < forwardDistance) continue;
            if (spawnedPossible.Count > 0 && currentPlatformZ > forwardDistance) break;
            if (currentPlatform.CollectableSpawn == null) continue;

            spawnedPossible.Add(currentPlatform);
            forwardDistance = currentPlatformZ;
        }

        if (spawnedPossible.Count == 0) return;

        int spawnIndex = Random.Range(0, spawnedPossible.Count);
        Platform choosed = spawnedPossible[spawnIndex];
        Instantiate<Collectable>(CollectablePrefab, choosed.CollectableSpawn);
        // Clearing the spawn point keeps later calls from placing a second collectable on the same
        // platform.
        choosed.CollectableSpawn = null;
    }

    /// <summary>
    /// Throws when the list is empty, as GetFirstPlatform does.
    /// </summary>
    public Platform GetLastPlatform()
    {
        return ForwardPlatforms.Last();
    }

    public Platform GetFirstPlatform()
    {
        return ForwardPlatforms.First();
    }

    public Platform GetClosestPlatformOnDie(Vector3 position)
    {
        // Taken before the rebuild restores passed platforms, so the fallback is the platform that
        // was next ahead; throws if the list is already empty.
        var prevPlatform = ForwardPlatforms.First();
        // From here on, ForwardPlatforms again holds every platform under this object, and IsFall
        // removes the passed ones afresh.
        RecreateForwardPlatforms();

        List<Platform> closestPlatforms = new List<Platform>();

        // Candidates lie less than 4.5 units behind the player in z and either have no
        // MovingPlatform or have that component disabled.
        closestPlatforms.AddRange(ForwardPlatforms.FindAll(platform =>
                                                               platform.transform.position.z >
                                                               position.z - 4.5f
                                                               && platform.transform.position.z < position.z
                                                               && (
                                                                       platform.GetComponent<MovingPlatform>() != null
                                                                       && !platform.GetComponent<MovingPlatform>()
                                                                           .enabled || platform
                                                                           .GetComponent<MovingPlatform>() == null)));

        if (closestPlatforms.Count > 0)
        {
            Platform closest = closestPlatforms.First();

            foreach (Platform plat in closestPlatforms)
            {
                // Nearest by full 3D distance; on a tie the earlier, lower-z platform is kept.
                if (Vector3.Distance(plat.transform.position, position) <
                    Vector3.Distance(closest.transform.position, position))
                {
                    closest = plat;
                }
            }

            return closest;
        }
        else
            return prevPlatform;
    }

    public void MarkOnDestroy(int time)
    {
        // SetParent removes the child from this transform at once, so the loop runs backwards to
        // avoid skipping children as childCount shrinks.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            var child = transform.GetChild(i);
            child.SetParent(prevLevel);
            // The moved child is destroyed after time seconds, and this object is left with no
            // children.
            Destroy(child.gameObject, time);
        }
    }
}
