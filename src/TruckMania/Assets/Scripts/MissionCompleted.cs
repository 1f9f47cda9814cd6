/*
 * Raises a static flag when a MainTruck-tagged root enters this trigger under an EndPoint-tagged
 * parent; Start clears it.
 */
using UnityEngine;
public class MissionCompleted : MonoBehaviour
{

    public static bool IsMissionAchieved;

    void Start()
    {
        IsMissionAchieved = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if(this.transform.parent.tag == "EndPoint" && other.transform.root.tag == "MainTruck")
        {
            IsMissionAchieved = true;
        }
    }
}
