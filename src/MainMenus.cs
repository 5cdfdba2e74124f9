/*
 * Drives the main menu as a chain of panels: main, team selection, fight type, then character
 * selection, with Escape stepping back one panel. Each forward or back move sets Animator bools
 * for the transition and starts showMenuWithDelay. That coroutine swaps the shown team groups
 * after 0.65 seconds and opens the next panel after another 0.65, and isMenuInTransition makes
 * Escape ignored meanwhile. Choices go into GameContants, where LevelLoader and HUD read them, and
 * starting play sets currentScene before loading build index 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Invector.CharacterController;
using UnityEngine.UI;

public class MainMenus : MonoBehaviour {
    /// <summary>
    /// Per-team display groups indexed by menu step: 0 team selection, 1 fight type, 2 character
    /// selection, as switched in showMenuWithDelay.
    /// </summary>
    public GameObject[] teamA;
    public GameObject[] teamB;

    public GameObject mainMenu;
    public GameObject teamSelectionMenu;
    public GameObject fightTypeSelectionMenu;
    public GameObject playerSelectionMenu;

    public GameObject rateUsBtn;

    public Button[] playerSelectionBtn;

    public Animator mAnimator;

    /// <summary>
    /// True from a selection or back step until showMenuWithDelay finishes.
    /// </summary>
    private bool isMenuInTransition = false;

    WaitForSeconds menuShowDelay1st = new WaitForSeconds(0.65f);
    WaitForSeconds menuShowDelay2nd = new WaitForSeconds(0.65f);

    /// <summary>
    /// Slot of GameContants.selectedPlayerIDs that the next pick fills; reset to 0 when a fight
    /// type is chosen.
    /// </summary>
    private int currentPlayerIndex = 0;

    // Use this for initialization
    void Start () {
        Time.timeScale = 1;

        mainMenu.SetActive(true);
        ResetAnimationStates();

        // The button is hidden once the pref is 1, which either RateUs here or the HUD prompt
        // sets.
        if (PlayerPrefs.GetInt("RateUs", 0) == 0)
        {
            rateUsBtn.SetActive(true);
        }
        else
        {
            rateUsBtn.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isMenuInTransition)
            {
                BackKeyPressed();
            }
        }
        else
        {
            // The skybox turns 2 degrees per second of game time; frames where Escape is pressed
            // skip the update.
            RenderSettings.skybox.SetFloat("_Rotation", Time.time * 2);
        }
    }

	public void PlayGame()
	{
		SoundManager.Instance.PlaySound (0);
        ResetAnimationStates();

        GameContants.currentTeam = 0;
        teamA[GameContants.currentTeam].SetActive(true);

        teamSelectionMenu.SetActive(true);
        mainMenu.SetActive(false);
	}

    public void SelectTeam(int pTeamID)
    {
        SoundManager.Instance.PlaySound(0);
        isMenuInTransition = true;
        GameContants.currentTeam = pTeamID;
        teamSelectionMenu.SetActive(false);
        if (GameContants.currentTeam == 0)
        {
            mAnimator.SetBool("isFightTypeSelA", true);
        }
        else
        {
            mAnimator.SetBool("isFightTypeSelB", true);
        }
        // Clears the back flag so an earlier back step does not compete with the forward
        // transition.
        mAnimator.SetBool("isBackToTeamSel", false);

        StartCoroutine(showMenuWithDelay(1));
    }
	
    public void SelectFightingType(int pFightingTypeID)
    {
        SoundManager.Instance.PlaySound(0);
        isMenuInTransition = true;
        if(pFightingTypeID == 0)
        {
            GameContants.currentFightType = GameContants.FightType.ONE_TO_ONE;
        }
        else if (pFightingTypeID == 1)
        {
            GameContants.currentFightType = GameContants.FightType.ONE_TO_MANY;
        }
        else if (pFightingTypeID == 2)
        {
            GameContants.currentFightType = GameContants.FightType.MANAY_TO_MANY;
        }
        fightTypeSelectionMenu.SetActive(false);

        // Resets every pick to -1 and re-enables every button so a new character round starts
        // clean.
        for (int i = 0; i < GameContants.selectedPlayerIDs.Length; i++)
        {
            GameContants.selectedPlayerIDs[i] = -1;
        }

        for (int i = 0; i < playerSelectionBtn.Length; i++)
        {
            playerSelectionBtn[i].interactable = true;
        }

        currentPlayerIndex = 0;

        if (GameContants.currentTeam == 0)
        {
            mAnimator.SetBool("isPlayerSelectionA", true);
        }
        else
        {
            mAnimator.SetBool("isPlayerSelectionB", true);
        }

        mAnimator.SetBool("isBackToFightSel", false);

        StartCoroutine(showMenuWithDelay(2));
    }

    /// <summary>
    /// Each picked button is disabled so the same character cannot be picked twice. In the one- and
    /// two-opponent modes the first pick loads the game; in three-on-three picks fill slots 0, 1
    /// and 2 and the third one loads it.
    /// </summary>
    public void SelectPlayer(int pPlayerID)
    {
        if (GameContants.currentFightType == GameContants.FightType.ONE_TO_ONE)
        {
            GameContants.selectedPlayerIDs[currentPlayerIndex] = pPlayerID;
            playerSelectionBtn[pPlayerID].interactable = false;

            GameContants.currentScene = GameContants.SceneNames.GamePlay;
            SceneManager.LoadScene(2);
        }
        else if(GameContants.currentFightType == GameContants.FightType.ONE_TO_MANY)
        {
            GameContants.selectedPlayerIDs[currentPlayerIndex] = pPlayerID;
            playerSelectionBtn[pPlayerID].interactable = false;

            GameContants.currentScene = GameContants.SceneNames.GamePlay;
            SceneManager.LoadScene(2);
        }
        else if (GameContants.currentFightType == GameContants.FightType.MANAY_TO_MANY)
        {
            GameContants.selectedPlayerIDs[currentPlayerIndex] = pPlayerID;
            playerSelectionBtn[pPlayerID].interactable = false;
            if (currentPlayerIndex==2)
            {
                GameContants.currentScene = GameContants.SceneNames.GamePlay;
                SceneManager.LoadScene(2);
            }
        }

        // Still runs after LoadScene, which only takes effect at the end of the frame.
        currentPlayerIndex++;
    }

    /// <summary>
    /// Both waits use scaled time, which Start set to 1.
    /// </summary>
    IEnumerator showMenuWithDelay(int pMenuID)
    {
        yield return menuShowDelay1st;
        if (pMenuID == 0)
        {
            teamA[1].SetActive(false);
            teamB[1].SetActive(false);

            teamA[0].SetActive(true);
        }
        else if (pMenuID == 1)
        {
            teamA[2].SetActive(false);
            teamB[2].SetActive(false);

            teamA[0].SetActive(false);
            teamB[0].SetActive(false);

            if (GameContants.currentTeam == 0)
            {
                teamA[1].SetActive(true);
            }
            else
            {
                teamB[1].SetActive(true);
            }
        }
        else if (pMenuID == 2)
        {
            teamA[1].SetActive(false);
            teamB[1].SetActive(false);

            teamA[0].SetActive(false);
            teamB[0].SetActive(false);

            if (GameContants.currentTeam == 0)
            {
                teamA[2].SetActive(true);
            }
            else
            {
                teamB[2].SetActive(true);
            }
        }
        yield return menuShowDelay2nd;
        if (pMenuID == 0)
        {
            teamSelectionMenu.SetActive(true);
        }
        else if(pMenuID == 1)
        {
            fightTypeSelectionMenu.SetActive(true);
            mAnimator.SetBool("isFightTypeSelA", false);
            mAnimator.SetBool("isFightTypeSelB", false);
        }
        else if (pMenuID == 2)
        {
            playerSelectionMenu.SetActive(true);
            mAnimator.SetBool("isPlayerSelectionA", false);
            mAnimator.SetBool("isPlayerSelectionB", false);
        }

        // Released only at the end, so Escape during the 1.3 seconds cannot start a second
        // transition.
        isMenuInTransition = false;
    }

    public void MoreGames()
	{
		SoundManager.Instance.PlaySound (0);
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	public void RateUs()
	{
		SoundManager.Instance.PlaySound (0);

		Application.OpenURL ("market://details?id=com.example.fightinggame");
        PlayerPrefs.SetInt("RateUs", 1);
        PlayerPrefs.Save();
        rateUsBtn.SetActive(false);
    }

	public void PrivacyPolice()
	{
		SoundManager.Instance.PlaySound (0);

		Application.OpenURL ("http://examplestudio.example/privacy-policy");
	}

    public void ExistGame()
    {
        SoundManager.Instance.PlaySound(0);
        BackKeyPressed();
    }

    /// <summary>
    /// Steps back according to the active panel, checked from main outwards; when no panel is
    /// active, as mid-transition, only the click plays.
    /// </summary>
    public void BackKeyPressed()
    {
        SoundManager.Instance.PlaySound(0);
        if (mainMenu.activeSelf)
        {
            Application.Quit();
        }
        else if (teamSelectionMenu.activeSelf)
        {
            mainMenu.SetActive(true);
            teamSelectionMenu.SetActive(false);
            // The interstitial appears only after a HUD has set this flag during the session.
            if (GameContants.isPrefInitialized)
            {
                AdsManager.Instance.showInterstitialAdsInCounter();
            }
        }
        else if (fightTypeSelectionMenu.activeSelf)
        {
            fightTypeSelectionMenu.SetActive(false);
            mAnimator.SetBool("isBackToTeamSel",true);
            StartCoroutine(showMenuWithDelay(0));
        }
        else if (playerSelectionMenu.activeSelf)
        {
            playerSelectionMenu.SetActive(false);
            mAnimator.SetBool("isBackToFightSel", true);

            StartCoroutine(showMenuWithDelay(1));
        }
    }

    /// <summary>
    /// Clears all six transition flags so the menu starts from its idle animation state.
    /// </summary>
    public void ResetAnimationStates()
    {
        mAnimator.SetBool("isFightTypeSelA", false);
        mAnimator.SetBool("isBackToTeamSel", false);
        mAnimator.SetBool("isFightTypeSelB", false);
        mAnimator.SetBool("isPlayerSelectionA", false);
        mAnimator.SetBool("isPlayerSelectionB", false);
        mAnimator.SetBool("isBackToFightSel", false);
    }
}
