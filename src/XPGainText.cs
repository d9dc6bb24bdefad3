/*
 * Drifts a text label upward while fading it out, then destroys the object once it is nearly
 * transparent.
 */
using UnityEngine;
using System.Collections;

public class XPGainText : MonoBehaviour {

	private Color color;
	public GameObject player;
	public float fadeSpeed = 0.02f;
	public float pushSpeed = 0.02f;
	
	public void XPSetParent(string myparent) {
		transform.SetParent(GameObject.FindGameObjectWithTag(myparent).transform);
	}

	void Start () {

		player = GameObject.FindGameObjectWithTag("Player");
		transform.GetComponent<MeshRenderer>().sortingLayerName = "Texts";
		StartCoroutine("Fade");
	}

	void Update () {

	}


	/// <summary>
	/// On each pass, roughly every 0.01 seconds, the text rises by pushSpeed and its alpha falls by
	/// fadeSpeed. Starting from alpha 1 at 0.02 per step, it drops below 0.2 after about 40 steps.
	/// </summary>
	IEnumerator Fade() {

		while(true) {			
			transform.position = new Vector3(transform.position.x, transform.position.y + pushSpeed,transform.position.z);
			color = GetComponent<TextMesh>().color;
			color.a -= fadeSpeed;
			GetComponent<TextMesh>().color = color;

			if (GetComponent<TextMesh>().color.a < 0.2f) {
				DestroyObject(this.gameObject);
			}
			yield return new WaitForSeconds(0.01f);

		}
	}
}
