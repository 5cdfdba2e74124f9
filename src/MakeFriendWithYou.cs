/*
 * Makes the linked companion follow when a Player-tagged collider enters, then destroys this
 * object so it happens once.
 */
using UnityEngine;
using Invector;

public class MakeFriendWithYou : MonoBehaviour {

    public v_AICompanion companion;
	void OnTriggerEnter (Collider other) {
        if(other.tag == "Player")
        {
            
            companion.companionState = v_AICompanion.CompanionState.Follow;
            Destroy(this.gameObject);
        }
    }
}
