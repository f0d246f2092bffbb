/*
 * Dresses a stick figure in the hat, gloves and shoes chosen on the ButtonController. Awake finds
 * the object named Button Controller and takes its sprite arrays. Each time the figure is enabled,
 * OnEnable copies the selected indices into the Move fields and DressUp applies them, so later
 * DressUp calls use whatever the Move fields then hold.
 */
using UnityEngine;

public class StickMan : MonoBehaviour {
	public SpriteRenderer hat;
	public SpriteRenderer[] gloves;
	public SpriteRenderer[] shoes;
	private Sprite[] hatSprites=new Sprite[6];
	private Sprite[] glovesSprites=new Sprite[6];
	private Sprite[] shoesSprites=new Sprite[6];
	private static ButtonController buttonController;
	// Use this for initialization


	void Awake(){
		buttonController = GameObject.Find ("Button Controller").GetComponent<ButtonController> ();
		// These assignments replace the six-element arrays with references to the controller's
		// arrays.
		hatSprites = buttonController.hats;
		glovesSprites = buttonController.gloves;
		shoesSprites = buttonController.shoes;
	}
	void OnEnable () {
		ButtonController.selectedHatMove = ButtonController.selectedHat;
		ButtonController.selectedGlovesMove = ButtonController.selectedGloves;
		ButtonController.selectedShoesMove = ButtonController.selectedShoes;

		DressUp ();
	}

	public void DressUp(){
		hat.sprite = hatSprites [ButtonController.selectedHatMove];
		Change (gloves, glovesSprites [ButtonController.selectedGlovesMove]);
		Change (shoes, shoesSprites [ButtonController.selectedShoesMove]);


	}
	void Change(SpriteRenderer[] renderer, Sprite spr ){
		// Only the first two renderers are set, so each array needs at least two entries.
		for(int i=0;i<2;i++){
			renderer[i].sprite=spr;

		}


	}
	// Update is called once per frame
	void Update () {

	}
}
