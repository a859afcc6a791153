/*
 * Pauses the main timer for freezeTime seconds when used. The same new lock object goes to the
 * pause and to the delayed unpause.
 */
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
		object freezeLock = new object();
		Game.MainTimer.PauseTimer(true, freezeLock);
		AlarmClockFactory.instance.StartTimer(delegate { Game.MainTimer.PauseTimer(false, freezeLock); }, freezeTime);
		OnFxEnd();
	}
}
