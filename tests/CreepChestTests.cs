/*
 * Runs creeps and chests on the game-scene board. Set lays out the board from a 36-character
 * string and stops creep previews and bottle spawns on turns without a match. Move plays the first
 * legal move it finds, and Turn calls Game.Turn directly; each is followed by a wait. The tests
 * check creep previews, creeps stepping, breaking tiles and dying into chests, chests opening on a
 * tap or on a full board, time and ability rewards, and the creep tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CreepChestTests
{
	static Grid G { get { return Grid.instance; } }

	static Level L { get { return Game.Instance.CurrentLevel; } }

	static void Move(Play p)
	{
		// Scans columns x, then rows y, for the first real, unfrozen bottle and pairs it with the
		// first passable empty cell it can reach. The first pair found is played and the method
		// returns; with no pair the test fails.
		for (int x = 0; x < 6; x++) for (int y = 0; y < 6; y++)
		{
			BottleElement b = G[x, y].element as BottleElement;
			if (b == null || b.IsPreview || b.isFrozen) continue;
			for (int u = 0; u < 6; u++) for (int v = 0; v < 6; v++)
				if (G[u, v].IsPassable && G[u, v].isEmpty && Service.PathExists(x, y, u, v))
				{
					p.Tap(x, y);
					p.Tap(u, v);
					p.Wait(3f);
					return;
				}
		}
		Assert.Fail("no move");
	}

	static List<Cell> Creeps(bool preview)
	{
		List<Cell> r = new List<Cell>();
		foreach (Cell c in G.grid) if (c.element is CreepElement && c.element.IsPreview == preview) r.Add(c);
		return r;
	}

	// 36 cells, top row (y 5) first: '.' empty, 'C' creep, 'H' chest, a digit a bottle of that generation.
	static void Set(Play p, string board)
	{
		p.ClearBoard();
		for (int i = 0; i < 36; i++)
		{
			// Character i maps to x = i % 6 and y = 5 - i / 6, so i 0 is (0, 5) and i 30 is (0,
			// 0).
			Cell c = G[i % 6, 5 - i / 6];
			if (board[i] == 'C')
			{
				// The creep is added, made real at once and its cell's preview object destroyed,
				// so it stands as a full creep.
				c.AddCreep();
				((CreepElement)c.element).MakeNotPreview();
				Object.Destroy(c.preview);
			}
			else if (board[i] == 'H') c.CreateChest(6, ChestType.Default, false);
			else if (board[i] != '.') c.CreateElement(board[i] - '0');
		}
		// Creep chances of {100, 0}, which the first test shows bring no new creep preview, plus
		// no bottles on turns without a match, keep the board as laid out.
		L.creepSpawnChancesByTurns[0].ChancesPerQuantity = new[] { 100, 0 };
		L.bottleSpawnChancesByTurns[0].InstantiationQuantityWithoutMatch = 0;
		L.minTimeForLastChance = 1000f;
		p.Wait(0.1f);
	}

	/// <summary>
	/// Plays a turn without any move.
	/// </summary>
	static void Turn(Play p)
	{
		Game.Instance.Turn();
		p.Wait(2f);
	}

	static int Subscribers()
	{
		// Counts the handlers on Game's private static turn delegate; a creep that leaves play
		// shows up as one fewer.
		return ((System.Delegate)typeof(Game).GetField("turn", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).GetInvocationList().Length;
	}

	/// <summary>
	/// Rows alternate 454545 and 545454, so no cell shares a generation with a side neighbour and
	/// nothing merges.
	/// </summary>
	const string Chess = "454545545454454545545454454545545454";

	[Fact]
	public void CreepIsForetoldBornAndStepsOneCellATurn()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			// With chances {0, 100} a move foretells one creep. Switching to {100, 0} lets the
			// next move make it real without foretelling another.
			L.creepSpawnChancesByTurns[0].ChancesPerQuantity = new[] { 0, 100 };
			Move(p);
			Assert.Single(Creeps(true));
			L.creepSpawnChancesByTurns[0].ChancesPerQuantity = new[] { 100, 0 };
			Move(p);
			Assert.Empty(Creeps(true));
			Assert.Equal(1, CreepElement.creepsNum);
			Pair at = ((CreepElement)Creeps(false)[0].element).GetCurrentPosition();
			Move(p);
			Pair now = ((CreepElement)Creeps(false)[0].element).GetCurrentPosition();
			// One more move shifts the creep exactly one cell, measured as Manhattan distance, and
			// the grid holds it at its new cell.
			Assert.Equal(1, Mathf.Abs(now.x - at.x) + Mathf.Abs(now.y - at.y));
			Assert.Same(Creeps(false)[0].element, G[now].element);
		}
	}

	[Fact]
	public void CreepsSpawnOnlyFromTheirPlayerLevelAfterTheCooldownAndWithRoom()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			// The chess board with three empty cells at (0, 5), (1, 5) and (2, 5).
			Set(p, "...454" + Chess.Substring(6));
			L.creepSpawnChancesByTurns[0].ChancesPerQuantity = new[] { 0, 100 };
			L.PlayerLevelToStartSpawnCreeps = 2;
			// Player level 2 is required here, so this turn spawns nothing.
			Turn(p);
			L.PlayerLevelToStartSpawnCreeps = 1;
			G.creepHoldSpawnTurnsLeft = 1;
			// This turn uses up the one-turn hold and spawns no preview.
			Turn(p);
			Assert.Equal(0, G.creepHoldSpawnTurnsLeft);
			Assert.Empty(Creeps(true));
			// The next turn foretells one creep; the one after makes it real without a new
			// preview, although the chances still call for one.
			Turn(p);
			Assert.Single(Creeps(true));
			Turn(p);
			Assert.Equal(1, CreepElement.creepsNum);
			Assert.Empty(Creeps(true));
		}
	}

	[Fact]
	public void CreepSteppingOnAPreviewPutsItBackWhereItStood()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			Set(p, "45454.545454454545545454.54545C45454");
			L.bottleSpawnChancesByTurns[0].InstantiationQuantityWithoutMatch = 2;
			// The only empty cells are (5, 5) and (0, 1), so the two bottle spawns fill both with
			// previews. The creep at (0, 0) steps onto (0, 1), and the preview it displaced is put
			// down at (0, 0) as a real bottle below generation 4.
			Turn(p);
			Assert.True(G[0, 1].HasCreep);
			BasicElement back = G[0, 0].element;
			Assert.True(back is BottleElement && !back.IsPreview && back.Generation < 4);
			Assert.True(G[0, 1].preview == null);
			Assert.Equal(0, ((CreepElement)G[0, 1].element).stuckTurns);
		}
	}

	[Fact]
	public void StuckCreepBreaksItsTileAndDiesAfterItsTurnsIntoAChest()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			Set(p, "4545.5545454454545545454454545C45454");
			int subscribers = Subscribers();
			// The creep at (0, 0) has bottles at (0, 1) and (1, 0) and cannot move; its first
			// stuck turn breaks its tile, leaving (0, 0) blocked under it.
			Turn(p);
			Assert.True(G[0, 0].isBlocked);
			Turn(p);
			Assert.True(G[0, 0].HasCreep);
			int score = Game.Instance.totalScore;
			// On the third turn the creep dies. A red-tinted chest of MaxInstantiateGrade - 2
			// takes its cell, 50 points are scored, the spawn cooldown restarts and the creep
			// leaves the turn delegate.
			Turn(p);
			Chest chest = G[0, 0].element as Chest;
			Assert.NotNull(chest);
			Assert.Equal(L.MaxInstantiateGrade - 2, chest.Generation);
			Assert.Equal(Color.red, chest.GetComponent<Renderer>().materials[1].GetColor("_TintColor"));
			Assert.Equal(score + 50, Game.Instance.totalScore);
			Assert.Equal(0, CreepElement.creepsNum);
			Assert.Equal(L.creepSpawnAfterDeathCooldown, G.creepHoldSpawnTurnsLeft);
			Assert.Equal(subscribers - 1, Subscribers());
		}
	}


	[Fact]
	public void TappedChestFreesAnAbilityWhoseNoticeFliesToItsButtonElseAddsTime()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			Set(p, "4545.5545454454545545454454545H45454");
			// Set built this chest with generation 6, which shows a blue tint.
			Assert.Equal(new Color(0f, 0f, 1f, 1f), G[0, 0].element.GetComponent<Renderer>().materials[1].GetColor("_TintColor"));
			// A drop chance of 1 makes the opened chest free an ability item: the notice shows the
			// item's name, and an effect appears under that ability's button.
			ShopManager.Instance.dropFromChestChance = 1f;
			p.Tap(0, 0);
			p.Wait(0.5f);
			Assert.True(G[0, 0].isEmpty);
			Assert.Equal(1, Chest.OpenedChestCount);
			ItemShopElement free = ShopManager.Instance.itemElemets.Find(i => i.isOneFree());
			Assert.Equal(free.Name, AbilityFromChestFXControl.Instance.uiLabel.text);
			Assert.NotNull(AbilityBtnController.Instance.buttons[(int)free.itemType.ConvertToAbilityType()].FindChild("AbilityStartFX(Clone)"));
			p.Wait(2f);
			ShopManager.Instance.dropFromChestChance = 0f;
			G[5, 5].CreateChest(6, ChestType.Default, false);
			float left = Game.MainTimer.GetNotRoundTimeLeft();
			p.Tap(5, 5);
			p.Wait(2f);
			// With drop chance 0 the chest gives time instead, shown as +5 sec; the gain measured
			// across the two-second wait must lie within 1.5 to 2.5 seconds.
			Assert.Equal("+5 sec", AbilityFromChestFXControl.Instance.uiLabel.text);
			Assert.InRange(Game.MainTimer.GetNotRoundTimeLeft() - left, 1.5f, 2.5f);
		}
	}

	[Fact]
	public void ChestTimeBonusIsGivenWhileTheLevelUpItCompletesHoldsItsNotice()
	{
		using (Play p = new Play())
		{
			// Quest progress is seeded as set 2 with both of its quests bought, and the level is
			// started from the lobby, so opening the chest brings the player to level 3.
			PlayerPrefs.SetString("Quests", "{\"CurrentSet\":2,\"Quests\":{\"2_1_Creeps\":{\"Bought\":true},\"2_2_Combo\":{\"Bought\":true}}}");
			p.Click("UI/Screens/General/LobbyBtn");
			p.Click("UI/Screens/Lobby/PlayBtn");
			Set(p, "4545.5545454454545545454454545H45454");
			ShopManager.Instance.dropFromChestChance = 0f;
			float left = Game.MainTimer.GetNotRoundTimeLeft();
			p.Tap(0, 0);
			Assert.StartsWith("Level 3!", Play.Text("UI/FXBar/LevelUpFX/Title"));
			// Measured right after the tap, while the level-up notice shows, the time gain lies
			// within 3.5 to 4.5 seconds.
			Assert.InRange(Game.MainTimer.GetNotRoundTimeLeft() - left, 3.5f, 4.5f);
		}
	}

	[Fact]
	public void FullBoardOpensChestsAndKillsCreepsIntoChestsThatOpenThemselves()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			Set(p, "45454H" + Chess.Substring(6));
			// The chest at (5, 5) sits on an otherwise full board; the turn opens it and the level
			// goes on.
			Turn(p);
			Assert.True(G[5, 5].isEmpty);
			Assert.False(Game.Instance.levelEnds);
			Set(p, Chess.Substring(0, 30) + "C45454");
			// The creep at (0, 0) on an otherwise full board dies into a chest that opens itself,
			// leaving (0, 0) empty but blocked. OpenedChestCount reaches 2 as it also counts the
			// first chest, and the level ends.
			Turn(p);
			Assert.Equal(2, Chest.OpenedChestCount);
			Assert.True(G[0, 0].isEmpty && G[0, 0].isBlocked);
			Assert.True(Game.Instance.levelEnds);
		}
	}

	[Fact]
	public void CreepTutorialPointsAtABottleThatReachesAFreeSideOfTheCreepThenAtThatSide()
	{
		using (Play p = new Play(Scenes.GameScene, typeof(BasicTutorial)))
		{
			// Empty cells at (1, 1) and (1, 0); the creep at (0, 0) has (1, 0) free, while its
			// other neighbour (0, 1) holds a bottle.
			Set(p, Chess.Substring(0, 24) + "4.4545C.5454");
			TutorialControl.currentTutorial.Begin();
			GameObject hand = GameObject.Find("Tutorial/Hand");
			// The hand first points at the 4 at (1, 2), which can reach (1, 0) through (1, 1), and
			// then at (1, 0). Moving the bottle there ends the tutorial and marks CreepTutorial
			// done.
			Assert.Equal(new Pair(1, 2), new Pair(hand));
			p.Tap(1, 2);
			Assert.Equal(new Pair(1, 0), new Pair(hand));
			p.Tap(1, 0);
			Assert.False(TutorialControl.isTutorial);
			Assert.True(TutorialControl.IsTutorialDone(typeof(CreepTutorial)));
		}
	}
}
