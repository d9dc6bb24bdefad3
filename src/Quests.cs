/*
 * Builds a fixed list of nineteen quests, shows them on four buttons, and pays a health or damage
 * reward when a shown quest is claimed. A quest does not hold its own progress: its `current`
 * field picks a slot in the shared `conditions` array that other scripts increase (TopMenu sets
 * slot 7), and it counts as ready when `condition <= conditions[current]`. FindQuestForButton
 * gives a button the first quest that is neither done nor reserved, RefreshQuests redraws all four
 * buttons and tints ready ones green, and onButtonQClick pays out, marks the quest done and takes
 * the next one. Progress, done flags and reward totals go through PlayerPrefs, and Start loads
 * them before assigning quests so finished ones are skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class Quests : MonoBehaviour
{
    /// <summary>
    /// Singleton reached by other scripts such as TopMenu; the first instance keeps it, later
    /// copies destroy their GameObject.
    /// </summary>
    public static Quests instance = null;

    /// <summary>
    /// Summary button: RefreshQuests paints it white when no shown quest is ready, and
    /// RefreshButton gives it the green colours of a ready quest.
    /// </summary>
    public Button activateQuests;

    /// <summary>
    /// Each quest button must carry a QuestParameters component whose questNumber holds the index
    /// into questsList, or -1 once no quests are left.
    /// </summary>
    public Button quest1Button;
    public Button quest2Button;
    public Button quest3Button;
    public Button quest4Button;
    public Player player;

    //class quest needed for adding new quests
    public class Quest
    {
        public string description;
        public string description2;
        /// <summary>
        /// Target amount, compared with conditions[current]; the quest is ready once that counter
        /// reaches it.
        /// </summary>
        public int condition;
        /// <summary>
        /// Index into the conditions array, not a progress value; the quests here use 0 to 9, which
        /// fits the ten slots.
        /// </summary>
        public int current;
        public string rewardId;
        public int reward;
        public int currentQuest;
        /// <summary>
        /// Saved as "done" + list index, so it survives restarts.
        /// </summary>
        public bool done;
        /// <summary>
        /// Marks a quest as reserved by a button in this session; it is never saved, so after a
        /// restart the unfinished quests are handed out from the start of the list again.
        /// </summary>
        public bool active;
    }

    /// <summary>
    /// List order matters: the index is both the PlayerPrefs key suffix for done flags and the
    /// button's questNumber, so inserting or reordering quests moves saved done flags onto other
    /// quests.
    /// </summary>
    private List<Quest> questsList = new List<Quest>();
    /// <summary>
    /// Set to 1 when the quest that tracks counter 7 is claimed, and saved under "hideFacebook".
    /// </summary>
    public int hideFacebook;

    /// <summary>
    /// Running totals of claimed health and damage rewards, saved with the quest data.
    /// </summary>
    public int healthToAdd;
    public int damageToAdd;
    public Upgrades upgrades;
    /// <summary>
    /// Shared progress counters, one per kind of task, picked by Quest.current.
    /// </summary>
    public int[] conditions;

    /// <summary>
    /// Scratch flag for RefreshQuests: set true first and cleared by any RefreshButton call that
    /// finds a ready quest.
    /// </summary>
    public bool paintItWhite = true;

    void Start()
    {
        // Allocated before LoadQuestsParams fills it, so with ten slots every quest's current must
        // stay below 10.
        conditions = new int[10];
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Keeps the surviving instance, with its quest list and counters, alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);

        //add quests

        Quest quest = new Quest
        {
            description = "Walk",
                description2 = "meters",
                condition = 100,
                current = 0,
                reward = 10,
                rewardId = "health",
        };
        // Counter 0, target 100, reward 10 health.
        questsList.Add(quest);

        Quest quest2 = new Quest
        {
            description = "Reach",
                description2 = "level",
                condition = 5,
                current = 1,
                reward = 5,
                rewardId = "damage",
        };
        questsList.Add(quest2);

        Quest quest3 = new Quest
        {
            description = "Defeat",
                description2 = "enemies",
                condition = 10,
                current = 2,
                reward = 10,
                rewardId = "damage",
        };
        questsList.Add(quest3);

        Quest quest4 = new Quest
        {
            description = "Like us",
                description2 = "time",
                condition = 1,
                current = 7,
                reward = 15,
                rewardId = "health",
        };
        questsList.Add(quest4);

        Quest quest5 = new Quest
        {
            description = "Die",
                description2 = "times",
                condition = 3,
                current = 3,
                reward = 30,
                rewardId = "health",
        };
        questsList.Add(quest5);

        Quest quest6 = new Quest
        {
            description = "Rescue",
                description2 = "doughnuts",
                condition = 10,
                current = 6,
                reward = 20,
                rewardId = "health",
        };
        questsList.Add(quest6);

        Quest quest7 = new Quest
        {
            description = "Run",
                description2 = "meters",
                condition = 100,
                current = 4,
                reward = 20,
                rewardId = "health",
        };
        questsList.Add(quest7);

        Quest quest8 = new Quest
        {
            description = "Attack scarecrow",
                description2 = "times",
                condition = 50,
                current = 5,
                reward = 20,
                rewardId = "damage",
        };
        questsList.Add(quest8);


        // Reuses counter 0 with a larger target, so progress carries over: 150 meters walked
        // completes the first quest and shows 150 toward 3000 here.
        Quest quest9 = new Quest
        {
            description = "Walk",
                description2 = "meters",
                condition = 3000,
                current = 0,
                reward = 50,
                rewardId = "health",
        };
        questsList.Add(quest9);



        Quest quest10 = new Quest
        {
            description = "Reach",
                description2 = "level",
                condition = 30,
                current = 1,
                reward = 50,
                rewardId = "damage",
        };
        questsList.Add(quest10);



        Quest quest11 = new Quest
        {
            description = "Defeat",
                description2 = "enemies",
                condition = 200,
                current = 2,
                reward = 100,
                rewardId = "damage",
        };
        questsList.Add(quest11);

        Quest quest12 = new Quest
        {
            description = "Die",
                description2 = "times",
                condition = 10,
                current = 3,
                reward = 100,
                rewardId = "health",
        };
        questsList.Add(quest12);


        Quest quest13 = new Quest
        {
            description = "Run",
                description2 = "meters",
                condition = 500,
                current = 4,
                reward = 200,
                rewardId = "health",
        };
        questsList.Add(quest13);

        Quest quest14 = new Quest
        {
            description = "Attack scarecrow",
                description2 = "times",
                condition = 400,
                current = 5,
                reward = 200,
                rewardId = "damage",
        };
        questsList.Add(quest14);

        Quest quest15 = new Quest
        {
            description = "Rescue",
                description2 = "doughnuts",
                condition = 100,
                current = 6,
                reward = 200,
                rewardId = "health",
        };
        questsList.Add(quest15);

        Quest quest16 = new Quest
        {
            description = "Defeat",
                description2 = "enemies",
                condition = 400,
                current = 2,
                reward = 300,
                rewardId = "damage",
        };
        questsList.Add(quest16);

        Quest quest17 = new Quest
        {
            description = "Walk",
                description2 = "meters",
                condition = 6000,
                current = 0,
                reward = 2000,
                rewardId = "health",
        };
        questsList.Add(quest17);

        Quest quest18 = new Quest
        {
            description = "Kill",
                description2 = "pidgeon",
                condition = 1,
                current = 8,
                reward = 500,
                rewardId = "damage",
        };
        questsList.Add(quest18);

        Quest quest19 = new Quest
        {
            description = "Kill",
                description2 = "pidgeon2",
                condition = 1,
                current = 9,
                reward = 3000,
                rewardId = "health",
        };
        questsList.Add(quest19);

        // Loading first sets the done flags, so InitiateQuests skips finished quests when it
        // reserves them.
        LoadQuestsParams();
        InitiateQuests();

    }

    /// <summary>
    /// Each call reserves a different quest because the previous one is already marked active; on a
    /// fresh save the buttons get indices 0, 1, 2 and 3.
    /// </summary>
    public void InitiateQuests()
    {
        FindQuestForButton(quest1Button);
        FindQuestForButton(quest2Button);
        FindQuestForButton(quest3Button);
        FindQuestForButton(quest4Button);
    }

    /// <summary>
    /// Button click handlers; each passes its own button to the shared claim logic.
    /// </summary>
    public void onButtonQ1Click()
    {
        onButtonQClick(quest1Button);

    }

    public void onButtonQ2Click()
    {
        onButtonQClick(quest2Button);
    }

    public void onButtonQ3Click()
    {
        onButtonQClick(quest3Button);
    }

    public void onButtonQ4Click()
    {
        onButtonQClick(quest4Button);
    }

    /// <summary>
    /// Writes only done flags that are true and never writes a 0, so once a "done" key is 1 it
    /// stays 1. All ten counters are written every time.
    /// </summary>
    public void saveQuestsParams()
    {
        PlayerPrefs.SetInt("hideFacebook", hideFacebook);
        PlayerPrefs.SetInt("healthToAdd", healthToAdd);
        PlayerPrefs.SetInt("damageToAdd", damageToAdd);

        for (int i = 0; i < questsList.Count; i++)
        {
            if (questsList[i].done == true)
            {
                PlayerPrefs.SetInt("done" + i, 1);
            }
        }

        for (int i = 0; i < conditions.Length; i++)
        {
            PlayerPrefs.SetInt("conditions" + i, conditions[i]);
        }
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a new save loads no done quests, zero
    /// counters and zero reward totals. Done flags already true in memory are not cleared.
    /// </summary>
    public void LoadQuestsParams()
    {
        for (int i = 0; i < questsList.Count; i++)
        {
            if (PlayerPrefs.GetInt("done" + i) == 1)
            {
                questsList[i].done = true;
            }
        }

        for (int i = 0; i < conditions.Length; i++)
        {
            conditions[i] = PlayerPrefs.GetInt("conditions" + i);
        }

        hideFacebook = PlayerPrefs.GetInt("hideFacebook");

        healthToAdd = PlayerPrefs.GetInt("healthToAdd");
        damageToAdd = PlayerPrefs.GetInt("damageToAdd");
    }

    /// <summary>
    /// Claims the quest shown on the button. A questNumber of -1 (the "MAX" state) or a quest whose
    /// counter is below its target makes the click do nothing.
    /// </summary>
    public void onButtonQClick(Button qButton)
    {
        int qNumber = qButton.GetComponent<QuestParameters>().questNumber;
        if (qNumber >= 0)
        {
            if (questsList[qNumber].condition <= conditions[questsList[qNumber].current])
            {

                // Hides the top menu's button by looking up the object tagged "TopMenu", so that
                // object must be in the scene.
                if (questsList[qNumber].current == 7) { // facebook

                    hideFacebook = 1;

                    GameObject topMenu = GameObject.FindGameObjectWithTag("TopMenu");
                    topMenu.GetComponent<TopMenu>().faceButton.gameObject.SetActive(false);
                }


                // A health reward raises both maximum and current health by the reward, then saves
                // SaveData and the quest data and refreshes the upgrade screen.
                if (questsList[qNumber].rewardId == "health")
                {

                    healthToAdd += questsList[qNumber].reward;

                    player.maxHealth += questsList[qNumber].reward;
                    player.health += questsList[qNumber].reward;


                    player.updateHealthText();
                    SaveData.SaveMe();
                    saveQuestsParams();
                    upgrades.refreshHealth();
                    upgrades.RefreshButtonNames();

                }

                // A damage reward only adds to the total and updates the text; it is saved by the
                // saveQuestsParams call below.
                if (questsList[qNumber].rewardId == "damage")
                {
                    damageToAdd += questsList[qNumber].reward;
                    upgrades.SetDamageText();
                }

                // Marked done before FindQuestForButton runs, so this quest cannot be handed back
                // to the same button.
                questsList[qNumber].done = true;


                // RefreshButton only paints ready buttons green and never back, so the colours are
                // reset to white here before the next quest is shown.
                ColorBlock qButtonColors = qButton.colors;

                qButtonColors.normalColor = Color.white;
                qButtonColors.highlightedColor = Color.white;
                qButtonColors.pressedColor = Color.white;
                qButton.colors = qButtonColors;


                // Puts the next free quest on this button; FindQuestForButton also redraws all
                // four buttons.
                FindQuestForButton(qButton);
                saveQuestsParams();

            }
        }
    }


    /// <summary>
    /// Scans the list in order and reserves the first quest that is neither done nor active. The
    /// else branch acts only on the last index, so "MAX" and -1 are set only when no quest is free.
    /// </summary>
    public void FindQuestForButton(Button qButton)
    {
        for (int i = 0; i < questsList.Count; i++)
        {
            if (questsList[i].done == false && questsList[i].active == false)
            {
                // Raw numbers are written here, but the RefreshQuests call at the end redraws the
                // text with Notifyme.toLetters formatting.
                qButton.GetComponentInChildren<Text>().text = questsList[i].description + " " + questsList[i].condition + " " + questsList[i].description2 + "(" + conditions[questsList[i].current] + ")\n+" + Notifyme.toLetters(questsList[i].reward) + " " + questsList[i].rewardId;
                questsList[i].active = true; //reserved
                qButton.GetComponent<QuestParameters>().questNumber = i;
                break;
            }
            else
            {
                if (i >= questsList.Count - 1)
                {
                    qButton.GetComponentInChildren<Text>().text = "MAX";
                    qButton.GetComponent<QuestParameters>().questNumber = -1;
                }
            }
        }

        RefreshQuests();

    }

    /// <summary>
    /// After all four buttons are checked, the summary button is white only if none of them is
    /// ready; otherwise it keeps the green set by the last ready button.
    /// </summary>
    public void RefreshQuests()
    {
        paintItWhite = true;


        RefreshButton(quest1Button);
        RefreshButton(quest2Button);
        RefreshButton(quest3Button);
        RefreshButton(quest4Button);

        if (paintItWhite)
        {
            ColorBlock activateQuestMe = activateQuests.colors;

            activateQuestMe.normalColor = Color.white;
            activateQuestMe.highlightedColor = Color.white;
            activateQuestMe.pressedColor = Color.white;
            activateQuests.colors = activateQuestMe;
        }

    }

    /// <summary>
    /// Buttons with questNumber -1 keep their "MAX" text. The ready test matches onButtonQClick:
    /// with condition 100 and conditions[0] = 120 the button turns green.
    /// </summary>
    public void RefreshButton(Button qButton)
    {
        int qNumber = qButton.GetComponent<QuestParameters>().questNumber;
        if (qNumber >= 0)
        {
            qButton.GetComponentInChildren<Text>().text = questsList[qNumber].description + " " + Notifyme.toLetters(questsList[qNumber].condition) + " " + questsList[qNumber].description2 + "(" + Notifyme.toLetters(conditions[questsList[qNumber].current]) + ")" + "\n+" + Notifyme.toLetters(questsList[qNumber].reward) + " " + questsList[qNumber].rewardId;
            if (questsList[qNumber].condition <= conditions[questsList[qNumber].current])
            {

                ColorBlock qButtonColors = qButton.colors;

                qButtonColors.normalColor = new Color(0.7f, 0.9f, 0.7f);
                qButtonColors.highlightedColor = new Color(0.8f, 1.0f, 0.8f);
                qButtonColors.pressedColor = new Color(0.7f, 0.9f, 0.7f);
                qButton.colors = qButtonColors;
                activateQuests.colors = qButtonColors;
                paintItWhite = false;

            }

        }
    }

}
