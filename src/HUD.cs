/*
 * Runs the fight screen overlay: a countdown, two health bars with portraits, and a set of modal
 * dialogs for objective, pause, fail, win and rating. Player and enemy scripts register through
 * SetCurrentPlayer and SetCurrentOpponent, then push health and death events in. Death and timeout
 * both lead into the delayed fail and complete methods, which share the isMatchOver latch so only
 * the first ending is shown. Every dialog request goes through showDialogWithDelay, which hides
 * the touch controls, slows time, then activates the shared panel and one child dialog. Exits
 * destroy the registered objects and load build index 2 after setting GameContants.currentScene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using Invector.CharacterController;
using Invector;

public class HUD : MonoBehaviour {

	/// <summary>
	/// Selects which child dialog showDialogWithDelay turns on; each value has its own branch in
	/// that switch.
	/// </summary>
	public enum Dialogs{Objective, Paused, Failed, Complete, RateUs};

	public Dialogs currentDialog;

	public GameObject dialogPanel;
	public GameObject levelCompleteDialog;
	public GameObject levelFailedDialog;
	public GameObject levelPausedDialog;
	public GameObject levelObjectiveDialog;
	public GameObject rateUSDialog;

	public Text objectiveTxt;
	public Text rateUsTxt;
    public Text timmerTxt;
    public Text levelFailTitleTxt;

	/// <summary>
	/// Touch controls hidden while a dialog is queued or open, and destroyed on scene exit;
	/// DestroyExtraAssets skips null entries.
	/// </summary>
	public GameObject[] userControls;

	/// <summary>
	/// Filled by SetCurrentPlayer and SetCurrentOpponent; when several fighters register, each
	/// field holds whichever called last.
	/// </summary>
	public GameObject mPlayer;
	public GameObject mOpponent;

    public Slider playerSlider;
    public Slider opponentSlider;

    public Sprite[] playerImages;
    public Sprite[] opponentImages;

    public Image player;
    public Image opponent;

    /// <summary>
    /// Counts opponent deaths in the multi-opponent modes; SetCurrentOpponent resets it to zero, so
    /// every opponent must register before any dies for the count to hold.
    /// </summary>
    private int opponentDiedCounter = 0;
    /// <summary>
    /// Latch set by the first fail or complete request; it blocks the other ending and stops the
    /// countdown chain.
    /// </summary>
    private bool isMatchOver = false;

    /// <summary>
    /// Seconds left; Start forces it back to 300 whatever the Inspector holds.
    /// </summary>
    public int TimeInHand = 300;
    /// <summary>
    /// Reused for every tick; it counts scaled time, so any lowered Time.timeScale also slows the
    /// countdown.
    /// </summary>
    private WaitForSeconds timeDelay = new WaitForSeconds(1.0f);


	void Awake()
	{
        // Raises the global flag that MainMenus checks before showing an interstitial when backing
        // out to the main panel.
        GameContants.isPrefInitialized = true;
    }

	// Use this for initialization
	void Start () {
		// Time.timeScale survives scene loads, and this class's own dialogs leave it at 0.2 or
		// 0.001, so it is reset here.
		Time.timeScale = 1;
        TimeInHand = 300;
		SoundManager.Instance.PlayMusic(1);
        ShowTimmer();
    }



    void ShowTimmer()
    {
        // State stays Pause while the countdown runs; in this class only gameResumed sets it back
        // to GamePlay.
        GameContants.currentGameState = GameContants.GameStates.Pause;
        StartCoroutine(showTimeState());
    }

    /// <summary>
    /// Each tick restarts this coroutine instead of looping. The chain ends when time reaches zero
    /// or the match is over, so the fail dialog is started once.
    /// </summary>
    IEnumerator showTimeState()
    {
        // While paused at timeScale 0.001 this one-second wait lasts about 1000 real seconds,
        // which freezes the clock.
        yield return timeDelay;
        // Checked after the wait so a match that ended mid-tick neither decrements nor
        // reschedules.
        if (isMatchOver)
        {
            yield break;
        }
        TimeInHand--;
        // Example: starting from 300, the 300th tick reaches 0 and takes the fail path; the text
        // is not updated on that tick, so it last shows 1.
        if (TimeInHand <= 0)
        {
            levelFailTitleTxt.text = "Time's Up!";
            showLevelFailedDialogWithDelay(1f);
        }
        else
        {
            timmerTxt.text = TimeInHand.ToString();
            StartCoroutine(showTimeState());
        }
    }	
	
    
	/// <summary>
	/// Waits scaled time, then requests the objective with zero extra delay, which still passes
	/// through the hide-controls step of showDialogWithDelay.
	/// </summary>
	IEnumerator showDungeonLevelObjectiveWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		showLevelObjectiveDialogWithDelay(0f);
	}
    

	void Update () {

	}

    void HideAndShowUserControls(bool isState)
	{
		foreach(GameObject lButton in userControls)
		{
			lButton.SetActive(isState);
		}
	}

	public void showLevelObjectiveDialogWithDelay(float delay)
	{
		GameContants.currentGameState = GameContants.GameStates.Pause;
		StartCoroutine(showDialogWithDelay(delay,Dialogs.Objective));
	}

	/// <summary>
	/// The click plays at once; the dialog itself appears only after the delay.
	/// </summary>
	public void showLevelPausedDialogWithDelay(float delay)
	{
		SoundManager.Instance.PlaySound(0);
		GameContants.currentGameState = GameContants.GameStates.Pause;
		StartCoroutine(showDialogWithDelay(delay,Dialogs.Paused));
	}

    /// <summary>
    /// Ignored once isMatchOver is set, so a second death or a death after timeout shows nothing
    /// more; this class never clears the latch.
    /// </summary>
    public void showLevelFailedDialogWithDelay(float delay)
    {
        if (isMatchOver)
        {
            return;
        }
        isMatchOver = true;
        GameContants.currentGameState = GameContants.GameStates.Pause;
        StartCoroutine(showDialogWithDelay(delay, Dialogs.Failed));
    }

    /// <summary>
    /// Shares the latch with the fail path: whichever ending is requested first is the only one
    /// shown.
    /// </summary>
    public void showLevelCompleteDialogWithDelay(float delay)
    {
        if (isMatchOver)
        {
            return;
        }
        isMatchOver = true;
        GameContants.currentGameState = GameContants.GameStates.Pause;
        StartCoroutine(showDialogWithDelay(delay, Dialogs.Complete));
    }


    public void showLevelRateUsDialogWithDelay(float delay)
    {
        GameContants.currentGameState = GameContants.GameStates.Pause;
        StartCoroutine(showDialogWithDelay(delay, Dialogs.RateUs));
    }

    IEnumerator showDialogWithDelay(float delay, Dialogs ID) {

		// Controls are hidden before the delay, so input stops as soon as the request is made.
		HideAndShowUserControls (false);
        // During the delay time runs at one fifth speed; WaitForSeconds uses scaled time, so a
        // delay of 1 lasts about 5 real seconds.
        Time.timeScale = 0.2f;
		yield return new WaitForSeconds(delay);
		// Normal speed is restored before any dialog appears; only the pause branch lowers it
		// again.
		Time.timeScale = 1f;

		dialogPanel.SetActive (true);

		switch (ID) 
		{
		case Dialogs.Objective:
			showLevelObjectiveDialog (); 
			break;
		case Dialogs.Paused:
                // Near-zero scale freezes gameplay and the countdown until gameResumed sets it
                // back to 1.
                Time.timeScale = 0.001f;
                showLevelPausedDialog (); 
			break;
		case Dialogs.Failed:
			showLevelFailedDialog (); 
			break;
		case Dialogs.Complete:
                showLevelCompleteDialog(); 
			break;
		case Dialogs.RateUs:
                showLevelRateUsDialog(); 
			break;
		}
	}

	/// <summary>
	/// Every sibling dialog is turned off first, so only one child under dialogPanel is visible.
	/// </summary>
	public void showLevelObjectiveDialog()
	{
		SoundManager.Instance.PlayMusic (1);
		levelFailedDialog.SetActive(false);
		levelCompleteDialog.SetActive(false);
		levelPausedDialog.SetActive(false);
		rateUSDialog.SetActive(false);
        HideAndShowUserControls (false);
		levelObjectiveDialog.SetActive (true);
	}

	/// <summary>
	/// Closes the objective dialog and panel and brings the controls back; timeScale and game state
	/// are left as they are.
	/// </summary>
	public void HideObjectiveDialog()
	{
		SoundManager.Instance.PlaySound (0);
        HideAndShowUserControls (true);
		levelFailedDialog.SetActive(false);
		levelCompleteDialog.SetActive(false);
		levelPausedDialog.SetActive(false);
		rateUSDialog.SetActive(false);
		levelObjectiveDialog.SetActive (false);
		dialogPanel.SetActive (false);
	}

	/// <summary>
	/// Only the lock-on marker's Image is hidden, keeping the object active so gameResumed can find
	/// it and re-enable it.
	/// </summary>
	public void showLevelPausedDialog()
	{
        AdsManager.Instance.showInterstitialAdsInCounter();
		levelFailedDialog.SetActive(false);
		levelCompleteDialog.SetActive(false);
		levelObjectiveDialog.SetActive(false);
		rateUSDialog.SetActive(false);
		levelPausedDialog.SetActive (true);

		// Instantiated objects carry Unity's (Clone) suffix, so the marker is looked up by that
		// name; a missing marker is allowed.
		GameObject lLockOn = GameObject.Find ("lockOnSprite(Clone)");
		if (lLockOn != null) {
			lLockOn.GetComponent<Image> ().enabled = false;
		}
	}

	public void showLevelFailedDialog()
	{
        AdsManager.Instance.showInterstitialAdsInCounter();
		SoundManager.Instance.PlaySound(1);

		levelPausedDialog.SetActive(false);
		levelCompleteDialog.SetActive(false);
		levelObjectiveDialog.SetActive(false);
		rateUSDialog.SetActive(false);
		levelFailedDialog.SetActive (true);

		GameObject lLockOn = GameObject.Find ("lockOnSprite(Clone)");
		if (lLockOn != null) {
			// Deactivating the whole object means later GameObject.Find calls, such as the one in
			// gameResumed, no longer locate it, since Find skips inactive objects.
			lLockOn.SetActive(false);
		}
	}

	public void showLevelCompleteDialog()
    {
        AdsManager.Instance.showInterstitialAdsInCounter();
		SoundManager.Instance.PlaySound(2);

        // Destroys the controls, player and opponent before the win dialog appears.
        DestroyExtraAssets();

		levelPausedDialog.SetActive(false);
		levelFailedDialog.SetActive(false);
		levelObjectiveDialog.SetActive(false);
		rateUSDialog.SetActive(false);
		levelCompleteDialog.SetActive (true);

		// The counter lives in GameContants, so it spans matches within a session; every second
		// win offers rating. Example: counter 1 gives no offer, 2 offers, 3 none, 4 offers.
		GameContants.gamePlayCounter++;

		if (GameContants.gamePlayCounter%2==0) {
			showLevelRateUsDialog ();
		}

		GameObject lLockOn = GameObject.Find ("lockOnSprite(Clone)");
		if (lLockOn != null) {
			lLockOn.SetActive(false);
		}
	}

	public void showLevelRateUsDialog()
	{
        
        // The RateUs pref gates the prompt: it shows once, then the pref is set to 1 and saved, so
        // later wins and the MainMenus button both treat it as answered.
        if (PlayerPrefs.GetInt("RateUs", 0) == 0)
        {
            PlayerPrefs.SetInt("RateUs", 1);
            PlayerPrefs.Save();

            rateUsTxt.text = "Do you want to rate us?";

            rateUSDialog.SetActive(true);
        }
	}

	/// <summary>
	/// Returns time to normal speed and state to GamePlay, and closes every dialog whichever one
	/// was open.
	/// </summary>
	public void gameResumed()
	{
		Time.timeScale = 1;
        SoundManager.Instance.PlaySound (0);
        HideAndShowUserControls (true);
        GameContants.currentGameState = GameContants.GameStates.GamePlay;
		levelPausedDialog.SetActive (false);
		levelFailedDialog.SetActive (false);
		levelObjectiveDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		levelCompleteDialog.SetActive(false);
		dialogPanel.SetActive (false);

		GameObject lLockOn = GameObject.Find ("lockOnSprite(Clone)");
		if (lLockOn != null) {
			// Re-enables only the Image that the pause dialog hid.
			lLockOn.GetComponent<Image> ().enabled = true;
		}
	}

	/// <summary>
	/// Leaves GameContants.currentScene unchanged, unlike showHomeScreen and showNextLevel, so the
	/// same target scene is requested again.
	/// </summary>
	public void gameRestart()
	{
		SoundManager.Instance.PlaySound (0);
        DestroyExtraAssets();
        SceneManager.LoadScene(2);

    }

    /// <summary>
    /// DestroyImmediate removes the objects at once rather than at frame end, before the exit
    /// methods call LoadScene.
    /// </summary>
    void DestroyExtraAssets()
    {
        for (int i = 0; i < userControls.Length; i++)
        {
            if (userControls[i] != null)
            {
                DestroyImmediate(userControls[i]);
            }
        }

        DestroyImmediate(mPlayer);
        DestroyImmediate(mOpponent);
    }

	public void showHomeScreen()
	{
		SoundManager.Instance.PlaySound (0);
        DestroyExtraAssets();
        GameContants.currentScene = GameContants.SceneNames.MainMenu;
		SceneManager.LoadScene (2);
	}

	public void showNextLevel()
	{
		SoundManager.Instance.PlaySound (0);
        DestroyExtraAssets();
        GameContants.currentScene = GameContants.SceneNames.MainMenu;
		// Same as showHomeScreen, but also flags the main menu to open at level selection.
		GameContants.isLevelSelectionMenu = true;
		SceneManager.LoadScene (2);
	}

	/// <summary>
	/// Closes only the dialog passed from the button; dialogPanel stays active.
	/// </summary>
	public void CloseCurrentDialog(GameObject currentDialog)
	{
		SoundManager.Instance.PlaySound (0);
		currentDialog.SetActive (false);
	}

	public void RateUs(GameObject currentDialog)
	{
		SoundManager.Instance.PlaySound (0);
		CloseCurrentDialog (currentDialog);

		Application.OpenURL ("market://details?id=com.example.fightinggame");
	}

    /// <summary>
    /// The flag is global, so the choice carries over to later scenes; each toggle applies it to
    /// the main camera's controller.
    /// </summary>
    public void ToggleCameraState()
    {
        SoundManager.Instance.PlaySound(0);
        GameContants.isGPCameraFixed = !GameContants.isGPCameraFixed;
        Camera.main.GetComponent<vThirdPersonCamera>().lockCamera = GameContants.isGPCameraFixed;
    }

    /// <summary>
    /// pPlayerID indexes pPlayerImages and must be below its length; the passed array replaces any
    /// earlier one.
    /// </summary>
    public void SetCurrentPlayer(GameObject pPlayer, int pPlayerID, Sprite[] pPlayerImages)
    {
        mPlayer = pPlayer;
        playerImages = pPlayerImages;
        player.sprite = playerImages[pPlayerID];
    }

    public void SetCurrentOpponent(GameObject pOpponent, int pOpponentID, Sprite[] pOpponentImages)
    {
        mOpponent = pOpponent;
        opponentImages = pOpponentImages;
        opponent.sprite = opponentImages[pOpponentID];
        opponentDiedCounter = 0;
    }

    /// <summary>
    /// Called on spawn and after each hit; it also re-picks the portrait, so the bar shows
    /// whichever fighter reported last.
    /// </summary>
    public void changePlayerHealth(float pMax, float pCurrentVal, int pPlayerID)
    {
        playerSlider.maxValue = pMax;
        playerSlider.value = pCurrentVal;
        player.sprite = playerImages[pPlayerID];
    }

    public void changeOpponentHealth(float pMax, float pCurrentVal,int pOpponentID)
    {
        opponentSlider.maxValue = pMax;
        opponentSlider.value = pCurrentVal;
        opponent.sprite = opponentImages[pOpponentID];
    }

    /// <summary>
    /// Only the controlled fighter's death fails the match; companion deaths are ignored.
    /// </summary>
    public void PlayerDeathTrigger(bool isFriend)
    {
        if (!isFriend)
        {
            levelFailTitleTxt.text = "You Lost!";
            showLevelFailedDialogWithDelay(1f);
        }
    }

    /// <summary>
    /// The kill thresholds 2 and 3 match the number of opponents LevelLoader spawns in those modes;
    /// one-to-one completes on the first death.
    /// </summary>
    public void OpponentDeathTrigger()
    {
        if(GameContants.currentFightType == GameContants.FightType.ONE_TO_ONE)
        {
            showLevelCompleteDialogWithDelay(1f);
        }
        else if (GameContants.currentFightType == GameContants.FightType.ONE_TO_MANY)
        {
            opponentDiedCounter++;
            if (opponentDiedCounter>=2)
            {
                showLevelCompleteDialogWithDelay(1f);
            }
        }
        else if (GameContants.currentFightType == GameContants.FightType.MANAY_TO_MANY)
        {
            opponentDiedCounter++;
            if (opponentDiedCounter >= 3)
            {
                showLevelCompleteDialogWithDelay(1f);
            }
        }
    }
}
