using UnityEngine;

/// <summary>
/// Turns TouchManager taps into game input: a tap on a cell holding a touchable bottle goes to the
/// bottle, any other to the cell. With an armed shop item the touchable goes to ShopManager.Touched
/// instead. Taps are ignored while input is off, a turn runs or the level has ended.
/// </summary>
public class TouchProcessor : MonoBehaviour
{
	public static bool inputEnabled = true;
	public static bool abilityActivated;

	private void Awake()
	{
		abilityActivated = false;
	}

	private void OnEnable()
	{
		TouchManager.TapEvent += OnTap;
	}

	private void OnDisable()
	{
		TouchManager.TapEvent -= OnTap;
	}

	private void OnTap(object sender, TouchManagerEventArgs e)
	{
		if (!inputEnabled || Game.Instance.turnProccess || Game.Instance.levelEnds)
			return;
		ITouchable touched = e.touched.GetComponent(typeof(ITouchable)) as ITouchable;
		Cell cell = touched as Cell;
		if (cell != null && cell.element is BottleElement && !cell.hasPreview)
			touched = (BottleElement)cell.element;
		if (touched == null || touched is BottleElement && !((BottleElement)touched).IsTouchable)
			return;
		if (abilityActivated)
			ShopManager.Instance.Touched(touched);
		else
			touched.onTouch();
	}
}
