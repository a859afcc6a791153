// Stands in for the Facebook sign-in service (login/logout, player and friends, posts, scores); its answers come from the JSON file named by FB_SETTINGS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class FacebookService
{
	public const string SettingsVariable = "FB_SETTINGS";

	public static bool IsLoggedIn { get; private set; }
	public static FacebookUser Player { get; private set; }
	public static List<FacebookUser> Friends { get; private set; }
	public static readonly List<string> Posts = new List<string>();

	// answers come on a later frame; with no settings file (or no player in it) the login fails
	public static void Login(Action<bool> done)
	{
		NativeAnswer.Later(() =>
		{
			IsLoggedIn = Read();
			done(IsLoggedIn);
		});
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		Player = null;
		Friends = null;
	}

	public static void PostMessage(string message, Action<bool> done)
	{
		NativeAnswer.Later(() =>
		{
			if (IsLoggedIn)
				Posts.Add(message);
			done(IsLoggedIn);
		});
	}

	public static void PostScore(int score, Action<bool> done)
	{
		NativeAnswer.Later(() =>
		{
			if (IsLoggedIn)
				Player.Score = score;
			done(IsLoggedIn);
		});
	}

	private static bool Read()
	{
		string path = Environment.GetEnvironmentVariable(SettingsVariable);
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
			return false;
		string folder = Path.GetDirectoryName(Path.GetFullPath(path));
		using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
		{
			JsonElement root = document.RootElement;
			JsonElement player, friends;
			if (!root.TryGetProperty("player", out player))
				return false;
			Player = ReadUser(player, folder);
			Friends = new List<FacebookUser>();
			if (root.TryGetProperty("friends", out friends))
			{
				foreach (JsonElement friend in friends.EnumerateArray())
					Friends.Add(ReadUser(friend, folder));
			}
		}
		return true;
	}

	// "picture" is an image file path, relative to the settings file; without it the user has no picture
	private static FacebookUser ReadUser(JsonElement element, string folder)
	{
		FacebookUser user = new FacebookUser();
		user.Name = element.GetProperty("name").GetString();
		user.Id = element.GetProperty("id").GetString();
		JsonElement value;
		if (element.TryGetProperty("score", out value))
			user.Score = value.GetInt32();
		if (element.TryGetProperty("picture", out value))
			user.Picture = File.ReadAllBytes(Path.Combine(folder, value.GetString()));
		return user;
	}
}
