/*
 * Sets the text and fades for a notice. Init writes the label, either the info alone or the
 * localized quest title above it, and hides the background and questTw. FadeIn and FadeOut show or
 * hide both over time seconds, and Deactivate turns the whole object off. FadeOut is virtual so a
 * subclass can change how it hides.
 */
using UnityEngine;

public class QuestCompleteFXController : MonoBehaviour
{
    [SerializeField] protected UILabel questTitleLabel;
    [SerializeField] protected string  questTitleID;
    [SerializeField] protected GameObject background;
    [SerializeField] protected GameObject questTw;
    [SerializeField] protected float time;

    public void Init(string info, bool onlyInfo = false)
    {
        if (onlyInfo)
        {
            questTitleLabel.text = info;
        }
        else
        {
            questTitleLabel.text = questTitleID.Localized() + '\n' + info;
        }
        
        questTw.SetVisible(false);
        background.SetVisible(false);
    }
    
    public void FadeIn()
    {
        background.SetVisible(true, time);
        questTw.SetVisible(true, time);
    }
    
    public virtual void FadeOut()
    {
        background.SetVisible(false, time);
        questTw.SetVisible(false, time);
    }

    public void Deactivate()
    {
        gameObject.SetActiveRecursively(false);
    }
}
