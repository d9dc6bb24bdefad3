/*
 * Plays the castle hub of the game through the host, using xUnit facts. Each test seeds
 * PlayerPrefs first, because the game reads its saves as it starts. It then starts the game or the
 * main menu and drives it with scripted clicks and waits. Finally it reads back button texts,
 * visibility, PlayerPrefs and SaveData. Later checks in a test depend on the state that the
 * earlier Play steps left, so reordering steps changes what is being checked.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Upgrades, the palace, quests, the menus and the saves, played from the host.</summary>
public class CastleTests : HostTest
{
    [Fact]
    public void BuyingAHeroUpgradeSpendsXpRaisesItAndIsSaved()
    {
        // XP is saved as a string, so it is seeded with SetString rather than SetInt.
        PlayerPrefs.SetString("playerXP", "1000");
        StartGame();
        Assert.True(Green(Button("moveXPButton")));
        Assert.True(Green(Button("activateHeroUpgradesButton")));
        Assert.False(Button("healthButton").interactable);
        Play("click moveXPButton");
        Assert.Contains("10%</color> chance of <color=black>+10xp", Text("upgradeDescriptionText"));
        Assert.Equal("15% chance", Text("primaryUpgrade"));
        // The purchase costs 300 of the seeded 1000 XP, giving 700. The chance moves from 10% to
        // 15%, and the button then offers the next step of 20%.
        Play("click primaryUpgrade");
        Assert.Equal("XP: 700", Text("xpPointsText"));
        Assert.Equal("MOVE XP L:1", Text("moveXPText"));
        Assert.Equal("20% chance", Text("primaryUpgrade"));
        Assert.Equal(0.15f, Scenes.hero.moveChance);
        Assert.Equal(1, PlayerPrefs.GetInt("moveChance"));
        Assert.False(Green(Button("moveXPButton")));
        // After the purchase, the secondary upgrade leaves both XP and the saved moveAmount
        // unchanged.
        Play("click secondaryUpgrade");
        Assert.Equal("XP: 700", Text("xpPointsText"));
        Assert.Equal(0, PlayerPrefs.GetInt("moveAmount"));
    }

    [Fact]
    public void UpgradesUnlockByLevelAndStopAtMax()
    {
        // Level 12 unlocks health and attack XP but not critical. Health starts at level 7, so one
        // purchase takes it to level 8 and the button then reads MAX.
        PlayerPrefs.SetInt("currentLevel", 12);
        PlayerPrefs.SetInt("healthAmount", 7);
        PlayerPrefs.SetString("playerXP", "100000000");
        StartGame();
        Assert.True(Button("healthButton").interactable);
        Assert.True(Button("attackXPButton").interactable);
        Assert.False(Button("criticalButton").interactable);
        Assert.False(Button("attackXPButtonLocked").gameObject.activeSelf);
        Play("click healthButton", "click primaryUpgrade");
        Assert.Equal("MAX", Text("primaryUpgrade"));
        // XP is shown in compact form, so 100000000 reads as 100M and the cost of one upgrade is
        // too small to change the display.
        Assert.Equal("XP: 100M", Text("xpPointsText"));
        Play("click secondaryUpgrade");
        Assert.Equal(1, PlayerPrefs.GetInt("regenAmount"));
        Assert.Equal("HEALTH L:8", Text("upgradesHealthText"));
    }

    [Fact]
    public void ThePalaceOpensTheCastleMakesXpAndItsUpgradesBuy()
    {
        PlayerPrefs.SetString("playerXP", "600");
        StartGame("right");
        Assert.True(Button("activateCastleUpgradesButton").interactable);
        Assert.False(Button("activateHeroUpgradesButton").interactable);
        Assert.True(Green(Button("generateXpButton")));
        // One payment of 20 arrives within 3.5 seconds, so 600 becomes 620. The new total is
        // written to the save at once, together with the running flag.
        Play("wait 3.5");
        Assert.Equal("XP: 620", Text("xpPointsText"));
        Assert.Equal("620", PlayerPrefs.GetString("playerXP"));
        Assert.Equal(1, PlayerPrefs.GetInt("palaceIsRunning"));
        Play("click generateXpButton");
        Assert.Contains("20 xp</color> per <color=black>4 seconds", Text("upgradeDescriptionText"));
        Play("click primaryUpgrade");
        // Buying generate level 1 raises the payment from 20 to 25.
        Assert.Equal(25, Engine.Components<Palace>().Single().generateAmount);
        Assert.Equal("GENERATE XP L:1", Text("bakeXPText"));
    }

    [Fact]
    public void ARunningPalaceStartsOnLoadWithItsSavedIntervalAndMakesFlourAboveFifteen()
    {
        // The palace is seeded as already running, so it starts on load without a click. Level 16
        // is above the fifteen named in the test, so flour is made as well.
        PlayerPrefs.SetInt("palaceIsRunning", 1);
        PlayerPrefs.SetInt("generateTime", 4);
        PlayerPrefs.SetInt("currentLevel", 16);
        StartGame("wait 199");
        Assert.Equal("Flour: 1", Text("jamsText"));
        Assert.Equal(2, Engine.Components<Palace>().Single().generateTime);
        // XP shows with two decimals and a k suffix, so 2.00k to 2.46k to 2.86k only bounds each
        // 40-second gain to about 400 to 460.
        Assert.Equal("XP: 2.00k", Text("xpPointsText"));
        EnterDungeon();
        Play("wait 40");
        Assert.Equal("XP: 2.46k", Text("xpPointsText"));
        // Moving left from the dungeon returns to the hub, and XP keeps rising across the switch.
        Play("left", "wait 40");
        Assert.True(Scenes.hub.activeSelf);
        Assert.Equal("XP: 2.86k", Text("xpPointsText"));
    }

    [Fact]
    public void CraftingAWeaponSpendsFlourAndTakingItSetsTheDamage()
    {
        PlayerPrefs.SetInt("currentLevel", 8);
        PlayerPrefs.SetInt("playerJams", 20);
        // With 20 flour seeded, each craft costs 10: the first leaves 10 and the second leaves 0.
        StartGame("right", "click bakeButton", "click secondaryUpgrade");
        Assert.Equal("Flour: 20", Text("jamsText"));
        Play("click primaryUpgrade");
        Assert.Equal("Flour: 10", Text("jamsText"));
        Assert.StartsWith("Current: lvl8 ", Text("newWeaponDescription"));
        var upgrades = Engine.Components<Upgrades>().Single();
        Play("click TakeWeapon");
        Assert.False(upgrades.newWeapon.gameObject.activeSelf);
        Assert.Equal(upgrades.tempWeaponDamageValueLow, SaveData.weaponDamageValueLow);
        Assert.Equal(upgrades.weaponDamageValueLow, PlayerPrefs.GetInt("weaponDamageValueLow"));
        Assert.Equal("D: " + upgrades.weaponDamageValueLow + "-" + upgrades.weaponDamageValueHigh, Text("damageText"));
        // A weapon speed of 0 gives an attack rate of 0.8, and any other speed gives 0.6.
        Assert.Equal(upgrades.weaponSpeed == 0 ? 0.8f : 0.6f, Scenes.hero.attackRate);
        // Scrapping the second weapon leaves the damage taken from the first in place.
        Play("click primaryUpgrade", "click ScrapWeapon");
        Assert.False(upgrades.newWeapon.gameObject.activeSelf);
        Assert.Equal(SaveData.weaponDamageValueLow, upgrades.weaponDamageValueLow);
        Assert.Equal("Flour: 0", Text("jamsText"));
    }

    [Fact]
    public void AMetQuestTurnsGreenPaysAndStaysDoneAfterARestart()
    {
        // The like button opens the page through an ExternalEval call, which the host writes to
        // its output.
        StartGame("click faceButton");
        Assert.Contains("ExternalEval: window.open('https://www.facebook.com/", output.ToString());
        Assert.Equal("Like us 1 time(1)\n+15 health", Text("quest4Button"));
        Assert.True(Green(Button("quest4Button")));
        Assert.True(Green(Button("questsButton")));
        Play("click quest4Button");
        // The +15 reward takes health from 100 to 115. The quest slot then moves on to the next
        // quest, a death count starting at 0.
        Assert.Equal("115", Text("healthText"));
        Assert.False(Button("faceButton").gameObject.activeSelf);
        Assert.Equal("Die 3 times(0)\n+30 health", Text("quest4Button"));
        Assert.False(Green(Button("questsButton")));
        // Restarting the host and the game proves the finished quest, the health and the hidden
        // button all come back from the save.
        Host.Start();
        Play("click startGameButton");
        Assert.Equal("Die 3 times(0)\n+30 health", Text("quest4Button"));
        Assert.Equal("115", Text("healthText"));
        Assert.False(Button("faceButton").gameObject.activeSelf);
    }

    [Fact]
    public void ADamageQuestRaisesTheDamageAndEmptyButtonsReadMax()
    {
        // Quests 0 to 18 are marked done except quest 1. conditions1 = 5 meets its goal of level
        // 5, and every other quest button reads MAX.
        for (int i = 0; i < 19; i++) PlayerPrefs.SetInt("done" + i, i == 1 ? 0 : 1);
        PlayerPrefs.SetInt("conditions1", 5);
        StartGame();
        Assert.Equal("Reach 5 level(5)\n+5 damage", Text("quest1Button"));
        Assert.Equal("MAX", Text("quest2Button"));
        Play("click quest1Button");
        // The +5 reward is added to both ends of the damage range and saved as damageToAdd.
        Assert.Equal("D: 10-15", Text("damageText"));
        Assert.Equal("MAX", Text("quest1Button"));
        Assert.Equal(5, PlayerPrefs.GetInt("damageToAdd"));
    }

    [Fact]
    public void TimeAwayPaysXpAndFlourFromLevelTwenty()
    {
        PlayerPrefs.SetInt("currentLevel", 20);
        // The last quit time is stored as DateTime.ToBinary text. One hour back at level 20 pays
        // 900 XP and 1 flour.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-1).ToBinary().ToString());
        StartGame();
        Assert.Equal("You gained:\n900 XP\n1 flour", Text("earnText"));
        Assert.Equal("XP: 900", Text("xpPointsText"));
        Assert.Equal("Flour: 1", Text("jamsText"));
        Play("click CloseWelcomeBackInfo");
        Assert.False(Engine.Components<LevelContainer>().Single().welcomeBackPanel.gameObject.activeSelf);
        // Quitting writes the current time back to sysString, so the next start measures time away
        // from this moment.
        Engine.Quit();
        var quit = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("sysString")));
        Assert.True((DateTime.Now - quit).TotalSeconds < 60);
    }

    [Fact]
    public void TheMainMenuShowsTheSaveFadesTheLogoOpensLinksAndClearsData()
    {
        PlayerPrefs.SetInt("currentLevel", 3);
        PlayerPrefs.SetInt("myDoughnuts", 2);
        // Six seconds is enough for the logo button to be hidden. The level and the doughnut count
        // are read from the seeded save.
        Start("wait 6");
        Assert.Equal("LVL:3", Text("myLevel"));
        Assert.Equal(":2", Text("myDoughnuts"));
        Assert.False(Button("norvatiaButton").gameObject.activeSelf);
        Play("click getAndroid");
        Assert.Contains("ExternalEval: window.open('http://play.google.com/", output.ToString());
        Assert.True(Button("urlInfo").gameObject.activeSelf);
        Play("click urlInfo", "click hostGame");
        Assert.False(Button("urlInfo").gameObject.activeSelf);
        // Confirming the clear wipes every saved key, including the flag that the link notice has
        // been seen.
        Play("click ClearDataButtonOnPress", "click clearConfirmButton");
        Assert.False(Button("clearConfirmButton").gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("urlInfo"));
    }

    [Fact]
    public void TheTopMenuMutesSoundsAndReturnsToTheMenu()
    {
        Start("click musicButton");
        Assert.True(SaveData.muteSound);
        // A muted button shows an alpha of 0.3.
        Assert.Equal(0.3f, Button("musicButton").GetComponent<UnityEngine.UI.Image>().color.a);
        var menuSound = SoundManager.instance;
        Play("click musicButton", "click startGameButton", "click sfxButton");
        Assert.False(SaveData.muteSound);
        // Loading the game scene keeps the menu's SoundManager instance, and the switch logs no
        // exception.
        Assert.Same(menuSound, Engine.Components<SoundManager>().Single());
        Assert.DoesNotContain("Exception", output.ToString());
        Assert.True(SaveData.muteSfx);
        Assert.Equal(0.3f, Button("sfxButton").GetComponent<UnityEngine.UI.Image>().color.a);
        Play("click sfxButton", "click musicButton");
        Assert.False(SaveData.muteSfx);
        Assert.True(SaveData.muteSound);
        // Music is muted again, so the music source stays stopped until the next click unmutes it.
        Assert.False(SoundManager.instance.musicSource.isPlaying);
        Play("click musicButton");
        Assert.True(SoundManager.instance.musicSource.isPlaying);
        Play("click mainButton");
        // The main button loads scene 0, the menu, whose start button reads START.
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal("START", Text("startGameButton"));
    }

    [Fact]
    public void ClearingDataInTheGameAsksThenStartsAFreshSave()
    {
        PlayerPrefs.SetInt("currentLevel", 5);
        StartGame("click clearData");
        Assert.True(Button("clearYes").gameObject.activeSelf);
        // Declining hides the prompt and keeps the level 5 save.
        Play("click clearNo");
        Assert.False(Button("clearYes").gameObject.activeSelf);
        Assert.Equal("LVL: 5", Text("floorlevelText"));
        Play("click clearData", "click clearYes");
        Assert.Equal("LVL: 0", Text("floorlevelText"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentLevel"));
    }

    [Fact]
    public void NoAdIsShownWhenTheAdServiceHasNoneReady()
    {
        // On a mobile platform the game initialises ads with its game id. Advertisement.isReady
        // always returns false, so no ad is shown and adSeen stays false.
        Application.isMobilePlatform = true;
        StartGame();
        Assert.Equal("YOUR_UNITY_ADS_GAME_ID", Advertisement.gameId);
        Assert.False(SaveData.adSeen);
    }
}
