using UnityEngine;

/// <summary>
/// A piece on the board. Select, Deselect, Move, Hit and Delete go to the element's ISelect, IMove
/// and IDestroy strategies, which subclasses set in Awake.
/// </summary>
public class BasicElement : MonoBehaviour
{
	public GameObject renderedObject;

	protected ISelect select;
	protected IMove move;
	protected IDestroy destroy;

	public int Generation { get; set; }
	public int LastModifiedTurn { get; set; }
	public bool IsPreview { get; protected set; }
	public virtual int ScorePoints { get { return Elements.GetScore(Generation); } }

	public Vector3 Position
	{
		get { return new Pair(gameObject).ToVector3(); }
	}

	public virtual void Select()
	{
		select.Select(this);
	}

	public void Deselect()
	{
		select.Deselect(this);
	}

	public void Move(Cell target)
	{
		move.Move(this, target);
	}

	public bool CanMove()
	{
		return move.CanMove(this);
	}

	public virtual void Hit(float time)
	{
		destroy.Hit(this, time);
	}

	public virtual void Delete(float time)
	{
		destroy.Delete(this, time);
	}

	// iTween "oncomplete" message of a finished move.
	public void MoveComplete(Pair current)
	{
		move.MoveComplete(current);
	}

	public virtual void MakePreview()
	{
		IsPreview = true;
		transform.localScale = Vector3.one * 0.5f;
	}

	public virtual void MarkNotPreview()
	{
		IsPreview = false;
		transform.localScale = Vector3.one;
	}
}
