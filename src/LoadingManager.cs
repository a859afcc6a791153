using UnityEngine;

public class LoadingManager : SingletonMonoBehaviour<LoadingManager>
{
	public string mainMenuSceneName;
	public string gameSceneName;

	public void LoadScene(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}
}
