/*
 * Runs the hero and castle upgrade shop. Each stat keeps an int level that indexes a fixed value
 * table, and each pair of stats shares one cost index into an XP price table. Start loads
 * SaveData, rebuilds the tables and restores the indices, then calls Player.SetPlayerStats and
 * Palace.SetPalaceStats. Choosing an upgrade sets currentUpgrade and redraws the shared
 * description panel. The two action buttons then raise one level of that pair, charge XP through
 * TryToBuy, copy the new table value to Player or Palace, store the level in SaveData and save.
 * Weapon crafting instead spends jam (shown as flour) and rolls a candidate into the temp fields,
 * which TakeWeapon accepts and ScrapWeapon discards.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections.Generic;


public class Upgrades : MonoBehaviour
{
	/// <summary>
	/// Header labels for each stat group. RefreshButtonNames writes the group's cost index after
	/// "L:", so a move cost index of 5 shows as MOVE XP L:5.
	/// </summary>
	public Text moveXPText;
	public Text healthText;
	public Text attackXpText;
	public Text criticalXPText;
	public Text bakeXPText;
	public Text bakeJamText;
	public Text idleXPText;
	/// <summary>
	/// Confirmation pair for wiping progress. clearData shows both buttons and ClearDenial hides
	/// them again.
	/// </summary>
	public Button clearYes;
	public Button clearNo;
	public Text damageText;

	public Palace palace;

	public Player player;

	public GameObject heroUpgradePanel;
	public GameObject castleUpgradePanel;
	public GameObject upgradesDescriptionPanel;
	public GameObject enemiesDescriptionPanel;
	/// <summary>
	/// The description text and the two action buttons are reused by every upgrade. Whichever
	/// Refresh method ran last decides what they show and what a click buys.
	/// </summary>
	public Text upgradeDescription;
	public Text newWeaponDescription;
	public Button primaryUpgrade;
	public Button secondaryUpgrade;
	/// <summary>
	/// Candidate-weapon popup. craftWeaponFinal shows it after a paid roll, and TakeWeapon or
	/// ScrapWeapon hide it.
	/// </summary>
	public RectTransform newWeapon;
	/// <summary>
	/// Key of the upgrade on display: "Move", "Attack", "Critical", "Health", "Bake XP", "Generate
	/// Jam", "Idle" or "Craft Weapon". The click handlers and RefreshUpgrades call Equals on it, so
	/// one of the Refresh methods or upgradeButton2onClick must set it first.
	/// </summary>
	string currentUpgrade;

	//move
	public int moveChance;
	/// <summary>
	/// Each stat int is a level that indexes the list after it, and each Cost int indexes its cost
	/// list. Start rebuilds every list, replacing any values set in the Inspector.
	/// </summary>
	public int[] moveChanceList;
	public int moveAmount;
	public int[] moveAmountList;
	public int moveCost;
	public int[] moveCostList; 

	//attack
	public int attackChance;
	public int[] attackChanceList;
	public int attackAmount;
	public int[] attackAmountList;
	public int attackCost;
	public int[] attackCostList;

	//critical
	public int criticalChance;
	public int[] criticalChanceList;
	public int criticalAmount;
	public int[] criticalAmountList;
	public int criticalCost;
	public int[] criticalCostList;

	//health
	public int healthAmount;
	public int[] healthAmountList;
	public int regenAmount;
	public int[] regenAmountList;
	public int healthCost;
	public int[] healthCostList;

	//bake xp
	public int generateTime;
	public float[] generateTimeList;
	public int generateAmount;
	public int[] generateAmountList;
	public int generateCost;
	public int[] generateCostList;

	//bake jam
	public int generateJamTime;
	public int[] generateJamTimeList;
	public int generateJamAmount;
	public int[] generateJamAmountList;
	public int generateJamCost;
	public int[] generateJamCostList;

	//idle
	public int generateXPIdle;
	public int[] generateXPIdleList;
	public int generateJamIdle;
	public int[] generateJamIdleList;
	public int generateIdleCost;
	public int[] generateIdleCostList;

	//craft
	public int craftWeaponNormal;
	public int[] craftWeaponNormalList;
	public int craftWeaponMagic;
	public int[] craftWeaponMagicList;
	public int craftWeaponCost;
	public int[] craftWeaponCostList;
	/// <summary>
	/// Damage range of the rolled candidate. It reaches weaponDamageValueLow/High only through
	/// TakeWeapon.
	/// </summary>
	public int tempWeaponDamageValueLow;
	public int tempWeaponDamageValueHigh;

	/// <summary>
	/// weaponSpeed, weaponDamage and magicWeapon are indices into the matching string lists, and
	/// SaveData stores them as indices.
	/// </summary>
	public int weaponSpeed;
	public string[] weaponSpeedList;
	public int weaponDamage;
	public string[] weaponDamageList;
	public int magicWeapon;
	public string[] magicWeaponList;
	/// <summary>
	/// Rolled candidate stats, held while the popup is open. The next craft overwrites them.
	/// </summary>
	public int tempWeaponSpeed;
	public int tempWeaponDamage;
	public int tempMagicWeapon;
	public int weaponDamageValueLow;
	public int weaponDamageValueHigh;

	/// <summary>
	/// Named entries collected into allHeroUpgrades and allCastleUpgrades; this class assigns only
	/// their upgradeName.
	/// </summary>
	public MyUpgradesElement moveUpgrades = new MyUpgradesElement();
	public MyUpgradesElement attackUpgrades = new MyUpgradesElement();
	public MyUpgradesElement criticalUpgrades = new MyUpgradesElement();
	public MyUpgradesElement healthUpgrades = new MyUpgradesElement();

	public MyUpgradesElement generateUpgrades = new MyUpgradesElement();
	public MyUpgradesElement generateJamUpgrades = new MyUpgradesElement ();
	public MyUpgradesElement generateIdleUpgrades = new MyUpgradesElement ();
	public MyUpgradesElement craftWeapon = new MyUpgradesElement ();

	public List<MyUpgradesElement> allHeroUpgrades = new List<MyUpgradesElement> ();
	public List<MyUpgradesElement> allCastleUpgrades = new List<MyUpgradesElement> ();	


	/// <summary>
	/// Accepts the candidate. It copies each temp stat into the live field and into SaveData,
	/// stores SaveData.currentLevel as the weapon level and saves. It then resets the attack rate
	/// and redraws the craft panel and the damage label.
	/// </summary>
	public void TakeWeapon(){
		weaponSpeed = tempWeaponSpeed;
		SaveData.weaponSpeed = weaponSpeed;

		weaponDamage = tempWeaponDamage;
		SaveData.weaponDamage = weaponDamage;

		magicWeapon = tempMagicWeapon;
		SaveData.magicWeapon = magicWeapon;

		weaponDamageValueLow = tempWeaponDamageValueLow;
		SaveData.weaponDamageValueLow = weaponDamageValueLow;

		weaponDamageValueHigh = tempWeaponDamageValueHigh;
		SaveData.weaponDamageValueHigh = weaponDamageValueHigh;

		SaveData.weaponLevel = SaveData.currentLevel;
		SaveData.SaveMe ();

		// Attack rate is 0.8 for speed index 0 ("slow") and 0.6 for every other index. The later
		// check for indices above 3 also gives 0.6.
		player.attackRate = 0.6f;
		if (weaponSpeed == 0) {player.attackRate = 0.8f;}
		if (weaponSpeed > 3) {player.attackRate = 0.6f;}

		// When crafting is the current upgrade, this redraws its panel from the newly accepted
		// stats.
		RefreshUpgrades();
		newWeapon.gameObject.SetActive(false);
		SetDamageText();

	}

	/// <summary>
	/// Discards the candidate by hiding the popup only. The jam spent on the roll is not returned,
	/// and the temp fields keep their values until the next craft.
	/// </summary>
	public void ScrapWeapon(){
		newWeapon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Both ends add the same bonus from the two rings and the quest total. For a 10-20 weapon,
	/// rings of 2 and 3 and a quest bonus of 5, the label is built from 20 and 30 through
	/// toLetters.
	/// </summary>
	public void SetDamageText(){
		damageText.text = "D: " + (weaponDamageValueLow + player.ring1.damageAdd + player.ring2.damageAdd + Quests.instance.damageToAdd).toLetters() + "-" + (weaponDamageValueHigh + player.ring1.damageAdd + player.ring2.damageAdd + Quests.instance.damageToAdd).toLetters();
	
	}

	/// <summary>
	/// Order matters here. Saved data loads before any level is read, and the tables and levels
	/// exist before the lists are built, panels hidden and stats pushed to Player and Palace.
	/// Labels are refreshed last.
	/// </summary>
	void Start ()
	{
		SaveData.LoadMe ();
		SaveData.LoadLong ();
		SaveData.RingLoad();

		// Both buttons route through currentUpgrade, so one pair of buttons serves every upgrade.
		primaryUpgrade.onClick.AddListener (() => {
			primaryUpgradeOnClick ();
		});
		secondaryUpgrade.onClick.AddListener (() => {
			secondaryUpgradeOnClick ();
		});

		//move
		moveChance = SaveData.moveChance;
		moveChanceList = new int[] {10, 15, 20, 30, 40, 60, 80, 100};
		moveAmount = SaveData.moveAmount;
		moveAmountList = new int[] {10, 20, 50, 100, 200, 350, 500};
		// A purchase on either button of a pair raises the pair's cost index by one, so on load it
		// is rebuilt as the sum of both levels. For example, moveChance 3 and moveAmount 2 give
		// index 5, a price of 20000 XP.
		moveCost = moveChance + moveAmount;
		// With both move levels at their tops, 7 and 6, the cost index is 13, inside these sixteen
		// prices.
		moveCostList = new int[] {300, 800, 4000, 8000, 20000, 40000, 80000, 200000, 300000, 500000, 750000, 1000000, 2000000, 4000000, 5000000, 10000000};

		//attack
		attackChance = SaveData.attackChance;
		attackChanceList = new int[] {1, 2, 5, 10, 15, 20, 30, 50};
		attackAmount = SaveData.attackAmount;
		attackAmountList = new int[] {2000, 5000, 8000, 10000, 20000, 50000, 100000 };
		attackCost = attackChance + attackAmount;
		attackCostList = new int[] {10000, 20000, 40000, 80000, 200000, 400000, 800000, 2000000, 3000000, 5000000, 7500000, 10000000, 20000000, 40000000, 50000000, 100000000};

		//critical
		criticalChance = SaveData.criticalChance;
		criticalChanceList = new int[] {3, 5, 7, 10, 13, 18, 25, 40 };
		criticalAmount = SaveData.criticalAmount;
		criticalAmountList = new int[] {150, 200, 300, 400, 500, 650, 800, 1000 };
		criticalCost = criticalChance + criticalAmount;
		criticalCostList = new int[] {20000, 40000, 80000, 160000, 400000, 800000, 1200000, 2000000, 3000000, 5000000, 7500000, 10000000, 20000000, 40000000, 50000000, 100000000}; 

		//health
		healthAmount = SaveData.healthAmount;
		// Every health tier already includes the quest health bonus when the list is built.
		// refreshHealth rebuilds the list with the bonus current at that moment.
		healthAmountList = new int[] {100 + Quests.instance.healthToAdd, 150  + Quests.instance.healthToAdd, 300  + Quests.instance.healthToAdd, 800  + Quests.instance.healthToAdd, 1500  + Quests.instance.healthToAdd, 4000  + Quests.instance.healthToAdd, 10000  + Quests.instance.healthToAdd, 40000 + Quests.instance.healthToAdd};
		regenAmount = SaveData.regenAmount;
		regenAmountList = new int[] {2, 3, 5, 7, 10, 12, 15, 20};
		healthCost = healthAmount + regenAmount;
		healthCostList = new int[] {400, 1200, 4000, 8000, 20000, 40000, 80000, 200000, 300000, 500000, 750000, 1000000, 2000000, 4000000, 5000000, 10000000};

		//bake xp
		generateTime = SaveData.generateTime;
		// Seconds between XP batches, shorter at higher levels. This is the only float table; its
		// level index stays an int.
		generateTimeList = new float[] {4f, 3.5f, 3f, 2.5f, 2f, 1.7f, 1.3f, 1f};
		generateAmount = SaveData.generateAmount;
		generateAmountList = new int[] {20, 25, 30, 50, 70, 100, 150, 200};
		generateCost = generateTime + generateAmount;
		generateCostList = new int[] {600, 1500, 4000, 8000, 20000, 40000, 80000, 200000, 300000, 500000, 750000, 1000000, 2000000, 4000000, 5000000, 10000000};
	

		//bake flour
		generateJamTime = SaveData.generateJamTime;
		// Jam production interval, falling with level. The palace receives the entry itself, not
		// the index.
		generateJamTimeList = new int[] {200, 160, 120, 100, 80, 60, 40, 30};
		generateJamAmount = SaveData.generateJamAmount;
		generateJamAmountList = new int[] {1, 2, 3, 5, 7, 10, 15, 20};
		generateJamCost = generateJamTime + generateJamAmount;
		generateJamCostList = new int[] {1000, 2000, 4000, 8000, 20000, 40000, 80000, 200000, 300000, 500000, 750000, 1000000, 2000000, 4000000, 5000000, 10000000};


		//idle
		generateXPIdle = SaveData.generateXPIdle;
		generateXPIdleList = new int[] {5, 10, 15, 20, 25, 30, 40, 50};
		generateJamIdle = SaveData.generateJamIdle;
		generateJamIdleList = new int[] {5, 10, 15, 20, 25, 30, 40, 50};
		generateIdleCost = generateXPIdle + generateJamIdle;
		generateIdleCostList = new int[] {1000, 2000, 4000, 8000, 20000, 40000, 80000, 200000, 300000, 500000, 750000, 1000000, 2000000, 4000000, 5000000, 10000000};

		//craft
		craftWeaponNormal = 0;
		craftWeaponNormalList = new int[] {10};
		craftWeaponMagic = 0;
		craftWeaponMagicList = new int[] {100};
		craftWeaponCost = 0;
		craftWeaponCostList = new int[] {10, 100};

		weaponSpeed = SaveData.weaponSpeed;
		// Speed names by index. Index 0 gives the slower attack rate in TakeWeapon, and
		// craftWeaponFinal can roll any of the six.
		weaponSpeedList = new string[]{
	"slow",
	"moderate",
	"moderate",
	"moderate",
	"fast",
	"fast"};

		weaponDamage = SaveData.weaponDamage;
		// Quality names by index. The list length also sets the divisor in the damage roll (13 / 3
		// = 4 by integer division), so adding names changes rolled damage.
		weaponDamageList = new string[]{
	"",
	"greasy",
	"adipose",
	"podgy",
	"slick",
	"fresh",
	"firm",
	"hardy",
	"vigorous",
	"fitly",
	"blooming",
	"sturdy",
	"athletic"};

		magicWeapon = SaveData.magicWeapon;
		// Magic type names. Index 0 marks a normal weapon, and magic crafts roll 1 to 3.
		magicWeaponList = new string[]{
		"nothing",
		"regen",
		"criticals",
		"movement"};

		weaponDamageValueLow = SaveData.weaponDamageValueLow;
		weaponDamageValueHigh = SaveData.weaponDamageValueHigh;

		// The lists are filled before AddAllUpgrades receives them.
		CreateHeroUpgrades ();
		CreateCastleUpgrades ();
		AddAllUpgrades (allHeroUpgrades, heroUpgradePanel);
		AddAllUpgrades (allCastleUpgrades, castleUpgradePanel);
		// The hero panel stays visible, while the castle, description and candidate panels start
		// hidden.
		castleUpgradePanel.SetActive (false);
		upgradesDescriptionPanel.SetActive (false);
		newWeapon.gameObject.SetActive(false);

		// Runs only after every level and table above is set.
		player.SetPlayerStats ();
		palace.GetComponent<Palace>().SetPalaceStats();

		// A saved positive flag restarts palace production on load.
		if (SaveData.palaceIsRunning > 0) {
			palace.GetComponent<Palace>().PalaceGo();
		}
		SetDamageText();
		// Needs an object tagged levelContainer in the scene with a LevelContainer component; the
		// lookup happens again on every call.
		GameObject.FindGameObjectWithTag("levelContainer").GetComponent<LevelContainer>().SetLevelContainer();
		RefreshButtonNames ();
	}

	void Update(){

	}

	/// <summary>
	/// Each label shows the group's shared cost index, not its XP price.
	/// </summary>
	public void RefreshButtonNames(){
		moveXPText.text = "MOVE XP L:" + moveCost;
		healthText.text = "HEALTH L:" + healthCost;
		attackXpText.text = "ATTACK XP L:" + attackCost;
		criticalXPText.text = "CRITICAL XP L:" + criticalCost;
		bakeXPText.text = "GENERATE XP L:" + generateCost;
		bakeJamText.text = "GENERATE FLOUR L:" + generateJamCost;
		idleXPText.text = "IDLE L:" + generateIdleCost;
	}

	void RefreshUpdates(){

	}

	void setEnemyAvatar(){

	}

	/// <summary>
	/// Names the four hero entries and appends them in display order.
	/// </summary>
	void CreateHeroUpgrades(){
		//Move
		moveUpgrades.upgradeName = "Move";

		//Attack
		attackUpgrades.upgradeName = "Attack";

		//Critical
		criticalUpgrades.upgradeName = "Critical";

		//Health/Regen
		healthUpgrades.upgradeName = "Health";

		allHeroUpgrades.Add (moveUpgrades);
		allHeroUpgrades.Add (attackUpgrades);
		allHeroUpgrades.Add (criticalUpgrades);
		allHeroUpgrades.Add (healthUpgrades);
	}

	/// <summary>
	/// Names the four castle entries and appends them in display order, with crafting last.
	/// </summary>
	void CreateCastleUpgrades(){
		//bake xp
		generateUpgrades.upgradeName = "Bake XP";

		//Bake Jam
		generateJamUpgrades.upgradeName = "Generate Jam";

		//Generate Idle
		generateIdleUpgrades.upgradeName = "Idle";

		//craft weapon
		craftWeapon.upgradeName = "Craft Weapon";

		allCastleUpgrades.Add (generateUpgrades);
		allCastleUpgrades.Add (generateJamUpgrades);
		allCastleUpgrades.Add (generateIdleUpgrades);
		allCastleUpgrades.Add (craftWeapon);
	}

	void AddAllUpgrades(List<MyUpgradesElement> allElementUpgrades, GameObject upgradeParent){

	}

	/// <summary>
	/// cost is an index into costList, not an amount. If playerXP is at least that entry, the price
	/// is deducted through player.updateXP with a negative value and the level container rechecks
	/// which upgrades are affordable; otherwise nothing changes. An index past the list end throws
	/// IndexOutOfRangeException.
	/// </summary>
	public bool TryToBuy(int cost, int[] costList){
		if (SaveData.playerXP < costList[cost]) {
			return false;
		} else {
			player.updateXP(-costList[cost]);
			GameObject.FindGameObjectWithTag("levelContainer").GetComponent<LevelContainer>().CheckPossibleUpgrades();
			return true;
		}
	}

	/// <summary>
	/// Runs the same affordability test as TryToBuy, without spending or refreshing.
	/// </summary>
	public bool CheckPrice(int cost, int[] costList){
		if (SaveData.playerXP < costList[cost]) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Buys the first stat of the current upgrade, and at most one branch matches currentUpgrade. A
	/// failed purchase returns before saving or redrawing. A stat already at its top skips its
	/// branch but still saves and redraws.
	/// </summary>
	public void primaryUpgradeOnClick(){
		//move
		if (currentUpgrade.Equals("Move") && moveChance < moveChanceList.Length-1) { 
			if(!TryToBuy(moveCost, moveCostList)) {return;}
			moveChance += 1;
			// Chance and amount share this cost index, which is why the price climbs after
			// purchases on either button.
			moveCost += 1;
			// The tables hold whole percents, so level 2 gives 20 / 100.0 = 0.2.
			player.moveChance = moveChanceList[moveChance]/ 100.0f;
			SaveData.moveChance = moveChance;
		}

		//attack
		if (currentUpgrade.Equals("Attack") && attackChance < attackChanceList.Length-1) { 
			if(!TryToBuy(attackCost, attackCostList)) {return;}
			attackChance += 1;
			attackCost += 1;
			player.attackChance = attackChanceList[attackChance]/100.0f;
			SaveData.attackChance = attackChance;
		}

		//critical
		if (currentUpgrade.Equals("Critical")  && criticalChance < criticalChanceList.Length-1) { 
			if(!TryToBuy(criticalCost, criticalCostList)) {return;}
			criticalChance += 1;
			criticalCost += 1;
			player.criticalChance = criticalChanceList[criticalChance]/100.0f;
			SaveData.criticalChance = criticalChance;
		}

		//health
		if (currentUpgrade.Equals("Health")  && healthAmount < healthAmountList.Length-1) { 
			if(!TryToBuy(healthCost, healthCostList)) {return;}
			healthAmount += 1;
			healthCost += 1;
			// The player's health is set from the list entry at the new level, which already holds
			// the quest bonus.
			player.health = healthAmountList[healthAmount];
			// The slider is given the same list value as the new maximum.
			GameManager.instance.setPlayerHealthSlider(healthAmountList[healthAmount]);
			SaveData.healthAmount = healthAmount;
			player.updateHealthText();
		}

		//bake xp;
		if (currentUpgrade.Equals("Bake XP") && generateAmount < generateAmountList.Length-1) { 
			if(!TryToBuy(generateCost, generateCostList)) {return;}
			generateAmount += 1;
			generateCost += 1;
			// The palace gets the table value, while SaveData keeps the level index.
			palace.generateAmount = generateAmountList[generateAmount];
			SaveData.generateAmount = generateAmount;
		}

		if (currentUpgrade.Equals("Generate Jam") && generateJamAmount < generateJamAmountList.Length-1) { 
			if(!TryToBuy(generateJamCost, generateJamCostList)) {return;}
			generateJamAmount += 1;
			generateJamCost += 1;
			palace.generateJamAmount = generateJamAmountList[generateJamAmount];
			SaveData.generateJamAmount = generateJamAmount;
		}

		// Idle XP and idle jam share generateIdleCost.
		if (currentUpgrade.Equals("Idle") && generateXPIdle < generateXPIdleList.Length-1) { 
			if(!TryToBuy(generateIdleCost, generateIdleCostList)) {return;}
			generateXPIdle += 1;
			generateIdleCost += 1;
			palace.generateXPIdle = generateXPIdleList[generateXPIdle];
			SaveData.generateXPIdle = generateXPIdle;
		}

		// Crafting is paid in jam inside craftWeaponFinal, not through TryToBuy; false asks for a
		// normal weapon.
		if (currentUpgrade.Equals("Craft Weapon")){
			craftWeaponFinal(false);
		}
			// Saves even when no branch ran, such as a click at MAX.
			SaveData.SaveMe (); 

		RefreshUpgrades ();
		RefreshButtonNames ();
		// Also runs after crafts and MAX clicks, which skip the check inside TryToBuy.
		GameObject.FindGameObjectWithTag("levelContainer").GetComponent<LevelContainer>().CheckPossibleUpgrades();
	}

	/// <summary>
	/// Mirrors primaryUpgradeOnClick for each pair's second stat and raises the same shared cost
	/// index.
	/// </summary>
	public void secondaryUpgradeOnClick(){
		//move
		if (currentUpgrade.Equals("Move") && moveAmount < moveAmountList.Length-1) { 
			if(!TryToBuy(moveCost, moveCostList)) {return;}
			moveAmount += 1;
			moveCost += 1;
			player.moveAmount = moveAmountList[moveAmount];
			SaveData.moveAmount = moveAmount;
		}

		//attack
		if (currentUpgrade.Equals("Attack") && attackAmount < attackAmountList.Length-1) { 
			if(!TryToBuy(attackCost, attackCostList)) {return;}
			attackAmount += 1;
			attackCost += 1;
			player.attackAmount = attackAmountList[attackAmount];
			SaveData.attackAmount = attackAmount;
		}

		//critical
		if (currentUpgrade.Equals("Critical")  && criticalAmount < criticalAmountList.Length-1) { 
			if(!TryToBuy(criticalCost, criticalCostList)) {return;}
			criticalAmount += 1;
			criticalCost += 1;
			// Integer division turns the percent into a whole multiplier: 150 gives 1, 650 gives 6
			// and 1000 gives 10.
			player.criticalAmount = criticalAmountList[criticalAmount]/100;
			SaveData.criticalAmount = criticalAmount;
		}

		//health
		if (currentUpgrade.Equals("Health") && regenAmount < regenAmountList.Length-1) { 
			if(!TryToBuy(healthCost, healthCostList)) {return;}
			regenAmount += 1;
			healthCost += 1;
			player.regenAmount = regenAmountList[regenAmount];
			SaveData.regenAmount = regenAmount;
		}

		//bake xp;
		if (currentUpgrade.Equals("Bake XP") && generateTime < generateTimeList.Length-1 ) { 
			if(!TryToBuy(generateCost, generateCostList)) {return;}
			generateTime += 1;
			generateCost += 1;
			// The palace receives seconds as a float; level 4 sets 2 seconds.
			palace.generateTime = generateTimeList[generateTime];
			SaveData.generateTime = generateTime;
		}

		if (currentUpgrade.Equals("Generate Jam") && generateJamTime < generateJamTimeList.Length-1 ) { 
			if(!TryToBuy(generateJamCost, generateJamCostList)) {return;}
			generateJamTime += 1;
			generateJamCost += 1;
			palace.generateJamTime = generateJamTimeList[generateJamTime];
			SaveData.generateJamTime = generateJamTime;
		}

		if (currentUpgrade.Equals("Idle") && generateJamIdle < generateJamIdleList.Length-1 ) { 
			if(!TryToBuy(generateIdleCost, generateIdleCostList)) {return;}
			generateJamIdle += 1;
			generateIdleCost += 1;
			palace.generateJamIdle = generateJamIdleList[generateJamIdle];
			SaveData.generateJamIdle = generateJamIdle;
		}

		if (currentUpgrade.Equals("Craft Weapon")){
			craftWeaponFinal(true);
		}

		SaveData.SaveMe (); 

		RefreshUpgrades ();
		RefreshButtonNames ();
		GameObject.FindGameObjectWithTag("levelContainer").GetComponent<LevelContainer>().CheckPossibleUpgrades();
	}

	/// <summary>
	/// Charges jam, shows the popup and rolls a candidate into the temp fields. Nothing is applied
	/// until TakeWeapon.
	/// </summary>
	void craftWeaponFinal(bool magic){

		//bake weapon;
		int weaponCost = 10;
		if (magic == true) {weaponCost *= 10;}
		// With too little jam it returns before showing the popup or rolling.
		if (SaveData.playerJams >= weaponCost) {
			palace.addJam (-weaponCost);
		} else {
			return;
		}
		newWeapon.gameObject.SetActive(true);
		// Integer Random.Range excludes its max, so speed is 0 to 5.
		tempWeaponSpeed = Random.Range (0, weaponSpeedList.Length);
		// The float roll from 1 to 12 is truncated and raised by one. A roll of 5.7 gives quality
		// 6, and the lowest quality rolled is 2.
		tempWeaponDamage = (int)Random.Range (1f, weaponDamageList.Length-1) +1;
		// Low damage is truncated from a float roll between the current level and level +
		// level^1.3 × quality / 4. At level 10 and quality 6 that spans 10 to about 10 + 19.95 × 6
		// / 4 ≈ 39.9.
		tempWeaponDamageValueLow = (int)Random.Range (SaveData.currentLevel, SaveData.currentLevel + Mathf.Pow(SaveData.currentLevel,1.3f) * tempWeaponDamage/(weaponDamageList.Length/3));
		// The high value is rolled from the low value up to quality times level, excluding the
		// top. For level 10 and quality 6 the upper bound is 60. A top at or below the low value
		// gives the low value.
		tempWeaponDamageValueHigh = Random.Range (tempWeaponDamageValueLow, Mathf.Max (tempWeaponDamageValueLow, tempWeaponDamage * SaveData.currentLevel)); 
		Debug.Log (tempWeaponDamage *   SaveData.currentLevel);
		Debug.Log (tempWeaponDamageValueLow);
		// The magic bonuses are added after both rolls, so the high end stays at or above the low
		// end.
		if (magic == true) {
			tempMagicWeapon = Random.Range (1, magicWeaponList.Length);
			tempWeaponDamageValueLow += 30;
			tempWeaponDamageValueHigh += 50;
		} else {
			tempMagicWeapon = 0;
		}
		// Effect text chosen by magic index and used only in this popup.
		string tempMagicWeaponText = string.Empty;
		if (tempMagicWeapon == 0){tempMagicWeaponText = "Nothing";}
		if (tempMagicWeapon == 1){tempMagicWeaponText = "regen x 2";}
		if (tempMagicWeapon == 2){tempMagicWeaponText = "crit chance x 2";}
		if (tempMagicWeapon == 3){tempMagicWeaponText = "4 x XP per move";}
		// Shows the level used for the roll, whereas the craft panel shows the level stored with
		// the accepted weapon.
		newWeaponDescription.text = "Current: lvl" + SaveData.currentLevel + " " + weaponSpeedList[tempWeaponSpeed] + " "+ weaponDamageList[tempWeaponDamage] + " doughnut of " + magicWeaponList[tempMagicWeapon]
				+ "\nDamage: " + tempWeaponDamageValueLow.toLetters() + "-" + tempWeaponDamageValueHigh.toLetters() + "\nMagic: " + tempMagicWeaponText;
		}


	/// <summary>
	/// Only reveals the confirmation buttons; nothing is erased until ClearConfirm.
	/// </summary>
	public void clearData(){
		clearYes.gameObject.SetActive(true);
		clearNo.gameObject.SetActive(true);
	}

	public void ClearConfirm(){
		// Erases every PlayerPrefs key, then loads the scene at build index 1.
		PlayerPrefs.DeleteAll ();
		Application.LoadLevel (1);
	}

	public void ClearDenial(){
		clearYes.gameObject.SetActive(false);
		clearNo.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reads the key from the clicked button's label, so that text must equal one of the
	/// currentUpgrade keys exactly. RefreshUpgrades then draws that upgrade.
	/// </summary>
	public void upgradeButton2onClick (Button upgradeButton)
	{
		upgradesDescriptionPanel.SetActive (true);
		currentUpgrade = upgradeButton.GetComponentInChildren<Text> ().text;
		RefreshUpgrades ();
	}

	/// <summary>
	/// Swaps the shared description area from enemy info to upgrade info.
	/// </summary>
	public void setUpgradesPanels ()
	{
		enemiesDescriptionPanel.SetActive (false);
		upgradesDescriptionPanel.SetActive (true);
	}

	/// <summary>
	/// Draws the move upgrade: current chance and XP, with the price at the shared cost index. Each
	/// button then shows its next table value, or MAX at the top level.
	/// </summary>
	public void RefreshMoveUpgrade ()
	{
		setUpgradesPanels ();
		currentUpgrade = "Move";
		// With moveChance 2, moveAmount 1 and cost index 3, the text reads 20% chance of +20xp per
		// move, with a cost built from 8000.
		upgradeDescription.text = "<color=black>" + moveChanceList [moveChance].ToString () + "%</color> chance of <color=black>+" + moveAmountList [moveAmount].ToString () + "xp </color>per move \nupgrade cost: " + moveCostList [moveCost].toLetters() + " xp";
		if (moveChance < moveChanceList.Length - 1) {
			primaryUpgrade.GetComponentInChildren<Text> ().text = moveChanceList [moveChance + 1].ToString () + "% chance";
		} else {
			primaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		} 
		if (moveAmount < moveAmountList.Length - 1) {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = moveAmountList [moveAmount + 1].ToString () + "xp";
		} else {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		}
	}

	public void RefreshAttackUpgrade()
	{
		setUpgradesPanels ();
		currentUpgrade = "Attack";
		upgradeDescription.text = "<color=black>" + attackChanceList[attackChance].ToString () + "% </color>chance of +<color=black>" + attackAmountList [attackAmount].ToString () + " xp</color> per attack\nupgrade cost: " + attackCostList[attackCost].toLetters() + " xp";
		if (attackChance < attackChanceList.Length - 1) {
			primaryUpgrade.GetComponentInChildren<Text> ().text = attackChanceList[attackChance + 1].ToString () + "% chance";
		} else {
			primaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		} 
		if (attackAmount < attackAmountList.Length - 1) {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = attackAmountList[attackAmount + 1].ToString () + "xp";
		} else {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		}
	}

	public void RefreshCriticalUpgrade()
		{
			setUpgradesPanels ();
			currentUpgrade = "Critical";
			upgradeDescription.text = "<color=black>" + criticalChanceList[criticalChance].ToString () + "% </color>chance of <color=black>" + criticalAmountList[criticalAmount].ToString () + "% </color>\nupgrade cost:" + criticalCostList[criticalCost].toLetters() + "xp";
			if (criticalChance < criticalChanceList.Length - 1) {
				primaryUpgrade.GetComponentInChildren<Text> ().text = criticalChanceList[criticalChance + 1].ToString () + "% chance";
			} else {
				primaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
			} 
			if (criticalAmount < criticalAmountList.Length - 1) {
				secondaryUpgrade.GetComponentInChildren<Text> ().text = criticalAmountList[criticalAmount + 1].ToString () + "%";
			} else {
				secondaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
			}
		}

	public void RefreshHealthUpgrade()
	{
		setUpgradesPanels ();
		currentUpgrade = "Health";
		// Regen is shown as the percent of damage returned as health per attack.
		upgradeDescription.text = "<color=black>" + healthAmountList [healthAmount].ToString () + "hp</color> and <color=black>" + regenAmountList[regenAmount].ToString () + "%dmg</color> to health per attack\nupgrade cost:" + healthCostList[healthCost].toLetters() + "xp";
		if (healthAmount < healthAmountList.Length - 1) {
			primaryUpgrade.GetComponentInChildren<Text> ().text = healthAmountList [healthAmount + 1].ToString () + "hp";
		} else {
			primaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		} 
		if (regenAmount < regenAmountList.Length - 1) {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = regenAmountList [regenAmount + 1].ToString () + "% dmg to health";
		} else {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		}
	}

	/// <summary>
	/// The primary button previews the next XP amount and the secondary the next, shorter interval,
	/// matching the branches in the click handlers.
	/// </summary>
	public void RefreshBakeXPUpgrades()
	{
		setUpgradesPanels ();
		currentUpgrade = "Bake XP";
		upgradeDescription.text = "generate <color=black>" + generateAmountList [generateAmount].ToString () + " xp</color> per <color=black>" + generateTimeList [generateTime].ToString () + " seconds</color> \nupgrade cost: " + generateCostList [generateCost].toLetters() + "xp";
		if (generateAmount < generateAmountList.Length - 1) {
			primaryUpgrade.GetComponentInChildren<Text> ().text = generateAmountList [generateAmount + 1].ToString () + " xp";
		} else {
			primaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		} 
		if (generateTime < generateTimeList.Length - 1) {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = generateTimeList [generateTime + 1].ToString () + " seconds";
		} else {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		}
	}

	public void RefreshBakeJamUpgrades()
	{
		setUpgradesPanels ();
		currentUpgrade = "Generate Jam";
		// All player-facing text calls jam flour.
		upgradeDescription.text = "generate <color=black>" + generateJamAmountList [generateJamAmount].ToString () + " flour</color> per <color=black>" + generateJamTimeList [generateJamTime].ToString () + " seconds</color> \nupgrade cost:" + generateJamCostList [generateJamCost].toLetters() + "xp";
		if (generateJamAmount < generateJamAmountList.Length - 1) {
			primaryUpgrade.GetComponentInChildren<Text> ().text = generateJamAmountList [generateJamAmount + 1].ToString () + " flour";
		} else {
			primaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		} 
		if (generateJamTime < generateJamTimeList.Length - 1) {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = generateJamTimeList [generateJamTime + 1].ToString () + " seconds";
		} else {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		}
	}

	public void RefreshIdleUpgrades()
	{
		setUpgradesPanels ();
		currentUpgrade = "Idle";
		upgradeDescription.text = "generate <color=black>" + generateXPIdleList [generateXPIdle].ToString () + "% XP</color> when idle and <color=black>" + generateJamIdleList[generateJamIdle].ToString () + "% flour</color> \nupgrade cost:" + generateIdleCostList[generateIdleCost].toLetters() + "xp";
		if (generateXPIdle < generateXPIdleList.Length - 1) {
			primaryUpgrade.GetComponentInChildren<Text> ().text = generateXPIdleList [generateXPIdle + 1].ToString () + "% XP";
		} else {
			primaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		} 
		if (generateJamIdle < generateJamIdleList.Length - 1) {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = generateJamIdleList [generateJamIdle + 1].ToString () + "% flour";
		} else {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = "MAX";
		}
	}
	/// <summary>
	/// Shows the accepted weapon, with the level that TakeWeapon stored in SaveData.weaponLevel.
	/// </summary>
	public void RefreshCraftWeaponUpgrades()
	{
		setUpgradesPanels ();
		currentUpgrade = "Craft Weapon";
		string magicWeaponText = string.Empty;
		if (magicWeapon == 0){magicWeaponText = "Nothing";}
		if (magicWeapon == 1){magicWeaponText = "regen x 2";}
		if (magicWeapon == 2){magicWeaponText = "crit chance x 2";}
		if (magicWeapon == 3){magicWeaponText = "2 x XP per move";}
		upgradeDescription.text = "Current: lvl" + SaveData.weaponLevel + " " + weaponSpeedList[weaponSpeed] + " " + weaponDamageList[weaponDamage] + " doughnut of " +
			magicWeaponList[magicWeapon] + "\nDamage: " + weaponDamageValueLow.toLetters() + "-" + weaponDamageValueHigh.toLetters() + "\nMagic: " + magicWeaponText;
		// craftWeaponNormal is 0 and the list has one entry, so 0 < 0 fails and the else branch
		// shows entry 0, 10 flour. The magic button likewise shows 100.
		if (craftWeaponNormal < craftWeaponNormalList.Length - 1) {
			primaryUpgrade.GetComponentInChildren<Text> ().text = "Craft normal\n " + craftWeaponNormalList [craftWeaponNormal + 1].ToString () + " flour";
		} else {
			primaryUpgrade.GetComponentInChildren<Text> ().text = "Craft normal\n " + craftWeaponNormalList[craftWeaponNormal].ToString () + " flour" ; 
		} 
		if (craftWeaponMagic < craftWeaponMagicList.Length - 1) {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = "Craft magic\n " + craftWeaponMagicList [craftWeaponMagic + 1].ToString () + " flour";
		} else {
			secondaryUpgrade.GetComponentInChildren<Text> ().text = "Craft magic\n " + craftWeaponMagicList[craftWeaponMagic].ToString () + " flour";
		}
	}

	/// <summary>
	/// Rebuilds the health tiers with the current quest bonus; player.health itself is not changed
	/// here.
	/// </summary>
	public void refreshHealth(){
		healthAmountList = new int[] {100 + Quests.instance.healthToAdd, 150  + Quests.instance.healthToAdd, 300  + Quests.instance.healthToAdd, 800  + Quests.instance.healthToAdd, 1500  + Quests.instance.healthToAdd, 4000  + Quests.instance.healthToAdd, 10000  + Quests.instance.healthToAdd, 40000 + Quests.instance.healthToAdd};
		// Redraws only while the description panel is visible.
		if (upgradesDescriptionPanel.gameObject.activeSelf){RefreshUpgrades();}
	}

	/// <summary>
	/// Dispatches on currentUpgrade to the matching draw method. A key that matches none only hides
	/// the enemies panel.
	/// </summary>
	void RefreshUpgrades ()
	{
		enemiesDescriptionPanel.SetActive (false);

		if (currentUpgrade.Equals ("Move")) {
			Debug.Log ("asd");
			RefreshMoveUpgrade ();
		}

		if (currentUpgrade.Equals ("Attack")) { 
			RefreshAttackUpgrade ();
		}

		if (currentUpgrade.Equals ("Critical")) { 
			RefreshCriticalUpgrade ();
		}

		if (currentUpgrade.Equals ("Health")) { 
			RefreshHealthUpgrade ();
		}

		//xp generation
		if (currentUpgrade.Equals ("Bake XP")) { 
			RefreshBakeXPUpgrades ();
		}

		//jam generation
		if (currentUpgrade.Equals ("Generate Jam")) { 
			RefreshBakeJamUpgrades ();
		}

		// Idle
		if (currentUpgrade.Equals ("Idle")) { 
			RefreshIdleUpgrades ();
		}

		// Craft weapon
		if (currentUpgrade.Equals ("Craft Weapon")) { 
			RefreshCraftWeaponUpgrades ();
		}

	}

	/// <summary>
	/// Plain holder for an upgrade entry; this class assigns only upgradeName.
	/// </summary>
	public class MyUpgradesElement
	{
		public string upgradeName;
		public string upgradeID;
		public int upgradeCost;

	}


}
