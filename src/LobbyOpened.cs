using UnityEngine;

public class LobbyOpened : MonoBehaviour {

	// Use this for initialization
	void Start () {
        QuestsManager.LogAction(QuestActionType.LobyOpened);
        Destroy(gameObject);
	}
}
