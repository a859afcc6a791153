/*
 * Reacts to quest manager events while a level runs. A finished current quest plays a sound. A
 * level-up plays a sound, activates levelUpFX, fills in its text and plays its clip. The handlers
 * are added in Start and removed in OnDestroy so the static events keep no destroyed manager.
 * isQuestCompleteFX and isLevelUpFX report whether either clip is playing, and
 * AbilityFromChestFXControl checks them before starting its notice.
 */
using UnityEngine;

public class QuestsUpdateFXManager : SingletonMonoBehaviour<QuestsUpdateFXManager>
{
    [SerializeField] private GameObject       questCompleteFX;
    [SerializeField] private AnimationClip    questCompleteAnimation;
    private string QuestCompleteAnimationName { get { return questCompleteAnimation.name; } }
    
    [SerializeField] private GameObject       levelUpFX;
    [SerializeField] private AnimationClip    levelUpAnimation;
    private string LevelUpAnimationName { get { return levelUpAnimation.name; } }
    
	public bool isQuestCompleteFX	{get {return questCompleteFX.animation.isPlaying;}}
	public bool isLevelUpFX			{get {return levelUpFX.animation.isPlaying;}}
	
	void Start()
    {
        QuestsManager.LevelUpdate += LevelUpFX;
        QuestsManager.currentQuestComplete += QuestCompleteFX;        
    }
    
    void OnDestroy()
    {
        QuestsManager.LevelUpdate -= LevelUpFX;
        QuestsManager.currentQuestComplete -= QuestCompleteFX;
    }
    
    private void QuestCompleteFX(QuestBase quest)
    {
	    // Nothing is shown once the level has ended.
	    if (Game.Instance.levelEnds) return;
		// An event for a quest not yet Done is ignored.
		if(!quest.Done) return;
			
   	 	AudioController.Play("GirlQuestFinished");
    }
    
    private void LevelUpFX(QuestBase quest, int level)
    {
        if (Game.Instance.levelEnds) return;
			
        AudioController.Play("LevelComplete");
            
        // The object is activated before Init and Play so its controller and animation run.
        levelUpFX.SetActiveRecursively(true);
        levelUpFX.GetComponent<LevelUpFXController>().Init(level,QuestsManager.ScoreFactorConvert);
        levelUpFX.animation.Play(LevelUpAnimationName);
    }
}
