/*
 * Runs the example program through Play.Start and checks its printed output. It covers a scripted
 * session read from sample.txt beside the test binaries, and unknown commands and paths, which
 * must be reported without stopping the run.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
	static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "sample.txt");

	[Fact]
	public void SamplePlaysTheFirstTutorialWhereItsHandPointsAndShowsTheBoard()
	{
		using (Play play = new Play())
		{
			string output = play.Start(File.ReadAllLines(Sample));
			// Splitting on "board (" gives the text before the first board plus one part per
			// board, so 4 parts means three boards.
			string[] boards = output.Split("board (");
			Assert.Equal(4, boards.Length);
			Assert.Contains("tutorial BasicTutorial: hand at 2,4", boards[1]);
			Assert.Contains("tutorial BasicTutorial: hand at 0,1", boards[2]);
			Assert.DoesNotContain("tutorial", boards[3]);
			Assert.Contains("hint: hand at", boards[3]);
			Assert.Contains("Quest1/Counter: 1/10", output);
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void UnknownCommandsAndPathsAreReportedAndTheRunGoesOn()
	{
		using (Play play = new Play())
		{
			// Each bad command is followed by "show", whose output proves the run carried on.
			string output = play.Start("jump", "click No/Such/Thing", "tap 9 9", "show");
			Assert.Contains("unknown command jump", output);
			Assert.Contains("no object at No/Such/Thing", output);
			Assert.Contains("no board cell at 9 9", output);
			Assert.Contains("UI/Screens/General/Level: Level 1", output);
		}
	}
}
