/*
 * Shows splash screens one at a time, then loads nextScene.
 */
using UnityEngine;
using System.Collections;

public class SplashManager : MonoBehaviour {

	public float individualSplashTime;
	public GameObject[] splashScreens;

	public string nextScene;

	// Use this for initialization
	IEnumerator Start () {
		// Makes Length+1 passes, and the last one only fades the final screen. With two screens
		// and individualSplashTime 3: show, 3s, fade, 2s, show, 3s, fade, 3s, load.
		for(int i=0; i<=splashScreens.Length; i++){
			if(i-1 >= 0){
				splashScreens[i-1].SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);
			}
			if( i < splashScreens.Length){
				if(i>0){
					yield return new WaitForSeconds(2);
				}
				splashScreens[i].active = true;
			}
			yield return new WaitForSeconds(individualSplashTime);
		}

		Application.LoadLevel(nextScene);
	}
}
