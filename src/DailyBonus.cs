/*
 * Runs the daily bonus screen. All chests start at the first price tier, and each bonus received
 * moves every chest to the next tier. For example, tiers {0, 50, 100} make the first chest free
 * and the next cost 50. A date saved in PlayerPrefs decides whether the bonus is due.
 */
using UnityEngine;
using System;

public class DailyBonus : SingletonMonoBehaviour<DailyBonus>
{
    public static string lastTimeBonusReceivedKey = "lastTimeBonusReceived";
	
	public int[] priceTiers;
	public DailyBonusChest[] chests;
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UISprite background;

	public bool gotFreeBonus = false;
	private int currentPriceTier = 0;
	
	public static bool debug = false;
	
	/// <summary>
	/// The first call ever stores yesterday's date and returns false. Any later call, on a day
	/// after the stored one, stores today and returns true; debug always forces true.
	/// </summary>
	public static bool CheckForDailyBonus()
	{
		if (PlayerPrefs.GetString(lastTimeBonusReceivedKey, string.Empty) == string.Empty)
		{
			PlayerPrefs.SetString(lastTimeBonusReceivedKey, DateTime.Today.Subtract(new TimeSpan(1, 0, 0, 0)).ToString());
		}
		else if (DateTime.Today.Date > DateTime.Parse(PlayerPrefs.GetString(lastTimeBonusReceivedKey, string.Empty)) || DailyBonus.debug)
		{
			PlayerPrefs.SetString(lastTimeBonusReceivedKey, DateTime.Today.ToString());
			return true;
		}
		
		return false;
	}
	
	public void OnBonusReceived()
	{
		gotFreeBonus = true;
		UpgradePrices();
	}
	
	private void Start()
	{
		iTween.RotateBy(background.gameObject, iTween
                                      .Hash("amount", Vector3.forward,
		      								"speed", 3f,
		      								"easetype", iTween.EaseType.linear,
		      								"looptype", iTween.LoopType.loop));
		// Every opening of the screen restarts at tier 0 and gives each chest a new random detail.
		ResetPrices();
		gotFreeBonus = false;
		
		foreach (DailyBonusChest chest in chests)
      	{
      	  	chest.SetRandomDetail();
      	}
	}
	
	private void Update()
	{
		if (gotFreeBonus)
		{
			// Once a chest is taken, the title counts down to the next midnight each frame.
			titleLabel.text = "DailyBomusNext".Localized() + " " + DateTime.Parse(DateTime.Today.AddDays(1).Subtract(DateTime.Now).ToString()).ToString("HH:mm:ss");
		}
	}
	
	private void ResetPrices()
	{
		currentPriceTier = 0;
		
		foreach (DailyBonusChest chest in chests)
		{
			chest.SetPrice(priceTiers[currentPriceTier]);
		}
	}
	
	private void UpgradePrices()
	{
		currentPriceTier++;
		
		foreach (DailyBonusChest chest in chests)
		{
			chest.SetPrice(priceTiers[currentPriceTier]);
		}
	}
}
