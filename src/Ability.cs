using UnityEngine;

public abstract class Ability : MonoBehaviour
{
	public int necessaryLevel;
	public float timeBonusForBottle;
	public int maxUsesPerGame;
	public float hitTime = 0.25f;

	readonly AbilityType type;
	int usedCount;
	Callback useCallback;

	protected Ability(AbilityType type)
	{
		this.type = type;
	}

	public AbilityType Type
	{
		get { return type; }
	}

	// 0 means no limit per game
	public bool IsUsedMaxTimes
	{
		get { return maxUsesPerGame > 0 && usedCount >= maxUsesPerGame; }
	}

	public virtual void Use(Pair target)
	{
		Used(null);
	}

	public virtual void Use(Pair target, Callback useCallback)
	{
		Used(useCallback);
	}

	void Used(Callback callback)
	{
		useCallback = callback;
		usedCount++;
		QuestsManager.LogAction(QuestActionType.AbilityUsed, type);
		if (TutorialControl.isTutorial)
		{
			TutorialControl.currentTutorial.OnAbilityUsed(type);
		}
	}

	protected void HitElement(Pair cell)
	{
		BasicElement element = Grid.instance[cell].element;
		if (element != null)
		{
			element.Hit(hitTime);
		}
	}

	protected void OnFxEnd()
	{
		Service.ProcessMatches(Grid.instance.getGenerationMatrix(), ProcessMatchesType.ABILITY);
		if (useCallback != null)
		{
			useCallback();
		}
	}
}
