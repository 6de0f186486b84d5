using UnityEngine;
using UnityEngine.Advertisements;
using UnionAssets.FLE;

////////////////////////////////////////////////////////////////////////
//		CLASS HANDLING THE UI AND SCREEN FUNCTIONALITIES 			////
////////////////////////////////////////////////////////////////////////

public class GUIManager : MonoBehaviour {
	
	/// <summary>
	/// Static handle for Bee and the click receiver; the last GUIManager to run Awake wins.
	/// </summary>
	public static GUIManager instance;				// create static instance of the GUI Manager
	public string			adsID;

	// GameObjects for the Main Menu
	public GameObject transitionPanelBlack;			// screen transition to hide failing elements when changing scene (from 3D levels to UI, etc)
	public GameObject mainMenuPanel;				// GAMEPLAY SCREENS HOLDER
	public GameObject inGamePanel;					// GAMEPLAY SCREENS HOLDER
	public GameObject gameOverPanel;				// End Game GUI
	public GameObject tapAreaPanel;					// Tap Area invisible full screen panel to catch taps in game and FLAP UP
	public GameObject tapPanel;						// Get Ready screen
	public GameObject supportPanel;					// Support Screen
	
	// UI Labels
	public UILabel score ;							// UI Label, In game score counter
	
	// GUI Elements
	public UILabel endGameScore ;					// UI Label, Display Final Score on End Game
	public UILabel endBestScore ;					// UI Label, Display Best Score on End Game
	public UISprite sounds;							// set Sound Icon
	
	private GUIState guiState = GUIState.MainMenu;	// define GUI switch value

	private bool adShown = false;					// checks whether interstitial add has been displayed or not (to not call it more than once)
	private bool adsActive = true;					// set in case the ADD REMOVER has been bought
	private bool adAllowed = false;

	// Use this for initialization
	public void Awake () {
		instance = this;							// get class

		// Any value other than 1, including a missing key, keeps ads on; the flag is only read
		// here, so a purchase stops ads after the next scene load.
		int Ads = PlayerPrefs.GetInt("adsfree", 0);	// get Add remover status
		if(Ads == 1){
			adsActive = false;
		}else{
			adsActive = true;
		}
		
		if (Advertisement.isSupported && adsActive){// initialize ads if the platform is supported and the ADD remover has not been bought
			Advertisement.allowPrecache = true;
			Advertisement.Initialize(adsID);
		}
		else
		{
			Debug.Log("Platform not supported");
		}
	}
	
	public void Start(){
		guiState = GUIState.MainMenu;			// start on Main Menu
		if(AudioListener.volume == 0){
			sounds.spriteName = "soundsoff";
		}else{sounds.spriteName = "soundson";}

		// asses GUI to display in the beginnig of the game
		activeRecursively(transitionPanelBlack.transform, true);
		activeRecursively(mainMenuPanel.transform,true);
		activeRecursively(tapPanel.transform, false);
		activeRecursively(tapAreaPanel.transform, false);
		activeRecursively(inGamePanel.transform, false);
		activeRecursively(gameOverPanel.transform, false);
		activeRecursively(supportPanel.transform, false);
	}
	
	void OnGUI(){
		// OnGUI runs several times a frame, so adShown and adAllowed are cleared before Show so
		// only one ad goes out.
		if(Advertisement.isReady() && !adShown && adsActive && adAllowed){
			// adShown is never reset in this class, so at most one ad is shown per scene load.
			adShown = true;
			adAllowed = false;
			
			// assess properties of an interstitial ad
			ShowOptions options = new ShowOptions();
			options.pause = true;
			options.resultCallback = result =>{
				Debug.Log(result.ToString());
			};
			
			// SHOW AD
			Advertisement.Show(null,options);
		}
	}

	#region Manage GUI

	//recursively set all child to be active
	private void activateObject(GameObject obj,bool activate){
		activeRecursively(obj.transform,activate);
	}
	
	//recursively set all child to be active
	private void activeRecursively(Transform obj ,bool active){
		// Children are set before their parent, so the whole subtree ends up in the given state.
		foreach(Transform tr in obj){
			activeRecursively(tr,active);
		}
		
		obj.gameObject.SetActive(active);}

	#endregion

	#region Control GUI

	//common function to show or hide the GUI according to its current state
	public void showGUI(GUIState state){
		
		switch (state){
			
		case GUIState.EndGame:							// END GAME GUI if player has been hit by a collider

			activeRecursively(mainMenuPanel.transform,false) ;
			activeRecursively(inGamePanel.transform,false);
			activeRecursively(tapAreaPanel.transform,false);
			activeRecursively(supportPanel.transform,false);
			activeRecursively(gameOverPanel.transform,true);

			setEndWRscore();
			break;
		
		case GUIState.preGame:							// GET READY SCREEN - PAUSE GAME (for now)
			activeRecursively(mainMenuPanel.transform,false) ;
			activeRecursively(supportPanel.transform,false);
			activeRecursively(tapPanel.transform,true) ;
			break;

		case GUIState.InGame :							// GAME RUNNING !!!
			// Starting play withdraws any ad that was queued but not yet shown.
			adAllowed = false;
			
			activeRecursively(transitionPanelBlack.transform,true);
			activeRecursively(tapAreaPanel.transform,true) ;
			activeRecursively(tapPanel.transform,false) ;
			activeRecursively(mainMenuPanel.transform,false) ;
			activeRecursively(inGamePanel.transform,true) ;
			activeRecursively(gameOverPanel.transform,false);
			setPBscore();
			setWRscore();
			break;
			
		case GUIState.MainMenu :						// MAIN MENU UI
			activeRecursively(mainMenuPanel.transform,true) ;
			activeRecursively(supportPanel.transform,false);
			break;
		
		case GUIState.Support :							// Support UI
			// Billing is set up only when the Support screen is opened.
			GameBillingManager.init();
			activeRecursively(mainMenuPanel.transform,false) ;
			activeRecursively(supportPanel.transform,true);
			break;
		}
		
		guiState = state;
	}	
	#endregion

	#region Score text and ADs Button

	// show or hide a widget
	private void activateWidget(Behaviour widget,bool activate){
		widget.gameObject.SetActive(activate);
	}

	// set Scores
	public void setScore(int scoore){					//Current Score in the game
		score.text = scoore.ToString();
	}

	public void setEndScore(int scoore){				//End Score in endgame GUI
		endGameScore.text = scoore.ToString();
	}

	public void setBestScore(int scoore){				//Personal Best in the endGame GUI
		endBestScore.text = scoore.ToString();
	}

	public void setPBscore(){
	}


	public void setWRscore(){
	}

	public void setEndWRscore(){
	}

	// SOUND CONTROL
	public void changeSound(){
		// Any volume other than exactly 1 counts as off, so the next toggle turns sound fully on.
		if(AudioListener.volume == 1){
			AudioListener.volume = 0;
			sounds.spriteName = "soundsoff";}
		else{
			AudioListener.volume = 1;
			sounds.spriteName = "soundson";}
	}

	public void AllowAdShow(bool yesno){
		adAllowed = yesno;
	}
	#endregion
}
