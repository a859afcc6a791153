/*
 * Builds a bottle's look from its generation, drawing a pooled model and a fresh trail each time
 * the generation changes. Taps toggle selection through the shared ElementControl, and freezing
 * attaches an effect that a delayed UnFreeze removes.
 */
using UnityEngine;

/// <summary>
/// A bottle of one generation. It moves by BottleMove, dies by BottleDestroy and is selected by
/// SimpleBottleSelect; a frozen bottle answers a tap with NotSelect and cannot be moved.
/// </summary>
public class BottleElement : BasicElement, ITouchable
{
	public float timeBonusForDestroy = 0.2f;
	public bool isFrozen;

	private bool touchable = true;
	private GameObject frozenFX;
	private ISelect notSelect = new NotSelect();

	public ElementTrail Trail { get; set; }
	public bool IsTouchable { get { return touchable && !IsPreview; } }

	private void Awake()
	{
		select = new SimpleBottleSelect();
		move = new BottleMove();
		destroy = new BottleDestroy();
	}

	public void SetModel(int generation)
	{
		Generation = generation;
		if (renderedObject != null)
			renderedObject.GetComponent<PoolObject>().DestroySelf();
		renderedObject = Elements.GetElement(generation);
		renderedObject.transform.parent = transform;
		renderedObject.transform.localPosition = Vector3.zero;
		if (Trail != null)
			Destroy(Trail.gameObject);
		Trail = ElementTrail.GetTrail(this);
	}

	public void SetTouchable()
	{
		touchable = true;
	}

	public void SetUnTouchable()
	{
		touchable = false;
	}

	public void onTouch()
	{
		// Checked before ResetSelection clears it: tapping the selected bottle only deselects it,
		// tapping any other selects it in its place.
		bool wasSelected = ElementControl.instance.selected == this;
		ElementControl.instance.ResetSelection();
		if (!wasSelected)
			Select();
	}

	public override void Select()
	{
		if (isFrozen)
			notSelect.Select(this);
		else
			base.Select();
	}

	public void SetFrozen()
	{
		isFrozen = true;
		frozenFX = Instantiate(FXContainer.instance.frozenElementFX, transform.position, Quaternion.identity) as GameObject;
		frozenFX.transform.parent = transform;
	}

	public void SetUnFrozen(float seconds)
	{
		// Calling this on a bottle that isn't frozen does nothing.
		if (isFrozen)
			Invoke("UnFreeze", seconds);
	}

	private void UnFreeze()
	{
		isFrozen = false;
		Destroy(frozenFX);
	}
}
