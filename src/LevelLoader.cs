/*
 * Spawns the fighters for a match when the scene starts, using the team, fight mode and character
 * picks that the menu leaves in GameContants. Start pairs the player's team array with the other
 * side's enemy array and the own side's friend array. LoadTeamForFighting then instantiates one to
 * three distinct random opponents, the player and, in the three-on-three mode, two friends.
 * Opponents face 45 degrees on the Y axis and the player's side faces -135.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

    /// <summary>
    /// Spawn points: index 0 is the player, 1 and 2 the friends in three-on-three; opponents fill
    /// opponentPlayersPosition from index 0 up to 2.
    /// </summary>
    public Vector3[] currentPlayersPosition;
    public Vector3[] opponentPlayersPosition;
    /// <summary>
    /// Five prefabs per array; a random opponent pick is any index from 0 to 4, so each array used
    /// for opponents needs all five slots filled.
    /// </summary>
    public Transform[] teamA = new Transform[5];
    public Transform[] teamB = new Transform[5];
    public Transform[] teamAFriends = new Transform[5];
    public Transform[] teamBFriends = new Transform[5];
    public Transform[] teamAEnemies = new Transform[5];
    public Transform[] teamBEnemies = new Transform[5];

    // Use this for initialization
    void Start () {
        if (GameContants.currentTeam == 0)
        {
            LoadTeamForFighting(teamA, teamBEnemies, teamAFriends);
        }
        else
        {
            LoadTeamForFighting(teamB, teamAEnemies, teamBFriends);
        }
    }

    void LoadTeamForFighting(Transform[] pPlayerTeam, Transform[] pOpponentTeam, Transform[] pFriendTeam)
    {

        if (GameContants.currentFightType == GameContants.FightType.ONE_TO_ONE)
        {
            // Integer Random.Range excludes the upper bound, so the roll is 0 to 99999 and modulo
            // 5 gives 0 to 4.
            int lCurrentOpponentID = Random.Range(0, 100000) % 5;
            Instantiate(pOpponentTeam[lCurrentOpponentID].gameObject, opponentPlayersPosition[0], Quaternion.Euler(new Vector3(0,45,0)));
        }
        else if (GameContants.currentFightType == GameContants.FightType.ONE_TO_MANY)
        {
            int lCurrentOpponentID = Random.Range(0, 100000) % 5;
            Instantiate(pOpponentTeam[lCurrentOpponentID].gameObject, opponentPlayersPosition[0], Quaternion.Euler(new Vector3(0, 45, 0)));


            // Rerolls until the second pick differs from the first, so the same character never
            // appears twice; each retry succeeds with probability 4/5.
            int lCurrentOpponentID2 = Random.Range(0, 100000) % 5;
            while (true)
            {
                if (lCurrentOpponentID2!= lCurrentOpponentID)
                {
                    Instantiate(pOpponentTeam[lCurrentOpponentID2].gameObject, opponentPlayersPosition[1], Quaternion.Euler(new Vector3(0, 45, 0)));
                    break;
                }
                else
                {
                    lCurrentOpponentID2 = Random.Range(0, 100000) % 5;
                }
            }
            
        }
        else if (GameContants.currentFightType == GameContants.FightType.MANAY_TO_MANY)
        {
            int lCurrentOpponentID = Random.Range(0, 100000) % 5;
            Instantiate(pOpponentTeam[lCurrentOpponentID].gameObject, opponentPlayersPosition[0], Quaternion.Euler(new Vector3(0, 45, 0)));


            int lCurrentOpponentID2 = Random.Range(0, 100000) % 5;
            while (true)
            {
                if (lCurrentOpponentID2 != lCurrentOpponentID)
                {
                    Instantiate(pOpponentTeam[lCurrentOpponentID2].gameObject, opponentPlayersPosition[1], Quaternion.Euler(new Vector3(0, 45, 0)));
                    break;
                }
                else
                {
                    lCurrentOpponentID2 = Random.Range(0, 100000) % 5;
                }
            }

            int lCurrentOpponentID3 = Random.Range(0, 100000) % 5;
            while (true)
            {
                // The third pick must avoid both earlier ones, leaving 3 of the 5 values valid.
                if (lCurrentOpponentID2 != lCurrentOpponentID3&& lCurrentOpponentID3!= lCurrentOpponentID)
                {
                    Instantiate(pOpponentTeam[lCurrentOpponentID3].gameObject, opponentPlayersPosition[2], Quaternion.Euler(new Vector3(0, 45, 0)));
                    break;
                }
                else
                {
                    lCurrentOpponentID3 = Random.Range(0, 100000) % 5;
                }
            }


            // selectedPlayerIDs[1] and [2] are the second and third menu picks, which MainMenus
            // only fills in three-on-three.
            Instantiate(pFriendTeam[GameContants.selectedPlayerIDs[1]].gameObject, currentPlayersPosition[1], Quaternion.Euler(new Vector3(0, -135, 0)));
            Instantiate(pFriendTeam[GameContants.selectedPlayerIDs[2]].gameObject, currentPlayersPosition[2], Quaternion.Euler(new Vector3(0, -135, 0)));
        }

        // The player is spawned in every mode, after the opponents.
        Instantiate(pPlayerTeam[GameContants.selectedPlayerIDs[0]].gameObject, currentPlayersPosition[0], Quaternion.Euler(new Vector3(0,-135,0)));
    }
}
