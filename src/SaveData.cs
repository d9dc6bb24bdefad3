/*
 * Static store of game progress and upgrade values, saved to PlayerPrefs under keys named after
 * each field. SaveMe and LoadMe handle most ints. XP is a long, so SaveLong and LoadLong store it
 * as a string. Jams are written only by SaveJams but read in LoadMe, and ring damage has its own
 * pair of methods. Because every member is static, all scripts share the same values, and a change
 * is stored only when the matching save method runs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public sealed class SaveData : IData {
    public static bool isTesting = true;

    /// <summary>
    /// None of the save methods here write these flags, so in this class they last only for the
    /// current run.
    /// </summary>
    public static bool isNewGame;
    public static bool adSeen;
    public static bool logoSeen;
    public static bool muteSound;
    public static bool muteSfx;

    /// <summary>
    /// These defaults apply only until LoadMe runs, which overwrites them and then applies its own
    /// minimums.
    /// </summary>
    public static int weaponSpeed = 1;
    public static int weaponDamageValueLow = 1;
    public static int weaponDamageValueHigh = 10;

    public static int myDoughnuts;
    public static int golombDead;
    public static int golomb2Dead;
    public static long playerXP;
    public static int playerJams;
    public static int palaceIsRunning;
    public static int urlInfo;
    public static int chestOpened;

    /// <summary>
    /// Read by Ring.GenerateStats to scale ring damage.
    /// </summary>
    public static int currentLevel;

    public static int moveChance;
    public static int moveAmount;
    public static int moveCost;

    public static int attackChance;
    public static int attackAmount;
    public static int attackCost;

    public static int criticalChance;
    public static int criticalAmount;
    public static int criticalCost;

    public static int healthAmount;
    public static int regenAmount;
    public static int healthCost;

    public static int generateTime;
    public static int generateAmount;
    public static int generateCost;

    public static int generateJamTime;
    public static int generateJamAmount;
    public static int generateJamCost;

    public static int generateXPIdle;
    public static int generateJamIdle;
    public static int generateIdleCost;

    public static int craftWeaponNormal;
    public static int craftWeaponMagic;
    public static int craftWeaponCost;
    public static int weaponLevel;
    public static int weaponDamage;
    public static int magicWeapon;

    public static void RingSave()
    {

        PlayerPrefs.SetInt("ring1dmg", ring1dmg);
        PlayerPrefs.SetInt("ring2dmg", ring2dmg);


    }

    public static void RingLoad()
    {

        ring1dmg = PlayerPrefs.GetInt("ring1dmg");
        ring2dmg = PlayerPrefs.GetInt("ring2dmg");


    }

    public static int ring1dmg;
    public static int ring2dmg;

    /// <summary>
    /// Stored as text because PlayerPrefs.SetInt holds only an int, which the long XP value could
    /// exceed.
    /// </summary>
    public static void SaveLong()
    {
        PlayerPrefs.SetString("playerXP", playerXP.ToString());
    }




    public static void SaveJams()
    {
        PlayerPrefs.SetInt("playerJams", playerJams);
    }


    /// <summary>
    /// Called by Quests after a health reward and by TopMenu when the link notice is shown, so a
    /// call also stores every other value listed here.
    /// </summary>
    public static void SaveMe()
    {

        PlayerPrefs.SetInt("myDoughnuts", myDoughnuts);
        PlayerPrefs.SetInt("urlInfo", urlInfo);
        PlayerPrefs.SetInt("golombDead", golombDead);
        PlayerPrefs.SetInt("golomb2Dead", golomb2Dead);
        PlayerPrefs.SetInt("chestOpened", chestOpened);
        PlayerPrefs.SetInt("palaceIsRunning", palaceIsRunning);

        PlayerPrefs.SetInt("currentLevel", currentLevel);

        PlayerPrefs.SetInt("moveChance", moveChance);
        PlayerPrefs.SetInt("moveAmount", moveAmount);


        PlayerPrefs.SetInt("attackChance", attackChance);
        PlayerPrefs.SetInt("attackAmount", attackAmount);


        PlayerPrefs.SetInt("criticalChance", criticalChance);
        PlayerPrefs.SetInt("criticalAmount", criticalAmount);


        PlayerPrefs.SetInt("healthAmount", healthAmount);
        PlayerPrefs.SetInt("regenAmount", regenAmount);


        PlayerPrefs.SetInt("generateTime", generateTime);
        PlayerPrefs.SetInt("generateAmount", generateAmount);

        PlayerPrefs.SetInt("generateJamTime", generateJamTime);
        PlayerPrefs.SetInt("generateJamAmount", generateJamAmount);

        PlayerPrefs.SetInt("generateXPIdle", generateXPIdle);
        PlayerPrefs.SetInt("generateJamIdle", generateJamIdle);

        PlayerPrefs.SetInt("craftWeaponNormal", craftWeaponNormal);
        PlayerPrefs.SetInt("craftWeaponMagic", craftWeaponMagic);

        PlayerPrefs.SetInt("weaponSpeed", weaponSpeed);
        PlayerPrefs.SetInt("weaponDamage", weaponDamage);
        PlayerPrefs.SetInt("magicWeapon", magicWeapon);
        PlayerPrefs.SetInt("weaponDamageValueLow", weaponDamageValueLow);
        PlayerPrefs.SetInt("weaponDamageValueHigh", weaponDamageValueHigh);

        PlayerPrefs.SetInt("weaponLevel", weaponLevel);


    }


    /// <summary>
    /// A missing key reads as an empty string and gives 0; other text goes through long.Parse,
    /// which throws if the text is not a valid number.
    /// </summary>
    public static void LoadLong()
    {
        if (PlayerPrefs.GetString("playerXP").Length > 0)
        {
            playerXP = long.Parse(PlayerPrefs.GetString("playerXP"));
        }
        else
        {
            playerXP = 0;
        }

    }

    /// <summary>
    /// Missing keys read as 0 through GetInt, so on a fresh save everything starts at zero except
    /// the two damage values corrected below.
    /// </summary>
    public static void LoadMe()
    {

        myDoughnuts = PlayerPrefs.GetInt("myDoughnuts");
        urlInfo = PlayerPrefs.GetInt("urlInfo");
        golombDead = PlayerPrefs.GetInt("golombDead");
        golomb2Dead = PlayerPrefs.GetInt("golomb2Dead");
        chestOpened = PlayerPrefs.GetInt("chestOpened");

        currentLevel = PlayerPrefs.GetInt("currentLevel");

        palaceIsRunning = PlayerPrefs.GetInt("palaceIsRunning");
        playerJams = PlayerPrefs.GetInt("playerJams");

        moveChance = PlayerPrefs.GetInt("moveChance");
        moveAmount = PlayerPrefs.GetInt("moveAmount");
        moveCost = PlayerPrefs.GetInt("moveCost");


        attackChance = PlayerPrefs.GetInt("attackChance");
        attackAmount = PlayerPrefs.GetInt("attackAmount");
        attackCost = PlayerPrefs.GetInt("attackCost");

        criticalChance = PlayerPrefs.GetInt("criticalChance");
        criticalAmount = PlayerPrefs.GetInt("criticalAmount");
        criticalCost = PlayerPrefs.GetInt("criticalCost");


        healthAmount = PlayerPrefs.GetInt("healthAmount");
        regenAmount = PlayerPrefs.GetInt("regenAmount");
        healthCost = PlayerPrefs.GetInt("healthCost");


        generateTime = PlayerPrefs.GetInt("generateTime");
        generateAmount = PlayerPrefs.GetInt("generateAmount");
        generateCost = PlayerPrefs.GetInt("generateCost");


        generateJamTime = PlayerPrefs.GetInt("generateJamTime");
        generateJamAmount = PlayerPrefs.GetInt("generateJamAmount");
        generateJamCost = PlayerPrefs.GetInt("generateJamCost");

        generateXPIdle = PlayerPrefs.GetInt("generateXPIdle");
        generateJamIdle = PlayerPrefs.GetInt("generateJamIdle");

        generateIdleCost = PlayerPrefs.GetInt("generateIdleCost");

        craftWeaponNormal = PlayerPrefs.GetInt("craftWeaponNormal");
        craftWeaponMagic = PlayerPrefs.GetInt("craftWeaponMagic");
        craftWeaponCost = PlayerPrefs.GetInt("craftWeaponCost");

        weaponSpeed = PlayerPrefs.GetInt("weaponSpeed");
        weaponDamage = PlayerPrefs.GetInt("weaponDamage");
        magicWeapon = PlayerPrefs.GetInt("magicWeapon");
        weaponLevel = PlayerPrefs.GetInt("weaponLevel");

        // Lifts any stored value under 5 to 5, so even the default 1 becomes 5 after a load; a
        // stored 3 also becomes 5.
        weaponDamageValueLow = PlayerPrefs.GetInt("weaponDamageValueLow");
        if (weaponDamageValueLow < 5)
            weaponDamageValueLow = 5;

        // Only an exact 0, as on a fresh save, becomes 10; any other stored value is kept.
        weaponDamageValueHigh = PlayerPrefs.GetInt("weaponDamageValueHigh");
        if (weaponDamageValueHigh == 0)
            weaponDamageValueHigh = 10;




    }




}
