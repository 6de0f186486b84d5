/*
 * Keeps the ad-free purchase as a PlayerPrefs flag.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
	public static bool IsAdsFreePurchased {
				get {
						// The key being present counts as purchased, whatever value is stored.
						if(PlayerPrefs.HasKey("adsfree")){
							return true;
						}else{return false;}

				}
		}

		public static void EnableAdsFree ()
		{
				PlayerPrefs.SetInt ("adsfree", 1);
		}
}
