/*
 * Sets up a gameplay level from the static MainMenuManager.CurrentLevel and records its
 * completion. Start activates only the end point for the chosen even level or the dummy trailer
 * for the chosen odd level. It then moves MapTarget and, on odd levels from 3 up, this object
 * itself to positions from SpawnPoints and DummyTrailer. Update polls the static flag set by
 * MissionCompleted and, once per scene load, marks the mission complete and may unlock the next
 * level in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{

    /// <summary>
    /// Static, so Start resets it; otherwise a value from a previous level would carry into the new
    /// scene.
    /// </summary>
    public static bool IsMissionComplete;
    public GameObject Player;
    public Transform[] SpawnPoints;
    public GameObject[] DummyTrailer;
    public GameObject[] Trailers;
    public GameObject[] StartPoint;
    public GameObject[] EndPoint;
    public Transform MapTarget;
    public GameObject ObjForTruckActivation;

    /// <summary>
    /// Guards MissionCallHere so its work runs once, even though Update keeps calling it every
    /// frame after the flag is set.
    /// </summary>
    bool IsMissionCompCheck;
    int CountTrailer;
    int CountEnds;

    void Start()
    {
        CountTrailer = 0;
        CountEnds = 0;
        Player = this.gameObject;
        IsMissionComplete = false;
        // Cleared here too, because the static flag outlives the previous scene.
        MissionCompleted.IsMissionAchieved = false;
        IsMissionCompCheck = true;

        // k runs 2, 4, ..., 20 (ten steps) while CountEnds runs 0 to 9, so EndPoint[k/2 - 1]
        // belongs to level k. For example, level 6 enables only EndPoint[2]. On odd levels every
        // end point is disabled, and EndPoint needs ten entries.
        for (int k = 2; k < 21; k += 2)
        {
                if (k == MainMenuManager.CurrentLevel)
                {
                    EndPoint[CountEnds].SetActive(true);
                    EndPoint[CountEnds].GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    EndPoint[CountEnds].SetActive(false);
                    EndPoint[CountEnds].GetComponent<BoxCollider>().enabled = false;
                }
                CountEnds++;
        }

        // Same scheme for odd levels: i runs 1 to 19 and DummyTrailer[(i-1)/2] belongs to level i,
        // so level 7 shows only DummyTrailer[3]. On even levels all are hidden.
        for (int i = 1; i < 20; i += 2)
        {
            
                if (i == MainMenuManager.CurrentLevel)
                {
                    DummyTrailer[CountTrailer].SetActive(true);
                }
                else
                {
                    DummyTrailer[CountTrailer].SetActive(false);
                }
                CountTrailer++;
        }

        // For an even level L, MapTarget goes to SpawnPoints[L/2 - 1]. For an odd level L from 3
        // up, the player is placed at SpawnPoints[(L-3)/2], the spot level L-1 targets, and
        // MapTarget goes to DummyTrailer[(L-1)/2], the trailer just shown; level 5 uses
        // SpawnPoints[1] and DummyTrailer[2]. Level 1 matches no branch and keeps scene positions.
        if (MainMenuManager.CurrentLevel == 2)
        {
            MapTarget.position = SpawnPoints[0].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 3)
        {
            Player.transform.position = SpawnPoints[0].transform.position;
            Player.transform.rotation = SpawnPoints[0].transform.rotation;
            MapTarget.position = DummyTrailer[1].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 4)
        {
            MapTarget.position = SpawnPoints[1].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 5)
        {
            Player.transform.position = SpawnPoints[1].transform.position;
            Player.transform.rotation = SpawnPoints[1].transform.rotation;
            MapTarget.position = DummyTrailer[2].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 6)
        {
            MapTarget.position = SpawnPoints[2].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 7)
        {
            Player.transform.position = SpawnPoints[2].transform.position;
            Player.transform.rotation = SpawnPoints[2].transform.rotation;
            MapTarget.position = DummyTrailer[3].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 8)
        {
            MapTarget.position = SpawnPoints[3].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 9)
        {
            Player.transform.position = SpawnPoints[3].transform.position;
            Player.transform.rotation = SpawnPoints[3].transform.rotation;
            MapTarget.position = DummyTrailer[4].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 10)
        {
            MapTarget.position = SpawnPoints[4].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 11)
        {
            Player.transform.position = SpawnPoints[4].transform.position;
            Player.transform.rotation = SpawnPoints[4].transform.rotation;
            MapTarget.position = DummyTrailer[5].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 12)
        {
            MapTarget.position = SpawnPoints[5].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 13)
        {
            Player.transform.position = SpawnPoints[5].transform.position;
            Player.transform.rotation = SpawnPoints[5].transform.rotation;
            MapTarget.position = DummyTrailer[6].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 14)
        {
            MapTarget.position = SpawnPoints[6].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 15)
        {
            Player.transform.position = SpawnPoints[6].transform.position;
            Player.transform.rotation = SpawnPoints[6].transform.rotation;
            MapTarget.position = DummyTrailer[7].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 16)
        {
            MapTarget.position = SpawnPoints[7].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 17)
        {
            Player.transform.position = SpawnPoints[7].transform.position;
            Player.transform.rotation = SpawnPoints[7].transform.rotation;
            MapTarget.position = DummyTrailer[8].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 18)
        {
            MapTarget.position = SpawnPoints[8].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 19)
        {
            Player.transform.position = SpawnPoints[8].transform.position;
            Player.transform.rotation = SpawnPoints[8].transform.rotation;
            MapTarget.position = DummyTrailer[9].transform.position;
        }
        else if (MainMenuManager.CurrentLevel == 20)
        {
            MapTarget.position = SpawnPoints[9].transform.position;
        }
    }

    void Update()
    {
        if (MissionCompleted.IsMissionAchieved == true)
        {
            MissionCallHere();
        }
    }

    /// <summary>
    /// Marks the mission complete and calls IsTrailerConnectedCalled on the TruckManager of
    /// ObjForTruckActivation; unlike MissionCallHere, it leaves the saved level count alone.
    /// </summary>
    public void IsTrailerConnected()
    {
        IsMissionComplete = true;
        
        ObjForTruckActivation.GetComponent<TruckManager>().IsTrailerConnectedCalled();
    }

    public void MissionCallHere()
    {
        if (IsMissionCompCheck == true)
        {
            IsMissionComplete = true;
            IsMissionCompCheck = false;
            
            // Unlocks the next level only when playing the highest unlocked one. With
            // LevelsCompleted 5, finishing level 5 saves 6, while replaying level 3 leaves it at
            // 5.
            if (MainMenuManager.CurrentLevel == PlayerPrefs.GetInt("LevelsCompleted"))
            {
                PlayerPrefs.SetInt("LevelsCompleted", PlayerPrefs.GetInt("LevelsCompleted") + 1);
            }
        }
    }
}
