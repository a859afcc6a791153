using UnityEngine;

public class AbilityContainer : SingletonMonoBehaviour<AbilityContainer>
{
	public Ability GetAbilityByID(AbilityType type)
	{
		foreach (Ability ability in GetComponentsInChildren<Ability>())
		{
			if (ability.Type == type)
			{
				return ability;
			}
		}
		return null;
	}
}
