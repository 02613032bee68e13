/*
 * Spawns the chosen player skin prefab under a spawn point and remembers the choice in
 * PlayerPrefs. Awake restores the saved index and, when ReplaceSkin is set, spawns it.
 * UpdatePlayerSkin only swaps the model, while ChangeSkin also saves the choice. The Squasher on
 * the spawn point is handed the new skin's trail.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour
{
	private const string SKIN_SAVE = "skinSaveIndex";
	public static SkinManager instance;
	
	public int currentSkinID;

	public GameObject[] PlayerSkins;
	public bool[] SkinRotation;

	public Transform PlayerSkinSpawnTransform;

	public bool ReplaceSkin;
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}        
		
		currentSkinID = PlayerPrefs.GetInt(SKIN_SAVE, 0);

		if (ReplaceSkin)
		{
			ChangeSkin(currentSkinID);
		}
	}

	public bool IsCurrentSkinRotate(int id)
	{
		return SkinRotation[id];
	}
	
	public bool IsCurrentSkinRotate()
	{
		return SkinRotation[currentSkinID];
	}
	
	public void ChangeSkin(int index)
	{
		currentSkinID = index;
		
		UpdatePlayerSkin(index);
		
		PlayerPrefs.SetInt(SKIN_SAVE, currentSkinID);
	}

	public void UpdatePlayerSkin(int index)
	{
		for (int i = 0; i < PlayerSkinSpawnTransform.childCount; i++)
		{
			// Destroy takes effect at the end of the frame, so childCount stays fixed while this
			// loop runs.
			Destroy(PlayerSkinSpawnTransform.GetChild(i).gameObject);
		}
		var currentSkinObject = Instantiate(PlayerSkins[index]);

		// Passing false keeps the prefab's local position, rotation and scale relative to the
		// spawn point.
		currentSkinObject.transform.SetParent(PlayerSkinSpawnTransform, false);

		var squasher = PlayerSkinSpawnTransform.GetComponent<Squasher>();
		
		var trail = currentSkinObject.GetComponentInChildren<TrailRenderer>();
		
		if (trail != null)
		{
			// If the new skin has no trail, Squasher keeps whatever trail it already held.
			squasher.StartTrailWidth = trail.startWidth;
			squasher.trail = currentSkinObject.GetComponentInChildren<TrailRenderer>();
		}
	}

	public bool IsSkinSelected(int skin)
	{
		// A rented skin never counts as selected, even at the current index.
		return !TryNewSkin.instance.isRent && currentSkinID == skin;
	}
}
