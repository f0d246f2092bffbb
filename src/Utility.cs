using UnityEngine;

/// <summary>
/// Touch helpers shared by the limbs and the tools. Only the first touch counts.
/// </summary>
public static class Utility {

	public static bool isTouched(){
		return Input.touchCount > 0;
	}

	/// <summary>
	/// With no touch this is Canceled, which is neither Began nor Ended.
	/// </summary>
	public static TouchPhase getTouched_Phase2D(){
		if(!isTouched()){
			return TouchPhase.Canceled;
		}
		return Input.GetTouch(0).phase;
	}

	public static Vector2 getPositionVector2(){
		return Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
	}

	/// <summary>
	/// True on the frame a touch begins on this collider.
	/// </summary>
	public static bool isClicked_2D(Collider2D collider){
		return getTouched_Phase2D() == TouchPhase.Began && Physics2D.OverlapPoint(getPositionVector2()) == collider;
	}
}
