/// <summary>
/// Shows a tooltip as a popup message with one or two buttons.
/// </summary>
public static class TooltipsControl
{
	public static void ViewTooltip(string text, int maxWidth, MessageBtnData first, MessageBtnData second = null)
	{
		PopupManager.Instance.ShowMessage(text, maxWidth, first, second);
	}
}
