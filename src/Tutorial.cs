using UnityEngine;
using System.Collections;

// common base of the tutorials that TutorialControl runs one at a time
public abstract class Tutorial : MonoBehaviour
{
	protected static readonly Pair[] sides = { new Pair(1, 0), new Pair(-1, 0), new Pair(0, 1), new Pair(0, -1) };

	bool armed;
	ItemShopElementType item;

	public abstract void Begin();

	public virtual void Hook()
	{
	}

	// using the armed item's ability ends an ability tutorial
	public void OnAbilityUsed(AbilityType type)
	{
		if (armed && ShopManager.AbilityToItemType(type) == item)
		{
			Finish();
		}
	}

	protected void Finish()
	{
		TutorialControl.Finish(this);
	}

	// the ability tutorials hand out one free item, arm it and point at a bottle it can be used on;
	// while the board holds none, they wait for the next turn
	protected void ArmFreeItem(ItemShopElementType type)
	{
		foreach (Cell cell in Grid.instance.grid)
		{
			if (IsBottle(cell) && (type != ItemShopElementType.Transformation || TransformAbility.instance.doesMeetRequirements(cell)))
			{
				armed = true;
				item = type;
				ShopManager.Instance.SetFree(type);
				ShopManager.Instance.SetShopButton(type);
				PointAt(new Pair(cell.gameObject));
				return;
			}
		}
		BeginAfterTurn();
	}

	// the board changes during a turn, so the next cell is looked for once a turn has ended
	protected void BeginAfterTurn()
	{
		StartCoroutine(WaitForTurnEnd());
	}

	IEnumerator WaitForTurnEnd()
	{
		while (!Game.Instance.turnProccess)
		{
			yield return null;
		}
		while (Game.Instance.turnProccess)
		{
			yield return null;
		}
		if (TutorialControl.currentTutorial == this)
		{
			Begin();
		}
	}

	protected static bool IsBottle(Cell cell)
	{
		BottleElement bottle = cell.element as BottleElement;
		return bottle != null && bottle.IsTouchable && !bottle.isFrozen;
	}

	protected static bool IsFree(Cell cell)
	{
		return cell.isEmpty && !cell.isBlocked;
	}

	// null hides the hand: the board holds nothing to show
	protected static void PointAt(Pair cell)
	{
		if (cell == null)
		{
			TutorialControl.HideHand();
			return;
		}
		TutorialControl.ShowHand(Grid.instance[cell].transform.position);
	}
}
