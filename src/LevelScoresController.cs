/*
 * Keeps a level label and a score label in step with QuestsManager: Start fills them once, and
 * while enabled each LevelUpdate event refreshes them.
 */
using UnityEngine;

public class LevelScoresController : MonoBehaviour 
{
	#region LEVEL

	[SerializeField] private UILabel LevelLabel;
	[SerializeField] private string LevelID;
	[SerializeField] private string LevelMaxID;

	#endregion

	#region SCORES

	[SerializeField] private UILabel ScoresLabel;
	[SerializeField] private string ScoresID;

	#endregion

	#region Mono

	void Start()
	{
		OnLevelChaged(null,0);
	}

	void OnEnable()
	{
		QuestsManager.LevelUpdate += OnLevelChaged;
	}

	void OnDisable()
	{
		QuestsManager.LevelUpdate -= OnLevelChaged;
	}

	#endregion

	#region Private

	/// <summary>
	/// Ignores its arguments and reads all values from QuestsManager, so Start can pass null and 0.
	/// </summary>
	private void OnLevelChaged(QuestBase quest,int level)
	{
		// At max level only the max-level text is shown; otherwise the level text, a space and the
		// level number.
		LevelLabel.text = QuestsManager.IsMaxLevel ? LocalizationExtentions.Localized(LevelMaxID) : LocalizationExtentions.Localized(LevelID) + " " + QuestsManager.PlayersLevel.ToString();
		
		// The localized template's "{0}" is replaced by ScoreFactorConvert.
		ScoresLabel.text = LocalizationExtentions.Localized(ScoresID).Replace("{0}", QuestsManager.ScoreFactorConvert.ToString());
	}

	#endregion
}
