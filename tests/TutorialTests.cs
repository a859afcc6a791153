/*
 * Plays a fresh profile's first game by tapping wherever the tutorial hand points, then checks
 * which tutorials are done and which one the next game starts.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// The cell under the tutorial hand, as a Pair whose x and y are tapped.
	/// </summary>
	static Pair Hand() { return new Pair(GameObject.Find("Tutorial/Hand")); }

	[Fact]
	public void FreshProfileFollowsTheFirstTutorialsHandToItsEndAndTheNextGameStartsTheNext()
	{
		using (Play p = new Play(Scenes.GameScene))
		{
			Assert.IsType<BasicTutorial>(TutorialControl.currentTutorial);
			// Two turns, each from the hand's cell to where it moves next, then a wait for the
			// board to settle.
			for (int i = 0; i < 2; i++)
			{
				Pair from = Hand();
				p.Tap(from.x, from.y);
				Pair to = Hand();
				p.Tap(to.x, to.y);
				p.Wait(3f);
			}
			Assert.False(TutorialControl.isTutorial);
			Assert.True(TutorialControl.IsTutorialDone(typeof(BasicTutorial)));
			// Coins are saved so the dynamite button can be used.
			ProfileManager.Instance.SaveCoins(100, true);
			p.Click("UI/AbilityBar/DynamiteBtn");
			p.Tap(0, 0);
			Assert.True(TutorialControl.IsTutorialDone(typeof(DynamiteAbilityTutorial)));
			// Waiting 300 seconds ends the game so the result screen's replay button can be
			// clicked.
			p.Wait(300f);
			p.Click("UI/Screens/ResultGame/ReplayBtn");
			Assert.IsType<CreepTutorial>(TutorialControl.currentTutorial);
		}
	}
}
