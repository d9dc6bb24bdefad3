/*
 * Drives the scene's level flow and side panels. It switches between the main level and the
 * dungeon and advances SaveData.currentLevel. It also restores saved wall and boss state, grants
 * offline XP and flour from a stored timestamp, swaps rings between the player and a chest, and
 * locks or tints upgrade buttons. SetLevelContainer is the setup pass that reads SaveData and
 * Upgrades, while ManageLevels and ReturnToMainLevel move the player between the two level roots
 * and both end with a fade. chestRing is created in Start, so Start must run before any ring
 * method.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


public class LevelContainer : MonoBehaviour {
	/// <summary>
	/// Ring currently offered by the chest; after a swap it holds the ring the player gave up, so
	/// swapping again puts that ring back.
	/// </summary>
	Ring chestRing;
	/// <summary>
	/// Set to 1 while this level's chest is spent. ManageLevels copies it from SaveData.chestOpened
	/// and clears it when a new dungeon level begins; GenerateRing does nothing while it is 1.
	/// </summary>
	int chestUsed;
	public Wall wall10;
	public UnityEngine.UI.Button questsButton;
	public RectTransform fadeIn;
	public RectTransform welcomeBackPanel;
	public Text earnText;
	public GameObject wall8;
	public GameObject wall30;
	public GameObject golomb;
	public GameObject golomb2;
	public GameObject item1;
	public GameObject item2;
	public GameObject item3;
	public GameObject ring3;
	public GameObject item1Desc;
	public GameObject item2Desc;
	public UnityEngine.UI.Button moveXPButton;
	public UnityEngine.UI.Button attackXPButton;
	public UnityEngine.UI.Button attackXPButtonLocked;
	public UnityEngine.UI.Button criticalButton;
	public UnityEngine.UI.Button criticalButtonLocked;
	public UnityEngine.UI.Button healthButton;
	public UnityEngine.UI.Button healthButtonLocked;
	public UnityEngine.UI.Button generateXpButton;
	public UnityEngine.UI.Button bakeButton;
	public UnityEngine.UI.Button bakeButtonLocked;
	public UnityEngine.UI.Button generateFlourButton;
	public UnityEngine.UI.Button generateFlourButtonLocked;
	public UnityEngine.UI.Button idleButton;
	public UnityEngine.UI.Button idleButtonLocked;
	public UnityEngine.UI.Button activateCastleUpgradesButton;
	public UnityEngine.UI.Button activateHeroUpgradesButton;
	public UnityEngine.UI.Button diedButton;
	public Upgrades upgrades;
	public GameObject mainLevel;
	public GameObject dungeonLevel;
	List<UnityEngine.UI.Button> heroUpgrades;
	public GameObject upgradeHero, upgradeCastle;
	public GameObject questsPanel;
	public GameObject enemyDescription;
	public Text floorlevelText;
	public Text jamsCountText;
	public Player player;
	/// <summary>
	/// Set once the chest ring's stats are rolled, so reopening the chest on the same level shows
	/// the same ring; ManageLevels clears it.
	/// </summary>
	public bool ringGenerated;
	public GameObject[] floors;
	/// <summary>
	/// Lets SetLevelContainer pay the offline reward only on its first qualifying call for this
	/// component; SaveData.isNewGame separately controls only the welcome panel.
	/// </summary>
	bool isNewGame = true;


	// Use this for initialization
	void Start () {

		if (!SaveData.muteSound) {
			SoundManager.instance.PlayAudio ();
		}

		var randomFloors = GameObject.FindGameObjectsWithTag ("RandomFloor");
		foreach (var g in randomFloors) {
			// Random.Range with int arguments excludes the upper bound, so with Length as the bound
			// every entry of floors can be picked.
			g.GetComponent<SpriteRenderer>().sprite=floors [UnityEngine.Random.Range(0, floors.Length)].GetComponent<SpriteRenderer>().sprite;
		}



		// Main level start position; ReturnToMainLevel places the player at (3, -313) instead.
		player.transform.position = new Vector3 (6, -313, player.transform.position.z);
		activateCastleUpgradesButton.interactable = false;
		 // Must exist before GenerateRing, RefreshRings or a swap reads damageAdd from it.
		 chestRing = new Ring ();
		 fadeIn.GetComponent<Fade>().FadeToBlack ();
		fadeIn.gameObject.SetActive (true);

	}


	public void OnApplicationQuit(){
		
		// Stores the quit time as DateTime.ToBinary text; SetLevelContainer parses it back with
		// FromBinary to measure the time away.
		PlayerPrefs.SetString ("sysString", DateTime.Now.ToBinary ().ToString ());
	}


	public void CloseWelcomeBackInfo(){
		welcomeBackPanel.gameObject.SetActive (false);
	}

	/// <summary>
	/// Brings the scene in line with SaveData: locks and tints upgrade buttons, restores walls and
	/// bosses, shows ring damage, and pays the offline reward once.
	/// </summary>
	public void SetLevelContainer(){
		activateCastleUpgradesButton.gameObject.SetActive (false);
		checkButtons ();
		CheckPossibleUpgrades ();
		floorlevelText.text = "LVL: " + SaveData.currentLevel;
		CheckSavedData ();
		item3.SetActive (false);
		item1.GetComponentInChildren<Text> ().text = "DMG + " + player.ring1.damageAdd.ToString ();
		item2.GetComponentInChildren<Text> ().text = "DMG + " + player.ring2.damageAdd.ToString ();
		item1Desc.SetActive (false);
		item2Desc.SetActive (false);
		welcomeBackPanel.gameObject.SetActive (false);
		// wall10 is reset to 10 hp only on level 0.
		if (SaveData.currentLevel == 0) {
			wall10.hp = 10;
		}

		if (SaveData.currentLevel > 29) {
			wall30.gameObject.SetActive (false);
		}

		// golomb2 starts parked at (8000, -8000). It moves to (0, -314) only once golomb is dead,
		// and is parked again if golomb2 is dead too.
		golomb2.transform.position = new Vector3 (8000, -8000, 0);
		Debug.Log (SaveData.golombDead);
		if (SaveData.golombDead == 1) {
			golomb.SetActive (false);
			golomb.transform.position = new Vector3 (8000, -8000, 0);
			golomb2.transform.position = new Vector3 (0, -314, 0);
		}
		if (SaveData.golomb2Dead == 1) {
			golomb2.transform.position = new Vector3 (8000, -8000, 0);

		}


		// The offline reward needs a saved quit time, a level above 19, and the first call since
		// this component loaded.
		if (PlayerPrefs.GetString("sysString") != string.Empty && SaveData.currentLevel > 19 && isNewGame) {
			isNewGame = false;

			// The welcome panel shows only while SaveData.isNewGame is false; setting the flag
			// keeps it from showing again.
			if (!SaveData.isNewGame) {
				welcomeBackPanel.gameObject.SetActive (true);
				SaveData.isNewGame = true;
			}

			long temp = Convert.ToInt64 (PlayerPrefs.GetString ("sysString"));
			Debug.Log (PlayerPrefs.GetString ("sysString"));
			DateTime oldDate = DateTime.FromBinary (temp);
			TimeSpan differenceInTime = DateTime.Now.Subtract (oldDate);

			// Each Upgrades list entry is picked by its current upgrade index, and the seconds
			// away are multiplied by the amount entry and divided by (100 / idle entry × time
			// entry). Example: 600 s with amount 5, idle 50 and time 10 gives 600 × 5 / (2 × 10) =
			// 150 XP. Flour on the next line uses the jam lists the same way.
			long generateXP = Convert.ToInt64(differenceInTime.TotalSeconds * upgrades.generateAmountList [upgrades.generateAmount] / (100 / (upgrades.generateXPIdleList [upgrades.generateXPIdle]) * (upgrades.generateTimeList [upgrades.generateTime])));
			int generateJam = Convert.ToInt32 (differenceInTime.TotalSeconds * upgrades.generateJamAmountList [upgrades.generateJamAmount] / (100 / upgrades.generateJamIdleList [upgrades.generateJamIdle] * upgrades.generateJamTimeList [upgrades.generateJamTime]));
			player.updateXP (generateXP);
			player.palace.GetComponent<Palace> ().addJam (generateJam);

			earnText.text = "You gained:\n" + Notifyme.toLetters (generateXP) + " XP\n" + Notifyme.toLetters (generateJam) + " flour";		
			Debug.Log (differenceInTime.TotalSeconds);
			// Resetting the stored time keeps the same span from being paid again if a later call
			// qualifies.
			PlayerPrefs.SetString ("sysString", DateTime.Now.ToBinary ().ToString ());

		}


		if (Quests.instance.hideFacebook == 1) {
			GameObject.FindGameObjectWithTag("TopMenu").GetComponent<TopMenu>().faceButton.gameObject.SetActive(false);
		}

	}


	public void CheckSavedData(){
		
		// wall8 is hidden from level 8 onward.
		if (SaveData.currentLevel > 7) {
			wall8.SetActive (false);
		}

		var walls = GameObject.FindGameObjectsWithTag ("DestructibleWall");

		foreach (var wall in walls) {
			// Once the player is past level 0, each wall flagged toBeDestroyed is broken again by
			// dealing its full hpMax.
			if (wall.GetComponent<Wall> ().toBeDestroyed && SaveData.currentLevel > 0) {
				wall.GetComponent<Wall> ().Damagewall (wall.GetComponent<Wall> ().hpMax);	
			}
		}



	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Shows the quests panel by sliding it to x = 0; the upgrade tabs hide it by moving it to x =
	/// -1000 rather than deactivating it.
	/// </summary>
	public void ActivateQuests(){
		questsPanel.GetComponent<Quests> ().RefreshQuests ();
		questsPanel.transform.position = new Vector3 (0, questsPanel.transform.position.y, questsPanel.transform.position.z);
		upgradeCastle.SetActive(false);
		upgradeHero.SetActive(false);
	}

	/// <summary>
	/// The shown tab's button stays interactable and the other tab's button is disabled;
	/// activateCastleUpgrades does the reverse.
	/// </summary>
	public void activateHeroUpgrades(){
		CheckPossibleUpgrades ();
		activateHeroUpgradesButton.interactable = true;
		activateCastleUpgradesButton.interactable = false;
		questsPanel.transform.position = new Vector3 (-1000, questsPanel.transform.position.y, questsPanel.transform.position.z);
		questsButton.gameObject.SetActive (true);
		upgradeCastle.SetActive (false);
		upgradeHero.SetActive (true);
		enemyDescription.SetActive (false);
	}

	public void activateCastleUpgrades(){
		questsButton.gameObject.SetActive (false);
		CheckPossibleUpgrades ();
		activateCastleUpgradesButton.gameObject.SetActive (true);
		activateCastleUpgradesButton.interactable = true;
		activateHeroUpgradesButton.interactable = false;
		questsPanel.transform.position = new Vector3 (-1000, questsPanel.transform.position.y, questsPanel.transform.position.z);
		upgradeCastle.SetActive (true);
		upgradeHero.SetActive (false);
		enemyDescription.SetActive (false);
	}


	/// <summary>
	/// Keeps an upgrade locked while buttonLevel is above SaveData.currentLevel: the button is
	/// disabled and its locked overlay shown. At level 12, a button with level 12 unlocks and one
	/// with level 20 stays locked.
	/// </summary>
	public void unlockUpgrade(UnityEngine.UI.Button upgradeButton, UnityEngine.UI.Button upgradeButtonLocked, int buttonLevel){
		if (buttonLevel > SaveData.currentLevel) {
			upgradeButton.interactable = false;
			upgradeButtonLocked.gameObject.SetActive (true);
		} else {
			upgradeButton.interactable = true;
			upgradeButtonLocked.gameObject.SetActive (false);
		}

	}

	/// <summary>
	/// Unlock levels are health 4, attack 12 and critical 20 on the hero side, and bake 8, flour 16
	/// and idle 20 on the castle side.
	/// </summary>
	public void checkButtons(){
		unlockUpgrade (healthButton, healthButtonLocked, 4);
		unlockUpgrade (attackXPButton, attackXPButtonLocked, 12);
		unlockUpgrade (criticalButton, criticalButtonLocked, 20);

		unlockUpgrade (bakeButton, bakeButtonLocked, 8);
		unlockUpgrade (generateFlourButton, generateFlourButtonLocked, 16);
		unlockUpgrade (idleButton, idleButtonLocked, 20);

	}

	/// <summary>
	/// Tints each upgrade button green when Upgrades.CheckPrice reports it affordable and white
	/// otherwise.
	/// </summary>
	public void CheckPossibleUpgrades(){
		

		TryToChangeUpgradeColor (upgrades.CheckPrice (upgrades.moveCost, upgrades.moveCostList), moveXPButton);

		TryToChangeUpgradeColor (upgrades.CheckPrice (upgrades.attackCost, upgrades.attackCostList), attackXPButton);

		TryToChangeUpgradeColor (upgrades.CheckPrice (upgrades.healthCost, upgrades.healthCostList), healthButton);

		TryToChangeUpgradeColor (upgrades.CheckPrice (upgrades.criticalCost, upgrades.criticalCostList), criticalButton);

		// This check reads the colors set just above, so it must follow the four hero calls. The
		// hero tab button turns green when any hero upgrade is affordable; the castle tab gets no
		// such tint.
		if (moveXPButton.colors.normalColor != Color.white ||
			attackXPButton.colors.normalColor != Color.white || 
			healthButton.colors.normalColor != Color.white || 
			criticalButton.colors.normalColor != Color.white) {
			ColorBlock cb = new ColorBlock ();
			cb = activateHeroUpgradesButton.colors;
			cb.normalColor = new Color (0.7f, 0.9f, 0.7f);
			cb.highlightedColor = new Color (0.8f, 1f, 0.8f);
			cb.pressedColor = new Color (0.7f, 0.9f, 0.7f);
			activateHeroUpgradesButton.colors = cb;
		} else {
			ColorBlock cb = new ColorBlock ();
			cb = activateHeroUpgradesButton.colors;
			cb.normalColor = Color.white;
			cb.highlightedColor = Color.white;
			cb.pressedColor = Color.white;
			activateHeroUpgradesButton.colors = cb;
		}

		TryToChangeUpgradeColor (upgrades.CheckPrice (upgrades.generateCost, upgrades.generateCostList), generateXpButton);

		TryToChangeUpgradeColor (upgrades.CheckPrice (upgrades.generateJamCost, upgrades.generateJamCostList), generateFlourButton);

		TryToChangeUpgradeColor (upgrades.CheckPrice (upgrades.generateIdleCost, upgrades.generateIdleCostList), idleButton);


		// The bake button is green while there are at least 10 jams for a craft, and white below.
		if (SaveData.playerJams > 9) {
			
			TryToChangeUpgradeColor (true, bakeButton);

		} else {
			TryToChangeUpgradeColor (false, bakeButton);
		}
	}


	/// <summary>
	/// ColorBlock is a struct, so the colors are copied, edited and assigned back to the button;
	/// editing the copy alone would not change the button.
	/// </summary>
	void TryToChangeUpgradeColor(bool isPossible, UnityEngine.UI.Button myButton){
		ColorBlock cb = new ColorBlock ();
		cb = myButton.colors;
		if (isPossible) {
			cb.normalColor = new Color (0.7f, 0.9f, 0.7f);
			cb.highlightedColor = new Color (0.8f, 1f, 0.8f);
			cb.pressedColor = new Color (0.7f, 0.9f, 0.7f);
		} else {
			cb.normalColor = Color.white;
			cb.highlightedColor = Color.white;
			cb.pressedColor = Color.white;
		}
		myButton.colors = cb;
	}


	public void LeaveRing(){
		item3.SetActive (false);
		item1Desc.SetActive (false);
		item2Desc.SetActive (false);
	}

	/// <summary>
	/// Opens the chest panel unless this level's chest is spent. Stats are rolled once per level,
	/// so closing with LeaveRing and reopening shows the same ring.
	/// </summary>
	public void GenerateRing(){

		if (chestUsed != 1) {
			item3.SetActive (true);
			item1Desc.SetActive (true);
			item2Desc.SetActive (true);
			if (!ringGenerated) {
				chestRing.GenerateStats ();
				ringGenerated = true;
			}

			RefreshRings ();
		}

	}

	public void RefreshRings(){
		item1.GetComponentInChildren<Text> ().text = "DMG + " + player.ring1.damageAdd.ToString ();
		
		item2.GetComponentInChildren<Text> ().text = "DMG + " + player.ring2.damageAdd.ToString ();

		item3.GetComponentInChildren<Text> ().text = "DMG + " + chestRing.damageAdd.ToString ();


	}

	/// <summary>
	/// Exchanges ring1 with the chest ring, refreshes the labels and damage text, then saves
	/// ring1's new damage.
	/// </summary>
	public void SwapRing1(){
		
		player.ring1 = SwapRingPrimitive (player.ring1, chestRing);
		RefreshRings ();
		upgrades.SetDamageText ();
		SaveData.ring1dmg = player.ring1.damageAdd;
		SaveData.RingSave ();

	}

	public void SwapRing2(){
		player.ring2 = SwapRingPrimitive (player.ring2, chestRing);
		RefreshRings ();
		upgrades.SetDamageText ();
		SaveData.ring2dmg = player.ring2.damageAdd;
		SaveData.RingSave ();
	}
		
	/// <summary>
	/// Toggles the ring descriptions only while the chest ring is hidden; when the chest is open,
	/// GenerateRing has already shown them.
	/// </summary>
	public void ShowRings(){
		if (item3.activeSelf) {
			return;
		}
		item1Desc.SetActive (!item1Desc.activeSelf);
		item2Desc.SetActive (!item2Desc.activeSelf);
	}


	/// <summary>
	/// Puts the player's ring into the chest and returns the chest's old ring for the caller to
	/// equip; two calls in a row restore both rings.
	/// </summary>
	Ring SwapRingPrimitive(Ring playerRing, Ring ringInChest){
		chestRing = playerRing;
		return ringInChest;

	}


	/// <summary>
	/// Enters the dungeon from the main level, or advances to the next dungeon level. Both paths
	/// refill health, lock the dungeon player, build the scene for SaveData.currentLevel, recheck
	/// unlocks, save and fade.
	/// </summary>
	public void ManageLevels(){
		
		// A chest already opened on the saved level stays spent after reentering.
		if (SaveData.chestOpened == 1) {
			chestUsed = 1;
		}

		ringGenerated = false;
		player.health = player.maxHealth;
		GameManager.instance.setPlayerHealthSlider(0);
		player.updateHealthText ();
		dungeonLevel.GetComponent<DungeonLevel> ().lockPlayer = true;
		if (mainLevel.activeSelf) {

			// The first entry from level 0 moves to level 1 and adds 1 to quest condition 1, the
			// same step taken on every later advance.
			if (SaveData.currentLevel == 0) {
				SaveData.currentLevel += 1;
				Quests.instance.conditions [1] = Quests.instance.conditions [1] + 1;
				Quests.instance.saveQuestsParams ();
				Quests.instance.RefreshQuests ();

			}

			floorlevelText.text = "LVL:" + SaveData.currentLevel;
			mainLevel.SetActive (false);
			dungeonLevel.SetActive (true);
			dungeonLevel.GetComponent<DungeonLevel> ().SetupScene (SaveData.currentLevel);
		} else {

			// Advancing resets the chest for the new level and saves before the old dungeon
			// children are removed.
			SaveData.currentLevel += 1;
			Quests.instance.conditions [1] = Quests.instance.conditions [1] + 1;
			Quests.instance.saveQuestsParams ();
			Quests.instance.RefreshQuests ();
			SaveData.chestOpened = 0;
			chestUsed = 0;
			SaveData.SaveMe ();
			floorlevelText.text = "LVL:" + SaveData.currentLevel;
			// Destroy takes effect at the end of the frame, so indexing children from 0 upward
			// still reaches each one.
			for (int i = dungeonLevel.transform.childCount, j = 0; j < i; j++) {
				Destroy (dungeonLevel.transform.GetChild (j).gameObject);
			}
			dungeonLevel.GetComponent<DungeonLevel> ().SetupScene (SaveData.currentLevel);
		}
		checkButtons ();
		SaveData.SaveMe ();
		fadeIn.GetComponent<Fade>().FadeToBlack ();

		fadeIn.gameObject.SetActive (true);


	}

	/// <summary>
	/// Leaves the dungeon: restores walls, removes the dungeon objects, and resets GameManager so
	/// the player has the turn and no enemy list or coroutine is left.
	/// </summary>
	public void ReturnToMainLevel(){

		CheckSavedData ();
		floorlevelText.text = "Lvl: " + SaveData.currentLevel;
		player.transform.position = new Vector3 (3, -313, player.transform.position.z);
		for (int i = dungeonLevel.transform.childCount, j = 0; j < i; j++) {
			Destroy (dungeonLevel.transform.GetChild (j).gameObject);
		}
		mainLevel.SetActive (true);
		dungeonLevel.SetActive (false);
		// Stopping the player's coroutines halts any SmoothMovement still running from the
		// dungeon.
		player.StopAllCoroutines ();
		GameManager.instance.enemies.Clear ();
		GameManager.instance.StopAllCoroutines ();
		GameManager.instance.playersTurn = true;
		GameManager.instance.enemiesMoving = false;
		fadeIn.GetComponent<Fade>().FadeToBlack ();
		fadeIn.gameObject.SetActive (true);

	}

	/// <summary>
	/// Shows the died button, then calls RestartLevel by name one second later to reload scene 1.
	/// </summary>
	public void OnPlayerDie(){
		diedButton.gameObject.SetActive (true);
		Invoke ("RestartLevel", 1f);

	}

	void RestartLevel(){
		Application.LoadLevel (1);
		player.isDead = false;
		player.GetComponent<Animator> ().SetTrigger ("playerNotDead");
	}



}
