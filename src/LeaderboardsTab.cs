/*
 * Abstract base for leaderboard tabs. It instantiates one row prefab per entry under the grid and
 * keeps the rows in ItemsList. It also switches the scroll bars with the tab's activation.
 * Subclasses decide when rows are added and how the panel is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class LeaderboardsTab : Tab
{
   	public GameObject leaderboardsTabItemPrefab;
    public GameObject draggablePanel;
   	public bool draggpablePanelReposition = true;
    public GameObject grid;
    
    protected System.Action onTabShow;
    
    /// <summary>
    /// Created in Awake, so AddItem and ClearList need Awake to have run first.
    /// </summary>
    public List<LeaderboardsTabItem> ItemsList { get; protected set; }

    public abstract void ShowDraggablePanel();

    protected abstract void AddLeaderboardsItems();

    protected virtual void Awake()
    {
        ItemsList = new List<LeaderboardsTabItem>();
    }

    protected virtual void Start()
    {
    }
    
    public override void SetActivated(bool flag)
    {
        // Scroll bars show whenever the tab is active and never when it is not.
        draggablePanel.GetComponent<UIDraggablePanel>().showScrollBars = flag ? 
                                                                UIDraggablePanel.ShowCondition.Always : 
                                                                UIDraggablePanel.ShowCondition.Never;
        base.SetActivated(flag);
    }
    
    protected void ShowAlert()
    {
		// Waits for the window's position tween to finish before showing the connection tooltip.
		gameObject.InvokeWithDelay(TabbedWindow.Instance.GetComponent<BRASALIATweeningPosition>().duration, () => {
			TooltipsControl.ViewTooltip("Make sure your internet connection is available.", 400, new MessageBtnData(null, string.Empty), null);
			FBIntegration.Instance.ShowAlertWhenInternetNotReachable = true;
	    });
    }
    
    public void AddItem(string name, long score, int rank)
    {
        GameObject item = Instantiate(leaderboardsTabItemPrefab) as GameObject;
        item.transform.parent = grid.transform;
        item.transform.localScale = Vector3.one;
        var panelItem = item.GetComponent<LeaderboardsTabItem>();
        ItemsList.Add(panelItem);
        // The row takes the tab's current activity so its avatar is hidden while the tab is
        // inactive.
        panelItem.UpdateInfo(name, score, rank, isTabActive: isTabActive);
    }

    public void ClearList()
    {
        // Children are copied into an array first because detaching them changes the grid's child
        // list. Destroy only takes effect at the end of the frame, so detaching empties the grid
        // right away for any rows added in the same frame.
        var childrenCount = grid.transform.GetChildCount();
        var childrens = new Transform[childrenCount];
        for (int i = 0; i < childrenCount; i++)
        {
            childrens[i] = grid.transform.GetChild(i);
        }
        grid.transform.DetachChildren();
        for (int i = 0; i < childrenCount; i++)
        {
            Destroy(childrens[i].gameObject);
        }
        // Keeps ItemsList in step with the grid, which is now empty.
        ItemsList.Clear();
    }
}
