using UnityEngine;

public class NoCoins : MonoBehaviour {
	public Animator coins;
	// Use this for initialization
	void Start () {
	
	}


	/// <summary>
	/// Fires on every activation, so the coin animation replays each time.
	/// </summary>
	void OnEnable () {
		coins.SetTrigger ("Rotate");

	}



	void Update () {
	
	}
}
