// Test helper: runs the game as the example does (scenes from example/Scenes, a fresh profile folder),
// with the example's commands as methods; Start runs the example program itself for runs across restarts.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	public readonly string Profile = Path.Combine(Path.GetTempPath(), "bottles-test-" + Guid.NewGuid().ToString("N"));

	public Play() : this(Scenes.MainMenu) { }

	// done: tutorials this profile has done before, kept under TutorialControl's PlayerPrefs keys
	public Play(string scene, params Type[] done)
	{
		if (done.Length > 0)
		{
			UnityHost.Reset();
			UnityHost.DataPath = Profile;
			foreach (Type tutorial in done) TutorialControl.MarkAsDone(tutorial);
			PlayerPrefs.Save();
		}
		Load(scene);
	}

	// Every tutorial, for the tests of other features: their games start with none.
	public static readonly Type[] Tutorials = typeof(Tutorial).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Tutorial))).ToArray();

	public void Load(string scene)
	{
		UnityHost.Reset();
		UnityHost.SetScreen(640, 960, ScreenOrientation.Portrait);
		UnityHost.DataPath = Profile;
		UnityHost.SceneLoader = Scenes.Build;
		UnityEngine.Random.seed = 7;
		Application.LoadLevel(scene);
		UnityHost.Frame();
		UnityHost.Run(1f);
	}

	public void Click(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "no object at " + path);
		Scenes.Click(go);
		UnityHost.Run(0.5f);
	}

	public void Tap(int x, int y)
	{
		Assert.True(Scenes.Tap(x, y), "no board cell at " + x + " " + y);
		UnityHost.Run(1f);
	}

	public void Wait(float seconds)
	{
		UnityHost.Run(seconds);
	}

	// Takes every bottle, creep, chest and preview off the board.
	public void ClearBoard()
	{
		foreach (Cell c in Grid.instance.grid)
		{
			if (c.element != null) UnityEngine.Object.Destroy(c.element.gameObject);
			if (c.preview != null) UnityEngine.Object.Destroy(c.preview);
			c.element = null;
		}
	}

	// The text of the label at path, or null when no object is there.
	public static string Text(string path)
	{
		GameObject go = GameObject.Find(path);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	// Runs the example program on this profile with the given commands and returns what it prints.
	public string Start(params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" \"" + Profile + "\"");
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(string.Join("\n", commands) + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	public void Dispose()
	{
		UnityHost.Reset();
		if (Directory.Exists(Profile)) Directory.Delete(Profile, true);
	}
}
