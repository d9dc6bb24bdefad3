/*
 * Plays the hub and dungeon through HostTest's text commands and checks the hero's position, UI
 * texts, PlayerPrefs keys and quest condition counters. Every test enters from the main menu's
 * start button with the hero at (6,-313) in the hub; most dungeon tests store currentLevel first
 * so the game loads it, then press left six times into the entrance, where the hero starts at
 * (0,0).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The hero, the enemies and the dungeon floors, played from the host's game scene.</summary>
public class HeroTests : HostTest
{
    [Fact]
    public void WalkingMovesOneCellPaysWalkXpAndIsStoppedByWalls()
    {
        PlayerPrefs.SetInt("moveChance", 7);
        StartGame("left");
        Assert.Equal(new Vector3(5, -313, 0), Hero);
        Assert.Equal("XP: 10", Text("xpPointsText"));
        Assert.Equal(1, PlayerPrefs.GetInt("conditions0"));
        Assert.Equal(5, GameManager.instance.camera.transform.position.x);
        // The moveRight button steps back to x 6; the down press then runs into wall8 below, so
        // the hero stays put.
        Play("click moveRight", "down");
        Assert.Equal(new Vector3(6, -313, 0), Hero);
        // Both axes are held for one frame; the check below shows a single horizontal step, x 6
        // back to 5, with y unchanged.
        Input.axes["Vertical"] = 1;
        Input.axes["Horizontal"] = -1;
        Engine.Frame();
        Input.axes.Clear();
        Play("wait 1");
        Assert.Equal(new Vector3(5, -313, 0), Hero);
    }

    [Fact]
    public void ChoppingAWallShowsItAndTakesItDown()
    {
        StartGame("down");
        var wall = Tagged("DestructibleWall").Single(g => g.name == "wall8").GetComponent<Wall>();
        Assert.Equal("Forkrest", Text("enemyDescriptionName"));
        Assert.Equal("lvl0", Text("enemyDescriptionLevel"));
        Assert.Equal("health: " + wall.hp, Text("enemyDescriptionHealth"));
        Assert.InRange(wall.hp, 10, 16);
        // Four more downs are four hits; from hp between 10 and 16 they leave exactly 0.
        Play("down", "down", "down", "down");
        Assert.Equal(0, wall.hp);
        // The broken wall takes its damaged sprite and layer 0, and the fifth down walks onto its
        // cell at y -314.
        Assert.Equal("dmgSprite", wall.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0, wall.gameObject.layer);
        Assert.Empty(Tagged("Doughnut"));
        Play("down");
        Assert.Equal(new Vector3(6, -314, 0), Hero);
    }

    [Fact]
    public void HittingTheScarecrowPaysFourTimesAndCountsQuestFive()
    {
        PlayerPrefs.SetInt("attackChance", 7);
        // From x 6 two presses walk to x 8 and the other four hit the scarecrow, so conditions5
        // and the Hit triggers both count 4.
        StartGame("right", "right", "right", "right", "right", "right");
        var crow = Tagged("Scarecrow").Single().GetComponent<Enemy>();
        Assert.Equal(new Vector3(8, -313, 0), Hero);
        Assert.Equal(4, PlayerPrefs.GetInt("conditions5"));
        Assert.Equal(4, crow.GetComponent<Animator>().triggers.Count(t => t == "Hit1" || t == "Hit2"));
        Assert.Equal(crow.hpMax, crow.hp);
        Assert.Equal("Scarecrow", Text("enemyDescriptionName"));
        // Walk XP from the two steps sits on top of a multiple of 8000; a total of 8020 gives 8020
        // % 8000 = 20 and passes.
        Assert.True(SaveData.playerXP >= 8000 && SaveData.playerXP % 8000 < 1000);
    }

    [Fact]
    public void TheWalkatonQuadruplesWalkXpUntilLeftToTheLeft()
    {
        PlayerPrefs.SetInt("moveChance", 7);
        StartGame("left", "left");
        Assert.Equal("Walkaton", Text("enemyDescriptionName"));
        Play("left", "left");
        Assert.Equal("XP: 70", Text("xpPointsText"));
        Assert.Equal(1, Quests.instance.conditions[4]);
    }

    [Fact]
    public void TheEntranceBuildsFloorOne()
    {
        StartGame();
        // Up to twelve presses left, stopping once the entrance has switched the hub off.
        for (int i = 0; i < 12 && Scenes.hub.activeSelf; i++) Play("left");
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal("LVL:1", Text("floorlevelText"));
        Assert.Equal(new Vector3(0, 0, 0), Hero);
        var board = Scenes.dungeon.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject).ToList();
        Assert.Equal(4, board.Count(g => g.name == "outerWallCorner"));
        // Floors are 8 by 8 cells, 0 to 7; the border ring has 4 corners and 4 × 8 side cells,
        // less the exit at (8,7) and the way back at (-1,0), giving 30.
        Assert.Equal(4 * 8 - 2, board.Count(g => g.name == "outerWall"));
        Assert.True(board.Single(g => g.name == "closedExit").activeSelf);
        Assert.False(board.Single(g => g.name == "exit").activeSelf);
        Assert.Equal(new Vector3(8, 7, 0), board.Single(g => g.name == "exit").transform.position);
        Assert.Equal(new Vector3(-1, 0, 0), Tagged("ExitToMain").Single().transform.position);
        Assert.Equal(3, board.Count(g => g.name == "innerWall"));
        Assert.Single(Tagged("Enemy"));
        Assert.Empty(Tagged("Chest"));
    }

    /// <summary>
    /// The boss is tagged Enemy too, so at level 5 the single enemy counted is the boss itself.
    /// </summary>
    [Theory]
    [InlineData(3, 3, false, false)]
    [InlineData(5, 1, true, true)]
    [InlineData(7, 4, true, false)]
    [InlineData(12, 6, true, false)]
    public void EnemiesChestAndBossFollowTheLevel(int level, int enemies, bool chest, bool boss)
    {
        PlayerPrefs.SetInt("currentLevel", level);
        StartGame();
        EnterDungeon();
        Assert.Equal(enemies, Tagged("Enemy").Length);
        Assert.Equal(chest, Tagged("Chest").Any());
        Assert.Equal(boss, Tagged("Enemy").Any(g => g.name == "Boss"));
    }

    [Fact]
    public void EnemiesWalkTowardTheHeroAndHitHimWhenNextToHim()
    {
        PlayerPrefs.SetInt("currentLevel", 1);
        StartGame();
        EnterDungeon();
        ClearWalls();
        var enemy = Tagged("Enemy").Single().GetComponent<Enemy>();
        // enemyType is swapped on the live enemy and its pace follows: as a Zombum it covers x 5
        // to 3 in four turns.
        enemy.enemyType = "Zombum";
        Place(enemy.gameObject, 5, 0);
        Play("up", "down", "up", "down");
        Assert.Equal(3, enemy.transform.position.x);
        // As a Toughnut it covers x 3 to 1 in two turns.
        enemy.enemyType = "Toughnut";
        Play("up", "down");
        Assert.Equal(1, enemy.transform.position.x);
        // One frame of input toward the enemy, then up to 100 frames until the health text leaves
        // 100, once the enemy's hit lands.
        Input.axes["Horizontal"] = 1;
        Engine.Frame();
        Input.axes.Clear();
        for (int i = 0; i < 100 && Text("healthText") == "100"; i++) Engine.Frame();
        Assert.True(Engine.Components<PlayerBleedPanel>().Single().playerHitWound.activeSelf);
        Assert.Equal((100 - enemy.playerDamage).ToString(), Text("healthText"));
        Assert.Equal((100 - enemy.playerDamage) / 100f, GameManager.instance.playerHealthSlider.value, 3);
        var loss = Engine.Components<UIGainText>().Single().GetComponent<Text>();
        Assert.Equal("-" + enemy.playerDamage, loss.text);
        Assert.Equal(1f, loss.color.r);
    }

    [Fact]
    public void AnEnemyNeverStepsOntoACellAnotherHasTaken()
    {
        PlayerPrefs.SetInt("currentLevel", 2);
        StartGame();
        EnterDungeon();
        ClearWalls();
        var enemies = Tagged("Enemy").Select(g => g.GetComponent<Enemy>()).ToArray();
        // Both placed cells border (0,3); after one turn just one enemy holds that cell and the
        // two never share a position.
        Place(enemies[0].gameObject, 1, 3);
        Place(enemies[1].gameObject, 0, 4);
        Play("up");
        Assert.NotEqual(enemies[0].transform.position, enemies[1].transform.position);
        Assert.Contains(new Vector3(0, 3, 0), enemies.Select(e => e.transform.position));
    }

    [Fact]
    public void KillingTheLastEnemyPaysDropsFoodAndOpensTheExit()
    {
        PlayerPrefs.SetInt("currentLevel", 1);
        StartGame();
        EnterDungeon();
        var enemy = Tagged("Enemy").Single().GetComponent<Enemy>();
        Fight(enemy);
        Assert.Equal(0, enemy.hp);
        Assert.Equal("XP: 1", Text("xpPointsText"));
        Assert.Equal(new Vector3(1, 0, 1), Tagged("Food").Single().transform.position);
        Assert.Equal(1, Quests.instance.conditions[2]);
        Assert.Empty(GameManager.instance.enemies);
        // The exit opens only after one more hero turn, even though the enemy list is already
        // empty.
        Play("up");
        Assert.True(Tagged("Exit").Single().activeSelf);
        Assert.DoesNotContain(Tagged("Untagged"), g => g.name == "closedExit");
    }

    [Fact]
    public void TheOpenExitBuildsTheNextFloorAndTheHubExitGoesBack()
    {
        PlayerPrefs.SetInt("currentLevel", 1);
        StartGame();
        EnterDungeon();
        Fight(Tagged("Enemy").Single().GetComponent<Enemy>());
        Play("up");
        Place(Scenes.hero.gameObject, 7, 7);
        Play("right");
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal("LVL:2", Text("floorlevelText"));
        Assert.Equal(2, Tagged("Enemy").Length);
        Assert.Empty(Tagged("Food"));
        Assert.Equal(new Vector3(0, 0, 0), Hero);
        // From (0,0) a step left reaches the way back at (-1,0): the hub returns with the hero at
        // (3,-313) and the board is emptied.
        Play("left");
        Assert.True(Scenes.hub.activeSelf);
        Assert.Equal(new Vector3(3, -313, 0), Hero);
        Assert.Equal(0, Scenes.dungeon.transform.childCount);
    }

    [Fact]
    public void FoodAddsFlourAndADoughnutIsCountedAndSaved()
    {
        PlayerPrefs.SetInt("currentLevel", 1);
        StartGame();
        EnterDungeon();
        Fight(Tagged("Enemy").Single().GetComponent<Enemy>());
        // A destructible wall at (2,0) sits past the food at (1,0), so after the food is taken the
        // right presses chop it.
        Place(Tagged("DestructibleWall").First(), 2, 0);
        Play("right");
        Assert.Equal("Flour: 1", Text("jamsText"));
        Assert.Equal(1, PlayerPrefs.GetInt("playerJams"));
        // Chopping runs up to ten presses until the wall drops a doughnut; one more right picks it
        // up.
        for (int i = 0; i < 10 && !Tagged("Doughnut").Any(); i++) Play("right");
        Play("right");
        Assert.DoesNotContain(Tagged("Doughnut"), g => true);
        Assert.Equal(1, PlayerPrefs.GetInt("myDoughnuts"));
        Assert.Equal(1, Quests.instance.conditions[6]);
        Play("click mainButton");
        Assert.Equal(":1", Text("myDoughnuts"));
    }

    [Fact]
    public void TheChestOffersARingThatSwapsIsSavedAndComesBack()
    {
        PlayerPrefs.SetInt("currentLevel", 5);
        StartGame();
        EnterDungeon();
        var chest = Tagged("Chest").Single();
        Place(chest, 1, 0);
        Play("right");
        Assert.Contains("open", chest.GetComponent<Animator>().triggers);
        // The number after the "DMG + " prefix is the ring's bonus, between 2 and 9.
        int ring = int.Parse(Text("item3").Substring("DMG + ".Length));
        Assert.InRange(ring, 2, 9);
        Play("click item1");
        Assert.Equal("DMG + " + ring, Text("item1"));
        Assert.Equal("DMG + 0", Text("item3"));
        // Damage adds the ring to the base 5-10, so a ring of 4 shows D: 9-14.
        Assert.Equal("D: " + (5 + ring) + "-" + (10 + ring), Text("damageText"));
        // After leaving by the way back, a fresh unseeded Host.Start reloads the save with the
        // ring still in item1.
        Play("left");
        Assert.False(Button("item3").gameObject.activeSelf);
        Host.Start();
        Play("click startGameButton");
        Assert.Equal("DMG + " + ring, Text("item1"));
        Assert.Equal("D: " + (5 + ring) + "-" + (10 + ring), Text("damageText"));
    }

    [Fact]
    public void DeathShowsTheDiedButtonCountsAndReloadsTheGame()
    {
        // On a level 30 floor, two presses right beside the placed enemy end with the hero dead.
        PlayerPrefs.SetInt("currentLevel", 30);
        StartGame();
        EnterDungeon();
        var player = Scenes.hero;
        Place(Tagged("Enemy").First(), 1, 0);
        Play("right", "right");
        Assert.True(player.isDead);
        Assert.Equal(1, PlayerPrefs.GetInt("conditions3"));
        // The wait reloads the game: a new hero at the hub start, the died button hidden.
        Play("wait 1");
        Assert.NotSame(player, Scenes.hero);
        Assert.Equal(new Vector3(6, -313, 0), Hero);
        Assert.False(Button("diedButton").gameObject.activeSelf);
        Play("left");
        Assert.Equal(new Vector3(5, -313, 0), Hero);
    }

    [Fact]
    public void KillingTheGolombsIsSavedAndBringsGolomb2()
    {
        StartGame();
        // Up to 40 presses down, stopping once no Golomb has hp left.
        for (int i = 0; i < 40 && Tagged("Golomb").Any(g => g.GetComponent<Enemy>().hp > 0); i++) Play("down");
        Assert.Equal(1, PlayerPrefs.GetInt("golombDead"));
        Assert.Equal(1, PlayerPrefs.GetInt("conditions8"));
        Play("up", "up", "up");
        Assert.Empty(Tagged("Golomb"));
        var golomb2 = Tagged("Golomb2").Single().GetComponent<Enemy>();
        Assert.Equal(new Vector3(0, -314, 0), golomb2.transform.position);
        Play("left", "left", "left", "left", "down", "left");
        for (int i = 0; i < 40 && golomb2.hp > 0; i++) Play("left");
        Assert.Equal(1, PlayerPrefs.GetInt("golomb2Dead"));
        Assert.Equal(1, Quests.instance.conditions[9]);
    }

    [Fact]
    public void TheStairsUpLoadTheGameAgain()
    {
        StartGame();
        var player = Scenes.hero;
        // Stepping up from the hub start reloads the game with a new hero on the same cell.
        Play("up");
        Assert.NotSame(player, Scenes.hero);
        Assert.Equal(new Vector3(6, -313, 0), Hero);
    }
}
