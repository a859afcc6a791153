using UnityEngine;

/// <summary>
/// A chest left by a top-grade merge or a dead creep. It opens on a tap, on a hit, when the board
/// is full (Service.openChests) or at once when made auto-open; opening frees one shop item.
/// </summary>
public class Chest : BasicElement
{
	public static int ChestCount;
	public static int OpenedChestCount;

	public float openTime = 0.5f;

	private ChestType type;
	private bool opened;

	private void OnEnable()
	{
		Service.openChests += OnOpenChests;
	}

	private void OnDisable()
	{
		Service.openChests -= OnOpenChests;
	}

	public void CreateChest(int grade, ChestType type, bool autoOpen)
	{
		Generation = grade;
		this.type = type;
		ChestCount++;
		if (autoOpen)
			Invoke("Open", openTime);
	}

	private void OnOpenChests(bool flag)
	{
		if (flag)
			Open();
	}

	public void Open()
	{
		if (opened)
			return;
		opened = true;
		OpenedChestCount++;
		QuestsManager.LogAction(QuestActionType.ChestOpen, type);
		ShopManager.Instance.SetRandomAbilityFree();
		Delete(openTime);
		// The freed cell may be a broken tile, so the board can still be full.
		Service.GridFullExam();
	}

	public override void Hit(float time)
	{
		Open();
	}

	public override void Delete(float time)
	{
		Pair p = new Pair(gameObject);
		if (Grid.instance[p].element == this)
			Grid.instance[p].element = null;
		Destroy(gameObject, time);
	}
}
