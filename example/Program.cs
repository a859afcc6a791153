// The start: plays Unity's part. Builds the scenes in code, loads the main menu, then reads commands from standard input.
using System;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0) UnityHost.DataPath = args[0];
		UnityHost.SceneLoader = Scenes.Build;
		UnityEngine.Random.seed = 7;
		Application.LoadLevel(Scenes.MainMenu);
		UnityHost.Frame();
		UnityHost.Run(1f);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			Run(words);
		}
		UnityHost.Quit();
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "click":
				string path = string.Join(" ", words, 1, words.Length - 1);
				GameObject go = path.Length > 0 ? GameObject.Find(path) : null;
				if (go == null) { Console.WriteLine("no object at " + path); return; }
				Scenes.Click(go);
				UnityHost.Run(0.5f);
				return;
			case "tap":
				int x, y;
				if (words.Length < 3 || !int.TryParse(words[1], out x) || !int.TryParse(words[2], out y) || !Scenes.Tap(x, y))
				{
					Console.WriteLine("no board cell at " + string.Join(" ", words, 1, words.Length - 1));
					return;
				}
				UnityHost.Run(1f);
				return;
			case "orient":
				ScreenOrientation o;
				if (words.Length < 2 || !Enum.TryParse(words[1], out o)) { Console.WriteLine("unknown orientation"); return; }
				bool wide = o == ScreenOrientation.LandscapeLeft || o == ScreenOrientation.LandscapeRight || o == ScreenOrientation.Landscape;
				UnityHost.SetScreen(wide ? 960 : 640, wide ? 640 : 960, o);
				UnityHost.Run(0.5f);
				return;
			case "wait":
				float s;
				if (words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s)) { Console.WriteLine("wait needs seconds"); return; }
				UnityHost.Run(s);
				return;
			case "show":
				Console.Write(Show());
				return;
			default:
				Console.WriteLine("unknown command " + words[0]);
				return;
		}
	}

	static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in UnityHost.Roots)
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
				if (label.gameObject.activeInHierarchy && label.enabled && !string.IsNullOrEmpty(label.text))
					sb.AppendLine(Path(label.transform) + ": " + label.text);
		sb.Append(Scenes.Board());
		return sb.ToString();
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
