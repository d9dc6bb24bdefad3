using UnityEngine;
using System;
using System.Collections.Generic;       //Allows us to use Lists.
using Random = UnityEngine.Random;      //Tells Random to use the Unity Engine random number generator.

public class DungeonLevel : MonoBehaviour
{
    //The number of columns on our game board.
    public int columns = 8;

    //The number of rows on our game board.
    public int rows = 8;

    //The range of the number of walls we want in our level.
    public Count wallCount = new Count(5, 9);

    //The range of the number of food points we want in our level.
    public Count foodCount = new Count(1, 5);

    //Prefab to spawn for exit.
    public GameObject exit;
    public GameObject closedExit;
    public GameObject exitToMain;
    GameObject instanceExit;
    GameObject instanceClosedExit;
    private bool doorOpen;
    public GameObject boss;
    public bool lockPlayer;
    public GameObject[] chest;
    //An array of floor tile prefabs.
    public GameObject[] floorTiles;
    public GameObject[] wallTiles;

    //An array of food tile prefabs.
    public GameObject[] foodTiles;

    //An array of enemies prefabs.
    public GameObject[] enemyTiles;

    //An array of outer wall tile prefabs.
    public GameObject[] outerWallTiles;

    public GameObject[] outerWallsCorners;

    public GameObject[] innerWalls;

    public GameObject[] bosses;

    public GameObject player;

    //A variable to store a reference to the transform of our Board object.
    private Transform boardHolder;

    //A list of possible locations to place tiles.
    private List<Vector3> gridPositions = new List<Vector3>();

    //Clears our list gridPositions and prepares it to generate a new board.
    void InitialiseList()
    {
        //Clear our list gridPositions.
        gridPositions.Clear();

        //Loop through x axis (columns).
        for (int x = 0; x < columns; x++)
        {
            //Within each column, loop through y axis (rows).
            for (int y = 0; y < rows; y++)
            {
                // Leaves out the 2x2 block of cells with x and y both 0 or 1, so walls, chests and
                // enemies never spawn in that corner.
                if (x > 1 || y > 1)
                {
                    // Leaves out the last column and row as well. On the default 8x8 board that
                    // gives 7*7 - 4 = 45 free cells.
                    if (x < columns - 1 && y < rows - 1)
                    {
                        //At each index add a new Vector3 to our list with the x and y coordinates of that position.
                        gridPositions.Add(new Vector3(x, y, 0f));
                    }
                }
            }
        }
    }


