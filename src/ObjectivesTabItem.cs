/*
 * Shows one quest as a menu item with its icon, name, progress and award. A complete quest is
 * greyed out with a done icon, without award or background. Pressing an unfinished quest opens the
 * shop's quest items and the coins shop screen.
 */
using UnityEngine;

public class ObjectivesTabItem : MonoBehaviour
{
    public UISprite icon;
    public UISprite doneIcon;
    public UILabel targetText;
    public UILabel progressText;
    public UILabel awardLabel;

    public UISprite background;
    public Color activatedColor;
    public Color deactivatedColor;

    public GameObject glowOnBuyPrefab;
    public GameObject awardGroup;

    public QuestBase Quest { get; protected set; }

    void Start()
    {
        GetComponent<UIEventListener>().onPress += QuestPress;
    }

    void QuestPress(GameObject sender, bool isPressed)
    {
        // Reacts only to the press going down. It ignores items with no quest yet and quests
        // already complete.
        if (isPressed && Quest != null && !Quest.Complete)
        {
            ShopManager.Instance.ShowQuestItems();
            BRASALIAScreenManager.Instance.ShowCoinsShopScreenBtn();
        }
    }

    public void InfoUpdate(QuestBase quest)
    {
        Quest = quest;
        icon.spriteName = quest.Icon;
        targetText.text = quest.Name;
        progressText.text = quest.ProgressString;
        
        if(quest.Complete)
        {
            // A complete quest shows the done mark in place of the award and background, and
            // clears its progress text.
            doneIcon.gameObject.active = true;
            awardGroup.SetActiveRecursively(false);

            background.gameObject.active = false;
            
            targetText.gameObject.ResetVisibleState();
            targetText.color = deactivatedColor;

            icon.gameObject.ResetVisibleState();
            icon.color = deactivatedColor;
            
            progressText.text = string.Empty;
        }
        else
        {
            doneIcon.gameObject.active = false;
            awardGroup.SetActiveRecursively(true);
            // With an award of 50 the label reads "+50 ^".
            awardLabel.text = "+" + quest.Award + " ^";
            
            background.gameObject.active = true;

            targetText.gameObject.ResetVisibleState();
            targetText.color = activatedColor;
            
            icon.gameObject.ResetVisibleState();
            icon.color = activatedColor;
            
            progressText.text = quest.ProgressString;
        }
    }
}
