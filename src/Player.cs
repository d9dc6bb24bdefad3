/*
 * Moves the hero on a grid. Update reads the keyboard axes or held on-screen buttons, and
 * AttemptMove hands one step at a time to the base mover. When a tagged object blocks a step,
 * OnCantMove starts a chop, and PlayerAttackDelayed resolves damage, healing, the target's info
 * panel and XP a fraction of a second later. Trigger contacts handle pickups, exits, the palace,
 * chests and the walking bonus zone. XP and health live here but are mirrored to SaveData,
 * GameManager and the quest counters, and XP gains rerun the level container's upgrade check.
 * SetPlayerStats fills the stats from the upgrade tables.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MovingObject
{
	public DungeonLevel dungeonLevel;
	public int wallDamage;
	public int health;
    public bool isDead;


    [HideInInspector]
	public int maxHealth;
	/// <summary>
	/// Stored as a 0 to 1 probability, because SetPlayerStats divides the table percentage by 100.
	/// </summary>
	[HideInInspector]
	public float moveChance;
	[HideInInspector]
	public int moveAmount;
	[HideInInspector]
	public float attackChance;
	[HideInInspector]
	public int attackAmount;
	[HideInInspector]
	public float criticalChance;
	/// <summary>
	/// Filled by integer division of the table percentage by 100, so 150 becomes 1;
	/// PlayerAttackDelayed reads the table directly rather than this field.
	/// </summary>
	[HideInInspector]
	public int criticalAmount;

	public Button moveUp;
	public Button moveLeft;
	public Button moveRight;
	public Button moveDown;
	/// <summary>
	/// Set to -1, 0 or 1 by the on-screen button handlers while a button is held; a nonzero value
	/// overrides the keyboard axis in Update.
	/// </summary>
	[HideInInspector]
	public int mouseMoveHorizontal;
	[HideInInspector]
	public int mouseMoveVertical;

	/// <summary>
	/// While true, Update ignores all movement input.
	/// </summary>
	[HideInInspector]
	public bool beeingAttacked;

	private Animator animator;
	public AudioClip footStepSfx;
	public AudioClip swingSfx;
	public AudioClip collectSfx;
	
	public XPGainText xpGainText;
	public UIGainText uiGainText;
	public TextMesh damageText;
	public GameObject palace;
	public Ring ring1;
	public Ring ring2;
	public Text healthText;
	public GameObject textPos;
	
	public Upgrades upgrades;
	public GameObject enemyDescription;
	public GameObject upgradeDescription;

	/// <summary>
	/// Running XP total: loaded from GameManager in Start and from SaveData in SetPlayerStats, and
	/// handed back to GameManager in OnDisable.
	/// </summary>
	private long playerXP;
	public int pointsPerWalk = 1;
	public int pointsPerAttack = 10;
	private bool PalaceIsRunning;

	public float restartLevelDelay = 1f;

	public Text xpPointsText;
	public Component component;
	/// <summary>
	/// True from entering a Walkaton trigger until leaving it on its left side; it quadruples
	/// walking XP and counts quest condition 4.
	/// </summary>
	private bool walkatonIsActive;
	public int regenAmount;

	public RectTransform playerBleedPanel;

	/// <summary>
	/// Earliest Time.time at which another move or attack is allowed; OnCantMove sets it.
	/// </summary>
	private float nextAttack;

	protected override void Start ()
	{
		mouseMoveVertical = 0;
		mouseMoveHorizontal = 0;
		
		ring1 = new Ring ();
		ring2 = new Ring ();
		
		animator = GetComponent<Animator> ();
		
		playerXP = GameManager.instance.playerXP;

		base.Start ();
		
	}
	
	public void moveUpButton ()
	{
		mouseMoveVertical = 1;
	}

	public void moveUpButtonReleased ()
	{
		mouseMoveVertical = 0;
	}
	
	public void moveLeftButton ()
	{
		mouseMoveHorizontal = -1;
	}

	public void moveLeftButtonReleased ()
	{
		mouseMoveHorizontal = 0;
	}
	
	public void moveRightButton ()
	{
		mouseMoveHorizontal = 1;
	}

	public void moveRightButtonReleased ()
	{
		mouseMoveHorizontal = 0;
	}
	
	public void moveDownButton ()
	{
		mouseMoveVertical = -1;
	}

	public void moveDownButtonReleased ()
	{
		mouseMoveVertical = 0;
	}

	public void SetPlayerStats ()
	{
		Debug.Log(SaveData.isTesting);

		health = upgrades.healthAmountList [upgrades.healthAmount];
		maxHealth = upgrades.healthAmountList [upgrades.healthAmount];
		
		moveAmount = upgrades.moveAmountList [upgrades.moveAmount];
		moveChance = upgrades.moveChanceList [upgrades.moveChance] / 100f;

		attackAmount = upgrades.attackAmountList [upgrades.attackAmount];
		attackChance = upgrades.attackChanceList [upgrades.attackChance] / 100f;

		criticalAmount = upgrades.criticalAmountList [upgrades.criticalAmount] / 100;
		criticalChance = upgrades.criticalChanceList [upgrades.criticalChance] / 100f;
	
		maxHealth = upgrades.GetComponent<Upgrades> ().healthAmountList [upgrades.GetComponent<Upgrades> ().healthAmount];
		health = maxHealth;
		
		regenAmount = upgrades.GetComponent<Upgrades> ().regenAmountList [upgrades.GetComponent<Upgrades> ().regenAmount];

		GameManager.instance.setPlayerHealthSlider (0);
		playerXP = SaveData.playerXP;
		updateXP (0);
		updateHealthText ();

		walkatonIsActive = false;
		
		
		ring1.damageAdd = SaveData.ring1dmg;
		ring2.damageAdd = SaveData.ring2dmg;

		// Attack delay in seconds: 0.8 at weapon speed 0 and 0.6 at every other level.
		attackRate = 0.6f;
		if(upgrades.weaponSpeed == 0){
			attackRate = 0.8f;
		}
		if(upgrades.weaponSpeed > 3){
			attackRate = 0.6f;
		}
	}
	
	public void updateHealthText ()
	{
		healthText.text = Notifyme.toLetters (health);
		GameManager.instance.setPlayerHealthSlider (0);
	}
	
	private void OnDisable ()
	{
		GameManager.instance.playerXP = playerXP;
	}
	

	private void Update ()
	{
		// Footsteps stop whenever the base animator layer is not in the walking state, so they
		// cannot outlast a step.
		if (!animator.GetCurrentAnimatorStateInfo (0).IsName ("PlayerWalking"))
			SoundManager.instance.StopFootsteps ();
		
		textPos.transform.position = transform.position;

		// AttemptMove ends the turn, so the hero takes at most one step per turn.
		if (!GameManager.instance.playersTurn || beeingAttacked) {
			return;
		}
	
		int xMove = 0;
		int yMove = 0;
		xMove = (int)Input.GetAxisRaw ("Horizontal");
		yMove = (int)Input.GetAxisRaw ("Vertical");

		// A held button overrides the keyboard axis, and then horizontal wins, so diagonal input
		// such as x=1, y=1 becomes a step of (1, 0).
		if (mouseMoveHorizontal != 0) {
			xMove = mouseMoveHorizontal;
		}
		if (mouseMoveVertical != 0) {
			yMove = mouseMoveVertical;
		}
		if (xMove != 0) {
			yMove = 0;
		}
		if (xMove != 0 || yMove != 0) {

			dungeonLevel.lockPlayer = false;
			AttemptMove<Component> (xMove, yMove);
		}
	}


	public override void AttemptMove <T>(int xDir, int yDir)
	{
		// Moves only after the attack cooldown has passed and while alive, and gives up the turn
		// only when a move is actually attempted.
		if (Time.time > nextAttack && isDead==false) {
			base.AttemptMove <T>(xDir, yDir);
			
			GameManager.instance.playersTurn = false;
		}
	
	}
	
	void PlayerAttackDelayed ()
	{
		//healing
		int healAmount = 0;
		
		
		enemyDescription.SetActive (true);
		upgradeDescription.SetActive (false);
	
		
		// Random.Range with ints leaves out the upper bound, so weapon damage 5 to 10 with no
		// bonuses rolls 4 to 10 inclusive; ring and quest bonuses shift both ends.
		int damage = Random.Range (SaveData.weaponDamageValueLow - 1 + ring1.damageAdd + ring2.damageAdd + Quests.instance.damageToAdd,
			SaveData.weaponDamageValueHigh + 1 + ring1.damageAdd + ring2.damageAdd + Quests.instance.damageToAdd);

		//magic weapon
		int magicMulti = 1;
		// Magic weapon type 2 halves the divisor in the critical check below, which doubles the
		// chance: a table value of 10 gives 0.1 normally and 0.2 with it.
		if (upgrades.magicWeapon == 2) {
			magicMulti = 2;
		}

		//make critical
		if (Random.value <= (upgrades.criticalChanceList [upgrades.criticalChance] / (100f/magicMulti))) {
			// The critical multiplier is a percentage, so a table value of 150 turns 8 damage into
			// 12.
			damage = (int)(damage * upgrades.criticalAmountList [upgrades.criticalAmount] / 100f);
		}
		
		// Healing applies only when regen is upgraded and the level is above 3.
		if (regenAmount > 0 && SaveData.currentLevel > 3) {
			
			//magic armor
			int magicArmorMulti = 1;
			if(upgrades.magicWeapon == 1){
				magicArmorMulti = 2;
			}
			

			// The heal is a percentage of the hit, doubled by magic type 1 and at least 1. Damage
			// 7 with regen 10 gives floor(0.7) = 0, which is raised to 1; with magic type 1 it is
			// floor(1.4) = 1.
			healAmount = (int)Mathf.Floor(damage * regenAmount / (100f/magicArmorMulti));
			if (healAmount < 1) {
				healAmount = 1;
			}

			GameObject uiGainTextTemp = Instantiate (uiGainText.gameObject, new Vector3 (transform.position.x, transform.position.y, 1f), Quaternion.identity) as GameObject;
			uiGainTextTemp.GetComponent<Text> ().text = "+" + Notifyme.toLetters (healAmount);
			uiGainTextTemp.GetComponent<Text> ().color = Color.green;
			uiGainTextTemp.GetComponent<Text> ().fontSize = Screen.height/30;
			uiGainTextTemp.GetComponent<UIGainText> ().fadeSpeed = 0.03f;
			uiGainTextTemp.GetComponent<UIGainText> ().pushSpeed = 0f;
			uiGainTextTemp.GetComponent<UIGainText> ().XPSetParent ("HealthPanel");

		}
		// Healing is applied before the target's tag is checked, so it still happens when the
		// method returns early below. It stops at maxHealth.
		health = Mathf.Min (health + healAmount, maxHealth);
		updateHealthText ();

		// Each tag fills the shared info panel from the target: image 1 takes the sprite, text 0
		// the name, text 1 the level, text 2 the health, and the slider the health fraction.
		if (component.tag == "DestructibleWall") {
			component.GetComponent<Wall> ().Damagewall (damage);
			enemyDescription.GetComponentsInChildren<Image> () [1].sprite = component.GetComponent<Image> ().sprite;
			enemyDescription.GetComponentsInChildren<Text> () [0].text = "Forkrest";
			enemyDescription.GetComponentsInChildren<Text> () [1].text = "lvl" + SaveData.currentLevel;
			enemyDescription.GetComponentsInChildren<Text> () [2].text = "health: " + component.GetComponent<Wall> ().hp.ToString ();
			enemyDescription.GetComponentInChildren<Slider> ().value = (float)component.GetComponent<Wall> ().hp / (float)component.GetComponent<Wall> ().hpMax;

		} else if (component.tag == "Enemy") {
			// Snaps the hero to the nearest whole-number position before striking an enemy.
			GetComponent<Rigidbody2D> ().MovePosition (new Vector3 (Mathf.RoundToInt (transform.position.x), Mathf.RoundToInt (transform.position.y), transform.position.z));

			component.GetComponent<Enemy> ().Damagewall (damage);
			enemyDescription.GetComponentsInChildren<Image> () [1].sprite = component.GetComponent<Image> ().sprite;
			if (component.GetComponent<Enemy> ().enemyType == "Zombum") {
				enemyDescription.GetComponentsInChildren<Text> () [0].text = "Zombum";
			} else if (component.GetComponent<Enemy> ().enemyType == "Bounut") {
				enemyDescription.GetComponentsInChildren<Text> () [0].text = "Bounut";
			} else if (component.GetComponent<Enemy> ().enemyType == "Toughnut") {
				enemyDescription.GetComponentsInChildren<Text> () [0].text = "Toughnut";
			} else {
				enemyDescription.GetComponentsInChildren<Text> () [0].text = "Enemy";
			}
			
			enemyDescription.GetComponentsInChildren<Text> () [1].text = "lvl" + SaveData.currentLevel;
			enemyDescription.GetComponentsInChildren<Text> () [2].text = "health: " + component.GetComponent<Enemy> ().hp.ToString ();
			enemyDescription.GetComponentInChildren<Slider> ().value = (float)component.GetComponent<Enemy> ().hp / (float)component.GetComponent<Enemy> ().hpMax;
			component.GetComponent<Enemy> ().imHurt = true;
		} else if (component.tag == "Scarecrow") {
			// The scarecrow never takes the rolled damage; instead it counts quest condition 5,
			// and hitting it grants four times the attack XP below.
			component.GetComponent<Enemy> ().DamageCrow ();

			Quests.instance.conditions [5]++;
			Quests.instance.RefreshQuests ();
			Quests.instance.saveQuestsParams ();

			enemyDescription.GetComponentsInChildren<Image> () [1].sprite = component.GetComponent<Image> ().sprite;
			enemyDescription.GetComponentsInChildren<Text> () [0].text = "Scarecrow";
			enemyDescription.GetComponentsInChildren<Text> () [1].text = "lvl 0";
			enemyDescription.GetComponentsInChildren<Text> () [2].text = "health: inf\n 4 * bonus xp per hit";
			enemyDescription.GetComponentInChildren<Slider> ().value = (float)component.GetComponent<Enemy> ().hp / (float)component.GetComponent<Enemy> ().hpMax;

		} else if (component.tag == "Golomb") {
			GetComponent<Rigidbody2D> ().MovePosition (new Vector3 (Mathf.RoundToInt (transform.position.x), Mathf.RoundToInt (transform.position.y), transform.position.z));
			component.GetComponent<Enemy> ().Damagewall (damage);
			enemyDescription.GetComponentsInChildren<Image> () [1].sprite = component.GetComponent<Image> ().sprite;
			enemyDescription.GetComponentsInChildren<Text> () [0].text = "Golomb";
			enemyDescription.GetComponentsInChildren<Text> () [1].text = "lvl 1";
			enemyDescription.GetComponentsInChildren<Text> () [2].text = "health: " + component.GetComponent<Enemy> ().hp.ToString ();
			enemyDescription.GetComponentInChildren<Slider> ().value = (float)component.GetComponent<Enemy> ().hp / (float)component.GetComponent<Enemy> ().hpMax;

			component.GetComponent<Enemy> ().imHurt = true;
		} else if (component.tag == "Golomb2") {
			GetComponent<Rigidbody2D> ().MovePosition (new Vector3 (Mathf.RoundToInt (transform.position.x), Mathf.RoundToInt (transform.position.y), transform.position.z));
			
			component.GetComponent<Enemy> ().Damagewall (damage);
			enemyDescription.GetComponentsInChildren<Image> () [1].sprite = component.GetComponent<Image> ().sprite;
			enemyDescription.GetComponentsInChildren<Text> () [0].text = "Golomb2";
			enemyDescription.GetComponentsInChildren<Text> () [1].text = "lvl 1";
			enemyDescription.GetComponentsInChildren<Text> () [2].text = "health: " + component.GetComponent<Enemy> ().hp.ToString ();
			enemyDescription.GetComponentInChildren<Slider> ().value = (float)component.GetComponent<Enemy> ().hp / (float)component.GetComponent<Enemy> ().hpMax;
			
			component.GetComponent<Enemy> ().imHurt = true;
		} else {
			// Any other tag stops here, with no swing sound, damage number or XP roll.
			return;
		}
		if (!SaveData.muteSfx) {
			SwingManager.instance.RandomizeSfx (swingSfx);
		}

		showDamageText (component.transform.position.x, component.transform.position.y, damage);
		
		float tempRand = Random.value;
		// attackChance is a 0 to 1 probability; when it succeeds, a scarecrow hit gives four times
		// attackAmount.
		if (tempRand <= attackChance) {
			if(component.tag == "Scarecrow"){
				updateXP (attackAmount*4);
			}else{
				updateXP (attackAmount);
			}
		}
	}
	
	protected override void OnCantMove <T>(T tempComponent)
	{
		// Untagged blockers stop the move without starting an attack or a cooldown.
		if(tempComponent.tag == "Untagged"){
			return;
		}
		
		animator.SetTrigger ("playerChop");
		
		component = tempComponent;
		// The cooldown starts now, but the hit lands 0.2 s later through Invoke, so it reads
		// whatever component holds at that moment.
		nextAttack = Time.time + attackRate;
		
		Invoke ("PlayerAttackDelayed", 0.2f);
	}
	
	

	private void OnTriggerEnter2D (Collider2D other)
	{
		// StairsUp loads build index 1 at once; the remaining checks in this call still run.
		if(other.tag == "StairsUp"){
			SceneManager.LoadScene(1);
		}
		
		
		// Any trigger hides the info panel, and only Walkaton shows it again.
		enemyDescription.SetActive (false);
		
		if(other.tag == "Walkaton"){
		
			enemyDescription.SetActive (true);
			upgradeDescription.SetActive (false);
		
			walkatonIsActive = true;
			
			enemyDescription.GetComponentsInChildren<Image> () [1].sprite = other.GetComponent<Image> ().sprite;
			enemyDescription.GetComponentsInChildren<Text> () [0].text = "Walkaton";
			enemyDescription.GetComponentsInChildren<Text> () [1].text = "lvl0";
			enemyDescription.GetComponentsInChildren<Text> () [2].text = "\nGain 4 * bonus xp while walking";
		}
	
		// Exit stops this component's coroutines, then rebuilds the level through GameManager and
		// LevelContainer.
		if (other.tag == "Exit") {
			
			StopAllCoroutines ();
			GameManager.instance.InitGame ();
			GetComponentInParent<LevelContainer>().ManageLevels ();
			
			
			GetComponent<Rigidbody2D> ().MovePosition (new Vector3 (transform.position.x, transform.position.y, transform.position.z));
		} if (other.tag == "ExitToMain") {
			
			GetComponentInParent<LevelContainer>().ReturnToMainLevel ();

		} else if (other.tag == "Food") {
			if (!SaveData.muteSfx) {
				SoundManager.instance.RandomizeSfx (collectSfx);
			}
			other.gameObject.SetActive (false);
			
			
			palace.GetComponent<Palace> ().addJam (1);
			
		} else if (other.tag == "Palace") {
			
			GetComponentInParent<LevelContainer>().activateCastleUpgrades ();
			
			// The palace generators start only once, as recorded by the saved palaceIsRunning
			// flag.
			if (SaveData.palaceIsRunning != 1) {
				palace.GetComponent<Palace> ().PalaceGo ();
				SaveData.palaceIsRunning = 1;
				SaveData.SaveMe ();
			}
			
		}
		
		if (other.tag == "Chest") {
			
			GetComponentInParent<LevelContainer> ().GenerateRing ();
			
			
			other.GetComponent<Animator> ().SetTrigger ("open");

			
			//overenie ci bola otvorena
			SaveData.chestOpened = 1;
			SaveData.SaveMe ();
			
		}
		
		
		if (other.tag == "Doughnut") {
			other.gameObject.SetActive (false);
			
			// The doughnut count lives in quest condition 6 and is copied into
			// SaveData.myDoughnuts.
			Quests.instance.conditions [6]++;
			SaveData.myDoughnuts = Quests.instance.conditions [6];
			SaveData.SaveMe ();
		
			
			
			Quests.instance.RefreshQuests ();
			Quests.instance.saveQuestsParams ();
		}

	}

	private void OnTriggerExit2D (Collider2D other)
	{
		if (other.tag == "Chest") {
			
			GetComponentInParent<LevelContainer> ().LeaveRing ();
		
		}
		if (other.tag == "Palace") {
			GetComponentInParent<LevelContainer> ().activateHeroUpgrades ();
		
		}

		if(other.tag == "Walkaton"){
			// Walkaton stays active unless the hero leaves it on its left side.
			if (transform.position.x < other.transform.position.x) {
				walkatonIsActive = false;
				Debug.Log(enemyDescription);
				enemyDescription.SetActive (false);
			}
		}

	}


	/// <summary>
	/// Unlike updateXP, this shows no gain text at the hero.
	/// </summary>
	public void PalaceUpdateXP (long pointsAmount)
	{
		// Adds to the total, shows it in letter form, saves it and reruns the upgrade check.
		playerXP += pointsAmount;
			
		xpPointsText.text = "XP: " + Notifyme.toLetters(playerXP);
		SaveData.playerXP = playerXP;
		SaveData.SaveLong ();
		
		GameObject.FindGameObjectWithTag ("levelContainer").GetComponent<LevelContainer>().CheckPossibleUpgrades ();


	}

	protected override void IAmMoving ()
	{
		animator.SetTrigger ("playerWalking");
		
		if (!SaveData.muteSfx) {
			SoundManager.instance.PlayFootsteps (footStepSfx);
		}
		
		// Every step counts toward quest condition 0, and steps on a Walkaton also count toward
		// condition 4; the quests are refreshed and saved on each step.
		Quests.instance.conditions [0]++;
		
		if (walkatonIsActive) {
			Quests.instance.conditions [4]++;
		}
		Quests.instance.RefreshQuests ();
		Quests.instance.saveQuestsParams ();
		
		//gaining XP

		float tempRand = Random.value;
		
		// Walking XP is rolled once per step. The gain is moveAmount, doubled with magic type 3
		// and quadrupled on a Walkaton, so moveAmount 2 with both gives 16.
		if (tempRand <= moveChance) {
			int magicMulti = 1;
			if (upgrades.magicWeapon == 3) {
				magicMulti = 2;
			}

			if(walkatonIsActive){
				updateXP (4 * moveAmount*magicMulti);
			}else{
				updateXP (moveAmount*magicMulti);	
			}
		}
	}
	
	private void Restart ()
	{
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
	
	public void LoseHealth (int loss)
	{
		// Health is not clamped here and may go below zero.
		health -= loss ;
		
		playerBleedPanel.GetComponent<PlayerBleedPanel>().makeMeBleed();
		
		updateHealthText ();
		// Game over is checked before the red loss text spawns, so a lethal hit still shows its
		// number.
		CheckIfGameOver ();

		GameObject uiGainTextTemp = Instantiate (uiGainText.gameObject, new Vector3 (transform.position.x, transform.position.y, 1f), Quaternion.identity) as GameObject;
		uiGainTextTemp.GetComponent<Text> ().text = "-" + Notifyme.toLetters (loss);
		uiGainTextTemp.GetComponent<Text> ().color = Color.red;
		
		uiGainTextTemp.GetComponent<UIGainText> ().fadeSpeed = 0.01f;
		uiGainTextTemp.GetComponent<UIGainText> ().pushSpeed = 0f;
		uiGainTextTemp.GetComponent<UIGainText> ().XPSetParent ("HealthPanel");
		
	}
	
	private void CheckIfGameOver ()
	{
		// Runs on any loss that leaves health at or below zero. It counts quest condition 3, tells
		// LevelContainer, sets isDead (which blocks AttemptMove) and plays the death animation.
		if (health <= 0) {
			Quests.instance.conditions [3]++;
			Quests.instance.saveQuestsParams ();
			Quests.instance.RefreshQuests ();
			GetComponentInParent<LevelContainer> ().OnPlayerDie ();
            isDead = true;
            animator.SetTrigger ("playerDead");
		

		}
	
	}
	
	
	public bool substractXP (int amount)
	{
		
		// Spends XP only if the total covers the cost, and otherwise returns false and changes
		// nothing. The new total is shown as a plain number and is not written to SaveData here.
		if (playerXP >= amount) {
			playerXP -= amount;
			xpPointsText.text = "XP: " + playerXP.ToString ();
			return true;
		} else {
			return false;
		}
	}

	public void showDamageText (float posx, float posy, int damage)
	{
		// Damage numbers float 0.2 above the target, in red, and fade at 0.04.
		GameObject xpGainTemp = Instantiate (xpGainText.gameObject, new Vector3 (posx, posy + .2f, 1f), Quaternion.identity) as GameObject;
		xpGainTemp.GetComponent<TextMesh> ().text = "" + damage.ToString ();
		xpGainTemp.GetComponent<TextMesh> ().color = Color.red;
		xpGainTemp.GetComponent<XPGainText> ().fadeSpeed = 0.04f;
	}
	
	public void updateXP (long earnXP)
	{

		playerXP += earnXP;

		string letteredXp = Notifyme.toLetters (playerXP);
		xpPointsText.text = "XP: " + letteredXp;
		
		
		// A zero gain still updates the total, saves it and rechecks upgrades, but spawns no
		// floating text.
		if (earnXP > 0) {

			GameObject xpGainTemp = Instantiate (xpGainText.gameObject, new Vector3 (transform.position.x, transform.position.y + .5f, 1f), Quaternion.identity) as GameObject;
			xpGainTemp.GetComponent<TextMesh> ().text = "+" + Notifyme.toLetters (earnXP);						
			xpGainTemp.GetComponent<XPGainText> ().XPSetParent ("TextPos");
	
		}
		SaveData.playerXP = playerXP;
		SaveData.SaveLong ();
		// The upgrade check runs after the new total is saved, so it sees this gain.
		GameObject.FindGameObjectWithTag ("levelContainer").GetComponent<LevelContainer>().CheckPossibleUpgrades ();
		
	}
}
