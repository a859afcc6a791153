using UnityEngine;

public class TimeFreezeAbility : Ability
{
	public static TimeFreezeAbility instance;

	public float freezeTime = 10f;

	public TimeFreezeAbility() : base(AbilityType.TIMEFREEZE)
	{
	}

	void Awake()
	{
		instance = this;
	}

	public override void Use(Pair target, Callback useCallback)
	{
		base.Use(target, useCallback);
		ElementControl.instance.ResetSelection();
		Game.MainTimer.PauseTimer(true, this);
		AlarmClockFactory.instance.StartTimer(Unfreeze, freezeTime);
		OnFxEnd();
	}

	void Unfreeze()
	{
		Game.MainTimer.PauseTimer(false, this);
	}
}
