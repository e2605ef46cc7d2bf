using UnityEngine;

public class SacrificeChamber_RockPuzzle : MonoBehaviour {
	
	private bool move;

	// Use this for initialization
	void Start () {
		move = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (move)
		{
			// Rises at 2 units per second until reaching the fixed height, then turns itself off.
			transform.Translate(Vector3.up * 2 * Time.deltaTime);
			
			if (transform.position.y >= 27.80272f)
			{
				move = false;
				// Disabling the component stops Update, so the rock cannot move again unless
				// re-enabled.
				enabled = false;
			}
		}
	}
	
	public void MoveUp()
	{
		// The shake is started before movement begins, for 4 seconds.
		Camera.mainCamera.GetComponent<CameraCode>().Shake(4.0f);
		move = true;
	}
	
}
