using UnityEngine; 

public class AddGameManager : MonoBehaviour {
	
	
	/// <summary>
	/// Runs in Awake, so the managers exist before any Start runs.
	/// </summary>
	void Awake() {
		// if loading into level directly, GM object won't exist, so create here
		if (GameObject.FindGameObjectWithTag("GameManager") == null) {
			GameObject manager = new GameObject("GameManager");
			manager.tag = "GameManager";
			manager.AddComponent<GameManager>();
			manager.AddComponent<QuestManager>();
		}
	}
	
}
