/*
 * Tracks a level per bonus type in two tables: permanent levels, which are cleared and saved when
 * the profile's stats reset, and session-only levels added by UseBonusOnce. Bonus values use their
 * sum as the active level, while the displayed level is the permanent one alone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BonusManager : SingletonMonoBehaviour<BonusManager>
{
	public List<Bonus> bonuses = new List<Bonus>();

	private Dictionary<BonusType, int> permanent = new Dictionary<BonusType, int>();
	// bonus levels granted for this session only; they are not saved
	private Dictionary<BonusType, int> oneSession = new Dictionary<BonusType, int>();

	protected override void Awake()
	{
		base.Awake();
		// Every enum value gets a zero entry here, so the lookups below never miss a key.
		foreach (BonusType type in Enum.GetValues(typeof(BonusType)))
		{
			permanent[type] = 0;
			oneSession[type] = 0;
		}
		ProfileManager.Instance.StatsIsReset += OnStatsReset;
	}

	private void Start()
	{
		ProfileManager.Instance.LoadAllCollectionsData();
	}

	private void OnDestroy()
	{
		ProfileManager.Instance.StatsIsReset -= OnStatsReset;
	}

	public Bonus GetBonusByType(BonusType type)
	{
		Bonus bonus = bonuses.Find(b => b.GetBonusType() == type);
		if (bonus == null)
		{
			// a type with no settings has no levels and leaves values as they are
			bonus = new Bonus();
			bonus.type = type;
			// Adding the empty entry means later lookups for the same type find it rather than
			// making another.
			bonuses.Add(bonus);
		}
		return bonus;
	}

	public int GetBonusLevelByType(BonusType type)
	{
		return permanent[type];
	}

	public int GetActiveLevel(BonusType type)
	{
		return permanent[type] + oneSession[type];
	}

	public void AddBonus(BonusType type)
	{
		permanent[type]++;
	}

	public void UseBonusOnce(BonusType type)
	{
		oneSession[type]++;
	}

	public Dictionary<BonusType, int> GetPermanentCollectedBonus()
	{
		return permanent;
	}

	private void OnStatsReset(object sender, EventArgs e)
	{
		foreach (BonusType type in Enum.GetValues(typeof(BonusType)))
		{
			permanent[type] = 0;
			oneSession[type] = 0;
		}
		ProfileManager.Instance.SaveBonus();
	}
}
