/*
 * Rolls a ring's damage bonus from SaveData.currentLevel; the integer Random.Range excludes its
 * upper bound, so level 10 gives 7 to 19.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Ring {

    public int damageAdd;


    void Start()
    {
        damageAdd = 0;
    }

    void Update()
    {

    }

    public void GenerateStats()
    {
        damageAdd = Random.Range(Mathf.Max(0, SaveData.currentLevel - 3), (SaveData.currentLevel * 2));

        if (SaveData.currentLevel > 15)
        {
            damageAdd = Random.Range(SaveData.currentLevel - 3, (int)Mathf.Pow(SaveData.currentLevel, 1.2f));
        }
    }

}
