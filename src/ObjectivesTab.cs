/*
 * Lists the current quests as objectives. Start creates one item per quest and fills them in.
 * Items are refreshed whenever quest progress, the score factor or the coin count changes. The
 * three event subscriptions made in Start are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectivesTab : MonoBehaviour
{

    public GameObject objectivesMenuItemPrefab;

    public GameObject draggablePanel;

    public float distanceBetweenItems = 135;

    public List<QuestBase> QuestList { get; protected set; }
    public List<ObjectivesTabItem> ItemsList { get; protected set; }

    void Awake()
    {
        QuestList = new List<QuestBase>();
        ItemsList = new List<ObjectivesTabItem>();

        // The panel does not drag, so the item list stays where AddQuest places it.
        DeactivateDraggablePanel();
    }

    private void DeactivateDraggablePanel()
    {
        draggablePanel.GetComponent<UIDraggablePanel>().enabled = false;
    }
    
    void Start()
    {
        // Items must exist before UpdateObjectives, which only fills in the items already in
        // ItemsList.
        AddObjectives();
        UpdateObjectives();
        QuestsManager.ProgressUpdated += OnQuestUpdate;
        QuestsManager.ScoreFactorUpdated += OnQuestUpdate;
        ProfileManager.Instance.CoinsCountChaged += OnQuestUpdate;
    }

    void OnDestroy()
    {
        QuestsManager.ProgressUpdated -= OnQuestUpdate;
        QuestsManager.ScoreFactorUpdated -= OnQuestUpdate;
        ProfileManager.Instance.CoinsCountChaged -= OnQuestUpdate;
    }
    
    void AddObjectives()
    {
        QuestList = QuestsManager.GetActuallyQuests();
        for (int i = 0; i < QuestList.Count; i++)
        {
            AddQuest(QuestList[i], i);
        }
    }
    
    void OnQuestUpdate(object sender, System.EventArgs e)
    {
        print("Update Objectives");
        UpdateObjectives();
    }
    
    public void UpdateObjectives()
    {
        QuestList = QuestsManager.GetActuallyQuests();
        // Item i shows quest i, so QuestList must hold at least as many quests as there are items.
        for (int i = 0; i < ItemsList.Count; i++)
        {
            ItemsList[i].InfoUpdate(QuestList[i]);
        }
    }

    /// <summary>
    /// Counts quests whose Complete flag is true. For three quests with one complete it returns 1.
    /// </summary>
    int CompletedQuestCount()
    {
        int completedQuestCount = 0;
        foreach(var quest in QuestList)
        {
            completedQuestCount += (quest.Complete == true) ? 1 : 0;
        }
        return completedQuestCount;
    }
    
    public void AddQuest(QuestBase quest, int i)
    {
        GameObject item = Instantiate(objectivesMenuItemPrefab) as GameObject;
        item.transform.parent = draggablePanel.transform;
        // Items stack downward, one step of distanceBetweenItems apart. With 135, item 0 sits at y
        // 135, item 1 at y 0 and item 2 at y -135.
        item.transform.localPosition = new Vector3(0, -(distanceBetweenItems * (i-1)), 0);
        item.transform.localScale = Vector3.one;
        // The item is left empty here; UpdateObjectives fills it right after AddObjectives in
        // Start.
        ItemsList.Add(item.GetComponent<ObjectivesTabItem>());
    }
}
