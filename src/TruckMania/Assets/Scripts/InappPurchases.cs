/*
 * A component holding an array of game objects; the host fills it with the in-app buttons.
 */
using UnityEngine;

public class InappPurchases : MonoBehaviour
{
    public GameObject[] inapp;
}
