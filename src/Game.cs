using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level and turn controller. A turn: a bottle's move ends in Turn, matches are processed (TURN),
/// the previews become real and are processed (FROM_PREVIEW), new previews and creeps spawn, the
/// creeps walk, and EndTurn checks creep deaths, the last chance and a full board. Each match
/// merges its bottles into the last moved one; when every match of a pass is merged, the pass runs
/// again until none is left and MatchesEnded is called.
/// </summary>
public class Game : SingletonMonoBehaviour<Game>
{
	public static IGameTimerInstance MainTimer;

	public static event Callback turn;
	public static event Callback tryDieCreepsRefresh;
	public static event Callback onGameEnd;
	public static event Callback matchEnded;
	public static event EventHandler ScoreCountChaged;

	public Level CurrentLevel;
	public float mergeTime = 0.3f;
	// A match's points rise from the merged bottle; in a combo pass they show on the image notification.
	public MovingFadingNotification matchNotification;
	public ImageNotification comboNotification;

	public int currentTurn;
	public int totalScore;
	public int bonusScore;
	public bool levelEnds;
	public bool turnProccess;

	// Passes started by Game carry their type; any other pass (an ability's) counts as ABILITY.
	private ProcessMatchesType processType = ProcessMatchesType.ABILITY;
	private bool matchedThisTurn;
	private bool lastChanceUsed;
	private bool continuePending;

	protected override void Awake()
	{
		base.Awake();
		MainTimer = GameTimer.CreateTimer();
		MainTimer.TimeOver += OnTimeOver;
		Service.MatchEvent += OnMatch;
	}

	private void OnDestroy()
	{
		Service.MatchEvent -= OnMatch;
		MainTimer.StopTimer();
	}

	private void Start()
	{
		Grid.instance.AddCellFX();
		TouchProcessor.inputEnabled = true;
		StupidPlayerHelper.isActive = true;
		Chest.ChestCount = 0;
		Chest.OpenedChestCount = 0;
		QuestsManager.LogAction(QuestActionType.GameOpened);
		QuestsManager.LogAction(QuestActionType.NewGame);
		MainTimer.StartTimer(CurrentLevel.levelTime);
		SingletonMonoBehaviour<HUDTimer>.Instance.Setup();
		FillBoard();
	}

	// Spawns previews and runs them through a turn's match passes without counting a turn.
	public void FillBoard()
	{
		turnProccess = true;
		SpawnPreviews();
		ProcessMatches(ProcessMatchesType.TURN);
	}

	public void Turn()
	{
		currentTurn++;
		QuestsManager.LogAction(QuestActionType.Turn);
		if (turn != null)
			turn();
		ProcessMatches(ProcessMatchesType.TURN);
	}

	private void ProcessMatches(ProcessMatchesType type)
	{
		processType = type;
		Service.ProcessMatches(Grid.instance.getGenerationMatrix(), type);
	}

	public void TryMatch()
	{
		Service.ProcessMatches(Grid.instance.getGenerationMatrix(), ProcessMatchesType.ABILITY);
	}

	private void OnMatch(object sender, EventMatchArgs e)
	{
		matchedThisTurn = true;
		// Two or more matches in one pass are a combo, logged once per pass.
		if (Service.GetMatchesNum() == 2)
			QuestsManager.LogAction(QuestActionType.Combo);
		foreach (Pair p in e.previews)
			Grid.instance[p].element.Delete(mergeTime);
		foreach (Pair p in e.chain)
			if (!p.Equals(e.lastModified))
				Grid.instance[p].element.Delete(mergeTime);

		Cell target = Grid.instance[e.lastModified];
		if (e.generation >= CurrentLevel.MaxInstantiateGrade - 1)
		{
			target.element.Delete(0f);
			target.CreateChest(e.generation, ChestType.Default, false);
		}
		else
		{
			BottleElement bottle = (BottleElement)target.element;
			bottle.SetModel(e.generation + 1);
			bottle.SetUnFrozen(0f);
			bottle.SetTouchable();
			SingletonMonoBehaviour<HUDHierarchy>.Instance.Unlock(e.generation + 1);
		}

		QuestsManager.LogAction(QuestActionType.Match, e.generation, e.chain.Count);
		int score = BonusManager.Instance.GetBonusByType(BonusType.SCORE_MULTIPLY).Use((int)(Elements.GetScore(e.generation) * e.chain.Count * QuestsManager.ScoreFactor));
		LogScore(score);
		MovingFadingNotification note = (MovingFadingNotification)Instantiate(Service.MatchProcessing.matches.Count > 1 ? comboNotification : matchNotification, target.transform.position, Quaternion.identity);
		note.label.text = score.ToString();
		note.Show();

		Service.MinusMatchesNum();
		if (Service.GetMatchesNum() == 0 && !continuePending)
		{
			continuePending = true;
			Invoke("ContinueMatches", mergeTime);
		}
	}

