using UnityEngine;

public class QuestParameters : MonoBehaviour {
		/// <summary>
		/// Stays -1 unless it is set in the Inspector or by other code.
		/// </summary>
		public int questNumber = -1;
	
	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