    //Sets up the outer walls and floor (background) of the game board.
    void BoardSetup()
    {
        // Each new board starts with the door locked, so YouShallPass can swap the exits again.
        doorOpen = false;

        //Loop along x axis, starting from -1 (to fill corner) with floor or outerwall edge tiles.
        for (int x = -1; x < columns + 1; x++)
        {
            //Loop along y axis, starting from -1 to place floor or outerwall tiles.
            for (int y = -1; y < rows + 1; y++)
            {
                //Choose a random tile from our array of floor tile prefabs and prepare to instantiate it.
                GameObject toInstantiate = floorTiles[Random.Range(0, floorTiles.Length)];

                // Floor cells and the left edge keep this identity rotation.
                Quaternion rotation = Quaternion.identity;
                //Check if we current position is at board edge, if so choose a random outer wall prefab from our array of outer wall tiles.
                if (x == -1 || x == columns || y == -1 || y == rows)
                {

                    // The four corners share one prefab. Only the rotation differs between them.
                    if (x == -1 && y == rows)
                    {
                        toInstantiate = outerWallsCorners[0];
                        rotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                    else if (x == columns && y == rows)
                    {
                        toInstantiate = outerWallsCorners[0];
                        rotation = Quaternion.Euler(0f, 0f, 270f);
                    }
                    else if (x == -1 && y == -1)
                    {
                        toInstantiate = outerWallsCorners[0];
                        rotation = Quaternion.Euler(0f, 0f, 90f);
                    }
                    else if (x == columns && y == -1)
                    {
                        toInstantiate = outerWallsCorners[0];
                        rotation = Quaternion.Euler(0f, 0f, 180f);
                    }
                    else
                    {
                        // Edge tiles are rotated by side. The left edge keeps identity. Corners
                        // were handled above, so at most one of these checks matches.
                        toInstantiate = outerWallTiles[Random.Range(0, outerWallTiles.Length)];
                        if (x == columns)
                        {
                            rotation = Quaternion.Euler(0f, 0f, 180f);
                        }
                        if (y == rows)
                        {
                            rotation = Quaternion.Euler(0f, 0f, 270f);
                        }
                        if (y == -1)
                        {
                            rotation = Quaternion.Euler(0f, 0f, 90f);
                        }
                    }
                }

                GameObject instance = null;
                // The exit row is fixed at 7, not derived from rows. On the default 8 rows it is
                // the right-edge cell just below the top corner.
                if ((x == columns) && (y == 7))
                {
                    // No outer wall is placed at this cell. The open and closed exits share it
                    // instead.
                    instanceExit = Instantiate(exit, new Vector3(x, y, 0f), Quaternion.identity) as GameObject;
                    instanceExit.transform.SetParent(transform);
                    instanceExit.SetActive(false);

                    // The closed exit shows until YouShallPass hides it and reveals the open one.
                    instanceClosedExit = Instantiate(closedExit, new Vector3(x, y, 0f), Quaternion.identity) as GameObject;
                    instanceClosedExit.transform.SetParent(transform);
                    instanceClosedExit.SetActive(true);
                }
                else
                {
                    // The left-edge cell at row 0 holds the exit back to the main scene instead of
                    // a wall.
                    if ((x == -1) && (y == 0))
                    {
                        instance = Instantiate(exitToMain, new Vector3(x, y, 0f), Quaternion.identity) as GameObject;
                    } else {
                        instance = Instantiate(toInstantiate, new Vector3(x, y, 0f), rotation) as GameObject;
                    }
                }
                // Instance stays null on the exit cell, because both exits were already parented
                // above.
                if (instance != null)
                {
                    instance.transform.SetParent(transform);
                }
            }
        }
    }
    //RandomPosition returns a random position from our list gridPositions.
    Vector3 RandomPosition()
    {
        //Declare an integer randomIndex, set it's value to a random number between 0 and the count of items in our List gridPositions.
        int randomIndex = Random.Range(0, gridPositions.Count);

        //Declare a variable of type Vector3 called randomPosition, set it's value to the entry at randomIndex from our List gridPositions.
        Vector3 randomPosition = gridPositions[randomIndex];

        //Remove the entry at randomIndex from the list so that it can't be re-used.
        gridPositions.RemoveAt(randomIndex);

        //Return the randomly selected Vector3 position.
        return randomPosition;
    }


    //LayoutObjectAtRandom accepts an array of game objects to choose from along with a minimum and maximum range for the number of objects to create.
    void LayoutObjectAtRandom(GameObject[] tileArray, int minimum, int maximum)
    {
        //Choose a random number of objects to instantiate within the minimum and maximum limits
        int objectCount = Random.Range(minimum, maximum + 1);

        //Instantiate objects until the randomly chosen limit objectCount is reached
        for (int i = 0; i < objectCount; i++)
        {
            //Choose a position for randomPosition by getting a random position from our list of available Vector3s stored in gridPosition
            Vector3 randomPosition = RandomPosition();

            //Choose a random tile from tileArray and assign it to tileChoice
            GameObject tileChoice = tileArray[Random.Range(0, tileArray.Length)];
            //Instantiate tileChoice at the position returned by RandomPosition with no change in rotation
            GameObject instance = Instantiate(tileChoice, randomPosition, Quaternion.identity) as GameObject;
            // Spawned objects are children of this level object, like the floor and edge tiles.
            instance.transform.SetParent(transform);
        }
        
    }


    //SetupScene initializes our level and calls the previous functions to lay out the game board
    public void SetupScene(int level)
    {
        //Creates the outer walls and floor.
        BoardSetup();

        //Reset our list of gridpositions.
        InitialiseList();

        //Instantiate a random number of wall tiles based on minimum and maximum, at randomized positions.
        LayoutObjectAtRandom (innerWalls, 3, 3);
        // InitialiseList must run before these calls, since every placement draws and removes a
        // cell from gridPositions. At most 3 + 9 + 1 + 6 = 19 cells are drawn, which fits in the
        // 45 free cells.
        LayoutObjectAtRandom(wallTiles, wallCount.minimum, wallCount.maximum);

        // Add chest

        if (SaveData.currentLevel > 4)
        {
            // Exactly one chest appears, and only from level 5 on.
            LayoutObjectAtRandom(chest, 1, 1);
        }

        //Determine number of enemies based on current level number.
        int enemyCount;

        // Level 1 gets 1 enemy, levels up to 3 get as many as the level, 4 to 10 get 4, and above
        // 10 get 6.
        if (SaveData.currentLevel < 4)
        {
            
            enemyCount = SaveData.currentLevel;
        } else
        {
            if ((SaveData.currentLevel >= 4) && (SaveData.currentLevel <= 10))
            {
                enemyCount = 4;
            } else
            {
                enemyCount = 6;
            }
        }

        // Every fifth level replaces the normal enemies with a single boss drawn from bosses.
        if (SaveData.currentLevel % 5 == 0)
        {
            enemyCount = 1;
            LayoutObjectAtRandom(bosses, enemyCount, enemyCount);
        }
        else
        {
            //Instantiate a number of enemies based on enemy count, at randomized positions.
            LayoutObjectAtRandom(enemyTiles, enemyCount, enemyCount);
        }
        // With this object at the world origin, the player lands on cell (0,0), inside the corner
        // kept free by InitialiseList.
        player.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// May be called on every enemy turn once no enemies remain. The doorOpen flag makes every call
    /// after the first do nothing.
    /// </summary>
    public void YouShallPass()
    {
        if (!doorOpen)
        {
            instanceClosedExit.SetActive(false);
            instanceExit.SetActive(true);
            doorOpen = true;
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //GenerateLevel

    void GenerateLevel()
    {

    }


    //Count class
    public class Count
    {
        //Minumum value for our Count class.
        public int minimum;

        //Maximum value for our Count class.
        public int maximum;

        //Assignment constructor.
        public Count(int min, int max)
        {
            minimum = min;
            maximum = max;
        }
    }
}
