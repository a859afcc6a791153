using System;

[Serializable]
public class Bonus
{
	public BonusType type;
	public string icon;
	public string info;
	// percent added to a value, one entry per bonus level (negative for a discount)
	public int[] percentByLevel = new int[0];
	// coins paid for a trade once the bonus is at its limit
	public int coins;

	public BonusType GetBonusType()
	{
		return type;
	}

	public string GetBonusIconName()
	{
		return icon;
	}

	public string GetInfo()
	{
		return info.Localized();
	}

	public string GetFullParam()
	{
		int percent = GetPercent(BonusManager.Instance.GetBonusLevelByType(type));
		return (percent > 0 ? "+" : string.Empty) + percent + "%";
	}

	public string GetLevel()
	{
		return BonusManager.Instance.GetBonusLevelByType(type).ToString();
	}

	public int GetLimit()
	{
		return percentByLevel.Length;
	}

	public int GetCoins()
	{
		return coins;
	}

	public int Use(int value)
	{
		return value + value * GetPercent(BonusManager.Instance.GetActiveLevel(type)) / 100;
	}

	private int GetPercent(int level)
	{
		return level > 0 ? percentByLevel[Math.Min(level, GetLimit()) - 1] : 0;
	}
}
