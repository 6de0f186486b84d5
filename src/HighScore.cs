using UnityEngine;

////////////////////////////////////////////////////////////////////////
//		CLASS HANDLING THE LEADERBOARD SIGN IN AND SCORE UPLOAD		////
////////////////////////////////////////////////////////////////////////

public class HighScore : MonoBehaviour {

	public static HighScore instance;				// create static instance of the High Score
	public string leaderboardID;					// leaderboard the best score is reported to

	void Awake(){
		instance = this;							// get class
	}

	// sign in, then show the leaderboard
	public void ConnectButtonPress(){
		Social.localUser.Authenticate((bool success) => {
			if(success){
				Social.ShowLeaderboardUI();
			}
		});
	}

	// upload the best score, signing in first if needed
	public void submitScore(){
		if(!Social.localUser.authenticated){
			Social.localUser.Authenticate((bool success) => {
				if(success){
					submitScore();
				}
			});
			return;
		}

		Social.ReportScore(PlayerPrefs.GetInt("Best"), leaderboardID, (bool success) => {
			Debug.Log(success ? "Score uploaded" : "Score upload failed");
		});
	}
}