	private void ContinueMatches()
	{
		continuePending = false;
		ProcessMatches(processType);
	}

	public void MatchesEnded(ProcessMatchesType type)
	{
		if (type == processType)
			processType = ProcessMatchesType.ABILITY;
		if (type == ProcessMatchesType.TURN)
		{
			RealizePreviews();
			ProcessMatches(ProcessMatchesType.FROM_PREVIEW);
		}
		else if (type == ProcessMatchesType.FROM_PREVIEW)
		{
			SpawnPreviews();
			SpawnCreeps();
			CreepElement.MoveCreeps(EndTurn);
		}
		else if (matchEnded != null)
			matchEnded();
	}

	private void RealizePreviews()
	{
		foreach (Cell c in Grid.instance.grid)
		{
			if (!c.hasPreview)
				continue;
			if (c.element is CreepElement)
				c.BornCreep();
			else
			{
				Destroy(c.preview);
				c.element.MarkNotPreview();
			}
		}
	}

	private void SpawnPreviews()
	{
		Level.BottleSpawnChancesByTurns chances = CurrentLevel.GetBottleSpawnChancesByTurns();
		int count;
		if (!CurrentLevel.TryGetOverridePoint(out count))
			count = matchedThisTurn ? chances.InstantiationQuantityWithMatch : chances.InstantiationQuantityWithoutMatch;

		List<int> weights = new List<int>(chances.ChancesPerBottle);
		if (weights.Count > CurrentLevel.MaxInstantiateGrade)
			weights.RemoveRange(CurrentLevel.MaxInstantiateGrade, weights.Count - CurrentLevel.MaxInstantiateGrade);

		List<BottleElement> spawned = new List<BottleElement>();
		for (int i = 0; i < count; i++)
		{
			Cell cell = Grid.instance.GetRandomFreeCell();
			if (cell == null)
				break;
			cell.AddElementPreview(Service.GetRandomIndexFromWeightList(weights));
			spawned.Add((BottleElement)cell.element);
		}

		if (QuestsManager.PlayersLevel < CurrentLevel.PlayerLevelToStartFreezeBottles)
			return;
		Level.NegativesSpawnChancesByTurns negatives = CurrentLevel.GetNegativeSpawnChancesByTurns();
		List<int> negativeWeights = new List<int>();
		foreach (Level.NegativesSpawnChancesByTurns.NegativesChanceByType n in negatives.Negatives)
			negativeWeights.Add(n.chance);
		for (int i = 0; i < spawned.Count && i < negatives.MaxNegativesQuantity; i++)
			if (UnityEngine.Random.Range(0f, 1f) < negatives.NegativesChance
				&& negatives.Negatives[Service.GetRandomIndexFromWeightList(negativeWeights)].type == NegativesType.Frozen)
				spawned[i].SetFrozen();
	}

