// Stands in for NGUI's UILabel: a text widget laid out at once with its fixed-width font.
using UnityEngine;

public class UILabel : UIWidget
{
	public UIFont font = new UIFont();

	[SerializeField] string mText = string.Empty;
	[SerializeField] int mLineWidth;
	string mProcessedText = string.Empty;
	Vector2 mSize;

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; Layout(); }
	}

	public int lineWidth
	{
		get { return mLineWidth; }
		set { mLineWidth = value; Layout(); }
	}

	public string processedText { get { return mProcessedText; } }

	// Printed size in local units (characters wide, lines high).
	public Vector2 relativeSize { get { return mSize; } }

	void Layout()
	{
		mProcessedText = font.WrapText(mText, mLineWidth);
		mSize = font.CalculatePrintedSize(mProcessedText, true);
	}
}
