using UnityEngine;

/// <summary>
/// A chest left by a top-grade merge or a dead creep. It opens on a tap, on a hit, when the board
/// is full (Service.openChests) or at once when made auto-open. Opening frees one shop item, whose
/// notice flies to its ability button, or else gives timeBonus seconds through the timer's glow
/// (at once when the notice can't fly).
/// </summary>
public class Chest : BasicElement
{
	public static int ChestCount;
	public static int OpenedChestCount;

	public float openTime = 0.5f;
	public float timeBonus = 5f;
	public string timeIcon = "TimeBonus";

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
		if (type == ChestType.Creep)
			GetComponent<ColorChest>().SetRedColor();
		else
			GetComponent<ColorChest>().SetBlueColor();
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
		ItemShopElement item = ShopManager.Instance.SetRandomAbilityFree();
		if (item != null)
		{
			AbilityType ability = item.itemType.ConvertToAbilityType();
			AbilityFromChestFXControl.Instance.ShowFX(item.Name, item.icon, AbilityBtnController.Instance.buttons[(int)ability], ability);
		}
		else
		{
			// The notice that takes the request gives the time when it reaches the glow; one that is
			// dropped (another runs, a level-up or quest-complete effect plays) leaves it to be given at once.
			AbilityFromChestFXControl notice = AbilityFromChestFXControl.Instance;
			bool busy = notice.isPlaying;
			Transform glow = SingletonMonoBehaviour<HUDTimer>.Instance.GetGlowTransform();
			notice.ShowFX("+" + timeBonus + " " + "Sec".Localized(), timeIcon, glow);
			if (busy || !notice.isPlaying)
				Game.MainTimer.AddTime(timeBonus);
			else
				glow.GetComponent<HUDTimeBonusAddFX>().SetBonus(timeBonus);
		}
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
