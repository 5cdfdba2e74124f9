/*
 * Links a spawned AI opponent to the HUD. On start it registers its portraits and health with the
 * HUD found by the PlayerUI tag, and its public hooks forward later health changes and its death.
 * Its sphere sensor stays off for the first second after spawning.
 */
using UnityEngine;
using System.Collections;
using Invector;
using Invector.CharacterController;

public class MyEnemyController : MonoBehaviour {

    public int EnemyID;

    public Sprite[] opponentImages;

    private HUD mHUD;
    private v_AIController mController;

    // Use this for initialization
    void Start () {
        
        mController = GetComponent<v_AIController>();
        StartCoroutine(ActivateTheEnemy());

        mHUD = GameObject.FindGameObjectWithTag("PlayerUI").GetComponent<HUD>();
        // Registering also resets the HUD's opponent death count, so all opponents must start
        // before any dies.
        mHUD.SetCurrentOpponent(this.gameObject, EnemyID, opponentImages);
        mHUD.changeOpponentHealth(mController.maxHealth,mController.currentHealth, EnemyID);
        

    }

    IEnumerator ActivateTheEnemy()
    {
        // Off for one scaled second, then switched back on.
        mController.sphereSensor.enabled = false;
        yield return new WaitForSeconds(1f);
        mController.sphereSensor.enabled = true;
    }

    public void DamageHealthController()
    {
        mHUD.changeOpponentHealth(mController.maxHealth, mController.currentHealth, EnemyID);
    }

    public void DeathController()
    {
        mHUD.OpponentDeathTrigger();
    }
}
