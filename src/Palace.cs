/*
 * Runs two timed generators: one grants XP to the player at intervals, and one adds flour to a
 * saved stock once the current level is above 15. Call SetPalaceStats before PalaceGo, because the
 * coroutines read the amounts and intervals it turns from upgrade levels into values. PalaceGo
 * starts both coroutines, and each loops forever and fills its slider. The XP one hands payouts to
 * Player.PalaceUpdateXP. The flour one goes through addJam, which saves the stock, updates the
 * label and shows a floating gain.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Palace : MonoBehaviour
{
	//PALACE
	[HideInInspector]
	public int multiplier;
	public UIGainText uiGainText;
	public XPGainText xpGainText;
	public Player player;
	public Upgrades upgrades;

	public int jarsAmount;
	public Text jamsText;
	
	//SLIDERS
	public Slider xpSlider;
	public Slider jamSlider;
	
	[HideInInspector]
	public long pointsAmount;
	[HideInInspector]
	public float pointsAmountTimePassed;
	
	[HideInInspector]
	public int jamAmount;
	[HideInInspector]
	public int jamAmountTimePassed;

	[HideInInspector]
	public int generateAmount;
	[HideInInspector]
	public float generateTime;

	public int generateXPIdle;
	public int generateJamIdle;

	public int generateJamAmount;
	public int generateJamTime;

	

	void Start ()
	{
		multiplier = 1;
	}

	void Update ()
	{
	}

	public void SetPalaceStats ()
	{
		// Each upgrade field is a level index into its matching list, so every list must be long
		// enough for the saved level.
		generateAmount = upgrades.generateAmountList [upgrades.generateAmount];
		generateTime = upgrades.generateTimeList [upgrades.generateTime];
		
		generateJamAmount = upgrades.generateJamAmountList [upgrades.generateJamAmount];
		generateJamTime = upgrades.generateJamTimeList [upgrades.generateJamTime];
		
		jarsAmount = SaveData.playerJams;
		jamsText.text = "Flour: " + Notifyme.toLetters (jarsAmount);
	}

	public void PalaceGo ()
	{
		StartCoroutine (GenerateXP ());

		StartCoroutine (GenerateJam ());
	}

	IEnumerator GenerateXP ()
	{	
		while (true) {
		
			// Time is counted in fixed 0.1 s steps that match the wait below, so generateTime is
			// in seconds; generateTime 2 fills the slider over about 20 ticks.
			pointsAmountTimePassed += 0.1f;
			xpSlider.value = (pointsAmountTimePassed / generateTime);
			
			if (generateAmount > 0 && pointsAmountTimePassed >= generateTime) {
				pointsAmountTimePassed = 0f;
			
				// Each payout is the same size: with generateAmount 5 and multiplier 1 the player
				// gets 5 XP every cycle.
				pointsAmount = generateAmount * multiplier;

				GameObject xpGainTemp = Instantiate (xpGainText.gameObject, new Vector3 (transform.position.x, transform.position.y), Quaternion.identity) as GameObject;
				xpGainTemp.GetComponent<XPGainText> ().XPSetParent ("Palace");
				xpGainTemp.GetComponent<TextMesh> ().text = "+" + Notifyme.toLetters (pointsAmount);						
				
				player.PalaceUpdateXP (pointsAmount);
				

			}
			yield return new WaitForSeconds (0.1f);
		}
	}

	IEnumerator GenerateJam ()
	{
		while (true) {

			//only generate flour if high enough level
			if (SaveData.currentLevel > 15) {

				// The slider is set before the counter grows, so with generateJamTime 5 it shows
				// 0/5 up to 4/5 and the payout comes on the fifth one-second tick.
				jamSlider.value = ((float)jamAmountTimePassed / (float)generateJamTime);
				jamAmountTimePassed += 1;
				
				
				if (generateJamAmount > 0 && jamAmountTimePassed >= generateJamTime) {
					jamAmountTimePassed = 0;
				
					addJam (generateJamAmount);
				}
			}
			yield return new WaitForSeconds (1f);
		}
	}

	public void setXPSlider ()
	{
	}

	public void addJam (int amount)
	{
		jarsAmount += amount;
		SaveData.playerJams = jarsAmount;
		SaveData.SaveJams ();
	
		jamsText.text = "Flour: " + Notifyme.toLetters (jarsAmount);
		
		// Only positive amounts spawn the green floating text; the total, the save and the label
		// update happen for any amount.
		if (amount > 0) {
			GameObject uiGainTextTemp = Instantiate (uiGainText.gameObject, new Vector3 (jamsText.transform.position.x, jamsText.transform.position.y, 1f), Quaternion.identity) as GameObject;
			uiGainTextTemp.GetComponent<Text> ().text = "+" + Notifyme.toLetters (amount);
			uiGainTextTemp.GetComponent<Text> ().color = Color.green;
			uiGainTextTemp.GetComponent<UIGainText> ().fadeSpeed = 0.02f;
			uiGainTextTemp.GetComponent<UIGainText> ().pushSpeed = 0f;
			uiGainTextTemp.GetComponent<UIGainText> ().XPSetParent ("JamsPanel");
			uiGainTextTemp.GetComponent<Text> ().fontSize = Screen.height / 30;
		}
	}
}
