/*
 * Unblocks the touched grid cell, clears the selection, logs RepairField for quests and ends the
 * effect at once.
 */
using UnityEngine;

public class RepairAbility : Ability
{
	public static RepairAbility instance;

	public RepairAbility() : base(AbilityType.REPAIR)
	{
	}

	void Awake()
	{
		instance = this;
	}

	public override void Use(Pair target)
	{
		base.Use(target);
		ElementControl.instance.ResetSelection();
		Grid.instance[target].isBlocked = false;
		QuestsManager.LogAction(QuestActionType.RepairField);
		OnFxEnd();
	}
}
