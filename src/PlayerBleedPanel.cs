/*
 * Flashes a translucent overlay when the player is hit and fades it out frame by frame.
 * makeMeBleed sets the overlay alpha to 0.2 and shows the wound object. Update lowers the alpha by
 * fadeSpeed each frame and hides the wound once the alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBleedPanel : MonoBehaviour {

	Color myColor; 
	public float fadeSpeed; 
	
	public GameObject playerHitWound;
	
	// Use this for initialization
	void Start () {
		fadeSpeed = 0.02f;
	}
	
	// Update is called once per frame
	void Update () {
		myColor = GetComponent<Image> ().color;
		// At fadeSpeed 0.02, an alpha of 0.2 clears in about ten frames, so the fade's length
		// depends on frame rate.
		if (myColor.a > 0) {
			myColor.a -= fadeSpeed;
			if (myColor.a <= 0) {
				playerHitWound.SetActive(false);
				myColor.a =0;
			}

			GetComponent<Image> ().color = myColor;	
		}
	}
	
	
	public void makeMeBleed(){
		playerHitWound.SetActive(true);
		gameObject.SetActive(true);
		myColor = GetComponent<Image> ().color;
	
		myColor.a = 0.2f;
		GetComponent<Image> ().color = myColor;	
	}
}
