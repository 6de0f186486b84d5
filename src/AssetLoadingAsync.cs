using UnityEngine;
using System.Collections;

// Simple level loader that loads a level in the background



public class AssetLoadingAsync : MonoBehaviour
{
	private float loaded;
	public string sceneToLoad;
	public UISlider						loadingSlider						= null;
	private AsyncOperation async ;
	
	IEnumerator Start () {
		
		async = Application.LoadLevelAsync (sceneToLoad);
		yield return async; }
	
	
	void FixedUpdate(){
		// Reads progress every physics step; LoadLevelAsync replaces the scene once loading is
		// done.
		loaded = async.progress;
		loadingSlider.value = loaded;
		}
	
}
