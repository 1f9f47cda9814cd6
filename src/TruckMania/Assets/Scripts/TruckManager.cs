/*
 * A component whose one method sets the static MissionCompleted.IsMissionAchieved flag to true.
 */
using UnityEngine;

public class TruckManager : MonoBehaviour
{
    public void IsTrailerConnectedCalled()
    {
        MissionCompleted.IsMissionAchieved = true;
    }
}
