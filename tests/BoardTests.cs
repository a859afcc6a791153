/*
 * Drives the game scene's board. Each test starts from Empty, a cleared board, and places bottles,
 * previews, blocks, creeps or chests directly on Grid cells. It then plays through taps and waits,
 * or calls Level and Service helpers, and checks cells, turn count, score, screens and the timer.
 * Cell (x, y) sits at world position (x, 0, y), as the move and hint tests show. One test reads
 * private Game and DifficultyCounter fields by reflection.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BoardTests
{
	static Grid G { get { return Grid.instance; } }
	static Game Gm { get { return Game.Instance; } }
	static Level Lv { get { return Game.Instance.CurrentLevel; } }

	static Play Empty()
	{
		Play p = new Play(Scenes.GameScene, Play.Tutorials);
		p.ClearBoard();
		return p;
	}

	static BasicElement Put(int x, int y, int gen)
	{
		G[x, y].CreateElement(gen);
		return G[x, y].element;
	}

	// Every cell real in a 0/1 checkerboard but (5,5), a gen-3 preview.
	static void Full()
	{
		// x + y < 10 skips only (5, 5). (x + y) % 2 gives 0 where the sum is even, so no two side
		// neighbours share a generation; (5, 5) gets a generation-3 preview instead.
		for (int x = 0; x < 6; x++)
			for (int y = 0; y < 6; y++)
				if (x + y < 10) Put(x, y, (x + y) % 2);
		G[5, 5].AddElementPreview(3);
	}

	static int Count(Func<Cell, bool> f) { return G.grid.Cast<Cell>().Count(f); }

	[Fact]
	public void BoardTapSelectsABottleAndATapOnAReachableCellMovesItThere()
	{
		using (Play p = Empty())
		{
			BasicElement b = Put(0, 0, 0);
			Put(4, 5, 1); Put(5, 4, 2);
			((BottleElement)Put(2, 2, 3)).SetFrozen();
			p.Tap(2, 2);
			Assert.Null(ElementControl.instance.selected);
			p.Tap(0, 0);
			Assert.Same(b, ElementControl.instance.selected);
			// The corner is out of reach, so this tap neither moves b nor uses a turn.
			p.Tap(5, 5);
			Assert.Same(b, G[0, 0].element);
			Assert.Equal(0, Gm.currentTurn);
			p.Tap(3, 0);
			Assert.Same(b, G[3, 0].element);
			// Column x maps to world x, and row y maps to world z.
			Assert.Equal(new Vector3(3, 0, 0), b.transform.position);
			Assert.Equal(1, Gm.currentTurn);
			Assert.Null(ElementControl.instance.selected);
		}
	}

	[Fact]
	public void BoardTurnSpawnsPreviewsAndFrozenBottlesByTheLevelTables()
	{
		using (Play p = Empty())
		{
			// One spawn table from turn 0: four previews on a turn without a match.
			Lv.bottleSpawnChancesByTurns = new[] { new Level.BottleSpawnChancesByTurns { Turn = 0, InstantiationQuantityWithoutMatch = 4, InstantiationQuantityWithMatch = 1, ChancesPerBottle = new[] { 0, 0, 1, 99 } } };
			// Negatives at full chance with a cap of 2, so exactly two of the four previews come
			// frozen.
			Lv.negativesSpawnChancesByTurns[0].NegativesChance = 1f;
			Lv.negativesSpawnChancesByTurns[0].MaxNegativesQuantity = 2;
			Lv.maxInstantiateGrade = 3;
			Put(0, 0, 5);
			p.Tap(0, 0);
			p.Tap(1, 0);
			Func<Cell, bool> preview = c => c.hasPreview && c.element is BottleElement;
			Assert.Equal(4, Count(preview));
			// Only generations 0 and 2 may appear among the previews.
			Assert.Equal(0, Count(c => preview(c) && c.element.Generation != 0 && c.element.Generation != 2));
			Assert.Equal(2, Count(c => preview(c) && ((BottleElement)c.element).isFrozen));
			// Raising the freeze threshold above the player's level stops frozen spawns; the
			// second move takes the 5 from (1, 0) to (1, 1).
			Lv.PlayerLevelToStartFreezeBottles = QuestsManager.PlayersLevel + 1;
			p.Tap(1, 0);
			p.Tap(1, 1);
			Assert.Equal(2, Gm.currentTurn);
			// No frozen preview is on the board after the second turn.
			Assert.Equal(0, Count(c => preview(c) && ((BottleElement)c.element).isFrozen));
		}
	}

	[Fact]
	public void BoardThreeJoinedBottlesMergeAtTheMovedOneAndScore()
	{
		using (Play p = Empty())
		{
			Put(0, 0, 1); Put(1, 0, 1);
			BasicElement b = Put(5, 5, 1);
			p.Tap(5, 5);
			// Moving the 1 from (5, 5) to (2, 0) joins it with (0, 0) and (1, 0). b itself becomes
			// the generation-2 bottle, and the score is GetScore(1) × 3 bottles × ScoreFactor,
			// truncated to int.
			p.Tap(2, 0);
			p.Wait(2);
			Assert.Same(b, G[2, 0].element);
			Assert.Equal(2, b.Generation);
			Assert.Equal(0, Count(c => c.element is BottleElement && !c.hasPreview && c.element.Generation == 1));
			Assert.Equal((int)(Elements.GetScore(1) * 3 * QuestsManager.ScoreFactor), Gm.totalScore);
			Assert.Equal(Gm.totalScore.ToString(), GameObject.Find("UI/Screens/General/Score/Value").GetComponent<UILabel>().text);
			// The turn, merge included, must be over within the two-second wait.
			Assert.False(Gm.turnProccess);
		}
	}

	[Fact]
	public void BoardThreeBottlesBesideAPreviewOfTheirGenerationWaitForItAndMergeAsFour()
	{
		using (Play p = Empty())
		{
			Put(0, 0, 1); Put(1, 0, 1); Put(5, 5, 1);
			// The generation-1 preview at (3, 0) touches the row, so the merge counts four bottles
			// in the score and still yields a single generation-2 bottle.
			G[3, 0].AddElementPreview(1);
			p.Tap(5, 5);
			p.Tap(2, 0);
			p.Wait(2);
			Assert.Equal((int)(Elements.GetScore(1) * 4 * QuestsManager.ScoreFactor), Gm.totalScore);
			Assert.Equal(1, Count(c => c.element is BottleElement && !c.hasPreview && c.element.Generation == 2));
		}
	}

	[Fact]
	public void BoardFullBoardEndsTheLevelOrOffersTheLastChanceOnce()
	{
		using (Play p = Empty())
		{
			// With minFreeCellForLastChance at -1 the full board goes straight to the result
			// screen; the loop below keeps the level's own value and gets the last chance.
			Lv.minFreeCellForLastChance = -1;
			Full();
			// One move from (4, 5) onto the preview cell (5, 5) plays a turn on the full board.
			p.Tap(4, 5);
			p.Tap(5, 5);
			Assert.True(Gm.levelEnds);
			Assert.Equal(BRASALIAScreenIDEnum.ResultGame, BRASALIAScreenManager.Instance.CurrentScreen);
		}
		foreach (string button in new[] { "RefuseBtn", "UseBtn" })
			using (Play p = Empty())
			{
				Full();
				p.Tap(4, 5);
				p.Tap(5, 5);
				// With the level's own setting the same move offers the last chance, blocking
				// input and holding the timer through the two-second wait.
				Assert.Equal(BRASALIAScreenIDEnum.LastChance, BRASALIAScreenManager.Instance.CurrentScreen);
				Assert.False(TouchProcessor.inputEnabled);
				float left = Game.MainTimer.GetNotRoundTimeLeft();
				p.Wait(2);
				Assert.Equal(left, Game.MainTimer.GetNotRoundTimeLeft());
				p.Click("UI/Screens/LastChance/" + button);
				p.Wait(3);
				// Refusing ends the level; using the last chance keeps playing, with input back on
				// and 16 cells empty.
				Assert.Equal(button == "RefuseBtn", Gm.levelEnds);
				if (button == "UseBtn")
				{
					Assert.True(TouchProcessor.inputEnabled);
					Assert.Equal(16, Count(c => c.isEmpty));
				}
			}
	}

	[Fact]
	public void BoardIdlePlayerGetsAHintAndAutoplayMakesIt()
	{
		using (Play p = Empty())
		{
			Put(0, 0, 0); Put(1, 0, 0);
			BasicElement b = Put(3, 3, 0);
			StupidPlayerHelper helper = GameObject.Find("UI/Helper").GetComponent<StupidPlayerHelper>();
			GameObject hand = helper.HandPrefab;
			// After four idle seconds the hand points at world (3, 0, 3): the 0 at (3, 3) that
			// would complete the row with (0, 0) and (1, 0).
			p.Wait(4);
			Assert.True(hand.active);
			Assert.Equal(new Vector3(3, 0, 3), hand.transform.position);
			helper.autoplay = true;
			// A tap on the empty corner hides the hand. With autoplay on, five seconds later the
			// hinted move has been made and the three 0s have merged into b as a 1.
			p.Tap(5, 5);
			Assert.False(hand.active);
			p.Wait(5);
			Assert.Same(b, G[2, 0].element);
			Assert.Equal(1, b.Generation);
		}
	}

	[Fact]
	public void BoardNoHintOnceTheLevelEndsAndHintsAgainInTheNextGame()
	{
		using (Play p = Empty())
		{
			Put(0, 0, 0); Put(1, 0, 0); Put(3, 3, 0);
			p.Wait(4);
			// Taking 300 seconds off the timer ends the level; from then on no hand appears, even
			// after taps and idle time.
			Game.MainTimer.AddTime(-300f);
			p.Wait(0.5f);
			Assert.Null(GameObject.Find("UI/Hand"));
			p.Tap(5, 5);
			p.Wait(4);
			Assert.Null(GameObject.Find("UI/Hand"));
			// Replay starts a new game whose board is rebuilt by hand here, and the hint comes
			// back.
			p.Click("UI/Screens/ResultGame/ReplayBtn");
			p.Wait(1);
			p.ClearBoard();
			Put(0, 0, 0); Put(1, 0, 0); Put(3, 3, 0);
			p.Wait(4);
			Assert.NotNull(GameObject.Find("UI/Hand"));
		}
	}

	[Fact]
	public void BoardDifficultyIsCountedOnEachTurn()
	{
		using (Play p = Empty())
		{
			Put(0, 0, 0);
			p.Tap(0, 0);
			p.Tap(1, 0);
			// Game keeps its turn subscribers in a private static delegate. The last
			// DifficultyCounter among them is read, and its private values list must hold one
			// entry, 20, after the single turn.
			Delegate turn = (Delegate)typeof(Game).GetField("turn", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			DifficultyCounter counter = turn.GetInvocationList().Select(d => d.Target).OfType<DifficultyCounter>().Last();
			IList values = (IList)typeof(DifficultyCounter).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(counter);
			Assert.Equal(new[] { 20 }, values.Cast<int>());
		}
	}

	[Fact]
	public void BoardPathFindingGoesAroundWallsAndBrokenTiles()
	{
		using (Play p = Empty())
		{
			Put(0, 0, 0);
			for (int y = 0; y < 3; y++) Put(1, y, y + 1);
			G[0, 3].AddElementPreview(2);
			G[1, 3].isBlocked = true;
			G[1, 4].IsCreepWay = true;
			Put(4, 5, 1); Put(5, 4, 2);
			// Column 1 is closed at y 0 to 2 by bottles and at y 3 by a block, and (1, 4) is a
			// creep way. The path therefore goes up column 0 through the preview at (0, 3), across
			// row 5 and down column 2: 13 points, with (1, 0, 5) seventh. Through (1, 4) it would
			// take 11 points, so creep-way cells are avoided.
			Vector3[] path = Service.BFS_Path(new Vector3(0, 0, 0), new Vector3(2, 0, 0));
			Assert.Equal(13, path.Length);
			Assert.Equal(new Vector3(1, 0, 5), path[6]);
			for (int i = 1; i < path.Length; i++) Assert.Equal(1f, Vector3.Distance(path[i - 1], path[i]));
			Assert.True(Service.PathExists(0, 0, 2, 0));
			// Side neighbours give a two-point path.
			Assert.Equal(new[] { Vector3.zero, new Vector3(0, 0, 1) }, Service.BFS_Path(Vector3.zero, new Vector3(0, 0, 1)));
			Assert.False(Service.PathExists(0, 0, 5, 5));
			// A missing route gives an empty array; (5, 5) is walled off by (4, 5) and (5, 4).
			Assert.Empty(Service.BFS_Path(Vector3.zero, new Vector3(5, 0, 5)));
			// (1, 0) holds a bottle, so no path ends there.
			Assert.False(Service.PathExists(0, 0, 1, 0));
		}
	}

	[Fact]
	public void BoardSpawnTablesAreChosenByTurn()
	{
		using (Play p = Empty())
		{
			var b = new[] { 0, 10, 20 }.Select(t => new Level.BottleSpawnChancesByTurns { Turn = t }).ToArray();
			var c = new[] { 0, 10, 20 }.Select(t => new Level.CreepSpawnChancesByTurns { Turn = t }).ToArray();
			var n = new[] { 0, 10, 20 }.Select(t => new Level.NegativesSpawnChancesByTurns { Turn = t }).ToArray();
			Lv.bottleSpawnChancesByTurns = b; Lv.creepSpawnChancesByTurns = c; Lv.negativesSpawnChancesByTurns = n;
			// Each lookup takes the last entry whose Turn is at most the current turn: turn 15
			// gets the Turn-10 entry, and turn 25 gets the Turn-20 one.
			int[] turns = { 0, 10, 15, 25 }, entry = { 0, 0, 1, 2 };
			for (int i = 0; i < turns.Length; i++)
			{
				Gm.currentTurn = turns[i];
				Assert.Same(b[entry[i]], Lv.GetBottleSpawnChancesByTurns());
				Assert.Same(c[entry[i]], Lv.GetCreepSpawnChancesByTurns());
				Assert.Same(n[entry[i]], Lv.GetNegativeSpawnChancesByTurns());
			}
			int value;
			// An override at 35 free cells does not fire on the empty 36-cell board. It fires once
			// one bottle leaves 35 free, and it reports its SpawnValue.
			Lv.spawnOverridePoints = new[] { new Level.SpawnOverridePoint { FreeCells = 35, SpawnValue = 2 } };
			Assert.False(Lv.TryGetOverridePoint(out value));
			Put(0, 0, 0);
			Assert.True(Lv.TryGetOverridePoint(out value));
			Assert.Equal(2, value);
		}
	}

	[Fact]
	public void BoardFullBoardEndsTheLevelOnlyWithoutChestOrCreep()
	{
		using (Play p = Empty())
		{
			Full();
			G[5, 5].element.Delete(0);
			Service.GridFullExam();
			G[5, 5].AddCreep();
			G[5, 5].AddCreepPrefab();
			Service.GridFullExam();
			UnityEngine.Object.Destroy(G[5, 5].element.gameObject);
			G[5, 5].CreateChest(3, ChestType.Default, false);
			Service.GridFullExam();
			// None of the three exams ended the level: an empty cell, a creep and a chest each
			// keep it going. The chest is opened instead, which leaves (5, 5) empty.
			Assert.False(Gm.levelEnds);
			Assert.Equal(1, Chest.OpenedChestCount);
			Assert.Null(G[5, 5].element);
			Put(5, 5, 2);
			Service.GridFullExam();
			// Only a board full of bottles ends the level.
			Assert.True(Gm.levelEnds);
		}
	}
}
