/*
 * Keeps skin purchases, unlock-requirement progress and coin spending for the scene's single
 * ShopManager. Purchases and progress are stored in PlayerPrefs under a key prefix plus an index,
 * and Awake reads the progress back. Coins live in the Player's Collector, and marking a skin
 * bought fires onSkinBuy so listeners can refresh.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopManager : MonoBehaviour
{
	[HideInInspector] public UnityEvent onSkinBuy = new UnityEvent();

	[Serializable]
	public class OpenRequirements
	{
		public RequirementsType Type;

		public int RequirementsNeedProgress;
		public int CurrentProgress;

		/// <summary>
		/// A need of 0 or less counts as done from the start.
		/// </summary>
		public bool IsDone()
		{
			return CurrentProgress>=RequirementsNeedProgress;
		}
		
		public enum RequirementsType
		{
			CompleteLevelsInRow,GetScore,NormalJumpInARow,GoodJumpInARow,PerfectJumpInARow,LoginEveryDay,StayInGame,CompleteCurrentLevel, Die
		}
	}

	public static ShopManager instance;

	[HideInInspector] public OpenRequirements[] requirements;
	[HideInInspector]
	public string[] names;
	

	public Player player;
	public int[] costs;

	private const string SHOP_SAVE = "shop_save_id_";
	private const string REQUIREMENTS_SAVE = "requirements_save_id_";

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

		// Skin 0 is marked bought on every start, so it stays owned even after ClearShop.
		if (!IsSkinBuyed(0))
		{
			SetSkinBuy(0);
		}

		// The loops here and below assume requirements holds at least ten entries; fewer throws
		// IndexOutOfRangeException.
		for (int i = 0; i < 10; i++)
		{
			requirements[i].CurrentProgress = PlayerPrefs.GetInt(REQUIREMENTS_SAVE + i, 0);
		}
	}
	
	public void TriggerRequirements(OpenRequirements.RequirementsType type, int count)
	{
		for (int i = 0; i < 10; i++)
		{
			var o = requirements[i];

			if (o.Type.Equals(type) && !o.IsDone())
			{
				// Progress is overwritten with count, not added to, so callers pass a running
				// total; finished entries are skipped.
				o.CurrentProgress = count;
				PlayerPrefs.SetInt(REQUIREMENTS_SAVE + i, count);
				if (o.IsDone())
				{
					OnRequirementComplete(i);
				}
			}
		}
	}
	public void TriggerRequirements(OpenRequirements.RequirementsType type)
	{
		for (int i = 0; i < 10; i++)
		{
			var o = requirements[i];

			// Unlike the overload above, finished entries are not skipped: they keep counting and
			// call OnRequirementComplete again on each trigger.
			if (o.Type.Equals(type))
			{
				o.CurrentProgress += 1;
				PlayerPrefs.SetInt(REQUIREMENTS_SAVE + i, o.CurrentProgress);
				if (o.IsDone())
				{
					OnRequirementComplete(i);
				}
			}
		}
	}

	public void TriggerOneResetOtherRequirements(OpenRequirements.RequirementsType trigger, params OpenRequirements.RequirementsType[] reset)
	{
		for (int i = 0; i < 10; i++)
		{
			var o = requirements[i];

			if (o.Type.Equals(trigger))
			{
				o.CurrentProgress += 1;
				PlayerPrefs.SetInt(REQUIREMENTS_SAVE + i, o.CurrentProgress);
				if (o.IsDone())
				{
					OnRequirementComplete(i);
				}
			}

			// This check runs after the increment, so a type given as both trigger and reset ends
			// at 0 unless this step finished it. Finished entries are never zeroed.
			if (reset.Contains(o.Type) && !o.IsDone())
			{
				o.CurrentProgress = 0;
				PlayerPrefs.SetInt(REQUIREMENTS_SAVE + i, 0);
			}
		}
	}

	public void ResetRequirements(OpenRequirements.RequirementsType type)
	{
		for (int i = 0; i < 10; i++)
		{
			var o = requirements[i];

			if (o.Type.Equals(type)  && !o.IsDone())
			{
				o.CurrentProgress = 0;
				PlayerPrefs.SetInt(REQUIREMENTS_SAVE + i, 0);
			}
		}
	}

	private void OnRequirementComplete(int i)
	{
	}

	[ContextMenu("Clear")]
	public void ClearShop()
	{
		for (int i = 0; i < 10; i++)
		{
			PlayerPrefs.SetInt(SHOP_SAVE + i, 0);
		}
	}

	[ContextMenu("Add money")]
	public void AddMoney()
	{
		player.Collector.Collect(10000);
	}

	public bool ConsumeMoney(int count)
	{
		// onCollected is raised with true on both paths, after the deduction on success.
		if (player.Collector.collected < count)
		{
			player.Collector.onCollected?.Invoke(true);
			return false;
		}

		player.Collector.collected -= count;
		player.Collector.onCollected?.Invoke(true);
		return true;
	}

	public bool HasMoney(int count)
	{
		if (player.Collector.collected < count)
		{
			return false;
		}
		return true;
	}
	
	public void SetSkinBuy(int index)
	{
		// A stored 1 marks the skin bought; IsSkinBuyed treats any other value, or a missing key,
		// as not bought.
		PlayerPrefs.SetInt(SHOP_SAVE + index, 1);
		onSkinBuy?.Invoke();
	}

	public bool IsSkinBuyed(int index)
	{
		return PlayerPrefs.GetInt(SHOP_SAVE + index, 0) == 1;
	}

	public int GetSkinCostFor(int index)
	{
		return costs[index];
	}

	public string GetName(int index)
	{
		return names[index];
	}
}
