using UnityEngine;

public class LoadingManager : SingletonMonoBehaviour<LoadingManager>
{
	public string mainMenuSceneName;
	public string gameSceneName;

	public void LoadScene(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}

	// Button of the lobby: starts a game.
	public void LoadGameScene()
	{
		LoadScene(gameSceneName);
	}
}
