using UnityEngine;

////////////////////////////////////////////////////////////////////////
//		CLASS HANDLING ALL OF THE BUTTONS IN THE GAME AND MORE 		////
////////////////////////////////////////////////////////////////////////

public class GUIClickEventReceiver : MonoBehaviour {
	
	public ClickType    clickType     ;					// ClickType of button from enum ClickType
	
	public void OnClick(){								// OnClick UI button event
		
		// Only has an effect when Escape went down in the same frame as the click.
		if(Input.GetKeyDown(KeyCode.Escape))	Application.Quit();			// QUIT
		
		// switch clickType
		switch (clickType){
			
		case ClickType.Retry:							//	RETRY BUTTON-RESTART!
			// Reloading the scene sets every object back to its start state; the round counter and
			// best score live in PlayerPrefs and carry over.
			Application.LoadLevel (Application.loadedLevel);
			break;
		
		case ClickType.getReady:							//	show the Get Ready screen
			GUIManager.instance.showGUI(GUIState.preGame);
			break;
			
		case ClickType.Support:							//	press to access IAP support screen
			GUIManager.instance.showGUI(GUIState.Support);
			break;
			
		case ClickType.Submit:							//	UPLOAD SCORES TO OGP
			HighScore.instance.submitScore();
			break;

		case ClickType.Start:							//	Start in Get Ready screen
			// StartGame runs first and the bee begins falling, then gameOver is cleared so taps
			// flap.
			Bee.instance.StartGame();
			GUIManager.instance.showGUI(GUIState.InGame);
			Bee.instance.setGameOver(false);
			break;
			
		case ClickType.LeaderBoard:						//	connect to OGP
			HighScore.instance.ConnectButtonPress();
			break;
			
		case ClickType.Exit:							//	QUIT
			Application.Quit();
			break;
			
		case ClickType.Back:							//	Return to MainMenu
			GUIManager.instance.showGUI(GUIState.MainMenu);
			break;
			
		case ClickType.Audio:							//	Sound ON / OFF
			GUIManager.instance.changeSound();
			break;
		
		case ClickType.FaceBook:						//	access Facebook page
			Application.OpenURL("https://www.facebook.com/ExampleGamesPage");
			break;
		
		case ClickType.GooglePlay:						//	access Google Play page
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplegames.MineBirdResurrection");
			break;
		
		case ClickType.Flap:							//	FLAP UP !!!!
			Bee.instance.FlapUp();
			break;
		
		}
	}
}
