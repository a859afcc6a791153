using System;
using System.IO;
using Xunit;

public class StartTests
{
	static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "sample.txt");

	[Fact]
	public void SampleOpensTheGameMakesAMoveAndShowsTheBoard()
	{
		using (Play play = new Play())
		{
			string output = play.Start(File.ReadAllLines(Sample));
			string[] boards = output.Split("board (");
			Assert.Equal(3, boards.Length);
			Assert.NotEqual(boards[1].Substring(0, boards[1].IndexOf("\n>") < 0 ? boards[1].Length : boards[1].IndexOf("\n>")), boards[2]);
			Assert.Contains("Quest1/Counter: 1/10", output);
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void UnknownCommandsAndPathsAreReportedAndTheRunGoesOn()
	{
		using (Play play = new Play())
		{
			string output = play.Start("jump", "click No/Such/Thing", "tap 9 9", "show");
			Assert.Contains("unknown command jump", output);
			Assert.Contains("no object at No/Such/Thing", output);
			Assert.Contains("no board cell at 9 9", output);
			Assert.Contains("UI/Screens/General/Level: Level 1", output);
		}
	}
}
