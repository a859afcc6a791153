using System.Collections;
using UnityEngine;

// Shows the loading screen (laid out by its LoadingOrientationControl) for a frame, then loads the scene.
public class LoadingManager : SingletonMonoBehaviour<LoadingManager>
{
	public string mainMenuSceneName;
	public string gameSceneName;
	public GameObject loadingScreen;

	public void LoadScene(string sceneName)
	{
		loadingScreen.active = true;
		StartCoroutine(Load(sceneName));
	}

	private IEnumerator Load(string sceneName)
	{
		yield return null;
		Application.LoadLevel(sceneName);
	}

	// Button of the lobby: starts a game.
	public void LoadGameScene()
	{
		LoadScene(gameSceneName);
	}
}
