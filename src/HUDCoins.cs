/*
 * Keeps the coins label equal to ShopManager.CoinsCount. It refreshes on enable and on each coin
 * change reported while enabled; PlayAddEffect also plays an animation.
 */
using UnityEngine;
using System;

public class HUDCoins : SingletonMonoBehaviour<HUDCoins>
{
	public UILabel coinsLabel;
	public Animation addEffect;

	void OnEnable()
	{
		ProfileManager.Instance.CoinsCountChaged += OnCoinsCountChaged;
		Refresh();
	}

	void OnDisable()
	{
		ProfileManager.Instance.CoinsCountChaged -= OnCoinsCountChaged;
	}

	void OnCoinsCountChaged(object sender, EventArgs e)
	{
		Refresh();
	}

	void Refresh()
	{
		coinsLabel.text = ShopManager.CoinsCount.ToString();
	}

	public void PlayAddEffect()
	{
		Refresh();
		addEffect.Play();
	}
}
