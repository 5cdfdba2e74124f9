// Stand-in for the Invector third-person character-controller asset: the characters' health and
// the damage and death events that the game's prefabs wire to, the companion's state, the
// lock-on marker and the camera lock.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Invector
{
    public class vCharacter : MonoBehaviour
    {
        public float maxHealth = 1000f;
        public float currentHealth = 1000f;

        /// <summary>Lowers the health, not below 0, and sends the damage event, and at 0 the
        /// death event, to the character's object. A dead character takes no more damage.</summary>
        public void TakeDamage(float pDamage)
        {
            if (currentHealth <= 0)
            {
                return;
            }
            currentHealth = Math.Max(0f, currentHealth - pDamage);
            gameObject.SendMessage("DamageHealthController");
            if (currentHealth <= 0)
            {
                gameObject.SendMessage("DeathController");
            }
        }
    }

    public class v_AIController : vCharacter
    {
        public v_AISphereSensor sphereSensor;
    }

    /// <summary>The sensor by which an AI notices its target.</summary>
    public class v_AISphereSensor : MonoBehaviour
    {
    }

    public class v_AICompanion : vCharacter
    {
        public enum CompanionState { Stay, Follow }

        public CompanionState companionState;
    }

    public class vLockOn : MonoBehaviour
    {
        void Start()
        {
            new GameObject("lockOnSprite(Clone)").AddComponent<Image>();
        }
    }

    public class vThirdPersonCamera : MonoBehaviour
    {
        public bool lockCamera;
    }
}

namespace Invector.CharacterController
{
    public class vThirdPersonController : vCharacter
    {
    }
}
