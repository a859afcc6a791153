using UnityEngine;

// common base of the tutorials that TutorialControl runs one at a time
public abstract class Tutorial : MonoBehaviour
{
	public abstract void Begin();

	public virtual void Hook()
	{
	}

	public virtual void OnAbilityUsed()
	{
	}

	protected void Finish()
	{
		TutorialControl.Finish(this);
	}

	// the ability tutorials hand out one free item and arm it; using it ends them
	protected void ArmFreeItem(ItemShopElementType type)
	{
		ShopManager.Instance.SetFree(type);
		ShopManager.Instance.SetShopButton(type);
	}

	protected static void PointAt(Pair cell)
	{
		TutorialControl.ShowHand(Grid.instance[cell].transform.position);
	}
}