	private void SpawnCreeps()
	{
		if (QuestsManager.PlayersLevel < CurrentLevel.PlayerLevelToStartSpawnCreeps)
			return;
		if (Grid.instance.creepHoldSpawnTurnsLeft > 0)
		{
			Grid.instance.creepHoldSpawnTurnsLeft--;
			return;
		}
		if (Grid.instance.GetFreeCells().Count < CurrentLevel.minFreeCellsCountForCreepSpawn)
			return;
		int count = Service.GetRandomIndexFromWeightList(new List<int>(CurrentLevel.GetCreepSpawnChancesByTurns().ChancesPerQuantity));
		for (int i = 0; i < count; i++)
		{
			Cell cell = Grid.instance.GetRandomFreeCell();
			if (cell == null)
				break;
			cell.AddCreep();
		}
	}

	// A creep that cannot move dies when it has been stuck for creepTurnsBeforeDie turns or the board is full.
	public void TryDieCreeps()
	{
		if (tryDieCreepsRefresh != null)
			tryDieCreepsRefresh();
		foreach (Cell c in Grid.instance.grid)
		{
			if (!c.HasCreep)
				continue;
			CreepElement creep = (CreepElement)c.element;
			if (!creep.CanMove() && (creep.stuckTurns >= CurrentLevel.creepTurnsBeforeDie || Grid.IsGridFull()))
				creep.Hit(0f);
		}
	}

	private void EndTurn()
	{
		Service.ClearCreepWay();
		turnProccess = false;
		matchedThisTurn = false;
		if (matchEnded != null)
			matchEnded();
		if (IsLastChanceTime())
			OfferLastChance();
		else
			Service.GridFullExam();
		TryDieCreeps();
	}

	public void LogScore(int score)
	{
		totalScore += score;
		QuestsManager.LogAction(QuestActionType.Score, score);
		if (ScoreCountChaged != null)
			ScoreCountChaged(this, EventArgs.Empty);
	}

	private bool IsLastChanceTime()
	{
		return !lastChanceUsed
			&& Grid.instance.GetFreeCells().Count <= CurrentLevel.minFreeCellForLastChance
			&& MainTimer.GetNotRoundTimeLeft() >= CurrentLevel.minTimeForLastChance;
	}

	private void OfferLastChance()
	{
		lastChanceUsed = true;
		TouchProcessor.inputEnabled = false;
		MainTimer.PauseTimer(true, this);
		BRASALIAScreenManager.Instance.ShowLastChanceScreen();
	}

	// Button of the LastChance screen: blast the centre of the board and play on.
	public void UseLastChance()
	{
		BRASALIAScreenManager.Instance.ShowGeneralScreen();
		TouchProcessor.inputEnabled = true;
		MainTimer.PauseTimer(false, this);
		DynamiteAbility.instance.UseAsLastChance();
	}

	// Button of the LastChance screen: play on as the board stands.
	public void RefuseLastChance()
	{
		BRASALIAScreenManager.Instance.ShowGeneralScreen();
		TouchProcessor.inputEnabled = true;
		MainTimer.PauseTimer(false, this);
		Service.GridFullExam();
	}

	// The image tooltip's pause and resume messages (TooltipsWrapper.messagesTarget) hold the level timer.
	private void Pause()
	{
		MainTimer.PauseTimer(true, TooltipsWrapper.Instance);
	}

	private void Unpause()
	{
		MainTimer.PauseTimer(false, TooltipsWrapper.Instance);
	}

	private void OnTimeOver(object sender, EventArgs e)
	{
		EndLevel();
	}

	public void EndLevel()
	{
		if (levelEnds)
			return;
		levelEnds = true;
		StupidPlayerHelper.isActive = false;
		MainTimer.StopTimer();
		ElementControl.instance.ResetSelection();
		if (onGameEnd != null)
			onGameEnd();
		BRASALIAScreenManager.Instance.ShowResultGameScreen();
	}

	public void TryClearSavedGame()
	{
		ProfileManager.Instance.ResetProgress();
	}

	public void DisposeGame()
	{
		MainTimer.StopTimer();
		SingletonMonoBehaviour<HUDTimer>.Instance.UnsubscribeFromEvents();
		Service.MatchEvent -= OnMatch;
		turn = null;
		tryDieCreepsRefresh = null;
	}
}
