/*
 * Shows menu enemies one at a time: Start shows the first, and each ActivateNextEnemy call shows
 * the next and hides the previous.
 */
using UnityEngine;

public class MenuEnemyController : MonoBehaviour {

    public Transform menuPlayer;
    public GameObject[] enemies;
    /// <summary>
    /// Starts at -1 so the first call shows index 0.
    /// </summary>
    private int currentIndex = -1;
    // Use this for initialization
    void Start () {
        ActivateNextEnemy();
    }
	
    public void ActivateNextEnemy()
    {
        currentIndex++;
        enemies[currentIndex].SetActive(true);
        if(currentIndex > 0)
        {
            enemies[currentIndex - 1].SetActive(false);
        }
    }
}
