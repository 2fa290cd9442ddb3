/*
 * Grants a reward one second after ShowRewardedAd is called, but only if the static isAdAvailable
 * flag is set; only the money type adds 50 cash and then resets both flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardedAdManager : MonoBehaviour
{
	public RewardType rewardType;

	public static bool isAdAvailable;
	GameManager gm;
	public enum RewardType
	{
		none,
		isMoney,
		isItem,
        IsLevelUnlocked
	}

	private void Start()
	{
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	public void ShowRewardedAd(int type)
	{
		// The int maps onto RewardType by position, so 1 is isMoney.
		rewardType = (RewardType)type;
		StartCoroutine(GiveReward());
	}

	public IEnumerator GiveReward()
	{
		yield return new WaitForSeconds(1);
		if (isAdAvailable)
		{
			if (rewardType == RewardType.isMoney)
			{
				gm.AddCash(50);
				rewardType = RewardType.none;
				isAdAvailable = false;
			}
		}
	}


}
