/*
 * Links the controlled fighter or an AI companion to the HUD's player bar: on start each registers
 * its portraits and reports health, and the hooks forward damage and death. Only the controlled
 * fighter gets raised health in the multi-opponent modes, and only its death ends the match.
 */
using UnityEngine;
using Invector.CharacterController;
using Invector;

public class MyPlayerController : MonoBehaviour {

    public int PlayerID;

    public bool isFriend;

    public Sprite[] playerImages;

    private HUD mHUD;

    private vThirdPersonController mController;
    private v_AICompanion mFriendController;

    // Use this for initialization
    void Start () {
		// The controlled fighter's lock-on is switched off in three-on-three.
		if(!isFriend && GameContants.currentFightType == GameContants.FightType.MANAY_TO_MANY)
		{
			GetComponent<vLockOn> ().enabled = false;
		}
        mHUD = GameObject.FindGameObjectWithTag("PlayerUI").GetComponent<HUD>();
        mHUD.SetCurrentPlayer(this.gameObject, PlayerID, playerImages);
        if (!isFriend)
        {
            mController = GetComponent<vThirdPersonController>();
            // 2000 health against three opponents, 1500 against two; one-to-one keeps the
            // controller's own values.
            if(GameContants.currentFightType == GameContants.FightType.MANAY_TO_MANY)
            {
                mController.maxHealth = 2000f;
                mController.currentHealth = 2000f;
            }
            else if (GameContants.currentFightType == GameContants.FightType.ONE_TO_MANY)
            {
                mController.maxHealth = 1500f;
                mController.currentHealth = 1500f;
            }
            mHUD.changePlayerHealth(mController.maxHealth, mController.currentHealth, PlayerID);
        }
        else
        {
            mFriendController = GetComponent<v_AICompanion>();
            mHUD.changePlayerHealth(mFriendController.maxHealth, mFriendController.currentHealth, PlayerID);
        }
    }
	
	/// <summary>
	/// Reads from whichever controller Start fetched for this role, so isFriend must not change
	/// after Start.
	/// </summary>
	public void DamageHealthController()
    {
        if (isFriend)
        {
            mHUD.changePlayerHealth(mFriendController.maxHealth, mFriendController.currentHealth, PlayerID);
        }
        else
        {
            mHUD.changePlayerHealth(mController.maxHealth, mController.currentHealth, PlayerID);
        }
    }

    /// <summary>
    /// HUD ignores the call when isFriend is true.
    /// </summary>
    public void DeathController()
    {
        mHUD.PlayerDeathTrigger(isFriend);
    }
}
