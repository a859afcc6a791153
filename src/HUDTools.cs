/*
 * Static helpers for HUD text and layout: grouped digit strings, short "k" counts, NGUI colour
 * tags, mm:ss timers, and scrolling a draggable grid panel so a given row is in view.
 */
using UnityEngine;
using System;

public static class HUDTools
{
	public static string CreateDigitLabel(long digitValue, int groupSize, string separator)
	{
		string sValue = Math.Abs(digitValue).ToString();
		
		if (groupSize > 0)
		{
			// Separators are inserted from the right every groupSize digits, and the i > 0 test
			// keeps one off the front; for example, 1234567 with size 3 inserts at 4 and then 1,
			// giving "1 234 567".
			for (int i = sValue.Length - groupSize; i > 0; i -= groupSize)
			{
				sValue = sValue.Insert(i, separator);
			}
		}
		sValue = (digitValue < 0 ? "-" : string.Empty) + sValue;

		return sValue;
	}

	public static string ShortFormatCount(this int self)
	{
		// Values of 1000 and up show thousands with one truncated decimal, which is dropped when
		// it is zero: 999 gives "999", 1050 gives "1k", and 1250 gives "1.2k".
		return self < 1000 ? 
			self.ToString() :
			(self/1000).ToString() + ((self % 1000 < 100) ? string.Empty : "." + (self % 1000/100).ToString() ) + "k"; 
	}

	public static string PaintString(Color newColor, string source)
	{
		return "[" + NGUITools.EncodeColor(newColor) + "]" + source + "[-]";
	}

	public static string CreateTimerLabel(int time)
	{
		// Minutes and seconds are each padded to two digits: 125 gives "02:05".
		string sValue = (time / 60 < 10 ? "0" : string.Empty) + (time / 60).ToString();
		sValue += (time % 60 < 10 ? ":0" : ":") + (time % 60).ToString();
		return sValue;
	}

    public static void MoveToId(this UIDraggablePanel draggablePanel, UIGrid grid, int id, int count)
    {
        var clipPanel = draggablePanel.GetComponent<UIPanel>();

        float clipHeight = clipPanel.clipRange.w;
        float cellSize = grid.cellHeight;

        float contentHeight = count * cellSize;

        float cellPosition = id * cellSize;

        // Rows within half a view of either end clamp to that edge; any other row is offset so
        // that it sits centred in the clip area.
        if (cellPosition < clipHeight / 2)
        {
            cellPosition = 0;
        }
        else
        if (cellPosition > contentHeight - clipHeight / 2)
        {
            cellPosition = contentHeight;
        }
        else
        {
            cellPosition -= (clipHeight - cellSize) / 2;
        }

        draggablePanel.SetDragAmount(0f, cellPosition / (contentHeight - clipHeight), true);

        var pos = draggablePanel.transform.localPosition;
        pos.y = -clipPanel.clipRange.y;

        draggablePanel.transform.localPosition = pos;
    }
}
