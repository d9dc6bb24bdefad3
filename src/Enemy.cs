using UnityEngine;
//Enemy inherits from MovingObject, our base class for objects that can move, Player also inherits from this.
public class Enemy : MovingObject

{
    public int playerDamage;                            //The amount of health points to subtract from the player when attacking.
    public string enemyType;
    private Animator animator;                          //Variable of type Animator to store a reference to the enemy's Animator component.
    private Transform target;                            //Transform to attempt to move toward each turn.
    private bool skipMove;                      //Boolean to determine whether or not enemy should skip a turn or move this turn.
    private Player hitPlayer;
    public int hp;
    public int hpMax;
    private float nextAttack;
    public bool imHurt;
    public GameObject xpGainText;
    public bool imDead;
    public GameObject food;
    public LevelContainer levelContainer;

    //Start overrides the virtual Start function of the base class.
    protected override void Start()
    {
        imHurt = false;
        // Golomb and Golomb2 keep their inspector stats, while other enemies scale with level.
        // Example at level 4 with playerDamage 10: 4^1.2 is about 5.28, so damage becomes 52 after
        // truncation.
        if( tag != "Golomb" && tag != "Golomb2")
        {
            playerDamage = (int)(Mathf.Pow(SaveData.currentLevel, 1.2f) * playerDamage);
        }
        
        if (tag != "Golomb" && tag != "Golomb2")
        {
            // Example at level 4 with hpMax 20: 4^1.5 * 20 + 40 = 200. At level 1 only the +10
            // applies.
            hpMax = (int)(Mathf.Pow(SaveData.currentLevel, 1.5f) * hpMax + SaveData.currentLevel*10);
        }

        hp = hpMax;

        //Get and store a reference to the attached Animator component.
        animator = GetComponent<Animator>();


        //Find the Player GameObject using it's tag and store a reference to its transform component.
        target = GameObject.FindGameObjectWithTag("Player").transform;

        //Add the current instance of this Enemy to the list Enemies, which is in GameManager, this allows GameManager to issue movement commands.
        GameManager.instance.AddEnemytoList(this);

        hp = hpMax;
        imDead = false;
        //Call the Start function of our base class MovingObject.
        base.Start();
    }

    protected override void IAmMoving()
    {
        animator.SetTrigger("enemyWalking");
    }

    //Override the AttemptMove function of MovingObject to include functionality needed for Enemy to skip turns.
    //See comments in MovingObject for more on how base AttemptMove function works.
    public override void AttemptMove<T>(int xDir, int yDir)
    {

        // Toughnut clears the flag first, so it moves every turn, while other enemies move every
        // other turn.
        if (enemyType == "Toughnut")
        {
            skipMove = false;
        }

        //Check if skipMove is true, if so set it to false and skip this turn.
        if (skipMove)
        {
            skipMove = false;
            return;

        }

        //Call the AttemptMove function from MovingObject.
        base.AttemptMove<T>(xDir, yDir);

        //Now that Enemy has moved, set skipMove to true to skip next move.
        skipMove = true;

    }


    //MoveEnemy is called by the GameManger each turn to tell each Enemy to try to move towards the player.
    public void MoveEnemy()
    {
        //Declare variables for X and Y axis move directions, these range from -1 to 1.
        //These values allow us to choose between the cardinal directions: up, down, left and right.
        if (tag == "Scarecrow")
        {
            // Scarecrows never move or attack through this path.
            return;
        }
        int xDir = 0;
        int yDir = 0;

        //If the difference in positions is approximately zero (Epsilon) do the following:
        if (Mathf.Abs(target.position.x - transform.position.x) < float.Epsilon)

            //If the y coordinate of the target's (player) position is greater than the y coordinate of this enemy's position set y direction 1 (to move up). If not, set it to -1 (to move down).
            yDir = target.position.y > transform.position.y ? 1 : -1;

        //If the difference in positions is not approximately zero (Epsilon) do the following:
        else
            //Check if target x position is greater than enemy's x position, if so set x direction to 1 (move right), if not set to -1 (move left).
            xDir = target.position.x > transform.position.x ? 1 : -1;



        //Call the AttemptMove function and pass in the generic parameter Player, because Enemy is moving and expecting to potentially encounter a Player
        AttemptMove<Player>(xDir, yDir);
    }

