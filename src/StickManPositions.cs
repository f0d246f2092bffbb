/*
 * Makes a figure hop on a timer by pushing its second child's Rigidbody2D upward.
 */
using UnityEngine;

public class StickManPositions : MonoBehaviour {
	Vector3 initialPosition;
	// Use this for initialization
	void Awake () {
		// The first hop comes after three seconds. The repeat interval is picked once, between 2.5
		// and 3 seconds.
		InvokeRepeating ("Hop", 3f,Random.Range(2.5f,3f));
	}
	
	void OnEnable () {
		
	}

	void Hop(){
		// Integer Random.Range excludes the upper bound, so the impulse is 10 to 19.
		transform.GetChild (1).GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0, Random.Range (10, 20)), ForceMode2D.Impulse);
	}
	void Update () {

	
	}
}
