using UnityEngine;

/// <summary>
/// Tab variant that holds a reference to the daily bonus screen.
/// </summary>
public class DailyBonusTab : Tab 
{
	public DailyBonus targetScript;
}
