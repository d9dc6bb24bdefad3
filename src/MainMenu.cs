/*
 * Runs the title menu. Start loads SaveData to show the level and doughnut count and hides buttons
 * that do not apply. Four seconds later it starts the fade of the top button, which Update dims
 * each frame until the button is hidden and SaveData.logoSeen is set. The other handlers clear
 * saved data after confirmation or open web pages.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
	private bool hideAd;
	public UnityEngine.UI.Text host;
	public RectTransform topMenu;
	public bool fadeMe;
	public Button startGameButton;
	public Button toMainMenuButton;
	public Button clearConfirmButton;
	public Button getAndroid;
	public Button hostGame;
	public RectTransform myCanvas;
	public Button norvatiaButton;
	public Text myLevel;
	public Text myDoughnuts;
	private Color myColor;


	public void StartButtonOnPress(){
		startGameButton.GetComponentInChildren<Text> ().text = "PLEASE WAIT";
	}

	public void ClearDataButtonOnPress(){
		clearConfirmButton.gameObject.SetActive (true);
	}

	public void ClearDataConfirm(){
		// Removes every PlayerPrefs key, including the stored quit time used for offline rewards.
		PlayerPrefs.DeleteAll ();
		clearConfirmButton.gameObject.SetActive (false);
	}

	void Start(){
		clearConfirmButton.gameObject.SetActive (false);
		toMainMenuButton.gameObject.SetActive (false);
		Invoke ("ShowMenu", 4f);
		if (SaveData.logoSeen) {
			norvatiaButton.gameObject.SetActive (false);
		}

  		// The download and hosting buttons are hidden on mobile.
  		if (Application.isMobilePlatform) {
			getAndroid.gameObject.SetActive (false);
			hostGame.gameObject.SetActive (false);
		}

		SaveData.LoadMe ();
		myLevel.text = "LVL:" + SaveData.currentLevel;
		myDoughnuts.text = ":" + SaveData.myDoughnuts;
	}

	public void LoadLevel1()
	{
	      Application.LoadLevel(1);
	}
		
		void Update(){
			if (fadeMe) {
				myColor = norvatiaButton.GetComponent<Image> ().color;
				if (norvatiaButton.gameObject.activeSelf) {

				// Alpha drops 0.01 per frame, so from full alpha it takes about 50 frames to reach
				// the 0.5 cutoff and be hidden.
				myColor.a -= 0.01f;
				norvatiaButton.GetComponentInChildren<Text> ().color = myColor;
				norvatiaButton.GetComponent<Image> ().color = myColor;
					if (myColor.a <= 0.5f) {
						myColor.a = 0.1f;
						norvatiaButton.gameObject.SetActive (false);
						SaveData.logoSeen=true;
						fadeMe = false;
					}
				}
			}

		}

		public void HideUrlInfo(){
		}

		public void ShowMenu(){
			fadeMe = true;
		}

		public void NorvatiaOnClick(){
			topMenu.GetComponent<TopMenu> ().ShowUrlInfo ();
			// ExternalEval runs this script in the browser page hosting the game.
			Application.ExternalEval ("window.open('http://studio.example','_blank');");
		}

		public void AndroidOnClick(){
			topMenu.GetComponent<TopMenu> ().ShowUrlInfo ();
			Application.ExternalEval ("window.open('http://play.google.com/store/apps/details?id=com.example.game','_blank');");
		}

		public void HostOnClick(){
			topMenu.GetComponent<TopMenu> ().ShowUrlInfo ();
			Application.ExternalEval ("window.open('http://studio.example/download/game.zip','_blank');");

		}


}
