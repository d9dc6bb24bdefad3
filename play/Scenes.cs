using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code as the engine's scene files would: every object is named
/// after the field that holds it, or after its handler or tag, and every field the scripts read is set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Both the hero and the blocking tiles go on this layer, and the scripts get the mask 1
    /// &lt;&lt; 8 = 256.
    /// </summary>
    public const int BlockingLayer = 8;

    /// <summary>The on-screen arrows: what pressing and releasing each one calls.</summary>
    public static readonly Dictionary<string, (Action press, Action release)> arrows = new Dictionary<string, (Action, Action)>();
    /// <summary>
    /// Set only when the game scene is built.
    /// </summary>
    public static Player hero;
    public static GameObject hub, dungeon;
    /// <summary>
    /// One sprite shared by every tile.
    /// </summary>
    static readonly Sprite blank = new Sprite { name = "blank" };

    /// <summary>
    /// Index 0 builds the main menu. Any other index builds the game scene.
    /// </summary>
    public static void Build(int index)
    {
        arrows.Clear();
        if (index == 0) MainMenuScene();
        else GameScene();
    }

    /// <summary>
    /// x and y are world coordinates and z is always 0. A null parent leaves the object at the
    /// root.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", params Type[] types)
    {
        var g = new GameObject(name, types) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        g.transform.SetParent(parent);
        return g;
    }

    static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        // RectTransform comes first, so a UI object's transform is a RectTransform. The casts in
        // MainMenuScene, TopMenuObject and GameScene rely on this.
        var all = new List<Type> { typeof(RectTransform) };
        all.AddRange(types);
        return Go(name, parent, 0, 0, "Untagged", all.ToArray());
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button with an Image, joined to its handler; a label is a child Text of the same name.</summary>
    static Button Btn(string name, Transform parent, Action onClick = null, string label = null)
    {
        var b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // An empty label still creates the child Text. Only null leaves the button without one.
        if (label != null) Label(name, b.transform, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static GameObject Hidden(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    /// <summary>A cell with a sprite and a 1 by 1 collider: blocking on the hero's layer, a trigger, or none.</summary>
    static GameObject Tile(string name, Transform parent, float x, float y, string tag = "Untagged", bool blocking = false, bool trigger = false, params Type[] types)
    {
        var all = new List<Type> { typeof(SpriteRenderer), typeof(Image) };
        if (blocking || trigger) all.Add(typeof(BoxCollider2D));
        all.AddRange(types);
        var g = Go(name, parent, x, y, tag, all.ToArray());
        g.GetComponent<SpriteRenderer>().sprite = blank;
        g.GetComponent<Image>().sprite = blank;
        // Linecast skips triggers, so only blocking tiles stop movement.
        if (blocking) g.layer = BlockingLayer;
        if (trigger) g.GetComponent<BoxCollider2D>().isTrigger = true;
        return g;
    }

    /// <summary>
    /// Built at the origin with no parent, then handed to Engine.Prefab.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged", bool blocking = false, bool trigger = false, params Type[] types) =>
        Engine.Prefab(Tile(name, null, 0, 0, tag, blocking, trigger, types));

    static Wall MakeWall(string name, Transform parent, float x, float y, GameObject doughnut)
    {
        var w = Tile(name, parent, x, y, "DestructibleWall", true, false, typeof(Wall)).GetComponent<Wall>();
        w.dmgSprite = new Sprite { name = "dmgSprite" };
        w.doughnut = doughnut;
        // Reads hub, so hub must be set before any wall is made. GameScene assigns it before the
        // wall prefab and the hub walls.
        w.mainLevel = hub;
        return w;
    }

    static Enemy MakeEnemy(string name, Transform parent, float x, float y, string tag, string type, int damage, int hpMax, GameObject food, GameObject xpGainText)
    {
        // Blocking, with a Rigidbody2D, so an enemy both stops Linecasts and counts as a body in
        // Physics2D.Step.
        var e = Tile(name, parent, x, y, tag, true, false, typeof(Rigidbody2D), typeof(Animator), typeof(Enemy)).GetComponent<Enemy>();
        e.blockingLayer = 1 << BlockingLayer;
        e.enemyType = type;
        e.playerDamage = damage;
        e.hpMax = hpMax;
        e.food = food;
        e.xpGainText = xpGainText;
        return e;
    }

    /// <summary>The sound manager that each scene with the top menu holds; a copy from an earlier scene destroys itself.</summary>
    static void SoundManagerObject()
    {
        var soundObject = Go("SoundManager", null, 0, 0, "Untagged", typeof(SoundManager));
        var sound = soundObject.GetComponent<SoundManager>();
        // Three separate sources, so effects, footsteps and music can play at the same time.
        sound.efxSource = soundObject.AddComponent<AudioSource>();
        sound.footStepsSource = soundObject.AddComponent<AudioSource>();
        sound.musicSource = soundObject.AddComponent<AudioSource>();
        sound.musicSource.clip = new AudioClip { name = "music" };
    }

    static void MainMenuScene()
    {
        SoundManagerObject();
        var canvas = Ui("myCanvas", null);
        var top = TopMenuObject(canvas.transform);
        var menu = Ui("MainMenu", canvas.transform, typeof(MainMenu)).GetComponent<MainMenu>();
        menu.myCanvas = (RectTransform)canvas.transform;
        menu.topMenu = (RectTransform)top.transform;
        // Runs StartButtonOnPress, then LoadLevel1, in that order.
        menu.startGameButton = Btn("startGameButton", canvas.transform, () => { menu.StartButtonOnPress(); menu.LoadLevel1(); }, "START");
        // No handler: clicking it invokes nothing.
        menu.toMainMenuButton = Btn("toMainMenuButton", canvas.transform, null, "MENU");
        Btn("ClearDataButtonOnPress", canvas.transform, menu.ClearDataButtonOnPress, "CLEAR DATA");
        menu.clearConfirmButton = Btn("clearConfirmButton", canvas.transform, menu.ClearDataConfirm, "SURE?");
        menu.getAndroid = Btn("getAndroid", canvas.transform, menu.AndroidOnClick, "GET ANDROID");
        // The empty label creates the child Text. It is fetched and renamed "host", so it no
        // longer shares the button's name, and its text is set afterwards.
        menu.hostGame = Btn("hostGame", canvas.transform, menu.HostOnClick, "");
        menu.host = menu.hostGame.GetComponentInChildren<Text>();
        menu.host.name = "host";
        menu.host.text = "HOST GAME";
        menu.norvatiaButton = Btn("norvatiaButton", canvas.transform, menu.NorvatiaOnClick, "STUDIO");
        menu.myLevel = Label("myLevel", canvas.transform);
        menu.myDoughnuts = Label("myDoughnuts", canvas.transform);
    }

    static TopMenu TopMenuObject(Transform canvas)
    {
        var top = Ui("TopMenu", canvas, typeof(TopMenu)).GetComponent<TopMenu>();
        // Sets the tag of the TopMenu object itself.
        top.tag = "TopMenu";
        top.sfxButton = Btn("sfxButton", top.transform, top.SfxOnClick, "SFX");
        top.musicButton = Btn("musicButton", top.transform, top.MusicOnClick, "MUSIC");
        top.faceButton = Btn("faceButton", top.transform, top.FaceOnClick, "LIKE");
        top.mainButton = Btn("mainButton", top.transform, top.MenuOnClick, "MENU");
        // Starts hidden. Clicking it runs HideUrlInfo.
        top.urlInfo = (RectTransform)Hidden(Btn("urlInfo", top.transform, top.HideUrlInfo, "The link opened in a new window.").gameObject).transform;
        return top;
    }

    static void GameScene()
    {
        // Managers, created first so that their Start runs first.
        SoundManagerObject();
        var swingObject = Go("SwingManager", null, 0, 0, "Untagged", typeof(SwingManager));
        swingObject.GetComponent<SwingManager>().efxSource = swingObject.AddComponent<AudioSource>();
        var gm = Go("GameManager", null, 0, 0, "Untagged", typeof(GameManager)).GetComponent<GameManager>();
        Go("Loader", null, 0, 0, "Untagged", typeof(Loader)).GetComponent<Loader>().gameManager = gm.gameObject;
        var container = Go("LevelContainer", null, 0, 0, "levelContainer", typeof(LevelContainer)).GetComponent<LevelContainer>();
        // The hero is a non-trigger box with a Rigidbody2D, so Physics2D.Step treats him as a
        // body. He starts at (6, -313), the cell of RandomFloor and TextPos.
        hero = Go("Player", container.transform, 6, -313, "Player", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(Player)).GetComponent<Player>();
        hero.gameObject.layer = BlockingLayer;
        hero.blockingLayer = 1 << BlockingLayer;
        // Created before any MakeWall call, which reads hub.
        hub = Go("mainLevel", container.transform);
        // Hidden at start, so Show reports the hub until the dungeon is activated.
        var level = Hidden(Go("dungeonLevel", container.transform, 0, 0, "Untagged", typeof(DungeonLevel))).GetComponent<DungeonLevel>();
        dungeon = level.gameObject;
        var canvas = Ui("Canvas", null);
        var questsPanel = Ui("questsPanel", canvas.transform, typeof(Quests));
        var quests = questsPanel.GetComponent<Quests>();
        // A trigger next to the hero, but neighbouring cells never overlap. The hero spans x 5.5
        // to 6.5 and the palace 6.5 to 7.5, and Overlap requires 6.5 < 6.5 - 0.001, which is
        // false. It fires only once the hero stands on x = 7.
        var palace = Tile("palace", container.transform, 7, -313, "Palace", false, true, typeof(Palace)).GetComponent<Palace>();
        var top = TopMenuObject(canvas.transform);
        var upgrades = Go("Upgrades", null, 0, 0, "Untagged", typeof(Upgrades)).GetComponent<Upgrades>();

        // Prefabs.
        var xpGainText = Engine.Prefab(Go("XPGainText", null, 0, 0, "Untagged", typeof(TextMesh), typeof(MeshRenderer), typeof(XPGainText))).GetComponent<XPGainText>();
        var uiGainText = Engine.Prefab(Ui("UIGainText", null, typeof(Text), typeof(UIGainText))).GetComponent<UIGainText>();
        var doughnut = Prefab("Doughnut", "Doughnut", false, true);
        var food = Prefab("Food", "Food", false, true);
        var floors = new[] { Prefab("floor1"), Prefab("floor2"), Prefab("floor3") };
        level.player = hero.gameObject;
        level.floorTiles = floors;
        // The prefab wall carries the doughnut. The hub walls get null.
        level.wallTiles = new[] { Engine.Prefab(MakeWall("DestructibleWall", null, 0, 0, doughnut).gameObject) };
        level.innerWalls = new[] { Prefab("innerWall", "Untagged", true) };
        level.outerWallTiles = new[] { Prefab("outerWall", "Untagged", true) };
        level.outerWallsCorners = new[] { Prefab("outerWallCorner", "Untagged", true) };
        level.exit = Prefab("exit", "Exit", false, true);
        level.closedExit = Prefab("closedExit", "Untagged", true);
        level.exitToMain = Prefab("exitToMain", "ExitToMain", false, true);
        level.chest = new[] { Prefab("chest", "Chest", false, true, typeof(Animator), typeof(Chest)) };
        level.enemyTiles = new[]
        {
            Engine.Prefab(MakeEnemy("Zombum", null, 0, 0, "Enemy", "Zombum", 5, 20, food, xpGainText.gameObject).gameObject),
            Engine.Prefab(MakeEnemy("Bounut", null, 0, 0, "Enemy", "Bounut", 4, 15, food, xpGainText.gameObject).gameObject),
            Engine.Prefab(MakeEnemy("Toughnut", null, 0, 0, "Enemy", "Toughnut", 8, 40, food, xpGainText.gameObject).gameObject),
        };
        level.bosses = new[] { Engine.Prefab(MakeEnemy("Boss", null, 0, 0, "Enemy", "Boss", 10, 100, food, xpGainText.gameObject).gameObject) };
        // The single boss prefab is also the current boss.
        level.boss = level.bosses[0];
        level.foodTiles = new[] { food };

        // The hub, on row y = -313.
        Tile("RandomFloor", hub.transform, 6, -313, "RandomFloor");
        // Exit at x = 0 lies left of wall10 at x = 1, so moving left from the hero reaches Exit
        // only once wall10 is gone.
        Tile("Exit", hub.transform, 0, -313, "Exit", false, true);
        container.wall10 = MakeWall("wall10", hub.transform, 1, -313, null);
        container.wall10.toBeDestroyed = true;
        Tile("Walkaton", hub.transform, 4, -313, "Walkaton", false, true);
        MakeEnemy("Scarecrow", hub.transform, 9, -313, "Scarecrow", "Scarecrow", 0, 10, food, xpGainText.gameObject);
        // wall8 sits just below the hero, with golomb one cell further down behind it.
        container.wall8 = MakeWall("wall8", hub.transform, 6, -314, null).gameObject;
        container.golomb = MakeEnemy("golomb", hub.transform, 6, -315, "Golomb", "Golomb", 5, 50, food, xpGainText.gameObject).gameObject;
        // Placed far from every other cell of the hub.
        container.golomb2 = MakeEnemy("golomb2", hub.transform, 8000, -8000, "Golomb2", "Golomb2", 5, 100, food, xpGainText.gameObject).gameObject;
        container.wall30 = MakeWall("wall30", hub.transform, 9, -314, null).gameObject;
        // A destructible wall that no container field holds.
        MakeWall("DestructibleWall", hub.transform, 3, -314, null);
        // Directly above the hero's start cell.
        Tile("StairsUp", hub.transform, 6, -312, "StairsUp", false, true);

        // The UI that the scripts read.
        var fade = Ui("fadeIn", canvas.transform, typeof(Image), typeof(Fade));
        // The fade starts fully black. The bleed panel below is red with alpha 0, so it starts
        // invisible.
        fade.GetComponent<Image>().color = Color.black;
        var bleed = Ui("playerBleedPanel", canvas.transform, typeof(Image), typeof(PlayerBleedPanel));
        bleed.GetComponent<Image>().color = new Color(1, 0, 0, 0);
        bleed.GetComponent<PlayerBleedPanel>().playerHitWound = Hidden(Ui("playerHitWound", bleed.transform, typeof(Image)));
        var description = Ui("enemyDescription", canvas.transform, typeof(Image));
        Ui("enemyDescriptionAvatar", description.transform, typeof(Image));
        Label("enemyDescriptionName", description.transform);
        Label("enemyDescriptionLevel", description.transform);
        Label("enemyDescriptionHealth", description.transform);
        Ui("enemyDescriptionSlider", description.transform, typeof(Slider));
        // Hidden after its children are added. They stay active themselves but are inactive in the
        // hierarchy, so Show skips them.
        Hidden(description);
        var healthPanel = Ui("HealthPanel", canvas.transform);
        healthPanel.tag = "HealthPanel";
        var jamsPanel = Ui("JamsPanel", canvas.transform);
        jamsPanel.tag = "JamsPanel";
        // Not a UI object and not under the canvas: a plain world-space point at the hero's cell.
        var textPos = Go("TextPos", null, 6, -313, "TextPos");
        var heroPanel = Ui("upgradeHero", canvas.transform);
        var castlePanel = Ui("upgradeCastle", canvas.transform);
        var descriptionPanel = Ui("upgradeDescription", canvas.transform);
        var newWeapon = Ui("newWeapon", canvas.transform);
        var welcome = Ui("welcomeBackPanel", canvas.transform);

        gm.levelContainer = container.gameObject;
        gm.player = hero.gameObject;
        // Tagged MainCamera.
        gm.camera = Go("camera", null, 0, 0, "MainCamera", typeof(Camera)).GetComponent<Camera>();
        gm.myDPI = Label("myDPI", canvas.transform);
        gm.playerHealthSlider = Ui("playerHealthSlider", healthPanel.transform, typeof(Slider)).GetComponent<Slider>();

        hero.dungeonLevel = level;
        hero.xpGainText = xpGainText;
        hero.uiGainText = uiGainText;
        hero.palace = palace.gameObject;
        hero.healthText = Label("healthText", healthPanel.transform);
        hero.textPos = textPos;
        hero.upgrades = upgrades;
        hero.enemyDescription = description;
        hero.upgradeDescription = descriptionPanel;
        hero.xpPointsText = Label("xpPointsText", canvas.transform);
        hero.playerBleedPanel = (RectTransform)bleed.transform;
        hero.footStepSfx = new AudioClip { name = "footStepSfx" };
        hero.swingSfx = new AudioClip { name = "swingSfx" };
        hero.collectSfx = new AudioClip { name = "collectSfx" };
        // The arrows get no onClick. Their handlers are reached through Scenes.arrows.
        hero.moveUp = Arrow("moveUp", canvas.transform, hero.moveUpButton, hero.moveUpButtonReleased);
        hero.moveDown = Arrow("moveDown", canvas.transform, hero.moveDownButton, hero.moveDownButtonReleased);
        hero.moveLeft = Arrow("moveLeft", canvas.transform, hero.moveLeftButton, hero.moveLeftButtonReleased);
        hero.moveRight = Arrow("moveRight", canvas.transform, hero.moveRightButton, hero.moveRightButtonReleased);

        container.player = hero;
        container.upgrades = upgrades;
        container.mainLevel = hub;
        container.dungeonLevel = dungeon;
        container.questsPanel = questsPanel;
        container.enemyDescription = description;
        container.upgradeHero = heroPanel;
        container.upgradeCastle = castlePanel;
        container.fadeIn = (RectTransform)fade.transform;
        container.welcomeBackPanel = (RectTransform)welcome.transform;
        container.earnText = Label("earnText", welcome.transform);
        // Named after its handler and held by no field.
        Btn("CloseWelcomeBackInfo", welcome.transform, container.CloseWelcomeBackInfo, "OK");
        container.floorlevelText = Label("floorlevelText", canvas.transform);
        container.jamsCountText = Label("jamsCountText", jamsPanel.transform);
        container.floors = floors;
        container.questsButton = Btn("questsButton", canvas.transform, container.ActivateQuests, "QUESTS");
        container.activateHeroUpgradesButton = Btn("activateHeroUpgradesButton", canvas.transform, container.activateHeroUpgrades, "HERO");
        container.activateCastleUpgradesButton = Btn("activateCastleUpgradesButton", canvas.transform, container.activateCastleUpgrades, "CASTLE");
        // Hidden and with no handler.
        container.diedButton = Hidden(Btn("diedButton", canvas.transform, null, "YOU DIED").gameObject).GetComponent<Button>();
        // Unlocked buttons get no label, so no child Text. The upgrade texts are added as their
        // children further down. Each locked twin has no handler and only shows its level.
        container.moveXPButton = Btn("moveXPButton", heroPanel.transform, upgrades.RefreshMoveUpgrade);
        container.attackXPButton = Btn("attackXPButton", heroPanel.transform, upgrades.RefreshAttackUpgrade);
        container.attackXPButtonLocked = Btn("attackXPButtonLocked", heroPanel.transform, null, "LVL 12");
        container.criticalButton = Btn("criticalButton", heroPanel.transform, upgrades.RefreshCriticalUpgrade);
        container.criticalButtonLocked = Btn("criticalButtonLocked", heroPanel.transform, null, "LVL 20");
        container.healthButton = Btn("healthButton", heroPanel.transform, upgrades.RefreshHealthUpgrade);
        container.healthButtonLocked = Btn("healthButtonLocked", heroPanel.transform, null, "LVL 4");
        container.generateXpButton = Btn("generateXpButton", castlePanel.transform, upgrades.RefreshBakeXPUpgrades);
        container.generateFlourButton = Btn("generateFlourButton", castlePanel.transform, upgrades.RefreshBakeJamUpgrades);
        container.generateFlourButtonLocked = Btn("generateFlourButtonLocked", castlePanel.transform, null, "LVL 16");
        container.idleButton = Btn("idleButton", castlePanel.transform, upgrades.RefreshIdleUpgrades);
        container.idleButtonLocked = Btn("idleButtonLocked", castlePanel.transform, null, "LVL 20");
        container.bakeButton = Btn("bakeButton", castlePanel.transform, upgrades.RefreshCraftWeaponUpgrades, "CRAFT WEAPON");
        container.bakeButtonLocked = Btn("bakeButtonLocked", castlePanel.transform, null, "LVL 8");
        // The empty labels give each item a child Text of the same name. item3 has no handler.
        container.item1 = Btn("item1", canvas.transform, container.SwapRing1, "").gameObject;
        container.item2 = Btn("item2", canvas.transform, container.SwapRing2, "").gameObject;
        container.item3 = Btn("item3", canvas.transform, null, "").gameObject;
        container.item1Desc = Label("item1Desc", canvas.transform, "swap with ring 1").gameObject;
        container.item2Desc = Label("item2Desc", canvas.transform, "swap with ring 2").gameObject;
        Btn("ShowRings", canvas.transform, container.ShowRings, "RINGS");

        quests.player = hero;
        quests.upgrades = upgrades;
        quests.activateQuests = container.questsButton;
        // Each quest button has an empty child Text and a QuestParameters component.
        quests.quest1Button = QuestButton("quest1Button", questsPanel.transform, quests.onButtonQ1Click);
        quests.quest2Button = QuestButton("quest2Button", questsPanel.transform, quests.onButtonQ2Click);
        quests.quest3Button = QuestButton("quest3Button", questsPanel.transform, quests.onButtonQ3Click);
        quests.quest4Button = QuestButton("quest4Button", questsPanel.transform, quests.onButtonQ4Click);

        palace.player = hero;
        palace.upgrades = upgrades;
        palace.xpGainText = xpGainText;
        palace.uiGainText = uiGainText;
        palace.jamsText = Label("jamsText", jamsPanel.transform);
        palace.xpSlider = Ui("xpSlider", castlePanel.transform, typeof(Slider)).GetComponent<Slider>();
        palace.jamSlider = Ui("jamSlider", castlePanel.transform, typeof(Slider)).GetComponent<Slider>();

        upgrades.player = hero;
        upgrades.palace = palace;
        upgrades.heroUpgradePanel = heroPanel;
        upgrades.castleUpgradePanel = castlePanel;
        upgrades.upgradesDescriptionPanel = descriptionPanel;
        upgrades.enemiesDescriptionPanel = description;
        upgrades.moveXPText = Label("moveXPText", container.moveXPButton.transform);
        upgrades.attackXpText = Label("attackXpText", container.attackXPButton.transform);
        upgrades.criticalXPText = Label("criticalXPText", container.criticalButton.transform);
        // Named apart from the hero's healthText, so names stay unique.
        upgrades.healthText = Label("upgradesHealthText", container.healthButton.transform);
        upgrades.bakeXPText = Label("bakeXPText", container.generateXpButton.transform);
        upgrades.bakeJamText = Label("bakeJamText", container.generateFlourButton.transform);
        upgrades.idleXPText = Label("idleXPText", container.idleButton.transform);
        upgrades.damageText = Label("damageText", canvas.transform);
        upgrades.upgradeDescription = Label("upgradeDescriptionText", descriptionPanel.transform);
        // No handler is attached here.
        upgrades.primaryUpgrade = Btn("primaryUpgrade", descriptionPanel.transform, null, "");
        upgrades.secondaryUpgrade = Btn("secondaryUpgrade", descriptionPanel.transform, null, "");
        upgrades.newWeapon = (RectTransform)newWeapon.transform;
        upgrades.newWeaponDescription = Label("newWeaponDescription", newWeapon.transform);
        Btn("TakeWeapon", newWeapon.transform, upgrades.TakeWeapon, "TAKE");
        Btn("ScrapWeapon", newWeapon.transform, upgrades.ScrapWeapon, "SCRAP");
        Btn("clearData", canvas.transform, upgrades.clearData, "CLEAR DATA");
        // Both confirm buttons start hidden.
        upgrades.clearYes = Hidden(Btn("clearYes", canvas.transform, upgrades.ClearConfirm, "YES").gameObject).GetComponent<Button>();
        upgrades.clearNo = Hidden(Btn("clearNo", canvas.transform, upgrades.ClearDenial, "NO").gameObject).GetComponent<Button>();
    }

    static Button Arrow(string name, Transform parent, Action press, Action release)
    {
        // A later arrow of the same name replaces the earlier pair.
        arrows[name] = (press, release);
        return Btn(name, parent);
    }

    static Button QuestButton(string name, Transform parent, Action onClick)
    {
        var b = Btn(name, parent, onClick, "");
        b.gameObject.AddComponent<QuestParameters>();
        return b;
    }
}