    void setAttackAnimation()
    {
        animator.SetTrigger("enemyAttack");
        // Damage lands 0.3 s after the attack animation starts, which is 0.4 s after contact.
        Invoke("EnemyAttackDelayed", 0.3f);
    }

    void EnemyAttackDelayed()
    {
        // The attacked flag is cleared before the death check, so a dead enemy still releases the
        // player.
        hitPlayer.GetComponent<Player>().beeingAttacked = false;
        if (imDead)
        {
            return;
        }
        hitPlayer.LoseHealth(playerDamage);
        imHurt = false;
    }

    //OnCantMove is called if Enemy attempts to move into a space occupied by a Player, it overrides the OnCantMove function of MovingObject 
    //and takes a generic parameter T which we use to pass in the component we expect to encounter, in this case Player
    protected override void OnCantMove<T>(T component)
    {
        // Limits contact attacks to one per attackRate seconds. Contacts inside that window do
        // nothing.
        if (Time.time < nextAttack)
        {
            return;
        }
        nextAttack = Time.time + this.attackRate;
        //Set hitPlayer to equal the encountered component.
        hitPlayer = component as Player;

        Invoke("setAttackAnimation", 0.1f);
        // Set at once on contact, and cleared only when EnemyAttackDelayed runs.
        hitPlayer.GetComponent<Player>().beeingAttacked = true;
    }

    public void DamageCrow()
    {
        if (Random.value > 0.5f)
        {
            animator.SetTrigger("Hit1");
        }
        else
        {
            animator.SetTrigger("Hit2");
        }
        Debug.Log(Random.value);
    }

    public void Damagewall(int loss)
    {
        Debug.Log(GameObject.FindGameObjectWithTag("levelContainer"));

        animator.SetTrigger("enemyHit");
        // Scarecrows play the hit animation but never lose hit points.
        if (tag == "Scarecrow")
        {
            return;
        }
        //Subtract lost hit points from the enemy's total.
        hp -= loss;

        //Check to see if the enemy has died.
        if (hp <= 0)
        {
            Debug.Log(transform.position.x);
            // The drop is spawned at z 1 and parented to the current dungeon level.
            food = Instantiate(food, new Vector3(transform.position.x, transform.position.y, 1f), Quaternion.identity) as GameObject;
            food.transform.SetParent(GameObject.FindGameObjectWithTag("levelContainer").GetComponent<LevelContainer>().dungeonLevel.transform);

            if(tag == "Golomb")
            {
                // Each Golomb kill is saved straight away and marks its quest condition, 8 or 9.
                SaveData.golombDead = 1;
                SaveData.SaveMe();
                Quests.instance.conditions[8] = 1;
                Quests.instance.RefreshQuests();
                Quests.instance.saveQuestsParams();
            }
            if (tag == "Golomb2")
            {
                SaveData.golomb2Dead = 1;
                SaveData.SaveMe();
                Quests.instance.conditions[9] = 1;
                Quests.instance.RefreshQuests();
                Quests.instance.saveQuestsParams();
            }
            hp = 0;
            imDead = true;
            // Condition 2 counts every enemy killed.
            Quests.instance.conditions[2] += 1;
            animator.SetTrigger("enemyDead");
            GetComponent<SpriteRenderer>().sortingLayerName = "EnemyDead";
            // Experience is the level squared. Example: level 5 gives 25.
            int xpGain = SaveData.currentLevel * SaveData.currentLevel;
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().updateXP(xpGain);
            // Leaving the list stops this enemy from moving. Once the list is empty, GameManager
            // opens the door.
            GameManager.instance.enemies.Remove(this);
            gameObject.layer = LayerMask.NameToLayer("Default");
        }
    }
}
