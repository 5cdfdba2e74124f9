/*
 * Shows a loading screen while the scene whose build index equals GameContants.currentScene loads
 * asynchronously, blinking the start text and switching the splash image every 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using Invector.CharacterController;

public class Loading : MonoBehaviour {

	public Text mStart;

	public Image mainImage;
	public Sprite[] images;

	private int count;
	WaitForSeconds delay = new WaitForSeconds(1.5f);

	// Use this for initialization
	void Start () {
		AdsManager.Instance.showInterstitialAdsInCounter();
		StartCoroutine (LevelCoroutine((int)GameContants.currentScene));
		StartCoroutine (showDifferentSplash ());
	}

	IEnumerator LevelCoroutine(int sceneIndex) {
		AsyncOperation async = SceneManager.LoadSceneAsync (sceneIndex);
		async.allowSceneActivation = true;
		while (!async.isDone)
		{
			// Flips every frame, so the text flickers at frame rate until loading ends.
			mStart.enabled = !mStart.enabled;
			yield return null;
		}
	}


	IEnumerator showDifferentSplash()
	{
		yield return delay;

		// Example: with 4 images, a roll of 99999 gives index 3.
		mainImage.sprite = images [Random.Range(0,100000)%images.Length];

		StartCoroutine (showDifferentSplash ());
	}

}
