using UnityEngine;
using System.Collections;
using System.Collections.Generic;       //Allows us to use Lists.
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
    //Awake is always called before any Start functions
    void Awake()
    {

        //Check if instance already exists
        if (instance == null)

            //if not, set instance to this
            instance = this;

        //If instance already exists and it's not this:
        else if (instance != this)
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy(gameObject);
        //Assign enemies to a new List of Enemy objects.
        enemies = new List<Enemy>();
        // Passing 0 keeps the current maximum and only clamps health and refreshes the slider.
        setPlayerHealthSlider();
        jamsCount = 0;

        //Call the InitGame function to initialize the first level 
        InitGame();
    }


    //Called when a scene is loaded, the parameter tells it which scene was loaded.
    void OnLevelWasLoaded(int level)
    {
    }


    //Initializes the game for each level.
    public void InitGame()
    {
        float ppu = 1;

        // Above 800 px of height ppu is 1.5, and above 1000 it is 2.
        if (Screen.height > 800)
        {
            ppu = 1.5f;
        }

        if (Screen.height > 1000)
        {
            ppu = 2;
        }
        camera.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        // The orthographic size is half the visible height in world units. Example: 1080 / (2 * 2
        // * 64) gives about 4.22.
        camera.orthographicSize = (Screen.height / (2 * ppu * 64f));
        myDPI.text = "DPI " + Screen.dpi;
        //Clear any Enemy objects in our List to prepare for next level.
        enemies.Clear();
    }


    public void GameOver()
    {
    }

    void Update()
    {
        // The camera follows only outside a box from 0 to 2 units right of the player and within 1
        // unit vertically. Only one axis is corrected per frame.
        if (player.transform.position.x - camera.transform.position.x > 2)
        {
            camera.transform.position = new Vector3(player.transform.position.x - 2, camera.transform.position.y, -10);
        } else if (player.transform.position.x - camera.transform.position.x < 0) {
            camera.transform.position = new Vector3(player.transform.position.x, camera.transform.position.y, -10);
        } else if (player.transform.position.y - camera.transform.position.y > 1)
        {
            camera.transform.position = new Vector3(camera.transform.position.x, player.transform.position.y - 1, -10);
        } else if (player.transform.position.y - camera.transform.position.y < -1)
        {
            camera.transform.position = new Vector3(camera.transform.position.x, player.transform.position.y + 1, -10);
        }
        //Check that playersTurn and enemiesMoving are not currently true
        if (playersTurn || enemiesMoving)

            //If any of these are true, return and do not start MoveEnemies.
            return;

        //Start moving enemies.
        StartCoroutine(MoveEnemies());
    }

    //Call this to add the passed in Enemy to the List of Enemy objects.
    public void AddEnemytoList(Enemy script)
    {
        enemies.Add(script);
    }

    //MoveEnemies is called if they have not moved yet, and pauses and makes each enemy move
    //once then hands back control to the player.
    IEnumerator MoveEnemies()
    {
        // Rebuilt each phase as an x,y snapshot of every enemy before any of them moves.
        enemiesPosTaken.Clear();
        for (var i = 0; i < enemies.Count; i++)
        {
            enemiesPosTaken.Add(new float[]{enemies[i].transform.position.x, enemies[i].transform.position.y});
        }
        enemiesMoving = true;

        yield return new WaitForSeconds(turnDelay);

        // Checked after the first delay of every enemy phase. YouShallPass ignores repeated calls.
        if (enemies.Count == 0)
        {
            levelContainer.GetComponent<LevelContainer>().dungeonLevel.GetComponent<DungeonLevel>().YouShallPass();
        }

        for (int i = 0; i < enemies.Count; i++)
        {

            enemies[i].MoveEnemy();
        }
        //Once Enemies are done moving, set playersTurn to true so player can move.
        yield return new WaitForSeconds(turnDelay);
        // Each enemy phase lasts two turnDelays, 0.14 s by default, before control returns to the
        // player.
        playersTurn = true;

        //Enemies are done moving, set enemiesMoving to false.
        enemiesMoving = false;
    }
    //Declare a static variable of type GameManager called instance. 
    //Static means that this variable belongs to the class and not to any specific instance of the GameManager class, so there can only ever be one instance. This also means that we only need a single reference of GameManager so we can access all its variables and functions at any time.
    public static GameManager instance = null;
    public GameObject levelContainer;
    public int jamsCount;
    public GameObject player;

    public void setPlayerHealthSlider(int newMaxHealth = 0)
    {
        // Zero means "keep the current maximum", so a maximum of 0 can never be set here.
        if (newMaxHealth != 0)
        {
            player.GetComponent<Player>().maxHealth = newMaxHealth;
        }
        // Health is clamped to 0..maxHealth before the ratio is shown. Example: 30 / 120 puts the
        // slider at 0.25.
        if (player.GetComponent<Player>().health > player.GetComponent<Player>().maxHealth)
        {
            player.GetComponent<Player>().health = player.GetComponent<Player>().maxHealth;
        }

        if (player.GetComponent<Player>().health < 0)
        {
            player.GetComponent<Player>().health = 0;
        }
        playerHealthSlider.value = ((float)player.GetComponent<Player>().health / (float)player.GetComponent<Player>().maxHealth);
    }

    public void setJamsCount(int jamsToAdd)
    {
        // A negative argument subtracts jars, and the label is refreshed either way.
        jamsCount += jamsToAdd;
        levelContainer.GetComponent<LevelContainer>().jamsCountText.text = "Jars: " +  jamsCount.ToString();
    }
    public Slider playerHealthSlider;

    public Camera camera;

    public List<Enemy> enemies;                             //List of all Enemy units, used to issue them move commands.

    public bool enemiesMoving;
    [HideInInspector]
    public long playerXP = 100;
    public bool playersTurn = true;                 //Boolean to check if it's players turn.
    public Text myDPI;
    public float turnDelay = 0.07f;                 //Delay between each Player turn.
    [HideInInspector]
    public List<float[]> enemiesPosTaken = new List<float[]>();
}
