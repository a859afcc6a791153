/*
 * Shows the level-up notice in the lobby by reusing the quest-complete effect. It builds the same
 * two-line text from the player's level and score factor, switches to the general screen, and
 * plays fx with that text.
 */
using UnityEngine;

public class LobbyLevelUpFXController : SingletonMonoBehaviour<LobbyLevelUpFXController>
{
    [SerializeField] private GameObject fx;
    [SerializeField] protected string levelUpTitleID;
    [SerializeField] protected string levelUpInfoID;

    public void Init()
    {
        int level =  QuestsManager.PlayersLevel;
        int scoreFactor = QuestsManager.ScoreFactorConvert;
        string info = levelUpTitleID.Localized().Replace("{0}", level.ToString()) + '\n' + levelUpInfoID.Localized().Replace("{0}", scoreFactor.ToString());
        BRASALIAScreenManager.Instance.ShowGeneralScreen();
        fx.SetActiveRecursively(true);
        // onlyInfo true leaves out the quest title, so only the level-up text shows.
        fx.GetComponent<QuestCompleteFXController>().Init(info, true);
        fx.animation.Play();
    }
}
