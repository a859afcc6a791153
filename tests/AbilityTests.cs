/*
 * Exercises the ability bar of the game scene. Each test lays out a 6×6 board and a coin balance
 * through Board, arms an item by clicking its bar button and fires it with a board tap. It then
 * checks the board through the text Now builds, along with the coin balance and the armed flag.
 * Now writes rows top first, in the same form as Board's arguments, so an expected board reads
 * like the input. The coin changes show the costs: 40 for light, 30 for dynamite, 50 for gravity,
 * 60 for transform, 20 for repair and 25 for time freeze.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests
{
	/// <summary>
	/// Path prefixes for Click and GameObject.Find: Bar leads to the ability buttons, Row to the
	/// entries in the item shop's list.
	/// </summary>
	const string Bar = "UI/AbilityBar/", Row = "UI/TabbedWindow/Tabs/Item Shop/ScrollView/Container/";
	static Grid G { get { return Grid.instance; } }
	static int Coins { get { return ProfileManager.Instance.GetCoins(); } }
	static bool Armed { get { return TouchProcessor.abilityActivated; } }
	static float TimeLeft { get { return Game.MainTimer.GetNotRoundTimeLeft(); } }

	// Game scene with the given coins and board, rows from y=5 down: digit bottle, # blocked, . empty.
	static Play Board(int coins, params string[] rows)
	{
		Play p = new Play(Scenes.GameScene, Play.Tutorials);
		p.ClearBoard();
		for (int y = 0; y < 6; y++)
			for (int x = 0; x < 6; x++)
			{
				// rows[0] is the top row, so y counts up from the last string: in the first test
				// the 1 of the third string lands at x 2, y 3. A digit becomes a bottle of that
				// generation through ch - '0'.
				char ch = rows[5 - y][x];
				if (ch == '#') G[x, y].isBlocked = true;
				else if (ch != '.') G[x, y].CreateElement(ch - '0');
			}
		// Coins are set after the board, so each test starts from exactly the balance it passes
		// in.
		ProfileManager.Instance.SaveCoins(coins, true);
		return p;
	}

	static string Now()
	{
		// Rows are joined with '/' from y 5 down to y 0, the reverse of Board's indexing, so the
		// text matches Board's argument layout; a preview shows as 'p' instead of its generation.
		return string.Join("/", Enumerable.Range(0, 6).Select(r => string.Concat(Enumerable.Range(0, 6).Select(x =>
		{
			Cell c = G[x, 5 - r];
			return c.element == null ? (c.isBlocked ? '#' : '.') : c.element.IsPreview ? 'p' : (char)('0' + c.element.Generation);
		}))));
	}

	[Fact]
	public void AbilityButtonArmsTheItemABoardTouchFiresItChargesAndDisarms()
	{
		using (Play p = Board(100, "......", "......", "..1...", ".....2", "......", "0....."))
		{
			p.Click(Bar + "LightBtn");
			Assert.True(Armed);
			Assert.NotNull(GameObject.Find(Bar + "LightBtn/Pressed"));
			// Arming charges nothing; the 40 coins go only when the tap fires.
			Assert.Equal(100, Coins);
			// The tap at (2, 0) clears row 0 and column 2, taking the 0 at (0, 0) and the 1 at (2,
			// 3) and leaving the 2 at (5, 2).
			p.Tap(2, 0);
			Assert.False(Armed);
			Assert.Null(GameObject.Find(Bar + "LightBtn/Pressed"));
			Assert.Equal(60, Coins);
			Assert.Equal("....../....../....../.....2/....../......", Now());
		}
	}

	[Fact]
	public void AbilityDynamiteHitsTheBlockAddsTimePerBottleAndRefillsAnEmptyBoard()
	{
		using (Play p = Board(100, "......", "......", "..1...", ".12...", "..0..3", "......"))
		{
			float before = TimeLeft;
			p.Click(Bar + "DynamiteBtn");
			// The blast at (2, 2) removes the bottles at (2, 3), (1, 2), (2, 2) and (2, 1), but
			// not the 3 at (5, 1), three columns away.
			p.Tap(2, 2);
			Assert.Equal("....../....../....../....../.....3/......", Now());
			// Removing four bottles must gain more than 2 seconds on the timer.
			Assert.True(TimeLeft - before > 2f);
			Assert.Equal(70, Coins);
			p.Click(Bar + "DynamiteBtn");
			p.Tap(5, 1);
			Assert.Equal(40, Coins);
			// After the second blast takes the last bottle at (5, 1), at least one real,
			// non-preview bottle must be back on the board, so an emptied board is refilled.
			Assert.NotEqual(0, G.grid.Cast<Cell>().Count(c => !c.isEmpty && !c.hasPreview));
		}
	}

	[Fact]
	public void AbilityGravityPullsTheGenerationIntoTheTouchedBottleOneUp()
	{
		using (Play p = Board(100, "1....1", "......", "..1...", "......", "2.....", "1....0"))
		{
			p.Click(Bar + "GravityBtn");
			// Tapping the 1 at (2, 3) draws in the other generation-1 bottles at (0, 5), (5, 5)
			// and (0, 0) and makes the touched one a 2; the 2 at (0, 1) and the 0 at (5, 0) stay.
			p.Tap(2, 3);
			// Two seconds let the ability play out; afterwards input must be enabled again.
			p.Wait(2);
			Assert.Equal("....../....../..2.../....../2...../.....0", Now());
			Assert.Equal(50, Coins);
			Assert.True(TouchProcessor.inputEnabled);
		}
	}

	[Fact]
	public void AbilityLightHitsTheRowAndColumnOfTheTouch()
	{
		using (Play p = Board(100, "1.3...", "......", "2.1..4", "......", "..2...", "1....0"))
		{
			p.Click(Bar + "LightBtn");
			// Row 3 loses (0, 3), (2, 3) and (5, 3), and column 2 loses (2, 5) and (2, 1); the
			// bottles at (0, 5), (0, 0) and (5, 0) lie outside both lines.
			p.Tap(2, 3);
			Assert.Equal("1...../....../....../....../....../1....0", Now());
		}
	}

	[Fact]
	public void AbilityTransformRepaintsOthersToTheTouchedGenerationThenMatches()
	{
		using (Play p = Board(100, "......", "......", "......", "......", "1.....", "32...5"))
		{
			p.Click(Bar + "TransformBtn");
			// The touched bottle at (0, 0) is a 3, so the 1 at (0, 1), the 2 at (1, 0) and the 5
			// at (5, 0) all become 3s. The three joined ones at (0, 0), (0, 1) and (1, 0) then
			// merge into a single 4, while the 3 at (5, 0) stays alone, leaving two bottles.
			p.Tap(0, 0);
			p.Wait(2);
			Assert.Equal(1, G.grid.Cast<Cell>().Count(c => !c.isEmpty && c.element.Generation == 4));
			Assert.Equal(3, G[5, 0].element.Generation);
			Assert.Equal(2, G.grid.Cast<Cell>().Count(c => !c.isEmpty));
			Assert.Equal(40, Coins);
			Assert.True(TouchProcessor.inputEnabled);
		}
	}

	[Fact]
	public void AbilityRepairFreesABlockedCellAndTimeFreezePausesTheTimer()
	{
		using (Play p = Board(100, "......", "......", "..#...", "......", "......", "1....."))
		{
			p.Click(Bar + "RepairBtn");
			// Repair takes 100 to 80, and time freeze then takes 80 to 55; the freeze tap at (4,
			// 4) lands on an empty cell and still fires.
			p.Tap(2, 3);
			Assert.False(G[2, 3].isBlocked);
			Assert.Equal(80, Coins);
			p.Click(Bar + "TimeFreezeBtn");
			p.Tap(4, 4);
			Assert.Equal(55, Coins);
			float frozen = TimeLeft;
			p.Wait(5);
			// a second use holds the timer for its own full time
			p.Click(Bar + "TimeFreezeBtn");
			p.Tap(4, 4);
			// Eight seconds after the second use, 13 after the first, the timer still shows the
			// value it had at the first use.
			p.Wait(8);
			Assert.Equal(frozen, TimeLeft);
			// Three seconds later the timer is running again.
			p.Wait(3);
			Assert.True(TimeLeft < frozen);
		}
	}

	[Fact]
	public void AbilityTouchesItCannotTakeLeaveItArmedAndFree()
	{
		using (Play p = Board(100, "......", "......", "..1#..", "......", "......", "1....1"))
		{
			p.Click(Bar + "GravityBtn");
			// Each tap here hits a cell the armed item rejects: gravity an empty cell, repair a
			// bottle and an unblocked empty cell, and transform the bottle at (0, 0). Clicking
			// another button moves the arming without a charge.
			p.Tap(1, 1);
			p.Click(Bar + "RepairBtn");
			p.Tap(0, 0);
			p.Tap(2, 2);
			Assert.True(Armed);
			p.Click(Bar + "TransformBtn");
			p.Tap(0, 0);
			Assert.True(Armed);
			// None of the rejected taps changed the board or took coins.
			Assert.Equal("....../....../..1#../....../....../1....1", Now());
			Assert.Equal(100, Coins);
			// Clicking the armed button again disarms it, and the next board tap selects the
			// bottle as in normal play.
			p.Click(Bar + "TransformBtn");
			Assert.False(Armed);
			p.Tap(0, 0);
			Assert.Same(G[0, 0].element, ElementControl.instance.selected);
		}
	}

	[Fact]
	public void AbilityNeedsCoinsOrAFreeMarkAndAFreeUseCostsNothing()
	{
		using (Play p = Board(20, "......", "......", "..1...", "......", "......", "1....1"))
		{
			// Dynamite costs 30, so 20 coins can arm it neither from the bar nor from its shop
			// row.
			p.Click(Bar + "DynamiteBtn");
			Assert.False(Armed);
			p.Click(Row + "n00_Dynamite/BuyBtn");
			Assert.False(Armed);
			// The free mark lets dynamite arm without coins; using it keeps the 20 and clears the
			// mark.
			ShopManager.Instance.SetFree(ItemShopElementType.Dynamite);
			p.Click(Bar + "DynamiteBtn");
			p.Tap(0, 0);
			Assert.False(Armed);
			Assert.Equal(20, Coins);
			Assert.False(ShopManager.Instance.GetItemByType(ItemShopElementType.Dynamite).isOneFree());
			// Repair's shop row arms the item directly, as its cost of 20 fits the balance.
			p.Click(Row + "n02_Repair/BuyBtn");
			Assert.True(Armed);
			// Reloading the scene drops the armed state, so the closing tap has no ability to
			// fire.
			p.Load(Scenes.GameScene);
			Assert.False(Armed);
			p.Tap(0, 0);
		}
	}

	[Fact]
	public void AbilityArmedItemIsNotUsedOnCoinsSpentSinceArming()
	{
		using (Play p = Board(40, "......", "......", "..1...", "......", "......", "1....1"))
		{
			p.Click(Bar + "DynamiteBtn");
			p.Click("UI/Screens/General/ShopBtn");
			// This gold shop purchase spends coins after dynamite was armed.
			p.Click("UI/TabbedWindow/Tabs/Gold Shop/ScrollView/Container/n03_Complete objective 0/BuyBtn");
			p.Click("UI/TabbedWindow/CloseBtn");
			p.Tap(2, 3);
			// The 25 left shows the purchase cost 15 and the tap charged nothing: dynamite disarms
			// without firing, and the 1 at (2, 3) is still there.
			Assert.Equal(25, Coins);
			Assert.False(Armed);
			Assert.Equal("....../....../..1.../....../....../1....1", Now());
		}
	}
}
