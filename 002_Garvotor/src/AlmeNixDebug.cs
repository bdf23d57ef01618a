/*
 * On Awake, loads the splash screen scene whenever AlmeNix.Inited() returns false.
 */
using Almenix.Core;
using UnityEngine;
using UnityEngine.SceneManagement;


public class AlmeNixDebug : MonoBehaviour {

	private void Awake() {
		if (!AlmeNix.Inited()) {
			SceneManager.LoadScene("Presentation/Splash/SplashScreen");
		}
	}
}
