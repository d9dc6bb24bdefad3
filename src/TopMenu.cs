/*
 * Handles the top bar buttons. Sound and effects toggles use button alpha as their state (0.3
 * muted, 0.8 on) and store it in SaveData's mute flags. The social button opens a page in a new
 * browser window, sets quest counter 7 and shows a one-time link notice. The menu button loads
 * scene 0.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;


public class TopMenu : MonoBehaviour
{
    public Button sfxButton;
    public Button musicButton;
    public Button faceButton;
    public Button mainButton;
    public RectTransform urlInfo;

    /// <summary>
    /// Restores the dimmed look of the buttons from the mute flags when the scene starts.
    /// </summary>
    void Start()
    {
        if (SaveData.muteSound == true)
        {
            Color tempColor1 = sfxButton.GetComponent<Image>().color;

            tempColor1.a = 0.3f;

            musicButton.GetComponent<Image>().color = tempColor1;
        }

        if (SaveData.muteSfx == true)
        {
            Color tempColor = sfxButton.GetComponent<Image>().color;

            tempColor.a = 0.3f;

            sfxButton.GetComponent<Image>().color = tempColor;

            SaveData.muteSfx = true;
        }

    }

    void Update()
    {

    }

    public void HideUrlInfo()
    {
        urlInfo.gameObject.SetActive(false);
    }

    public void ShowUrlInfo()
    {


        // Shows the notice at most once per save and only in web player builds; urlInfo is set and
        // saved first so it is not shown again.
        if (SaveData.urlInfo != 1)
        {

            if (Application.isWebPlayer)
            {

                SaveData.urlInfo = 1;
                SaveData.SaveMe();
                urlInfo.gameObject.SetActive(true);
            }
        }
    }
    public void FaceOnClick()
    {

        ShowUrlInfo();
        Application.ExternalEval("window.open('https://www.facebook.com/ExampleGameStudio','_blank');");

        // Setting counter 7 to 1 meets the target of 1 for the quests that track it, so they
        // become claimable.
        if (Quests.instance != null)
        {
            Quests.instance.conditions[7] = 1;
        }

        // Redraws and saves the quests only while the scene with index 1 is loaded.
        if (Application.loadedLevel == 1)
        {
            Quests.instance.RefreshQuests();
            Quests.instance.saveQuestsParams();
        }


    }

    public void MenuOnClick()
    {
        Application.LoadLevel(0);
    }





    public void SfxOnClick()
    {
        Debug.Log(sfxButton.GetComponent<Image>().color.a);
        // An alpha above 0.7 means the button was on (0.8); the click mutes effects and dims the
        // button to 0.3. Otherwise it turns effects back on.
        if (sfxButton.GetComponent<Image>().color.a > 0.7f)
        {
            Color tempColor = sfxButton.GetComponent<Image>().color;
            tempColor.a = 0.3f;
            sfxButton.GetComponent<Image>().color = tempColor;
            SaveData.muteSfx = true;
        }
        else
        {
            Color tempColor = sfxButton.GetComponent<Image>().color;
            tempColor.a = 0.8f;
            sfxButton.GetComponent<Image>().color = tempColor;
            SaveData.muteSfx = false;
        }
    }

    public void MusicOnClick()
    {
        // Same alpha toggle as SfxOnClick, but it also stops or restarts the music through
        // SoundManager.
        if (musicButton.GetComponent<Image>().color.a > 0.7f)
        {
            Color tempColor = sfxButton.GetComponent<Image>().color;
            tempColor.a = 0.3f;
            musicButton.GetComponent<Image>().color = tempColor;
            SaveData.muteSound = true;

            SoundManager.instance.StopAudio();
        }
        else
        {
            Color tempColor = sfxButton.GetComponent<Image>().color;
            tempColor.a = 0.8f;
            musicButton.GetComponent<Image>().color = tempColor;
            SaveData.muteSound = false;


            SoundManager.instance.PlayAudio();
        }
    }


}
